/*
 * Pairs a Column number with its Dir text for ordering columns.
 */
namespace BRITEVEX.PublicModels.V1_0.Api;

public class ColumnOrder
{
    public int Column { get; set; }
    public string Dir { get; set; }
}
