// Stand-in for the printer vendor's self-extracting firmware package and the
// firmware updater it contains (outside programs that ClonerMetro downloads
// and starts, see UpdateFirmware.cs), for running ClonerMetro under Mono.
//
//   FirmwarePackage.exe /auto
//       extracts beside itself a folder named after its own file name without
//       extension, holding the updater (a copy of this program, Updater.exe)
//       and the firmware file firmware.prn for ESS version EssVersion.
//   Updater.exe /File:<prn> /Port:LAN /Opt:<printer address>
//       sends the .prn file to TCP port 9100 of the printer and exits.
//
// The package is served by the repository stand-in under the file name the
// firmware XML gives; EssVersion must equal that XML's essver.
using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;

static class FirmwarePackage
{
    const string EssVersion = "1.1.0";
    const string UpdaterName = "Updater.exe";
    const string PrnName = "firmware.prn";
    const int PrinterPort = 9100;

    static int Main(string[] args)
    {
        string file = null, opt = null;
        bool auto = false;
        foreach (string a in args)
        {
            if (a.Equals("/auto", StringComparison.OrdinalIgnoreCase)) auto = true;
            else if (a.StartsWith("/File:", StringComparison.OrdinalIgnoreCase)) file = a.Substring(6);
            else if (a.StartsWith("/Opt:", StringComparison.OrdinalIgnoreCase)) opt = a.Substring(5);
        }
        try
        {
            if (file != null && opt != null) return Send(LocalPath(file), opt);
            if (auto) return Extract();
            Console.Error.WriteLine("usage: FirmwarePackage /auto | /File:<prn> /Port:LAN /Opt:<address>");
            return 2;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("FirmwarePackage: " + e.Message);
            return 1;
        }
    }

    // ClonerMetro passes Windows paths ('\'); make them usable on Linux.
    static string LocalPath(string p)
    {
        return Path.DirectorySeparatorChar == '/' ? p.Replace('\\', '/') : p;
    }

    static int Extract()
    {
        string self = LocalPath(Assembly.GetEntryAssembly().Location);
        string dir = Path.Combine(Path.GetDirectoryName(self), Path.GetFileNameWithoutExtension(self));
        Directory.CreateDirectory(dir);
        File.Copy(self, Path.Combine(dir, UpdaterName), true);

        byte[] uel = Encoding.ASCII.GetBytes("\x1b%-12345X");
        using (var prn = new FileStream(Path.Combine(dir, PrnName), FileMode.Create))
        {
            byte[] head = Encoding.ASCII.GetBytes("\x1b%-12345X@PJL UPGRADE ESS=" + EssVersion + "\r\n");
            byte[] payload = Encoding.ASCII.GetBytes("FIRMWARE-STAND-IN\r\n");
            prn.Write(head, 0, head.Length);
            prn.Write(payload, 0, payload.Length);
            prn.Write(uel, 0, uel.Length);
        }
        return 0;
    }

    static int Send(string prnPath, string address)
    {
        byte[] data = File.ReadAllBytes(prnPath);
        string host = address.Trim().TrimStart('[').TrimEnd(']');
        using (var client = new TcpClient())
        {
            client.Connect(host, PrinterPort);
            NetworkStream s = client.GetStream();
            s.Write(data, 0, data.Length);
            client.Client.Shutdown(SocketShutdown.Send);
            // wait (briefly) for the printer to close its side
            client.ReceiveTimeout = 5000;
            var buf = new byte[256];
            try { while (s.Read(buf, 0, buf.Length) > 0) { } } catch (IOException) { }
        }
        return 0;
    }
}
