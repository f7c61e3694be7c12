/*
 * Exception type that callers can catch apart from other errors; its three constructors forward
 * message and inner exception unchanged to Exception.
 */
using System;

namespace BRITEVEX.PC.Blazor.Exceptions
{
    public class APIException : Exception
    {
        public APIException()
        {
        }

        public APIException(string message)
            : base(message)
        {
        }

        public APIException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
