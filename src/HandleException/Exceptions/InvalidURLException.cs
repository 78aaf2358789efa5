/*
 * Serializable exception type for an invalid URL. Its third constructor fills the message by
 * passing a format string and arguments to string.Format.
 */
using System;

namespace ClonerMetro.HandleException.Exceptions
{
    /// <summary>
    /// Exception cloner metro invaild url
    /// </summary>
    [Serializable]
    public class InvalidURLException : Exception
    {
        public InvalidURLException() : base()
        {
        }

        public InvalidURLException(string message) : base(message)
        {
        }

        public InvalidURLException(string format, params object[] args)
        : base(string.Format(format, args))
        {
        }
    }
}
