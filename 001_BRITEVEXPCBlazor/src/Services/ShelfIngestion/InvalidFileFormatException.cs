/*
 * Exception that carries a message together with the exception that caused it, and adds no other
 * members.
 */
namespace BRITEVEX.PC.Blazor.Services.ShelfIngestion
{
    public class InvalidFileFormatException : Exception
    {
        public InvalidFileFormatException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
