namespace ClonerMetro.Common.FileCreator
{
    /// <summary>
    /// Writes the given bytes to a file with the given name.
    /// </summary>
    public interface IClonerFileCreator
    {
        void CreateFile(byte[] byteArray, string fileName);
    }
}
