using System.Linq;
using ClonerMetro.Common.LittleEndien2BigEndien;

namespace ClonerMetro.Common.CommandFile
{
    public enum ASCII
    {
        ZERO = 0x00,
        LF = 0x0A,
        CR = 0x0D,
        ESC = 0x1B,
        /// <summary>
        /// 0x40 is the '@' character.
        /// </summary>
        CharApetail = 0x40,
    }

    public enum E_WOPS_CMD
    {
        WOPS_CMD_START = 0,
        WOPS_CMD_INSTALL = 1,
        WOPS_CMD_UPGRADE = 2,
        /// <summary>
        /// The values are not contiguous (3 and 4 are unused), so map by number, not by position.
        /// </summary>
        WOPS_CMD_DELETE = 5,
        WOPS_CMD_END = 15,
    }

    public enum E_WOPS_DTYPE
    {
        WOPS_DTYPE_ALL = 0,
        WOPS_DTYPE_WIDGET = 1,
    }

    /// <summary>
    /// Serialized as major, minor, revision in that order, each passed through Int32ToBE and the
    /// results concatenated.
    /// </summary>
    public struct WGT_VER_INF
    {
        public int major;
        public int minor;
        public int revision;

        public WGT_VER_INF(int major, int minor, int revision)
        {
            this.major = major;
            this.minor = minor;
            this.revision = revision;
        }

        public byte[] ToByteArray()
        {
            return new[] { major, minor, revision }.SelectMany(i => Int32ToBigEndien.Int32ToBE(i)).ToArray();
        }
    }

    /// <summary>
    /// Same byte layout as WGT_VER_INF.
    /// </summary>
    public struct WGT_FRMWK_INF
    {
        public int major;
        public int minor;
        public int revision;

        public WGT_FRMWK_INF(int major, int minor, int revision)
        {
            this.major = major;
            this.minor = minor;
            this.revision = revision;
        }

        public byte[] ToByteArray()
        {
            return new[] { major, minor, revision }.SelectMany(i => Int32ToBigEndien.Int32ToBE(i)).ToArray();
        }
    }

    public enum DISPLAY_MODE
    {
        MODE_NORMAL = 0,
        MODE_OVERVIEW = 1,
        /// <summary>
        /// NORMAL is an alias of MODE_NORMAL, both 0. A switch cannot list both, and ToString may
        /// return either name.
        /// </summary>
        NORMAL = MODE_NORMAL,
    }

    public enum DISPLAY_BUTTON
    {
        BUTTON_NONE = 0,
        BUTTON_INSTALL,
        BUTTON_UNINSTALL,
        BUTTON_UPDATE,
        BUTTON_UNINSTALL_MSG,
        MESSAGE_UPDATE,
    }

    public enum WIDGET_MODE
    {
        WIDGET_NONE,
        WIDGET_SERVER,
        WIDGET_PRINTER,
    }

    public enum UPDATE_RESULT
    {
        PROCESS_NONE = 0,
        /// <summary>
        /// NONE aliases PROCESS_NONE, so INSTALL_SUCCESS follows on from 0 as 1.
        /// </summary>
        NONE = PROCESS_NONE,
        INSTALL_SUCCESS,
        INSTALL_FAIL,
        UPDATE_SUCCESS,
        UPDATE_FAIL,
        UNINSTALL_SUCCESS,
        UNINSTALL_FAIL,
    }

    public enum UPDATE_STATUS
    {
        STATUS_NORMAL,
        STATUS_UPDATED,
    }

    public enum VERSION_COMPARE
    {
        VERSION_NOT_SUPPORT,
        VERSION_SUPPORT,
        VERSION_EQUAL,
    }
}
