/*
 * Internal exception type for a failed server connection. It also has a helper that recognizes
 * such a failure from another exception's message text.
 */
using System;

namespace ClonerMetro.HandleException.Exceptions
{
    class UnableConnectServerException : Exception
    {
        public UnableConnectServerException()
            : base()
        {
        }

        public UnableConnectServerException(string message)
            : base(message)
        {
        }

        public UnableConnectServerException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }
        /// <summary>
        /// True only when the trimmed message equals this exact text, so wrapped or localized
        /// messages do not match.
        /// </summary>
        public static bool IsUnableConnectServerException(Exception ex)
        {
            return (ex.Message.Trim() == "Unable to connect to the remote server");
        }
    }
}
