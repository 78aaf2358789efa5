/*
 * Tests work sent to printers: install and uninstall command files, widget validation, backup and
 * restore, and firmware checks and updates. Printers are started at loopback addresses with
 * StandIn.Printer, and the results are read back from them. Command files are turned into text by
 * printer.py --parse, run through python3. Private MainForm statics and methods are reached
 * through CallMainForm and MainFormField. Values set in PrinterData.gPrinterList and MainForm
 * fields stay set for other tests in the process.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using ClonerMetro.Common;
using ClonerMetro.Common.CommandFile;
using ClonerMetro.Common.Downloader;
using ClonerMetro.Common.JSon;
using ClonerMetro.Common.Validation.ValidationConstructor;
using ClonerMetro.PrinterListControl;
using ClonerMetro.PrinterManagement;
using ClonerMetro.WidgetInstallUninstallUpdate;
using ClonerMetro.WidgetManagement;
using Xunit;

namespace ClonerMetro.Tests
{
    public class PrinterJobsTests
    {
        /// <summary>
        /// Returns the parser's trimmed standard output. The output is read to the end before
        /// WaitForExit, so a full pipe cannot block the child process.
        /// </summary>
        private static string Parse(string commandFile)
        {
            Process parser = Process.Start(new ProcessStartInfo("python3", StandIn.Root + "/stubs/printer/printer.py --parse \"" + commandFile + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string output = parser.StandardOutput.ReadToEnd().Trim();
            parser.WaitForExit();
            return output;
        }

        /// <summary>
        /// Invokes a private static MainForm method by name. The arguments must match its
        /// parameters in order.
        /// </summary>
        private static object CallMainForm(string method, params object[] arguments)
        {
            return typeof(MainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, arguments);
        }

        /// <summary>
        /// Writes the field only when value is non-null, then returns the current value. A null
        /// field therefore cannot be set here; passing null just reads.
        /// </summary>
        private static object MainFormField(string field, object value = null)
        {
            FieldInfo info = typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Static);
            if (value != null)
            {
                info.SetValue(null, value);
            }
            return info.GetValue(null);
        }

        [Fact]
        public void InstallAndUninstall_AreSentToThePrinter_AndReadBack()
        {
            StandIn.Settings();
            Directory.CreateDirectory(Path.GetDirectoryName(AppSetting.gsWidgetsFolderEmpty));
            File.WriteAllText(AppSetting.gsWidgetsFolderEmpty, "icon");
            PRINT_SETTING printer = new PRINT_SETTING { ipv4Address = "127.0.0.27", macAddress = "001122334427", sysOID = "1.3.6.1.4.1.2699.1.2" };
            using (StandIn.Repository())
            using (StandIn.Printer("127.0.0.27", "Printer-A", "--widget COPYCNTR,1.0.0,1.0.0"))
            {
                List<WidgetCatalogInfo> catalogue = WidgetManager.Instance.ServerWidgetInfos.WidgetCatalog.ListWidgetCatalogInfo;
                // Three commands: install WEATHER1, delete COPYCNTR (which the printer starts
                // with), and install MISSING1. The parsed output below lists only the first two,
                // so MISSING1 must be dropped without failing the whole request.
                printer.listCommand = new Dictionary<WidgetAppInfo, E_WOPS_CMD>
                {
                    { catalogue.Single(t => t.ID == "WEATHER1").WidgetAppInfo.WidgetAppInfo, E_WOPS_CMD.WOPS_CMD_INSTALL },
                    { catalogue.Single(t => t.ID == "COPYCNTR").WidgetAppInfo.WidgetAppInfo, E_WOPS_CMD.WOPS_CMD_DELETE },
                    { new WidgetAppInfo { ID = "MISSING1", Version = new Version { Major = "1", Minor = "0", Revision = "0" }, Framework = new Framework { Major = "1", Minor = "0", Revision = "0" }, Widget_URL = "http://127.0.0.1:8000/widgets/MISSING1.wgt" }, E_WOPS_CMD.WOPS_CMD_INSTALL },
                };
                CreateInstallUninstallUpdateCommandFile creator = new CreateInstallUninstallUpdateCommandFile();
                // Chain of responsibility: once the command file is written, the request is
                // expected to pass to SendWidgetToPrinter, so one ProcessRequest both builds and
                // sends.
                creator.SetSuccessor(new SendWidgetToPrinter());
                printer = new ClonerMetro.PrinterManagement.GetPrinterInfoFromDataFile().GetPrinterInfo(printer);
                Assert.True(creator.ProcessRequest(printer));
                // The INSTALL line carries the widget file's size in bytes, so the expected text
                // is built from the local file's length.
                string widgetSize = new FileInfo(catalogue.Single(t => t.ID == "WEATHER1").WidgetAppInfo.WidgetAppInfo.Widget_LocalPath).Length.ToString();
                Assert.Equal("INSTALL WEATHER1 1.0.0 fw 1.0.0 size " + widgetSize + "\nDELETE COPYCNTR", Parse(creator.Printer.operationCommandFilePath));

                // Keeps two snapshots, before and after. Before holds only COPYCNTR, after holds
                // only WEATHER1, and the larger timeUpdate marks the after snapshot as newer.
                GetPrinterInfoAfterInstallUninstallUpdateWidget after = new GetPrinterInfoAfterInstallUninstallUpdateWidget();
                after.ProcessRequest(printer);
                Assert.Equal("COPYCNTR", after.PrinterBeforeInstallUninstallUpdateWidget.currentPrinterInfo.Widget.Single().ID);
                Assert.Equal("WEATHER1", after.PrinterAfterInstallUninstallUpdateWidget.currentPrinterInfo.Widget.Single().ID);
                Assert.True(after.PrinterAfterInstallUninstallUpdateWidget.timeUpdate > printer.timeUpdate);

                // Uninstall from the widget list that the printer gives when there is no catalogue
                MainFormField("wgMode", WIDGET_MODE.WIDGET_PRINTER);
                MainFormField("listWidgetWithButton", new List<WidgetManagementButton> { new WidgetManagementButton { PRWGItem = after.PrinterAfterInstallUninstallUpdateWidget.currentPrinterInfo.Widget.Single(), cmdAction = DISPLAY_BUTTON.BUTTON_UNINSTALL } });
                creator = new CreateInstallUninstallUpdateCommandFile();
                // getListCommand builds the command list from listWidgetWithButton set above. No
                // successor is set this time, so the creator only writes the file.
                Assert.True(creator.ProcessRequest((PRINT_SETTING)CallMainForm("getListCommand", printer)));
                Assert.Equal("DELETE WEATHER1", Parse(creator.Printer.operationCommandFilePath));
            }
        }

        [Fact]
        public void ValidationChain_RejectsBadWidgets()
        {
            // One real temp file serves as Widget_LocalPath. noFile points at a name next to it
            // that does not exist.
            string file = Path.GetTempFileName();
            WidgetAppInfo good = new WidgetAppInfo { ID = "WIDGET01", Version = new Version { Major = "1", Minor = "0", Revision = "0" }, Framework = new Framework { Major = "1", Minor = "0", Revision = "0" }, Widget_LocalPath = file };
            WidgetAppInfo shortId = new WidgetAppInfo { ID = "WIDGET1", Version = good.Version, Framework = good.Framework, Widget_LocalPath = file };
            WidgetAppInfo badVersion = new WidgetAppInfo { ID = "WIDGET01", Version = new Version { Major = "1", Minor = "x", Revision = "0" }, Framework = good.Framework, Widget_LocalPath = file };
            WidgetAppInfo noFile = new WidgetAppInfo { ID = "WIDGET01", Version = good.Version, Framework = good.Framework, Widget_LocalPath = file + ".missing" };

            List<System.Exception> errors;
            // Each bad widget has exactly one fault: a 7-character ID, a non-numeric Minor, or a
            // missing file. Install validation must report exactly one error for each.
            foreach (WidgetAppInfo bad in new[] { shortId, badVersion, noFile })
            {
                new WidgetAppInfoValidationConstructor(E_WOPS_CMD.WOPS_CMD_INSTALL).Construct().ProcessRequest(bad, out errors);
                Assert.Single(errors);
            }
            new WidgetAppInfoValidationConstructor(E_WOPS_CMD.WOPS_CMD_UPGRADE).Construct().ProcessRequest(good, out errors);
            Assert.Empty(errors);
            // Delete validation does not look at the file, but it still checks the ID length.
            new WidgetAppInfoValidationConstructor(E_WOPS_CMD.WOPS_CMD_DELETE).Construct().ProcessRequest(noFile, out errors);
            Assert.Empty(errors);
            new WidgetAppInfoValidationConstructor(E_WOPS_CMD.WOPS_CMD_DELETE).Construct().ProcessRequest(shortId, out errors);
            Assert.Single(errors);
        }

        [Fact]
        public void Backup_AndRestore_MoveThePrinterDataBetweenPrinters()
        {
            StandIn.Settings();
            string folder = StandIn.Temp();
            string backup = Path.Combine(folder, "BackupData.data");
            IClonerDownloader downloader = new DownloadFactory().CreateBackupDownloader();
            // Printer-A is started with an ID and passcode, so the first download from it passes
            // admin and 1234.
            using (StandIn.Printer("127.0.0.25", "Printer-A", "--id admin --passcode 1234"))
            {
                using (StandIn.Printer("127.0.0.250", "Printer-B"))
                {
                    Assert.Equal(DownloadResult.Successfully, downloader.DownloadFile("http://127.0.0.25/data/data0006.bin", folder, "A.bin", "admin", "1234", ServerType.Printer, TimeoutType.BackupTimeout));
                    Assert.Equal(SecurityProtocolType.Tls12, ServicePointManager.SecurityProtocol);
                    // Wraps A's data in a restore command file and sends it to B on port 9100. A
                    // return of 1 means it was sent.
                    File.WriteAllBytes(backup, new RESTORE_CMD_FILE(Path.Combine(folder, "A.bin")).ToByteArray());
                    Assert.Equal(1, NativeMethods.Printer_SendData_ViaPort9100("127.0.0.250", backup));

                    // B is read without credentials. It must now hold A's name and be byte for
                    // byte the same as A's data.
                    Assert.Equal(DownloadResult.Successfully, downloader.DownloadFile("http://127.0.0.250/data/data0006.bin", folder, "B.bin", null, null, ServerType.Printer, TimeoutType.BackupTimeout));
                    Assert.Contains("Name=Printer-A", File.ReadAllText(Path.Combine(folder, "B.bin")));
                    Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "A.bin")), File.ReadAllBytes(Path.Combine(folder, "B.bin")));
                }
                // B has been disposed, so sending to its address returns 0.
                Assert.Equal(0, NativeMethods.Printer_SendData_ViaPort9100("127.0.0.250", backup));

                // a failed restore, then one that works, as the restore thread reports them
                CallMainForm("Thread_CopyRestoreAction", folder, "127.0.0.250", "BackupData.data");
                Assert.Equal(APP_ERROR.APP_ERR_OTHER, MainFormField("gThreadCopyRestore_result"));
                CallMainForm("Thread_CopyRestoreAction", folder, "127.0.0.25", "BackupData.data");
                Assert.Equal(APP_ERROR.APP_NO_ERROR, MainFormField("gThreadCopyRestore_result"));

                // A's saved ID and passcode are found by its own address, not by 127.0.0.250's
                Assert.Equal(DownloadResult.Successfully, downloader.DownloadFile("http://127.0.0.25/data/data0006.bin", folder, "A.bin", null, null, ServerType.Printer, TimeoutType.BackupTimeout));
            }
        }

        [Fact]
        public void PrinterInfo_OffersTheFirmwareUpdate_WhenThePrintersVersionIsOlder()
        {
            StandIn.Settings();
            PrinterData.gPrinterList = new List<PRINT_SETTING> { new PRINT_SETTING { ipv4Address = "127.0.0.31", macAddress = "001122334455", sysOID = "1.3.6.1.4.1.2699.1.2", sysName = "Printer-A" } };
            // GetUninitializedObject skips the constructor and all UI setup. SuppressFinalize
            // stops the finalizer from running on this half-built object.
            MainForm form = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
            System.GC.SuppressFinalize(form);
            // The event starts set, so any wait on it inside the worker returns at once.
            typeof(MainForm).GetField("mreThreadGetPrinterInfo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, new ManualResetEvent(true));
            MainFormField("gThreadGetPrinterInfo_Index", 0);
            using (StandIn.Repository())
            using (StandIn.Printer("127.0.0.31", "Printer-A", "--descr \"Torritix 2665dnf; Net 95.21, ESS 1.0.10, EC 2.1\""))
            {
                // The field is static and may hold another test's value, so it is reset before the
                // run.
                MainFormField("gThreadGetPrinterInfo_Result", APP_ERROR.APP_NO_ERROR);
                // Runs the worker method directly on the test thread.
                typeof(MainForm).GetMethod("ThreadFunc_GetPrinterInfo", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                // The printer reports ESS 1.0.10. The repository's firmware for this model is
                // newer, so the result becomes the firmware-update message.
                Assert.Equal(APP_ERROR.APP_MSG_PRINTER_LIST_PRN_FW_NEED_UPDATE, MainFormField("gThreadGetPrinterInfo_Result"));
            }
        }

        [Fact]
        public void UpdateFirmware_RunsTheRepositorysPackage_AndThePrinterReportsItsVersion()
        {
            StandIn.Settings();
            string repository = StandIn.Temp();
            // Copies the repository tree to a temp folder with the same relative paths, so the
            // firmware package can be added without changing the source tree.
            foreach (string file in Directory.GetFiles(StandIn.Root + "/stubs/repository", "*", SearchOption.AllDirectories))
            {
                // Cuts off the Root plus /stubs/repository prefix. For example,
                // Root/stubs/repository/firmware/x lands at repository/firmware/x.
                string target = repository + file.Substring(StandIn.Root.Length + "/stubs/repository".Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            File.Copy(StandIn.Root + "/stubs/firmware/bin/Debug/net48/FirmwarePackage.exe", repository + "/firmware/Torritix2665dnf_ESS110.exe");
            // GetFirmwareServer is called with index 0 of this list. sysOID is the only field set
            // there.
            PrinterData.gPrinterList = new List<PRINT_SETTING> { new PRINT_SETTING { sysOID = "1.3.6.1.4.1.2699.1.2" } };
            using (StandIn.Repository(repository))
            using (StandIn.Printer("127.0.0.29", "Printer-A"))
            {
                GetFWServer.GetFirmwareServer(0);
                Assert.Equal("1.1.0", GetFWServer.fwObject.FWVersion);

                // The package is looked for under the entry's File name in the temp app data
                // folder, joined with a backslash.
                UpdateFirmware.filePath = AppSetting.gsTempAppDataFolder + "\\" + GetFWServer.fwObject.File;
                UpdateFirmware.ip = "127.0.0.29";
                UpdateFirmware.ExtractFirmware();
                Assert.Equal(APP_ERROR.APP_NO_ERROR, UpdateFirmware.getFirmware_result);
                // This path names a file that was never fetched, so RunUpdate must report
                // APP_ERR_FAIL_GET_FIRMWARE.
                UpdateFirmware.filePath = AppSetting.gsTempAppDataFolder + "\\Torritix2665dnf_ESS120.exe";
                UpdateFirmware.RunUpdate();
                Assert.Equal(APP_ERROR.APP_ERR_FAIL_GET_FIRMWARE, UpdateFirmware.getFirmware_result);

                StringBuilder mac = new StringBuilder(3100), oid = new StringBuilder(3100), descr = new StringBuilder(3100), name = new StringBuilder(3100);
                StringBuilder location = new StringBuilder(3100), hrDescr = new StringBuilder(3100);
                // Polls up to 100 times at 100 ms, about 10 seconds. The printer may report the
                // new version only some time after the update was sent.
                for (int i = 0; i < 100 && !descr.ToString().Contains("ESS 1.1.0"); i++)
                {
                    Thread.Sleep(100);
                    NativeMethods.Printer_GetInfo_From_Address("127.0.0.29", "public", mac, oid, descr, name, location, hrDescr, null);
                }
                // The whole description must match, not just the ESS part.
                Assert.Equal("Torritix 2665dnf; Net 95.21, ESS 1.1.0, EC 2.1", descr.ToString());
            }
        }
    }
}
