/*
 * Exception type that callers can catch on its own; the three constructors pass message and inner
 * exception straight through to Exception.
 */
using System;

namespace BRITEVEX.PC.Blazor.Exceptions
{
    public class PdfException : Exception
    {
        public PdfException()
        {
        }

        public PdfException(string message)
            : base(message)
        {
        }

        public PdfException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
