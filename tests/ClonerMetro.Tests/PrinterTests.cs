/*
 * Tests printer discovery and SNMP reads, firmware version parsing, widget framework comparison,
 * and drawing and resource handling in custom controls. The native calls go to printers that
 * StandIn.Printer starts at loopback addresses. For the search, the test sets the
 * PRINTERLIB_SEARCH_LIST environment variable. The control tests call OnPaint or private methods
 * by reflection, then check pixels in a Bitmap, or check whether fonts and images from an earlier
 * call were kept or disposed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ClonerMetro.Common.CommandFile;
using ClonerMetro.ControlsCustom;
using ClonerMetro.Common.JSon;
using ClonerMetro.MetroControlManagement;
using ClonerMetro.PrinterListControl;
using ClonerMetro.PrinterManagement;
using Xunit;

namespace ClonerMetro.Tests
{
    public class PrinterTests
    {
        [Fact]
        public void GetInfoFromAddress_AndSearch_ReadThePrinterBySnmp()
        {
            using (StandIn.Printer("127.0.0.21", "Printer-A"))
            {
                // Each StringBuilder's capacity bounds the text the native call can write into it.
                StringBuilder mac = new StringBuilder(3100), oid = new StringBuilder(3100), descr = new StringBuilder(3100), name = new StringBuilder(3100);
                StringBuilder location = new StringBuilder(3100), hrDescr = new StringBuilder(3100), ipv4 = new StringBuilder(3100), ipv6 = new StringBuilder(3100);
                Assert.Equal(1, NativeMethods.Printer_GetInfo_From_Address("127.0.0.21", "public", mac, oid, descr, name, location, hrDescr, null));
                Assert.Equal("001122334455", mac.ToString());
                Assert.Equal("1.3.6.1.4.1.2699.1.2", oid.ToString());
                Assert.Equal("Printer-A", name.ToString());
                Assert.Equal("Lab", location.ToString());
                Assert.Equal("Torritix 2665dnf; ESS 1.0.0", hrDescr.ToString());
                Assert.Equal(0, NativeMethods.Printer_GetInfo_From_Address("127.0.0.21", "private", mac, oid, descr, name, location, hrDescr, null));

                Environment.SetEnvironmentVariable("PRINTERLIB_SEARCH_LIST", "127.0.0.21 127.0.0.22");
                // The argument is a newline-separated list of sysOIDs to match. The printer at .21
                // matches the second one, so there is one result.
                NativeMethods.PrinterSearch_REQ_Start("1.3.6.1.4.1.9999.1\n1.3.6.1.4.1.2699.1.2");
                // The search runs in the background. Poll until it reports it has stopped.
                while (NativeMethods.PrinterSearch_Is_Running() != 0)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(1, NativeMethods.PrinterSearch_Result_GetNum());
                Assert.Equal(1, NativeMethods.PrinterSearch_Result_GetInfo(0, mac, oid, descr, name, location, hrDescr, ipv4, ipv6));
                Assert.Equal("127.0.0.21", ipv4.ToString());
                Assert.Equal("Printer-A", name.ToString());

                // With only the first OID no printer matches, so the count is 0.
                NativeMethods.PrinterSearch_REQ_Start("1.3.6.1.4.1.9999.1");
                while (NativeMethods.PrinterSearch_Is_Running() != 0)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(0, NativeMethods.PrinterSearch_Result_GetNum());
            }
        }

        [Fact]
        public void DlgAddPrinter_KeepsTheFontsOfItsResultRowsAcrossRefreshes()
        {
            StandIn.Settings();
            StandIn.Texts();
            // The static search result list must be set before the dialog reads it.
            DlgAddPrinter.gCurrentSearchPrinterList = new System.Collections.Generic.List<PRINT_SETTING> { new PRINT_SETTING { sysName = "Printer-A", sysDescr = "Torritix 2665dnf", ipv4Address = "127.0.0.2" } };
            using (DlgAddPrinter dialog = new DlgAddPrinter())
            {
                MethodInfo update = typeof(DlgAddPrinter).GetMethod("UpdateSearchResult", BindingFlags.NonPublic | BindingFlags.Instance);
                update.Invoke(dialog, null);
                Label name = ((Label[])typeof(DlgAddPrinter).GetField("mDetail_Name", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog))[0];
                Font first = name.Font;
                // The second UpdateSearchResult must keep the same Font object on the first row's
                // label, not replace it.
                update.Invoke(dialog, null);
                Assert.Same(first, name.Font);
            }
        }

        [Fact]
        public void GetPrinterInfoFromDataFile_ReadsTheWidgetList_OrLeavesItNull()
        {
            StandIn.Settings();
            PRINT_SETTING printer = new PRINT_SETTING { ipv4Address = "127.0.0.23", macAddress = "001122334423" };
            using (StandIn.Printer("127.0.0.23", "Printer-A", "--widget SCANMAIL,1.2.0,1.0.0"))
            {
                // Reads while the printer is running. The assertions after the using block work on
                // the returned copy.
                printer = new GetPrinterInfoFromDataFile().GetPrinterInfo(printer);
            }
            Assert.Equal("SCANMAIL", printer.currentPrinterInfo.Widget.Single().ID);
            // The --widget value gives version 1.2.0, whose Minor is 2.
            Assert.Equal("2", printer.currentPrinterInfo.Widget.Single().Version.Minor);
            Assert.Equal("1", printer.currentPrinterInfo.DevicesInfo.Framework.Major);
            Assert.True(printer.timeUpdate > 0);

            printer = new GetPrinterInfoFromDataFile().GetPrinterInfo(new PRINT_SETTING { ipv4Address = "127.0.0.24", macAddress = "001122334424" });
            Assert.Null(printer.currentPrinterInfo);
        }

        [Fact]
        public void ParseHostPort_KeepsThePortGivenWithAnIPv6Address()
        {
            // The port is taken after the closing bracket. With no port, Port is 0.
            Assert.Equal(8080, Common.Utilities.ParseHostPort("[::1]:8080").Port);
            Assert.Equal(0, Common.Utilities.ParseHostPort("[::1]").Port);
        }

        /// <summary>
        /// Cases: ESS in sysDescr; Controller when there is no ESS; hrDeviceDescr when sysDescr has
        /// no version; empty when neither has one.
        /// </summary>
        [Theory]
        [InlineData("Torritix 2665dnf; Net 95.21, ESS 1.2.3, EC 2.1", "", "1.2.3")]
        [InlineData("M181; Net 1.0, Controller 20150328", "", "20150328")]
        [InlineData("Torritix 2665dnf", "Torritix 2665dnf; ESS 4.5.6", "4.5.6")]
        [InlineData("Torritix 2665dnf", "Torritix 2665dnf", "")]
        public void ExtractFWFromInfoMIB_ReadsEssOrController(string sysDescr, string hrDeviceDescr, string expected)
        {
            Assert.Equal(expected, ExtractFWFromInfoMIB.GetFWFromInfoMIB(sysDescr, hrDeviceDescr));
        }

        [Theory]
        [InlineData("2.0.0", "1.5.0", true)]
        [InlineData("1.0.0", "1.1.0", false)]
        public void WidgetFramework_IsSupportedByANewerPrinterFramework(string printer, string widget, bool expected)
        {
            // Each version string is split into the Major, Minor and Revision fields.
            string[] p = printer.Split('.'), w = widget.Split('.');
            MainForm form = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
            GC.SuppressFinalize(form);
            // The widget info comes first, then the printer info. A 1.5.0 widget on a 2.0.0
            // printer is supported; 1.1.0 on 1.0.0 is not.
            object supported = typeof(MainForm).GetMethod("compareWidgetFrameWork", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[]
            {
                new WidgetAppInfo { Framework = new Framework { Major = w[0], Minor = w[1], Revision = w[2] } },
                new PrinterInfo { DevicesInfo = new DevicesInfo { Framework = new Framework { Major = p[0], Minor = p[1], Revision = p[2] } } }
            });
            Assert.Equal(expected, supported);
        }

        [Fact]
        public void CheckboxMetro_DrawsTheCheckMarkInsideItsCenteredBox()
        {
            using (CheckboxMetro box = new CheckboxMetro { Checked = true, Size = new Size(100, 40) })
            using (Bitmap bitmap = new Bitmap(100, 40))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                typeof(CheckboxMetro).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new PaintEventArgs(graphics, new Rectangle(0, 0, 100, 40)) });
                // Collects the rows where the leftmost 16 columns hold the check colour (42, 172,
                // 233).
                int[] rows = Enumerable.Range(0, 40).Where(y => Enumerable.Range(0, 16).Any(x => bitmap.GetPixel(x, y).ToArgb() == Color.FromArgb(42, 172, 233).ToArgb())).ToArray();
                Assert.NotEmpty(rows);
                // For height 40 the mark must lie in rows 13 to 28, that is 20 - 7 to 20 + 8, so
                // the box is centered vertically.
                Assert.InRange(rows.Min(), 40 / 2 - 7, 40 / 2 + 8);
                Assert.InRange(rows.Max(), 40 / 2 - 7, 40 / 2 + 8);
            }
        }

        [Fact]
        public void ButtonMetro_DrawsRightAlignedTextInsideItsPadding()
        {
            using (ButtonMetro button = new ButtonMetro { Text = "Printer", Size = new Size(200, 40), Padding = new Padding(40, 0, 40, 0), TextAlign = ContentAlignment.MiddleRight, BackColor = Color.White, ForeColor = Color.Black })
            using (Bitmap bitmap = new Bitmap(200, 40))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                typeof(ButtonMetro).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { new PaintEventArgs(graphics, new Rectangle(0, 0, 200, 40)) });
                // Columns holding any non-white pixel show where the text was drawn.
                int[] columns = Enumerable.Range(0, 200).Where(x => Enumerable.Range(0, 40).Any(y => bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb())).ToArray();
                Assert.NotEmpty(columns);
                // The right padding is 40, so right-aligned text ends near 200 - 40 = 160. The
                // range down to 150 allows for space after the last glyph.
                Assert.InRange(columns.Max(), 150, 160);
            }
        }

        [Fact]
        public void WidgetManagementButton_ReleasesTheIconItShowedBefore()
        {
            StandIn.Texts();
            string icon = Path.Combine(StandIn.Temp(), "icon.png");
            File.Copy(StandIn.Root + "/stubs/repository/icons/blank.png", icon);
            // In server mode the button shows the icon at SVWGItem.Icon_LocalPath.
            using (WidgetManagementButton button = new WidgetManagementButton { widgetMode = WIDGET_MODE.WIDGET_SERVER, SVWGItem = new WidgetAppInfo { ID = "WEATHER1", Icon_LocalPath = icon } })
            {
                PictureBox picture = (PictureBox)typeof(WidgetManagementButton).GetField("picBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button);
                Label name = (Label)typeof(WidgetManagementButton).GetField("lb_AppName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button);
                button.SetScale(1);
                Image first = picture.Image;
                Font firstFont = name.Font;
                // A second SetScale must load a new image and dispose the old image and font.
                // Width on a disposed Image and GetHeight on a disposed Font both throw
                // ArgumentException.
                button.SetScale(1);
                Assert.NotSame(first, picture.Image);
                Assert.Throws<ArgumentException>(() => first.Width);
                Assert.Throws<ArgumentException>(() => firstFont.GetHeight());
            }
        }

        [Fact]
        public void DlgInputPasscode_ShowsTheProxyTextsForAGivenId_AndKeepsThePasscodeAsTyped()
        {
            StandIn.Texts();
            using (Control parent = new Control { Size = new Size(1080, 340) })
            using (DlgInputPasscode dialog = new DlgInputPasscode(parent, DlgInputPasscode.TypeInputDialog.Proxy) { cert_id = "user", cert_pass = " pass word " })
            {
                BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
                // Runs the Load handler directly, without showing the dialog. In Proxy mode the
                // message label gets the proxy user ID and password text.
                typeof(DlgInputPasscode).GetMethod("DlgInputPasscode_Load", flags).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
                Assert.Equal(Localize.GetLocalize("IDS_MSG_INPUT_PROXY_MSG_ENTER_USER_ID_PASSWORD"), ((Label)typeof(DlgInputPasscode).GetField("lblMessage", flags).GetValue(dialog)).Text);
                // The OK click must keep the leading, inner and trailing spaces of the passcode.
                typeof(DlgInputPasscode).GetMethod("btn_OK_Click", flags).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
                Assert.Equal(" pass word ", dialog.cert_pass);
            }
        }
    }
}
