/*
 * Serializable exception type for a server response in the 5xx range. The caller supplies the
 * message directly or as a format string with arguments.
 */
using System;

namespace ClonerMetro.HandleException.Exceptions
{
    /// <summary>
    /// Server was return the response code error 5xx
    /// </summary>
    [Serializable]
    public class ServerErrorException : Exception
    {
        public ServerErrorException()
            : base()
        {
        }

        public ServerErrorException(string message)
            : base(message)
        {
        }

        public ServerErrorException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }
    }
}
