/*
 * Writes a byte array to a file, creating it or truncating an existing one. It locks the creator
 * instance, so calls that share one instance write one at a time.
 */
using System;
using System.Linq;
using System.IO;

namespace ClonerMetro.Common.FileCreator
{
    public class CreatorFile : IClonerFileCreator
    {
        public void CreateFile(byte[] byteArray, string fileName)
        {
            lock (this)
            {
                try
                {
                    using (FileStream writeStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {
                        writeStream.Write(byteArray, 0, byteArray.Count<byte>());
                    }
                }
                catch (FileNotFoundException ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
    }
}
