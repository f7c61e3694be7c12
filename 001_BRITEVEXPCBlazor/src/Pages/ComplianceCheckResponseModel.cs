/*
 * Holds the outcome of a compliance check: a checked flag and its value.
 */
namespace BRITEVEX.PC.Blazor.Pages
{
    public class ComplianceCheckResponseModel
    {
        public bool Checked { get; set; }
        public string CheckValue { get; set; } = string.Empty;
    }
}
