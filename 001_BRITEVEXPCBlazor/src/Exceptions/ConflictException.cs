/*
 * Exception that carries a list of user strings, which the constructor copies into Users; no
 * message is set.
 */
using System;
using System.Collections.Generic;

namespace BRITEVEX.PC.Blazor.Exceptions
{
    public class ConflictException : Exception
    {
        public List<string> Users { get; set; } = [];

        public ConflictException(IEnumerable<string> users)
        {
            Users.AddRange(users);
        }
    }
}
