/*
 * Converts a 32-bit integer into four bytes, most significant first, whatever the machine's byte
 * order. The int and uint overloads give the same bytes for the same bit pattern.
 */
namespace ClonerMetro.Common.LittleEndien2BigEndien
{
    public static class Int32ToBigEndien
    {
        public static byte[] Int32ToBE(int data)
        {
            lock (typeof(Int32ToBigEndien))
            {
                byte[] ret = new byte[4];
                // Example: 0x12345678 gives 12 34 56 78, and -1 gives FF FF FF FF, since each
                // shifted value is masked to one byte.
                ret[3] = (byte)data;
                ret[2] = (byte)((data >> 8) & 0xFF);
                ret[1] = (byte)((data >> 16) & 0xFF);
                ret[0] = (byte)((data >> 24) & 0xFF);
                return ret;
            }
        }

        public static byte[] Int32ToBE(uint data)
        {
            lock (typeof(Int32ToBigEndien))
            {
                byte[] ret = new byte[4];
                ret[3] = (byte)data;
                ret[2] = (byte)((data >> 8) & 0xFF);
                ret[1] = (byte)((data >> 16) & 0xFF);
                ret[0] = (byte)((data >> 24) & 0xFF);
                return ret;
            }
        }
    }
}
