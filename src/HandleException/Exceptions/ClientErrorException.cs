using System;

namespace ClonerMetro.HandleException.Exceptions
{
    /// <summary>
    /// Server was return the response code error 4xx
    /// </summary>
    [Serializable]
    public class ClientErrorException : Exception
    {
        public ClientErrorException()
        {
        }

        public ClientErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The message is built eagerly, so a format naming more placeholders than args holds
        /// throws FormatException here.
        /// </summary>
        public ClientErrorException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }
    }
}
