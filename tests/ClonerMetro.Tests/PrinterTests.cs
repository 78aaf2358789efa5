using System;
using System.Linq;
using System.Text;
using System.Threading;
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
                NativeMethods.PrinterSearch_REQ_Start("1.3.6.1.4.1.9999.1\n1.3.6.1.4.1.2699.1.2");
                while (NativeMethods.PrinterSearch_Is_Running() != 0)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(1, NativeMethods.PrinterSearch_Result_GetNum());
                Assert.Equal(1, NativeMethods.PrinterSearch_Result_GetInfo(0, mac, oid, descr, name, location, hrDescr, ipv4, ipv6));
                Assert.Equal("127.0.0.21", ipv4.ToString());
                Assert.Equal("Printer-A", name.ToString());

                NativeMethods.PrinterSearch_REQ_Start("1.3.6.1.4.1.9999.1");
                while (NativeMethods.PrinterSearch_Is_Running() != 0)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(0, NativeMethods.PrinterSearch_Result_GetNum());
            }
        }

        [Fact]
        public void GetPrinterInfoFromDataFile_ReadsTheWidgetList_OrLeavesItNull()
        {
            StandIn.Settings();
            PRINT_SETTING printer = new PRINT_SETTING { ipv4Address = "127.0.0.23", macAddress = "001122334423" };
            using (StandIn.Printer("127.0.0.23", "Printer-A", "--widget SCANMAIL,1.2.0,1.0.0"))
            {
                printer = new GetPrinterInfoFromDataFile().GetPrinterInfo(printer);
            }
            Assert.Equal("SCANMAIL", printer.currentPrinterInfo.Widget.Single().ID);
            Assert.Equal("2", printer.currentPrinterInfo.Widget.Single().Version.Minor);
            Assert.Equal("1", printer.currentPrinterInfo.DevicesInfo.Framework.Major);
            Assert.True(printer.timeUpdate > 0);

            printer = new GetPrinterInfoFromDataFile().GetPrinterInfo(new PRINT_SETTING { ipv4Address = "127.0.0.24", macAddress = "001122334424" });
            Assert.Null(printer.currentPrinterInfo);
        }

        [Theory]
        [InlineData("Torritix 2665dnf; Net 95.21, ESS 1.2.3, EC 2.1", "", "1.2.3")]
        [InlineData("M181; Net 1.0, Controller 20150328", "", "20150328")]
        [InlineData("Torritix 2665dnf", "Torritix 2665dnf; ESS 4.5.6", "4.5.6")]
        [InlineData("Torritix 2665dnf", "Torritix 2665dnf", "")]
        public void ExtractFWFromInfoMIB_ReadsEssOrController(string sysDescr, string hrDeviceDescr, string expected)
        {
            Assert.Equal(expected, ExtractFWFromInfoMIB.GetFWFromInfoMIB(sysDescr, hrDeviceDescr));
        }
    }
}
