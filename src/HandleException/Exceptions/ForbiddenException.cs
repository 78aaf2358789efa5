/*
 * Exception type for a forbidden response, internal to its assembly, built empty, from a message,
 * or from a formatted message.
 */
using System;

namespace ClonerMetro.HandleException.Exceptions
{
    class ForbiddenException : Exception
    {
        public ForbiddenException()
            : base()
        {
        }

        public ForbiddenException(string message)
            : base(message)
        {
        }

        public ForbiddenException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }
    }
}
