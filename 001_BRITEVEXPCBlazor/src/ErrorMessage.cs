using System.Globalization;
using System.Resources;

namespace BRITEVEX.PC.Blazor
{
    /// <summary>
    /// Validation messages for data annotations (ErrorMessageResourceType); the strings are in
    /// ErrorMessage.resx and ErrorMessage.fr.resx beside it.
    /// </summary>
    public class ErrorMessage
    {
        private static readonly ResourceManager _resourceManager = new ResourceManager("BRITEVEX.PC.Blazor.ErrorMessage", typeof(ErrorMessage).Assembly);

        public static string PC_Error_SelectOne => _resourceManager.GetString(nameof(PC_Error_SelectOne), CultureInfo.CurrentUICulture);
    }
}
