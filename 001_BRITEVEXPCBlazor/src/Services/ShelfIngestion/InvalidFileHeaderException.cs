/*
 * Exception that pairs a message with an inner exception; that single constructor is its only
 * member.
 */
namespace BRITEVEX.PC.Blazor.Services.ShelfIngestion
{
    public class InvalidFileHeaderException : Exception
    {
        public InvalidFileHeaderException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
