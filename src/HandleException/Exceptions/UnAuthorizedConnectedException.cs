/*
 * Serializable exception type for an unauthorized connection. It adds nothing to Exception beyond
 * three constructors: empty, message, and formatted message.
 */
using System;

namespace ClonerMetro.HandleException.Exceptions
{
    /// <summary>
    /// Exception Cloner Metro
    /// </summary>
    [Serializable]
    public class UnAuthorizedConnectedException : Exception
    {
        public UnAuthorizedConnectedException() : base()
        {
        }

        public UnAuthorizedConnectedException(string message) : base(message)
        {
        }

        public UnAuthorizedConnectedException(string format, params object[] args)
        : base(string.Format(format, args))
        {
        }
    }
}
