/*
 * Holds a WidgetCatalog in a settable property and does no parsing of its own.
 */
namespace ClonerMetro.Common.JSon
{
    public class WidgetInfos
    {
        public WidgetCatalog WidgetCatalog { get; set; }
    }
}
