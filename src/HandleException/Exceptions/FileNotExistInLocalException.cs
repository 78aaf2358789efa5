using System;

namespace ClonerMetro.HandleException.Exceptions
{
    /// <summary>
    /// This exception will be return when the file doesn't exist in local storage
    /// </summary>
    [Serializable]
    public class FileNotExistInLocalException : Exception
    {
        public FileNotExistInLocalException()
            : base()
        {
        }

        public FileNotExistInLocalException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Formatting runs in the constructor: a null format throws ArgumentNullException, and
        /// mismatched placeholders throw FormatException.
        /// </summary>
        public FileNotExistInLocalException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }
    }
}
