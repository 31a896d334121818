/*
 * Defines the FAS frame delimiters and size limits, decides which content characters are rejected,
 * and computes the 8-bit check value that frame validation compares with a frame's two trailing
 * hex digits.
 */
using N_Generics;
using N_ConverterMethods;

namespace N_FAS
{
    public static class C_FAS
    {
        public const char STX_char = (char)CGenerics.ASCII._STX;
        public const char ETX_char = (char)CGenerics.ASCII._ETX;

        public static int MaxFrameSize_FAS
        {
            get
            {
                return 500;
            }
        }

        public static int MaxContentSize_FAS
        {
            get
            {
                // Four characters of a frame are framing (STX, ETX and the two BCC digits),
                // leaving 496 for content.
                return MaxFrameSize_FAS - 4;
            }
        }

        public static bool InvalidContentChar_FAS(char chFrameChar)
        {
            if (CGenerics.IsPrint(chFrameChar))
                return false;

            if (chFrameChar == 0xB0)
                return false;

            return true;
        }

        public static byte Build_BCC8(string strPreparedFrame)
        {
            byte[] aBufferArray = CConverterMethods.StringToByteArray(strPreparedFrame);

            // The first byte is taken as is, and each later byte has the low byte of its index
            // added, with byte wraparound, before the XOR; for the bytes 02 41 03 this gives 02,
            // then 02^42=40, then 40^05=45.
            byte byWork = aBufferArray[0];
            for (int i = 1; i < aBufferArray.Length; i++)
            {
                byWork ^= (byte)(aBufferArray[i] + CGenerics.LowByteOfInteger(i));
            }

            return byWork;
        }


    }
}
