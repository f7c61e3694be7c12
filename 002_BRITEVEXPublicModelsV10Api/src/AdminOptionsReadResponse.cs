/*
 * Carries a configuration name and a shelf-monitor flag for advisors; fill it through the
 * two-argument constructor or by setting the properties.
 */
namespace BRITEVEX.PublicModels.V1_0.Api;

public class AdminOptionsReadResponse
{
    public string ConfigurationName { get; set; }
    public bool ShelfMonitorForAdvisors { get; set; }

    /// <summary>
    /// Leaves ConfigurationName null and ShelfMonitorForAdvisors false.
    /// </summary>
    public AdminOptionsReadResponse()
    {
    }

    public AdminOptionsReadResponse(string configurationName, bool shelfMonitorForAdvisors)
    {
        ConfigurationName = configurationName;
        ShelfMonitorForAdvisors = shelfMonitorForAdvisors;
    }
}
