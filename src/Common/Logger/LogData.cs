/*
 * Marker types for the start and finish of auto update, its version check, its file download and
 * widget management. None holds data, and each gives its fixed message through ToString.
 */
namespace ClonerMetro.Common.Logger.LogData
{
    public class AutoUpdateStartLogData
    {
        public override string ToString() { return "Auto update: start"; }
    }

    public class AutoUpdateFinishLogData
    {
        public override string ToString() { return "Auto update: finish"; }
    }

    public class AutoUpdateCheckNewVersionStartLogData
    {
        public override string ToString() { return "Auto update: check new version start"; }
    }

    public class AutoUpdateCheckNewVersionFinishLogData
    {
        public override string ToString() { return "Auto update: check new version finish"; }
    }

    /// <summary>
    /// Pairs with AutoUpdateGetUpdatedFilesFinishLogData below; the two texts differ only in start
    /// and finish.
    /// </summary>
    public class AutoUpdateGetUpdatedFilesStartLogData
    {
        public override string ToString() { return "Auto update: get updated files start"; }
    }

    public class AutoUpdateGetUpdatedFilesFinishLogData
    {
        public override string ToString() { return "Auto update: get updated files finish"; }
    }

    public class WidgetManagementStartLogData
    {
        public override string ToString() { return "Widget management: start"; }
    }

    public class WidgetManagementFinishLogData
    {
        public override string ToString() { return "Widget management: finish"; }
    }
}
