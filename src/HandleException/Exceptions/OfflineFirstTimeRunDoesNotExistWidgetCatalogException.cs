/*
 * Exception type, internal to its assembly, for an offline first run where the widget catalog file
 * is missing. It carries no data beyond its message.
 */
using System;

namespace ClonerMetro.HandleException.Exceptions
{
    /// <summary>
    /// This exception occur when catalog.xml doesn't exist
    /// </summary>
    class OfflineFirstTimeRunDoesNotExistWidgetCatalogException : Exception
    {
        public OfflineFirstTimeRunDoesNotExistWidgetCatalogException()
            : base()
        {
        }

        public OfflineFirstTimeRunDoesNotExistWidgetCatalogException(string message)
            : base(message)
        {
        }

        public OfflineFirstTimeRunDoesNotExistWidgetCatalogException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }
    }
}
