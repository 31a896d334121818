/*
 * Holds the FTL framing constants: one type character per frame type, the frame and content size
 * limits, the content character test and the CRC-16 that guards each frame. CDatagram splits
 * outgoing text by MaxContentSize_FTL, and CFrame_Rx_FTL checks received type characters, content
 * and CRC against these values.
 */
using N_ConverterMethods;
using N_Generics;

namespace N_FTL
{
  public static class C_FTL
  {
    public const char TypeIdentifierEOR_PChar = 'r';
    public const char TypeIdentifierEOR_SChar = 'v';
    public const char TypeIdentifierADF_PChar = 'l';
    public const char TypeIdentifierADF_SChar = 'p';
    public const char TypeIdentifierEOT_PChar = 'e';
    public const char TypeIdentifierEOT_SChar = 'i';
    public const char TypeIdentifierACKChar = 'a';
    public const char TypeIdentifierSYNChar = 's';
    public const char TypeIdentifierCANChar = 'c';
    public const char TypeIdentifierTEFChar = 't';
    public const char TypeIdentifierNAKChar = 'n';

    /// <summary>
    /// A received frame must be shorter than this; CFrame_Rx_FTL rejects frames of 255 characters
    /// or more.
    /// </summary>
    public static int MaxFrameSize_FTL
    {
      get { return 255; }
    }

    /// <summary>
    /// Outgoing content is split into frames of at most this many characters. Seven framing
    /// characters (STX, type, ETX and four CRC digits) and a frame shorter than MaxFrameSize_FTL
    /// leave 247.
    /// </summary>
    public static int MaxContentSize_FTL
    {
      get { return MaxFrameSize_FTL - 8; }
    }

    public static bool InvalidContentChar_FTL(char chFrameChar)
    {
      if (CGenerics.IsLSSpc(chFrameChar)) return true;
      return false;
    }

    /// <summary>
    /// Computes a bitwise reflected CRC over the frame's bytes. It starts at 0xFFFF and XORs each
    /// byte into the low end. It then shifts right eight times, XOR-ing 0xA001 after each shift
    /// that pushes out a 1 bit. No final XOR is applied.
    /// </summary>
    public static ushort Build_CRC16(string strPreparedFrame)
    {
      ushort uiPolynom = 0xA001;

      byte[] byArray = CConverterMethods.StringToByteArray(strPreparedFrame);

      ushort uiCRC = 0xFFFF;
      for (int iFrameCounter = 0; iFrameCounter < byArray.Length; iFrameCounter++)
      {
        uiCRC ^= byArray[iFrameCounter];
        for (int iCounter = 0x01; iCounter <= 8; iCounter++)
        {
          if ((uiCRC & 0x01) != 0)
          {
            uiCRC = (ushort)(uiPolynom ^ (uiCRC >> 1));
          }
          else
          {
            uiCRC >>= 1;
          }
        }
      }
      return uiCRC;
    }

    public static char NOT_LAST_EXECUTABLE_Char
    {
      get { return '#'; }
    }
  }
}
