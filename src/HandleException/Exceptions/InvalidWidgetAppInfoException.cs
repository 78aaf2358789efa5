using System;

namespace ClonerMetro.HandleException.Exceptions
{
    /// <summary>
    /// Exception of Cloner Metro when the map AppID is invalid
    /// </summary>
    [Serializable]
    public class InvalidWidgetAppInfoException : Exception
    {
        public InvalidWidgetAppInfoException() : base()
        {
        }

        public InvalidWidgetAppInfoException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// args goes straight to string.Format; with no args, a format holding any placeholder
        /// throws FormatException.
        /// </summary>
        public InvalidWidgetAppInfoException(string format, params object[] args)
        : base(string.Format(format, args))
        {
        }
    }
}
