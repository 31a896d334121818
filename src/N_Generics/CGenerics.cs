/*
 * Collects helpers shared across the program: colour presets, an ASCII code enum, checks for
 * usable array slots, hex digit and nibble conversions, character tests, and bracketed names for
 * control characters. The frame code relies on IsPrint, IsHexNumber and HexNumberOfASCII for
 * validation, on LowByteOfInteger for the check value, and on CntrlCharInBrackets for debug
 * output.
 */
using System;
using System.Drawing;
using System.Threading;

using N_Generics;

namespace N_Generics
{
    public class CGenerics
    {
        /// <summary>
        /// These are public static fields rather than constants, so an assignment anywhere changes
        /// the colour for every user.
        /// </summary>
        public static Color ExtraLightGreen = Color.FromArgb(192, 255, 192);
        public static Color LightGreen = Color.FromArgb(128, 255, 128);
        public static Color DarkGreen = Color.FromArgb(  0, 192,   0);
        public static Color ExtraLightBlue = Color.FromArgb(192, 255, 255);
        public static Color LightBlue = Color.FromArgb(128, 255, 255);
        public static Color DarkBlue = Color.FromArgb(0, 0, 192);
        public static Color ExtraLightYellow = Color.FromArgb(255, 255, 192);
        public static Color ExtraLightBrown = Color.FromArgb(255, 224, 192);
        public static Color LightBrown = Color.FromArgb(255, 192, 128);
        public static Color Brown = Color.FromArgb(255, 128, 0);
        public static Color Gray = Color.FromArgb(0xe0, 0xe0, 0xe0);


        /// <summary>
        /// The codes are byte-backed. _WAITON and _WAITOFF share the values of _DC3 and _DC4, so a
        /// switch can list only one name per value, and converting such a value to text may yield
        /// either name.
        /// </summary>
        public enum ASCII : byte
        {
            // selected characters

            _NUL = 0x00, // Ctrl @
            _SOH = 0x01, // Ctrl A
            _STX = 0x02, // Ctrl B
            _ETX = 0x03, // Ctrl C
            _EOT = 0x04, // Ctrl D
            _ENQ = 0x05, // Ctrl E
            _ACK = 0x06, // Ctrl F
            _BEL = 0x07, // Ctrl G
            _BS = 0x08, // Ctrl H
            _HT = 0x09, // Ctrl I
            _LF = 0x0A, // Ctrl J
            _VT = 0x0B, // Ctrl K
            _FF = 0x0C, // Ctrl L
            _CR = 0x0D, // Ctrl M
            _SO = 0x0E, // Ctrl N
            _SI = 0x0F, // Ctrl O
            _DLE = 0x10, // Ctrl P
            _DC1 = 0x11, // Ctrl Q
            _DC2 = 0x12, // Ctrl R
            _DC3 = 0x13, // Ctrl S
            _DC4 = 0x14, // Ctrl T
            _WAITON = 0x13, // Ctrl S
            _WAITOFF = 0x14, // Ctrl T
            _NAK = 0x15, // Ctrl U
            _SYN = 0x16, // Ctrl V
            _ETB = 0x17, // Ctrl W
            _CAN = 0x18, // Ctrl X
            _EM = 0x19, // Ctrl Y
            _SUB = 0x1A, // Ctrl Z
            _ESC = 0x1B, // Ctrl [
            _FS = 0x1C, // Ctrl \
            _GS = 0x1D, // Ctrl ]
            _RS = 0x1E, // Ctrl ^
            _US = 0x1F, // Ctrl _

            _SPC = 0x20, // SPACE
            _DEL = 0x7F, // DELETE
        }

        /// <summary>
        /// Returns true only for an index inside a non-null array whose string there is neither
        /// null nor empty; the checks run in an order that never indexes out of range.
        /// </summary>
        public static bool ArrayValue(string[] astrArray, int iArrayIndex)
        {
            if (iArrayIndex < 0)
                return false;

            if (astrArray == null)
                return false;

            if (iArrayIndex >= astrArray.Length)
                return false;

            if (String.IsNullOrEmpty(astrArray[iArrayIndex]))
                return false;

            return true;
        }

