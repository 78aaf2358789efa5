/*
 * Exception type for a file missing on the server. It can be built empty, from a message, or from
 * a format string with arguments.
 */
using System;

namespace ClonerMetro.HandleException.Exceptions
{
    [Serializable]
    public class FileNotExistInServerException : Exception
    {
        public FileNotExistInServerException()
            : base()
        {
        }

        public FileNotExistInServerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// string.Format runs first, so a format and argument mismatch throws before this exception
        /// exists.
        /// </summary>
        public FileNotExistInServerException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }
    }
}
