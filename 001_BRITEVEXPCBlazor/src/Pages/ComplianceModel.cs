/*
 * Form model for a compliance step: client identity fields, advisor notes, required advisor notes
 * and the compliance check responses. OneComplianceCheckSelected is derived from
 * ComplianceChecksMandatory and the responses, so data-annotation validation of the model reports
 * PC_Error_SelectOne when a mandatory set of checks has none ticked.
 */
using CsvHelper;
using CsvHelper.Configuration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using BRITEVEX.PC.Blazor.Components;
using BRITEVEX.PC.Blazor.Pages;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PublicModels.V1_0.Api;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System.ComponentModel.DataAnnotations;

namespace BRITEVEX.PC.Blazor.Pages
{
    public class ComplianceModel
    {
        public EventType EventType { get; set; }
        public bool ComplianceChecksMandatory { get; set; }

        /// <summary>
        /// A range from true to true accepts only true, so any false result from the getter fails
        /// validation.
        /// </summary>
        [Range(typeof(bool), "true", "true", ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = $"{nameof(ErrorMessage.PC_Error_SelectOne)}")]
        public bool OneComplianceCheckSelected 
        {
            get
            {
                // Example: mandatory with 3 responses and none Checked gives false, which is an
                // error; not mandatory, an empty list or a null list gives true.
                return ComplianceChecksMandatory && ComplianceCheckResponses?.Count > 0
                       ? ComplianceCheckResponses?.Any(c => c.Checked) ?? false
                       : true;
            }
            // Assignments are discarded, and the value is always recomputed from the other
            // properties.
            set { }
        }
        public List<AdvisorNotePeerCompare> Notes { get; set; } = new List<AdvisorNotePeerCompare>();
        public string FirstName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string ClientID { get; set; } = string.Empty;
        public string AccountNum { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public List<ClientRequiredAdvisorNote> ClientRequiredAdvisorNotes { get; set; } = new List<ClientRequiredAdvisorNote>();
        public List<ComplianceCheckResponseModel> ComplianceCheckResponses { get; set; } = new List<ComplianceCheckResponseModel>();
    }
}
