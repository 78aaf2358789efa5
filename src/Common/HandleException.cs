using System;
using System.Diagnostics;

namespace ClonerMetro.Common
{
    /// <summary>
    /// Handle Cloner Exception.
    /// </summary>
    public class HandleException
    {
        /// <summary>
        /// Processes the exception.
        /// </summary>
        /// <param name="ex">ex.</param>
        public static void ProcessException(Exception ex, string action)
        {
            // Only the message reaches trace listeners, with action as the category.
            Trace.WriteLine (ex.Message, action);
        }
    }
}
