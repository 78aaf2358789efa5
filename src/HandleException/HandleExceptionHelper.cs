using System;
using System.Diagnostics;

namespace ClonerMetro.HandleException
{
    public static class HandleExceptionHelper
    {
        /// <summary>
        /// Prcoess the exceptions
        /// </summary>
        /// <param name="ex">the exception is thrown</param>
        /// <param name="action">the action where exception is thrown</param>
        public static void ProcessException(Exception ex, string action)
        {
            // Only the message is written, with action as category; the call is dropped when TRACE
            // is undefined.
            Trace.WriteLine(ex.Message, action);
        }
    }
}
