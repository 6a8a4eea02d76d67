/*
 * An exception type whose only constructor passes its message to Exception.
 */
using System;

namespace TalvoFen.Exceptions
{
    public class InvalidSwitchCaseException : Exception
    {
        public InvalidSwitchCaseException(string message) : base(message)
        {
        }
    }
}
