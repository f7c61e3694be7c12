/*
 * Appends one name=value pair to a request path, starting the query with ? or continuing it with
 * &.
 */
using System.Web;

namespace BRITEVEX.PC.Blazor.Services;
public static class QueryStringExtensions
{
    public static string AddParameter(this string reqString, string paramName, string paramValue)
    {
        // Any ? counts: "Notes" gives "Notes?a=1", while "Notes?" gives "Notes?&a=1". Values are
        // inserted as given, without URL encoding.
        if(!reqString.Contains("?"))
        {
            return reqString + $"?{paramName}={paramValue}";
        }
        return reqString + $"&{paramName}={paramValue}";
    }
}
