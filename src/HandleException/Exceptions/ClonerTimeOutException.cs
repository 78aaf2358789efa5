/*
 * Exception type for a cloner timeout. It also has a helper that decides, from another exception's
 * message alone, whether that exception was a timeout.
 */
using System;

namespace ClonerMetro.HandleException.Exceptions
{
    /// <summary>
    /// Exception Cloner time out
    /// </summary>
    class ClonerTimeOutException : Exception
    {
        public ClonerTimeOutException()
        {
        }

        public ClonerTimeOutException(string message)
            : base(message)
        {
        }

        public ClonerTimeOutException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }

        /// <summary>
        /// Matches only this exact text after trimming, so a reworded or localized message returns
        /// false.
        /// </summary>
        public static bool IsClonerTimeOutException(Exception ex)
        {
            return (ex.Message.Trim() == "The operation has timed out");
        }
    }
}
