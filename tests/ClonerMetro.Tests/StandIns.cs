using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using ClonerMetro.Common.Downloader;

namespace ClonerMetro.Tests
{
    // Starts the stand-ins of stubs/ for a test and stops them after it
    public sealed class StandIn : IDisposable
    {
        /// <summary>
        /// Five levels above the test binary folder; the stubs/ paths in Printer and Repository are
        /// built from it.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
        private readonly Process process;

        private StandIn(string arguments, string address, int port)
        {
            process = Process.Start(new ProcessStartInfo("python3", arguments) { UseShellExecute = false, RedirectStandardError = true });
            // Standard error is read asynchronously and discarded, so the child cannot stall on a
            // full pipe.
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            // Polls up to 50 times, 100 ms apart (about 5 seconds); if the port never opens, the
            // constructor still returns without error.
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    new TcpClient(address, port).Close();
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public static StandIn Printer(string address, string name, string extra = "")
        {
            // Each printer gets its own new state folder; extra is appended to the arguments
            // unchanged.
            string state = Temp();
            return new StandIn(string.Format("{0}/stubs/printer/printer.py --address {1} --oid 1.3.6.1.4.1.2699.1.2 --name {2} --mac 00:11:22:33:44:55 --location Lab "
                + "--descr \"Torritix 2665dnf; Net 95.21, ESS 1.0.0, EC 2.1\" --hrdescr \"Torritix 2665dnf; ESS 1.0.0\" --framework 1.0.0 --state {3} {4}", Root, address, name, state, extra), address, 9100);
        }

        public static StandIn Repository(string directory = null)
        {
            return new StandIn(string.Format("-m http.server --bind 127.0.0.1 8000 --directory {0}", directory ?? Root + "/stubs/repository"), "127.0.0.1", 8000);
        }

        public static string Temp()
        {
            // A GUID-named folder under the system temp path, so calls never collide; nothing here
            // deletes it.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        }

        // The program's texts, read from the Cloner.xml beside the tests
        public static void Texts()
        {
            // Sets a private static field by reflection; a missing field makes GetField return
            // null and this line throw.
            typeof(Localize).GetField("_LOCALIZE_FILE", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Cloner.xml"));
        }

        public static void Settings()
        {
            AppSetting.gAppSettingFileDebug = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppSetting._SETTING_FILE_DEBUG);
            AppSetting.InitSetting();
            // Clears the connected-server list and, below, empties the temp app data folder, so
            // each test starts with no leftovers.
            ServersConnected.ListServerConnected.Clear();
            if (Directory.Exists(AppSetting.gsTempAppDataFolder))
            {
                Directory.Delete(AppSetting.gsTempAppDataFolder, true);
            }
            Directory.CreateDirectory(AppSetting.gsTempAppDataFolder);
        }

        public void Dispose()
        {
            // Waiting for exit ensures the process has ended before a later test starts another on
            // the same port.
            process.Kill();
            process.WaitForExit();
        }
    }
}
