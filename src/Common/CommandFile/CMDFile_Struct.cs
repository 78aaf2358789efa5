/*
 * Builds the byte images of command files. An INSTALL_UNINSTALL_UPDATE file is a UEL sequence, a
 * PJL ENTER LANGUAGE=DOWNLOAD line, a binary header, a WOPS part and a closing UEL, while a
 * restore file puts the raw bytes of a backup file in place of the header and WOPS part. The WOPS
 * part wraps caller-supplied command bytes between start and end commands, pads them to a multiple
 * of four bytes and checksums them. The header has to be built afterwards, because it carries that
 * padded size and checksum plus a checksum of its own. Integer fields are written through
 * Int32ToBE in declaration order.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using ClonerMetro.Common.LittleEndien2BigEndien;

namespace ClonerMetro.Common.CommandFile
{
    //===============================
    //      <Install & Update>
    //===============================
    public struct INSTALL_UNINSTALL_UPDATE_CMD_FILE
    {
        /// <summary>
        /// The start and end UELs serialize to identical bytes and frame the whole file.
        /// </summary>
        public UEL uelStart;
        public PJL_ENTER_LANGUAGE pjlEnterLanguage;

        public BINARY_HEADER binaryHeader;
        public INSTALL_UNINSTALL_UPDATE_WOPS_PART wopsPart;

        public UEL uelEnd;

        public INSTALL_UNINSTALL_UPDATE_CMD_FILE(byte[] commandContent)
        {
            //==================
            //      Part 1
            //==================
            this.uelStart = new UEL(string.Empty);
            this.pjlEnterLanguage = new PJL_ENTER_LANGUAGE(string.Empty);

            //=================
            //      Part 2
            //=================
            this.wopsPart = new INSTALL_UNINSTALL_UPDATE_WOPS_PART(commandContent);
            // This must follow the WOPS part, because the header takes that part's length after
            // padding and its checksum. A header built first, or from unpadded bytes, would
            // disagree with the payload.
            this.binaryHeader = new BINARY_HEADER(this.wopsPart.ByteArray.Count(), this.wopsPart.CheckSumWops);

            //=================
            //      Part 3
            //=================
            this.uelEnd = new UEL(string.Empty);
        }

        public byte[] ToByteArray()
        {
            byte[] result = new byte[0];

            result = Utilities.AppendByteArray(result, uelStart.ToByteArray());
            result = Utilities.AppendByteArray(result, pjlEnterLanguage.ToByteArray());
            result = Utilities.AppendByteArray(result, binaryHeader.ByteArray);
            result = Utilities.AppendByteArray(result, wopsPart.ByteArray);
            result = Utilities.AppendByteArray(result, uelEnd.ToByteArray());

            return result;
        }
    }
    /// <summary>
    /// Holds the WOPS payload: a start command, the caller's bytes and an end command, padded and
    /// checksummed once in the constructor and not recomputed afterwards.
    /// </summary>
    public struct INSTALL_UNINSTALL_UPDATE_WOPS_PART
    {
        //Member
        private WOPS_CMD_STR wopsStartCmd;
        private byte[] commandContent;
        private WOPS_CMD_STR wopsEndCmd;

        private byte[] byteArray;

        //Read Only
        public byte[] ByteArray
        {
            get { return this.byteArray; }
        }

        public uint checkSumWops;
        public uint CheckSumWops
        {
            get { return this.checkSumWops; }
        }

        /// <summary>
        /// Constructor - CASE 01 Install/Update
        /// </summary>
        public INSTALL_UNINSTALL_UPDATE_WOPS_PART(byte[] commandContent)
        {
            this.wopsStartCmd = new WOPS_CMD_STR(E_WOPS_CMD.WOPS_CMD_START);
            this.commandContent = commandContent;
            this.wopsEndCmd = new WOPS_CMD_STR(E_WOPS_CMD.WOPS_CMD_END);

            this.byteArray = null;
            this.checkSumWops = 0;

            // Order matters: padding comes after assembly and before the checksum, since CheckSum
            // reads whole 4-byte groups and the header records the padded length.
            ToByteArray();
            CheckWopsPartBytesMod4IsZero();
            CalculateCheckSumWops();
        }
        private void ToByteArray()
        {
            this.byteArray = new byte[0];

            this.byteArray = Utilities.AppendByteArray(this.byteArray, this.wopsStartCmd.ToByteArray());
            this.byteArray = Utilities.AppendByteArray(this.byteArray, this.commandContent);
            this.byteArray = Utilities.AppendByteArray(this.byteArray, this.wopsEndCmd.ToByteArray());
        }
        private void CheckWopsPartBytesMod4IsZero()
        {
            // Appends ASCII.ZERO bytes until the length is a multiple of four, so a 37-byte array
            // gets three and becomes 40, and a 40-byte one gets none.
            while (byteArray.Count() % 4 != 0)
            {
                this.byteArray = Utilities.AppendByteArray(this.byteArray, (byte)ASCII.ZERO);
            }
        }
        private void CalculateCheckSumWops()
        {
            this.checkSumWops = CheckSum.CalculateCheckSum(this.byteArray);
        }
    }
    /// <summary>
    /// Fixed-layout header placed before the WOPS part. Only sizeWOPS and checkSumWOPS vary between
    /// files, and every other serialized field is a constant set in the constructor.
    /// </summary>
    public struct BINARY_HEADER
    {
        public string deviceName;
        public byte zeroByte;
        /// <summary>
        /// Four ints, left at zero by new int[4] and written as four consecutive Int32ToBE values.
        /// </summary>
        public int[] version;
        public int deviceExtension;
        public int deviceNumber;
        public int offset;
        public int sizeWOPS;
        public uint checkSumWOPS;
        public int zeroArea;
        public int binaryFormat;

        //- CheckSum için gerekli !
        private byte[] byteArrayForCheckSum;
        //-

        private byte[] byteArray;
        public byte[] ByteArray
        {
            get { return byteArray; }
        }

        /// <summary>
        /// Sum over every header field before it, appended as the last field of ByteArray.
        /// </summary>
        public uint checkSumBinaryHeader;

        //Constructor
        public BINARY_HEADER(int sizeWOPS, uint checkSumWOPS)
        {
            this.deviceName = "KJSMRT-AIO-AG-B";
            this.zeroByte = (byte)ASCII.ZERO;
            this.version = new int[4];
            this.deviceExtension = 1048585;
            this.deviceNumber = (int)ASCII.ZERO;
            this.offset = (int)ASCII.ZERO;
            this.sizeWOPS = sizeWOPS;
            this.checkSumWOPS = checkSumWOPS;
            this.zeroArea = (int)ASCII.ZERO;
            this.binaryFormat = (int)ASCII.ZERO;

            this.byteArrayForCheckSum = null;
            this.byteArray = null;
            this.checkSumBinaryHeader = 0;

            // The fields are serialized first, the checksum is taken over those bytes, and only
            // then is ByteArray formed by appending the checksum, so these three calls cannot be
            // reordered.
            ToByteArrayForCheckSum();
            CalculateCheckSumBinaryHeader();
            ToByteArray();
        }

        private void ToByteArrayForCheckSum()
        {
            UTF8Encoding encoding = new UTF8Encoding();

            this.byteArrayForCheckSum = new byte[0];

            // The name is written as raw UTF-8 bytes with no length prefix, directly followed by
            // zeroByte.
            this.byteArrayForCheckSum = Utilities.AppendByteArray(this.byteArrayForCheckSum, encoding.GetBytes(this.deviceName));
            this.byteArrayForCheckSum = Utilities.AppendByteArray(this.byteArrayForCheckSum, this.zeroByte);
            // Each version entry is converted separately and the pieces are flattened in order, so
            // entry 0 comes first.
            this.byteArrayForCheckSum = Utilities.AppendByteArray(this.byteArrayForCheckSum, this.version.Select(i => Int32ToBigEndien.Int32ToBE(i)).ToList().SelectMany(a => a).ToArray());
            this.byteArrayForCheckSum = Utilities.AppendByteArray(this.byteArrayForCheckSum, Int32ToBigEndien.Int32ToBE(this.deviceExtension));
            this.byteArrayForCheckSum = Utilities.AppendByteArray(this.byteArrayForCheckSum, Int32ToBigEndien.Int32ToBE(this.deviceNumber));
            this.byteArrayForCheckSum = Utilities.AppendByteArray(this.byteArrayForCheckSum, Int32ToBigEndien.Int32ToBE(this.offset));
            this.byteArrayForCheckSum = Utilities.AppendByteArray(this.byteArrayForCheckSum, Int32ToBigEndien.Int32ToBE(this.sizeWOPS));
            this.byteArrayForCheckSum = Utilities.AppendByteArray(this.byteArrayForCheckSum, Int32ToBigEndien.Int32ToBE(this.checkSumWOPS));
            this.byteArrayForCheckSum = Utilities.AppendByteArray(this.byteArrayForCheckSum, Int32ToBigEndien.Int32ToBE(this.zeroArea));
            this.byteArrayForCheckSum = Utilities.AppendByteArray(this.byteArrayForCheckSum, Int32ToBigEndien.Int32ToBE(this.binaryFormat));
        }
        private void CalculateCheckSumBinaryHeader()
        {
            this.checkSumBinaryHeader = CheckSum.CalculateCheckSum(this.byteArrayForCheckSum);
        }
        private void ToByteArray()
        {
            this.byteArray = new byte[0];

            // ByteArray starts with the checksummed field bytes and ends with
            // checkSumBinaryHeader.
            this.byteArray = this.byteArrayForCheckSum;
            this.byteArray = Utilities.AppendByteArray(this.byteArray, Int32ToBigEndien.Int32ToBE(this.checkSumBinaryHeader));
        }
    }

    //===============================
    //      <Restore>
    //===============================
    public struct RESTORE_CMD_FILE
    {
        public UEL uelStart;
        public PJL_ENTER_LANGUAGE pjlEnterLanguage;

        public string dataBackupFilePath;

        public UEL uelEnd;

        /// <summary>
        /// Only the path is stored, and the file is read when ToByteArray runs, so it must exist
        /// then, not at construction.
        /// </summary>
        public RESTORE_CMD_FILE(string dataBackupFilePath)
        {
            //==================
            //      Part 1
            //==================
            this.uelStart = new UEL(string.Empty);
            this.pjlEnterLanguage = new PJL_ENTER_LANGUAGE(string.Empty);

            //=================
            //      Part 2
            //=================
            this.dataBackupFilePath = dataBackupFilePath;

            //=================
            //      Part 3
            //=================
            this.uelEnd = new UEL(string.Empty);
        }

        public byte[] ToByteArray()
        {
            byte[] result = new byte[0];

            result = Utilities.AppendByteArray(result, uelStart.ToByteArray());
            result = Utilities.AppendByteArray(result, pjlEnterLanguage.ToByteArray());
            // A null or empty path, or a missing file, is not an error: the file bytes are left
            // out and the result is just the start UEL, the PJL line and the end UEL. Unlike the
            // install file, no binary header or WOPS framing is added.
            if (!string.IsNullOrEmpty(dataBackupFilePath) && File.Exists(dataBackupFilePath))
            {
                result = Utilities.AppendByteArray(result, File.ReadAllBytes(dataBackupFilePath));
            }
            result = Utilities.AppendByteArray(result, uelEnd.ToByteArray());

            return result;
        }
    }

    //===============================
    //      General
    //===============================
    public struct UEL
    {
        public ASCII uelEsc;
        public string uelContent;

        /// <summary>
        /// The parameter is ignored. It exists because new UEL() on a struct skips this constructor
        /// and leaves the fields at their defaults, so callers pass string.Empty to get the escape
        /// and content set.
        /// </summary>
        public UEL(string NullParam = "")
        {
            this.uelEsc = ASCII.ESC;
            this.uelContent = "%-12345X";
        }

        /// <summary>
        /// Output is the ESC byte followed by the UTF-8 bytes of "%-12345X", the PJL universal exit
        /// sequence.
        /// </summary>
        public byte[] ToByteArray()
        {
            UTF8Encoding encoding = new UTF8Encoding();

            byte[] result = new byte[0];

            result = Utilities.AppendByteArray(result, (byte)this.uelEsc);
            result = Utilities.AppendByteArray(result, encoding.GetBytes(this.uelContent));

            return result;
        }
    }
    public struct PJL_ENTER_LANGUAGE
    {
        public ASCII pjlApetail;
        public ASCII pjlCr;
        public ASCII pjlLf;
        public string pjlContent;

        /// <summary>
        /// Same ignored parameter as UEL: it makes the callers' new
        /// PJL_ENTER_LANGUAGE(string.Empty) run this constructor.
        /// </summary>
        public PJL_ENTER_LANGUAGE(string NullParam = "")
        {
            this.pjlApetail = ASCII.CharApetail;
            this.pjlCr = ASCII.CR;
            this.pjlLf = ASCII.LF;
            this.pjlContent = "PJL ENTER LANGUAGE=DOWNLOAD";
        }

        /// <summary>
        /// Writes the CharApetail byte, the command text, then CR and LF, so the command forms one
        /// line.
        /// </summary>
        public byte[] ToByteArray()
        {
            UTF8Encoding encoding = new UTF8Encoding();

            byte[] result = new byte[0];

            result = Utilities.AppendByteArray(result, (byte)this.pjlApetail);
            result = Utilities.AppendByteArray(result, encoding.GetBytes(this.pjlContent));
            result = Utilities.AppendByteArray(result, (byte)this.pjlCr);
            result = Utilities.AppendByteArray(result, (byte)this.pjlLf);

            return result;
        }
    }
    
    //===============================
    //      WOPS_Command - List
    //===============================
    //[Command #1] CASE 1: INSTALL - Widget
    //[Command #2] CASE 2: UPDATE/UPGRADE - Widget //Install 포맷과 같음.
    public struct WOPS_CMD_INSTALL_OR_UPDATE_WIDGET_STR
    {
        public E_WOPS_CMD cmd;

        public E_WOPS_DTYPE dataType;
        public string widgetID;
        public WGT_VER_INF widgetVer;
        public WGT_FRMWK_INF framework;

        public int compressFlg;
        public int encryptFlg;
        public int[] param;

        public int dataSize;
        public byte[] dataWidget;

        /// <summary>
        /// The data type is fixed to widget, the compress and encrypt flags to 1 and 0, and the
        /// three params to zero. dataSize is stored as passed and is not compared with dataWidget's
        /// length.
        /// </summary>
        public WOPS_CMD_INSTALL_OR_UPDATE_WIDGET_STR(E_WOPS_CMD cmd, string widgetID, WGT_VER_INF widgetVer, WGT_FRMWK_INF framework, int dataSize, byte[] dataWidget)
        {
            this.cmd = cmd;

            this.dataType = E_WOPS_DTYPE.WOPS_DTYPE_WIDGET;
            this.widgetID = widgetID;
            this.widgetVer = widgetVer;
            this.framework = framework;

            this.compressFlg = 1;
            this.encryptFlg = 0;
            this.param = new int[3];

            this.dataSize = dataSize;
            this.dataWidget = dataWidget;
        }

        /// <summary>
        /// Field order here is the wire layout. widgetID is raw UTF-8 with no length prefix or
        /// terminator, so its byte count moves the offset of every later field.
        /// </summary>
        public byte[] ToByteArray()
        {
            UTF8Encoding encoding = new UTF8Encoding();

            byte[] result = new byte[0];

            result = Utilities.AppendByteArray(result, Int32ToBigEndien.Int32ToBE((int)cmd));

            result = Utilities.AppendByteArray(result, Int32ToBigEndien.Int32ToBE((int)dataType));
            result = Utilities.AppendByteArray(result, encoding.GetBytes(widgetID));
            result = Utilities.AppendByteArray(result, widgetVer.ToByteArray());
            result = Utilities.AppendByteArray(result, framework.ToByteArray());

            result = Utilities.AppendByteArray(result, Int32ToBigEndien.Int32ToBE(compressFlg));
            result = Utilities.AppendByteArray(result, Int32ToBigEndien.Int32ToBE(encryptFlg));
            result = Utilities.AppendByteArray(result, param.Select(i => Int32ToBigEndien.Int32ToBE(i)).ToList().SelectMany(a => a).ToArray());

            result = Utilities.AppendByteArray(result, Int32ToBigEndien.Int32ToBE(dataSize));
            result = Utilities.AppendByteArray(result, dataWidget);

            return result;
        }
    }

    //[Command #5] CASE 5: DELETE - Widget
    public struct WOPS_CMD_DELETE_STR
    {
        public E_WOPS_CMD cmd;

        public E_WOPS_DTYPE dataType;
        public string widgetID;
        public int[] param;

        /// <summary>
        /// Only the widget ID varies: the command is delete, the data type is widget and the three
        /// params are zero.
        /// </summary>
        public WOPS_CMD_DELETE_STR(string widgetID)
        {
            this.cmd = E_WOPS_CMD.WOPS_CMD_DELETE;
            this.dataType = E_WOPS_DTYPE.WOPS_DTYPE_WIDGET;
            this.widgetID = widgetID;
            this.param = new int[3];
        }

        public byte[] ToByteArray()
        {
            UTF8Encoding encoding = new UTF8Encoding();

            byte[] result = new byte[0];

            result = Utilities.AppendByteArray(result, Int32ToBigEndien.Int32ToBE((int)cmd));

            result = Utilities.AppendByteArray(result, Int32ToBigEndien.Int32ToBE((int)dataType));
            result = Utilities.AppendByteArray(result, encoding.GetBytes(widgetID));
            result = Utilities.AppendByteArray(result, param.Select(i => Int32ToBigEndien.Int32ToBE(i)).ToList().SelectMany(a => a).ToArray());

            return result;
        }
    }

    /// <summary>
    /// Bare command marker made of the command code followed by four zero ints. The WOPS part uses
    /// it for its start and end commands.
    /// </summary>
    public struct WOPS_CMD_STR
    {
        public E_WOPS_CMD cmd;

        public int[] param;

        //Constructor
        public WOPS_CMD_STR(E_WOPS_CMD cmd)
        {
            this.cmd = cmd;
            this.param = new int[4];
        }

        public byte[] ToByteArray()
        {
            byte[] result = new byte[0];

            result = Utilities.AppendByteArray(result, Int32ToBigEndien.Int32ToBE((int)cmd));
            result = Utilities.AppendByteArray(result, param.Select(i => Int32ToBigEndien.Int32ToBE(i)).ToList().SelectMany(a => a).ToArray());

            return result;
        }
    }

    //[Command #8] Restore
    public struct WOPS_CMD_RESTORE_STR
    {
        private E_WOPS_CMD cmd;
        private E_WOPS_DTYPE dataType;
        private int[] param1;
        private int[] param2;

        /// <summary>
        /// Takes no real input. The ignored parameter lets new WOPS_CMD_RESTORE_STR(string.Empty)
        /// run this constructor, which sets the data type to ALL and both param groups to zero.
        /// </summary>
        public WOPS_CMD_RESTORE_STR(string NullParam = "")
        {
            this.cmd = E_WOPS_CMD.WOPS_CMD_DELETE;
            this.dataType = E_WOPS_DTYPE.WOPS_DTYPE_ALL;
            this.param1 = new int[4];
            this.param2 = new int[4];
        }

        /// <summary>
        /// Writes the command, the data type, then param1's four ints and param2's four ints, each
        /// through Int32ToBE.
        /// </summary>
        public byte[] ToByteArray()
        {
            byte[] result = new byte[0];

            result = Utilities.AppendByteArray(result, Int32ToBigEndien.Int32ToBE((int)cmd));

            result = Utilities.AppendByteArray(result, Int32ToBigEndien.Int32ToBE((int)dataType));
            result = Utilities.AppendByteArray(result, param1.Select(i => Int32ToBigEndien.Int32ToBE(i)).ToList().SelectMany(a => a).ToArray());
            result = Utilities.AppendByteArray(result, param2.Select(i => Int32ToBigEndien.Int32ToBE(i)).ToList().SelectMany(a => a).ToArray());

            return result;
        }
    }
}
