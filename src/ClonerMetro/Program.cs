/*
 * Application entry point that prepares settings and helper files, enforces a single running
 * instance, sets up file tracing and runs the main form. Settings load first because every later
 * step reads paths or values from AppSetting. The placeholder widget icon is written from an
 * embedded resource only when its folder does not yet exist, and a proxy INI file with empty
 * username and password entries is created when it is missing.
 */
namespace ClonerMetro
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    using ClonerMetro.Common.Logger.TraceLog;

    static class Program
    {
        [STAThread]
        static void Main()
        {
            /* Init value for appSetting */
            if (!AppSetting.InitSetting())
            {
                MainForm.DisplayMessage(APP_ERROR.APP_ERR_CAN_NOT_LOAD_SETTING);
                MainForm.QuitApp();
            }
            if (!Directory.Exists(Path.GetDirectoryName(AppSetting.gsWidgetsFolderEmpty)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(AppSetting.gsWidgetsFolderEmpty));

                Assembly _assembly = Assembly.GetExecutingAssembly();
                Stream _imageStream = _assembly.GetManifestResourceStream("ClonerMetro.Resources.IconEmpty.png");
                // The resource bytes are copied into the new file with one read and one write.
                if (_imageStream.Length > 0)
                {
                    using (FileStream fileS = File.Create(AppSetting.gsWidgetsFolderEmpty, (int)_imageStream.Length))
                    {
                        byte[] bytes = new byte[_imageStream.Length];
                        _imageStream.Read(bytes, 0, bytes.Length);
                        fileS.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            if(!File.Exists(AppSetting.gProxySettingFilePath))
            {
                Common.IniFileHandle proxyFile = new Common.IniFileHandle(AppSetting.gProxySettingFilePath);
                proxyFile.IniWriteValue(ProxySetting.iniProxySection, ProxySetting.iniKeyPassProxyUsername, string.Empty);
                proxyFile.IniWriteValue(ProxySetting.iniProxySection, ProxySetting.iniKeyPassProxyPassword, string.Empty);
            }
            
            /* Prevent multiple program engines */
            var mutex = new Mutex(true, AppSetting.AppName);
            // The mutex is named after the application, so a second instance cannot acquire it.
            if (!mutex.WaitOne(TimeSpan.Zero, true))
            {
                MainForm.DisplayMessage(APP_ERROR.APP_ERR_ALREADY_START);
                MainForm.QuitApp();
            }

            int maxSize = 1;
            // TryParse leaves maxSize at 0 on failure, so the log size is reset to 1 when the
            // setting is not a valid integer.
            if (!int.TryParse(AppSetting.gAppSetting.maxSizeFileLog, out maxSize))
            {
                maxSize = 1;
            }
            
            // The log file is opened for appending, with the parsed size and a count of 10 passed
            // to the backup-capable stream.
            Common.Logger.TraceLog.FileStreamWithBackup fileStream = new FileStreamWithBackup(AppSetting.gsFilePathOfLoggerFile, maxSize, 10, FileMode.Append);
            Common.Logger.TraceLog.TextWriterTraceListenerWithTime fileTraceListener = new Common.Logger.TraceLog.TextWriterTraceListenerWithTime(fileStream);
            fileStream.CanSplitData = false;
            
            // AutoFlush writes each trace line straight to the log file.
            Trace.AutoFlush = true;
            Trace.Listeners.Add(fileTraceListener);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // With cross-thread checks off, controls can be touched from worker threads without
            // the framework raising an exception.
            Control.CheckForIllegalCrossThreadCalls = false;
            Application.Run(new MainForm());
            // Keeps the mutex reachable until the form closes, so it is not collected and released
            // while the app runs.
            GC.KeepAlive(mutex);
        }
    }
}
