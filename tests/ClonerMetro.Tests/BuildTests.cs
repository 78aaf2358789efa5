/*
 * Tests settings loading, the encoded printer list, the IoC container, localisation, the byte
 * layout of a widget command file and the rolling trace log. The settings tests point AppSetting's
 * static file paths at temporary files copied from the debug settings file. One test restores the
 * encoded path and the local folder at its end, because these statics are shared by every test in
 * the process. The command file test reads big-endian fields at fixed offsets with BigEndian, then
 * checks sizes and checksums against them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ClonerMetro.Common;
using ClonerMetro.Common.CommandFile;
using ClonerMetro.Common.Downloader;
using ClonerMetro.Common.Logger.TraceLog;
using Xunit;

namespace ClonerMetro.Tests
{
    public class BuildTests
    {
        /// <summary>
        /// Writes a temp .ini copy of the debug settings file that leaves out every line starting
        /// with key=. A key that no line has, such as NoSuchKey, gives an unchanged copy.
        /// </summary>
        private static string SettingsWithout(string key)
        {
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppSetting._SETTING_FILE_DEBUG);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            File.WriteAllLines(path, File.ReadAllLines(source).Where(l => !l.StartsWith(key + "=")));
            return path;
        }

        [Fact]
        public void InitSetting_ReadsTheSettingsFile_AndFailsWithoutARequiredKey()
        {
            AppSetting.gAppSettingFileDebug = SettingsWithout("NoSuchKey");
            // InitSetting returns true on success and fills AppSetting.gAppSetting from the file.
            Assert.True(AppSetting.InitSetting());
            Assert.Equal("Torritix 2665dnf", AppSetting.gAppSetting.printerName);
            Assert.Equal(new[] { "1.3.6.1.4.1.2699.1.2" }, AppSetting.gAppSetting.printerSysOIDList);
            Assert.Equal("public", AppSetting.gAppSetting.mibCommunity);
            Assert.Equal(3, AppSetting.gAppSetting.bMaxNum_BackupPrinter);

            AppSetting.gAppSettingFileDebug = SettingsWithout("MibCommunity");
            // MibCommunity is a required key, so loading without it returns false.
            Assert.False(AppSetting.InitSetting());
        }

        [Fact]
        public void InitSetting_FromTheEncodedFile_LeavesNoDecodedCopyNorTempFolder()
        {
            // Saves the shared paths so they can be put back at the end for other tests.
            string encode = AppSetting.gAppSettingFileEncode, local = AppSetting.gAppLocalFolder;
            string folder = StandIn.Temp();
            // The debug path names a file that does not exist, so only the encoded file can supply
            // the settings.
            AppSetting.gAppSettingFileDebug = Path.Combine(folder, "none.ini");
            AppSetting.gAppSettingFileEncode = Path.Combine(folder, AppSetting._SETTING_FILE);
            AppSetting.gAppLocalFolder = folder;
            foreach (string key in new[] { "MibCommunity", "NoSuchKey" })
            {
                string plain = SettingsWithout(key);
                // Points AppDataFolder at the temp folder, so anything InitSetting creates there
                // shows up in the directory check below.
                File.WriteAllLines(plain, File.ReadAllLines(plain).Select(l => l.StartsWith("AppDataFolder=") ? "AppDataFolder=" + folder : l));
                // Writes the encoded settings file at gAppSettingFileEncode from the plain copy.
                NativeMethods.DecodeXMLFile(plain, AppSetting.gAppSettingFileEncode);
                Assert.Equal(key == "NoSuchKey", AppSetting.InitSetting());
                // Whether loading passes or fails, the folder must hold only the encoded file
                // afterwards.
                Assert.Equal(new[] { AppSetting.gAppSettingFileEncode }, Directory.GetFileSystemEntries(folder));
            }
            File.Delete(AppSetting.gAppSettingFileEncode);
            // With no settings file at all, InitSetting fails and leaves the folder empty.
            Assert.False(AppSetting.InitSetting());
            Assert.Empty(Directory.GetFileSystemEntries(folder));
            AppSetting.gAppSettingFileEncode = encode;
            AppSetting.gAppLocalFolder = local;
            StandIn.Settings();
        }

        [Fact]
        public void PrinterData_IsKeptEncodedAcrossInitSetting()
        {
            // Uses a new data folder so the printer list starts empty.
            AppSetting.gsAppDataFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            PrinterData.InitSetting();
            PRINT_SETTING printer = new PRINT_SETTING { macAddress = "001122334455", sysName = "Printer-A", ipv4Address = "127.0.0.2", cert_id = "admin", cert_pass = "1234", cert_bSavePass = true };
            PrinterData.AppendItem(printer);
            printer.sysName = "Printer-B";
            // Index 0 is the only item. Index 1 is past the end, so Replace returns false.
            Assert.True(PrinterData.Replace(printer, 0));
            Assert.False(PrinterData.Replace(printer, 1));
            Assert.False(File.Exists(PrinterData.gPrinterSettingFile));

            // Reloading from disk must give back the replaced name, the passcode and the save
            // flag.
            PrinterData.InitSetting();
            Assert.False(File.Exists(PrinterData.gPrinterSettingFile));
            Assert.Single(PrinterData.gPrinterList);
            Assert.Equal("Printer-B", PrinterData.gPrinterList[0].sysName);
            Assert.Equal("1234", PrinterData.gPrinterList[0].cert_pass);
            Assert.True(PrinterData.gPrinterList[0].cert_bSavePass);
            // The name does not appear in the raw text of PrinterList.dat, so the list is not
            // stored as plain text.
            Assert.DoesNotContain("Printer-B", File.ReadAllText(Path.Combine(AppSetting.gsAppDataFolder, "PrinterList.dat")));

            // Removing the only item and reloading gives an empty list, so removal is written to
            // disk too.
            PrinterData.RemoveItem(0);
            PrinterData.InitSetting();
            Assert.Empty(PrinterData.gPrinterList);
        }

        [Fact]
        public void IocContainer_ResolvesTheRegisteredType()
        {
            IocContainer container = new IocContainer();
            container.Register<IClonerDownloader, ChangeSpecWebClientDownloader>();
            Assert.IsType<ChangeSpecWebClientDownloader>(container.Resolve<IClonerDownloader>());
        }

        [Fact]
        public void Localize_GivesTheEnglishText_AndEmptyForAnUnknownKey()
        {
            StandIn.Texts();
            Assert.Equal("OK", Localize.GetLocalize("IDS_OK"));
            Assert.Equal(string.Empty, Localize.GetLocalize("NO_SUCH_KEY"));
        }

        [Fact]
        public void CommandFile_HasHeaderWopsPartAndChecksums()
        {
            byte[] delete = new WOPS_CMD_DELETE_STR("WIDGET01").ToByteArray();
            byte[] file = new INSTALL_UNINSTALL_UPDATE_CMD_FILE(delete).ToByteArray();

            // Expected layout: uel, then the pjl line, a 64-byte header, the WOPS part, and a
            // closing uel.
            byte[] uel = Encoding.ASCII.GetBytes("\x1b%-12345X");
            byte[] pjl = Encoding.ASCII.GetBytes("@PJL ENTER LANGUAGE=DOWNLOAD\r\n");
            Assert.Equal(uel.Concat(pjl), file.Take(uel.Length + pjl.Length));
            Assert.Equal(uel, file.Skip(file.Length - uel.Length));

            int header = uel.Length + pjl.Length;
            Assert.Equal("KJSMRT-AIO-AG-B\0", Encoding.ASCII.GetString(file, header, 16));
            // Header offsets: 16+16+12 = 44 is the WOPS size, 48 is the WOPS checksum, and 60 is
            // the header checksum, which covers header bytes 0 to 59.
            int sizeWops = BigEndian(file, header + 16 + 16 + 12);
            uint checkSumWops = (uint)BigEndian(file, header + 16 + 16 + 16);
            uint checkSumHeader = (uint)BigEndian(file, header + 16 + 16 + 28);
            byte[] wops = file.Skip(header + 64).Take(sizeWops).ToArray();

            // The WOPS part is a 20-byte start record, the command bytes, and a 20-byte end
            // record. For example, a 40-byte command gives 80, and the total must be a multiple of
            // 4.
            Assert.Equal(20 + delete.Length + 20, sizeWops);
            Assert.Equal(0, sizeWops % 4);
            Assert.Equal((int)E_WOPS_CMD.WOPS_CMD_START, BigEndian(wops, 0));
            Assert.Equal(delete, wops.Skip(20).Take(delete.Length));
            Assert.Equal((int)E_WOPS_CMD.WOPS_CMD_END, BigEndian(wops, 20 + delete.Length));
            Assert.Equal(CheckSum.CalculateCheckSum(wops), checkSumWops);
            Assert.Equal(CheckSum.CalculateCheckSum(file.Skip(header).Take(60).ToArray()), checkSumHeader);
            // Nothing may lie between the parts. The total is prefix, 64, WOPS size and trailing
            // uel.
            Assert.Equal(header + 64 + sizeWops + uel.Length, file.Length);
        }

        [Fact]
        public void Log_StampsEachLine_AndRollsOverIntoNumberedBackups()
        {
            string path = Path.Combine(StandIn.Temp(), "Cloner.log");
            // With these arguments, the stamped line plus three 700 KB writes leave the line and
            // one block in .2, one block each in .1 and the log, and no .3. So each write that
            // would overflow moves the files up one number.
            using (FileStreamWithBackup stream = new FileStreamWithBackup(path, 1, 2, FileMode.Append))
            using (TextWriterTraceListenerWithTime listener = new TextWriterTraceListenerWithTime(stream))
            {
                listener.WriteLine("first");
                listener.Flush();
                byte[] block = new byte[700 * 1024];
                for (int i = 0; i < 3; i++)
                {
                    stream.Write(block, 0, block.Length);
                }
            }
            // Each line written through the listener starts with a year/month/day time stamp in
            // milliseconds.
            Assert.Matches(@"^\d{4}/\d\d/\d\d \d\d:\d\d:\d\d\.\d{3} first", File.ReadAllText(path + ".2"));
            Assert.Equal(700 * 1024, new FileInfo(path + ".1").Length);
            Assert.Equal(700 * 1024, new FileInfo(path).Length);
            Assert.False(File.Exists(path + ".3"));
            using (FileStreamWithBackup stream = new FileStreamWithBackup(path, 1, 2, FileMode.Append))
            {
                byte[] block = new byte[600 * 1024];
                // One thread writes blocks that cause rollovers while this thread calls Flush in a
                // loop. The test passes if neither call throws while they race.
                Thread writer = new Thread(() =>
                {
                    for (int i = 0; i < 20; i++)
                    {
                        stream.Write(block, 0, block.Length);
                    }
                });
                writer.Start();
                while (writer.IsAlive)
                {
                    stream.Flush();
                }
            }
        }

        /// <summary>
        /// Reads four bytes at i as a big-endian int, most significant byte first. For example, 00
        /// 00 01 02 gives 258.
        /// </summary>
        private static int BigEndian(byte[] b, int i)
        {
            return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
        }
    }
}
