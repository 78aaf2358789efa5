using System;
using System.IO;

namespace ClonerMetro.Common.Logger.TraceLog
{
    /// <summary>
    /// Log file stream that moves the file to numbered backups (file.1 ... file.N) when it grows past its maximum size
    /// </summary>
    public class FileStreamWithBackup : Stream
    {
        private readonly string path;
        private readonly long maxFileSize;
        private readonly int maxFileCount;
        private FileStream stream;

        public bool CanSplitData { get; set; }

        public FileStreamWithBackup(string path, int maxFileSize, int maxFileCount, FileMode mode)
        {
            this.path = path;
            // maxFileSize is given in megabytes, so 5 becomes 5 * 1024 * 1024 = 5,242,880 bytes.
            // The long cast keeps 2048 and above from overflowing int.
            this.maxFileSize = (long)maxFileSize * 1024 * 1024;
            this.maxFileCount = maxFileCount;
            // Other processes can read the log while it is open for writing.
            this.stream = new FileStream(path, mode, FileAccess.Write, FileShare.Read);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            lock (this)
            {
                // A write that would pass the limit first rotates to a fresh file. An empty file
                // takes any write, so a single write larger than the limit is still written whole.
                if (stream.Length > 0 && stream.Length + count > maxFileSize)
                {
                    Backup();
                }
                stream.Write(buffer, offset, count);
            }
        }

        /// <summary>
        /// Rotates from the oldest down, so each target name is free before a move. With
        /// maxFileCount 3, file.3 is deleted, file.2 becomes file.3, file.1 becomes file.2, and the
        /// live file becomes file.1.
        /// </summary>
        private void Backup()
        {
            stream.Close();
            File.Delete(path + "." + maxFileCount);
            for (int i = maxFileCount - 1; i >= 1; i--)
            {
                if (File.Exists(path + "." + i))
                {
                    File.Move(path + "." + i, path + "." + (i + 1));
                }
            }
            File.Move(path, path + ".1");
            stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
        }

        public override void Flush()
        {
            lock (this)
            {
                stream.Flush();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                stream.Dispose();
            }
            base.Dispose(disposing);
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { return stream.Length; } }
        public override long Position { get { return stream.Position; } set { throw new NotSupportedException(); } }
        public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }
}