        /// <summary>
        /// Null elements fail for any element type, and empty strings also fail when the array's
        /// runtime type is string[]. An object[] holding strings is not string[], so an empty
        /// string there passes.
        /// </summary>
        public static bool ArrayIndexUsable<T>(T[] aArray, int iArrayIndex )
        {
            if (iArrayIndex < 0)
                return false;

            if (aArray == null)
                return false;

            if (iArrayIndex >= aArray.Length)
                return false;

            if (aArray[iArrayIndex] == null)
                return false;

            if (aArray is string[])
            {
                if (String.IsNullOrEmpty(aArray[iArrayIndex] as string))
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Keeps the lowest eight bits, so 300 (0x12C) gives 0x2C and -1 gives 0xFF.
        /// </summary>
        public static byte LowByteOfInteger(int iInteger)
        {
            return (byte) (iInteger & 0xFF);
        }

        /// <summary>
        /// Turns the upper nibble into the code of an uppercase hex digit: 0xB7 gives nibble 0x0B,
        /// and 0x0B + 0x37 = 0x42, which is 'B'.
        /// </summary>
        public static byte ASCII_High(byte byByte)
        {
            byByte &= 0xF0;
            byByte >>= 4;
            return (byte)(byByte <= 9 ? byByte + 0x30 : byByte + 0x37);
        }

        /// <summary>
        /// Does the same for the lower nibble: 0xB7 gives 7, and 7 + 0x30 = 0x37, which is '7'.
        /// </summary>
        public static byte ASCII_Low(byte byByte)
        {
            byByte &=  0x0F;
            return (byte)(byByte <= 9 ? byByte + 0x30 : byByte + 0x37);
        }

        // true for expected char:  >= 'space' and <= DEL(0x7F)
        // false for all chars below 'space' and above DEL
        public static bool IsPrint(char chChar)
        {
            // DEL counts as printable; anything above 0x7F, 0xB0 included, does not.
            if (chChar < ' ')
                return false;

            if (chChar > (char) ASCII._DEL)
                return false;

            return true;
        }

        // true for < SPC(0x20)
        // false for >= SPC(0x20), incl. DEL(0x7F)
        public static bool IsLSSpc(char chChar)
        {
            if (chChar < ' ')
                return true;

            return false;
        }

        public static bool IsCRorLF(char chChar)
        {
            if (chChar == (char) ASCII._CR) // 13d, 0xD
                return true;

            if (chChar == (char) ASCII._LF) // 10d, 0xA
                return true;

            return false;
        }

        /// <summary>
        /// Returns the exact opposite of IsCRorLF.
        /// </summary>
        public static bool IsNotCRorLF(char chChar)
        {
            if (chChar == (char) ASCII._CR) // 13d, 0xD
                return false;

            if (chChar == (char) ASCII._LF) // 10d, 0xA
                return false;

            return true;
        }

        /// <summary>
        /// The byte overloads reinterpret the byte as a char and delegate.
        /// </summary>
        public static bool IsCapitalHexNumber(byte byASCII)
        {
            return IsCapitalHexNumber((char)byASCII);
        }

        public static bool IsHexNumber(byte byASCII)
        {
            return IsHexNumber((char)byASCII);
        }

        /// <summary>
        /// Accepts only '0' to '9' and 'A' to 'F'; IsHexNumber also accepts 'a' to 'f'.
        /// </summary>
        public static bool IsCapitalHexNumber(char chASCIIChar)
        {
            if ((chASCIIChar >= (char)48)               // >= '0'
                &&
                (chASCIIChar <= (char)57))              // <= '9'
                return true;

            if ((chASCIIChar >= (char)65)               // >= 'A'
                &&
                (chASCIIChar <= (char)70))              // <= 'F'
                return true;

            return false;
        }

        public static bool IsHexNumber(char chASCIIChar)
        {
            if ((chASCIIChar >= (char)48)               // >= '0'
                &&
                (chASCIIChar <= (char)57))              // <= '9'
                return true;

            if ((chASCIIChar >= (char)65)               // >= 'A'
                &&
                (chASCIIChar <= (char)70))              // <= 'F'
                return true;

            if ((chASCIIChar >= (char)97)               // >= 'a'
                &&
                (chASCIIChar <= (char)102))             // <= 'f'
                return true;

            return false;
        }

        /// <summary>
        /// The separator is read from the current thread's culture on every access, so it follows
        /// that thread's culture, for example "," under many European cultures.
        /// </summary>
        public static string DecimalPoint
        {
            get
            {
                {
                    return Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                }
            }
        }

        public static string GroupSeparator
        {
            get
            {
                return Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator;
            }
        }


        /// <summary>
        /// Returns 0xFF for a non-hex character, a value outside 0 to 15 that cannot be confused
        /// with any digit. Lowercase letters take both subtractions: 'b' is 0x62, minus 0x30 gives
        /// 0x32, minus 0x07 gives 0x2B, and minus 0x20 gives 0x0B.
        /// </summary>
        public static byte HexNumberOfASCII(char chASCIIChar)
        {
            if (IsHexNumber(chASCIIChar) == false)
                return 0xFF;

            byte byHexNumber = (byte)(chASCIIChar - 0x30);  // value = chASCIIChar - '0'
            if (byHexNumber > 0x09)                         // 'A'..'F' or 'a'..'f'
                byHexNumber -= 0x07;                        // 'A' -> 0x0A
            if (byHexNumber > 0x0F)                         // 'a'..'f'
                byHexNumber -= 0x20;                        // 'a' -> 0x0A

            return byHexNumber;
        }

        /// <summary>
        /// Only the low nibble is converted, so the result is always an uppercase digit code: 0x3C
        /// keeps 0x0C, which becomes 0x3C and then 0x43, which is 'C'.
        /// </summary>
        public static byte ASCIIByteOfHexByteNumber(byte byHexNumber)
        {
            if (byHexNumber > 0x0F)                         // >  0x0F
                byHexNumber &= 0x0F;                        // keep low nibble

            byte byASCII = (byte)(byHexNumber + 0x30);      // value + '0' (0x30)
            if (byASCII > (byte)'9')                        // > 0x39 '9'
                byASCII += 0x07;                            // 0x3A -> 'A' (0x41)

            return byASCII;
        }

        /// <summary>
        /// Uses the same conversion as ASCIIByteOfHexByteNumber but returns a char, so 0x0A gives
        /// 'A' and 0x27 gives '7'.
        /// </summary>
        public static char CharOfHexByteNumber(byte byHexNumber)
        {
            if (byHexNumber > 0x0F)                         // >  0x0F
                byHexNumber &= 0x0F;                        // keep low nibble

            char chASCII = (char)(byHexNumber + 0x30);      // value + '0' (0x30)
            if (chASCII > (char)'9')                        // > 0x39 '9'
                chASCII += (char)0x07;                      // 0x3A -> 'A' (0x41)

            return chASCII;
        }



        /// <summary>
        /// The char is cast to the byte-backed enum, which in the default unchecked context keeps
        /// only its low eight bits, so 0x0102 is shown as &lt;STX&gt;.
        /// </summary>
        public static string CntrlCharInBrackets(char chChar)
        {
            return CntrlCharInBrackets((ASCII)chChar);
        }

        public static string CntrlCharInBrackets(ASCII chChar)
        {
            // Codes above space other than DEL, including those above 0x7F, come back as the
            // character itself; space and DEL get names like the control codes below.
            if (chChar > ASCII._SPC && chChar != ASCII._DEL)
                return ((char)chChar).ToString();

            switch (chChar)
            {
                case ASCII._NUL: return "<NUL>";
                case ASCII._SOH: return "<SOH>";
                case ASCII._STX: return "<STX>";
                case ASCII._ETX: return "<ETX>";
                case ASCII._EOT: return "<EOT_P>"; // EOT == EOT_P
                case ASCII._ENQ: return "<ENQ>";
                case ASCII._ACK: return "<ACK>";
                case ASCII._BEL: return "<BEL>";
                case ASCII._BS: return "<BS>";
                case ASCII._HT: return "<HT>";
                case ASCII._LF: return "<LF>";
                case ASCII._VT: return "<VT>";
                case ASCII._FF: return "<FF>";
                case ASCII._CR: return "<CR>";
                case ASCII._SO: return "<SO>";
                case ASCII._SI: return "<SI>";
                case ASCII._DLE: return "<DLE>";
                case ASCII._DC1: return "<DC1>";
                case ASCII._DC2: return "<DC2>";
                case ASCII._DC3: return "<DC3>";
                case ASCII._DC4: return "<DC4>";
                case ASCII._NAK: return "<NAK>";
                case ASCII._SYN: return "<SYN>";
                case ASCII._ETB: return "<ETB>";
                case ASCII._CAN: return "<CAN>";
                case ASCII._EM: return "<EM>";
                case ASCII._SUB: return "<SUB>";
                case ASCII._ESC: return "<ESC>";
                case ASCII._FS: return "<FS>";
                case ASCII._GS: return "<GS>";
                case ASCII._RS: return "<RS>";
                case ASCII._US: return "<US>";
                case ASCII._SPC: return "<SPC>";
                case ASCII._DEL: return "<DEL>";
            }
            return "<???>";
        }

        /// <summary>
        /// Five codes get flow-control style names, and every other code falls back to
        /// CntrlCharInBrackets; the cast through byte keeps only the low eight bits.
        /// </summary>
        public static string SpecialCntrlCharInBrackets(char chChar)
        {
            switch ((ASCII)(byte)chChar)
            {
                case ASCII._DC1: return "<XON>";
                case ASCII._DC2: return "<WaitON>";
                case ASCII._DC3: return "<XOFF>";
                case ASCII._DC4: return "<WaitOFF>";
                case ASCII._SYN: return "<SYNC>";
            }

            return CntrlCharInBrackets(chChar);
        }

    }




}
