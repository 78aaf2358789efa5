using System;
using System.Diagnostics;
using System.IO;

namespace ClonerMetro.Common.Logger.TraceLog
{
    /// <summary>
    /// Trace listener that stamps each line with the time
    /// </summary>
    public class TextWriterTraceListenerWithTime : TextWriterTraceListener
    {
        public TextWriterTraceListenerWithTime(Stream stream)
            : base(stream)
        {
        }

        public override void WriteLine(string message)
        {
            base.WriteLine(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + message);
        }
    }
}
