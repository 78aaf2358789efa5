/*
 * Adds up a byte array as consecutive 4-byte big-endian unsigned words, wrapping on uint overflow.
 * For example, 00 00 01 02 00 00 00 03 gives 258 + 3 = 261, and an empty array gives 0. A final
 * group shorter than four bytes makes BitConverter.ToUInt32 throw.
 */
using System;
using System.Linq;

namespace ClonerMetro.Common.CommandFile
{
    public class CheckSum
    {
        public static uint CalculateCheckSum(byte[] byteArrayToCheckSum)
        {
            uint result = 0;

            byte[][] division =
                byteArrayToCheckSum.Select((x, i) => new { i, x }).GroupBy(x => x.i / 4, x => x.x, (k, g) => g.ToArray()).ToArray();

            foreach (byte[] eachDivision in division)
            {
                if(BitConverter.IsLittleEndian) Array.Reverse(eachDivision);
                result += BitConverter.ToUInt32(eachDivision, 0);
            }

            return result;
        }
    }
}
