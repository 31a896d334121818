/*
 * Checks a received FTL frame character by character and maps its type character to a frame type
 * and an archive type. ValidateFrame_FTL leaves its verdict in FrameError, and BuildTypes_FTL
 * separately sets FrameType and ArchiveType. The expected layout is STX, one type character,
 * content, ETX and four hex CRC digits.
 */
using N_ArchiveEntry;
using N_FAS;
using N_FTL;
using N_Generics;

namespace N_Frame
{
  public class CFrame_Rx_FTL : CFrame_Rx
  {
    public CFrame_Rx_FTL()
      : base(N_Protocol.CProtocol.EProtocolType.FTL)
    {
    }

    /// <summary>
    /// Runs the checks in this order: length, STX, type character, content, ETX, CRC digit form and
    /// CRC value. The first failure sets its error and returns, so each frame reports exactly one
    /// error. FrameError becomes NO_FRAME_ERROR only when every check passes.
    /// </summary>
    public void ValidateFrame_FTL()
    {
      string strFrame = this.Frame;
      // Up to 254 characters pass, which is exactly a full transmit frame of 247 content
      // characters plus seven framing characters.
      if (this.FrameLength >= C_FTL.MaxFrameSize_FTL)
      {
        this.FrameError = CFrame.EFrameError.FRAME_TO_LONG;
        return;
      }
      if (strFrame[0] != C_FAS.STX_char)
      {
        this.FrameError = CFrame.EFrameError.NO_STX_AT_BEGIN;
        return;
      }
      // Accepts exactly the eleven type characters defined in C_FTL; any other character gives
      // NO_VALID_TYPE_CHAR.
      switch (strFrame[1])
      {
        case C_FTL.TypeIdentifierEOR_PChar:
          break;
        case C_FTL.TypeIdentifierEOR_SChar:
          break;
        case C_FTL.TypeIdentifierADF_PChar:
          break;
        case C_FTL.TypeIdentifierADF_SChar:
          break;
        case C_FTL.TypeIdentifierEOT_PChar:
          break;
        case C_FTL.TypeIdentifierEOT_SChar:
          break;
        case C_FTL.TypeIdentifierACKChar:
          break;
        case C_FTL.TypeIdentifierSYNChar:
          break;
        case C_FTL.TypeIdentifierCANChar:
          break;
        case C_FTL.TypeIdentifierTEFChar:
          break;
        case C_FTL.TypeIdentifierNAKChar:
          break;
        default:
          this.FrameError = CFrame.EFrameError.NO_VALID_TYPE_CHAR;
          return;
      }
      // Content runs from index 2 up to, but not including, the ETX at FrameLength - 5. In a
      // 10-character frame that is indexes 2 to 4.
      for (int i = 2; i < this.FrameLength - 5; i++)
      {
        if (C_FTL.InvalidContentChar_FTL(strFrame[i]))
        {
          this.FrameError = CFrame.EFrameError.WRONG_CONTENT_CHAR;
          return;
        }
      }
      if (strFrame[this.FrameLength - 5] != C_FAS.ETX_char)
      {
        this.FrameError = CFrame.EFrameError.NO_ETX_AT_END;
        return;
      }
      // The first CRC digit is tested with IsCapitalHexNumber, and the other three with
      // IsHexNumber.
      char chCRCDigit1 = strFrame[this.FrameLength - 4];
      if (CGenerics.IsCapitalHexNumber(chCRCDigit1) == false)
      {
        this.FrameError = CFrame.EFrameError.WRONG_CRC16;
        return;
      }
      char chCRCDigit2 = strFrame[this.FrameLength - 3];
      if (CGenerics.IsHexNumber(chCRCDigit2) == false)
      {
        this.FrameError = CFrame.EFrameError.WRONG_CRC16;
        return;
      }
      char chCRCDigit3 = strFrame[this.FrameLength - 2];
      if (CGenerics.IsHexNumber(chCRCDigit3) == false)
      {
        this.FrameError = CFrame.EFrameError.WRONG_CRC16;
        return;
      }
      char chCRCDigit4 = strFrame[this.FrameLength - 1];
      if (CGenerics.IsHexNumber(chCRCDigit4) == false)
      {
        this.FrameError = CFrame.EFrameError.WRONG_CRC16;
        return;
      }
      // The CRC covers everything before the four digits, STX and ETX included, matching what the
      // sender's C_FTL.Build_CRC16 input would be.
      ushort uiCRC16 = C_FTL.Build_CRC16(strFrame.Substring(0, this.FrameLength - 4));
      // The digits are combined with the first as the highest four bits. For example, digit values
      // 1, 10, 2 and 15 give 0x1A2F.
      if ((ushort)((CGenerics.HexNumberOfASCII(chCRCDigit1) << 12)
                  + (CGenerics.HexNumberOfASCII(chCRCDigit2) << 8)
                    + (CGenerics.HexNumberOfASCII(chCRCDigit3) << 4)
                      + (CGenerics.HexNumberOfASCII(chCRCDigit4))) != uiCRC16)
      {
        this.FrameError = CFrame.EFrameError.WRONG_CRC16;
        return;
      }

      this.FrameError = CFrame.EFrameError.NO_FRAME_ERROR;
    }

    /// <summary>
    /// FrameType must be set first because the archive type is derived from it. An unrecognized
    /// character gives unknown for both.
    /// </summary>
    public void BuildTypes_FTL(char chTypeChar)
    {
      this.FrameType = BuildFrameType(chTypeChar);
      this.ArchiveType = BuildArchiveType_FTL(this.FrameType);
    }

    private CFrame.EFrameType BuildFrameType(char chTypeChar)
    {
      switch (chTypeChar)
      {
        case C_FTL.TypeIdentifierEOR_PChar: return CFrame.EFrameType.EOR_P;
        case C_FTL.TypeIdentifierEOR_SChar: return CFrame.EFrameType.EOR_S;
        case C_FTL.TypeIdentifierADF_PChar: return CFrame.EFrameType.ADF_P;
        case C_FTL.TypeIdentifierADF_SChar: return CFrame.EFrameType.ADF_S;
        case C_FTL.TypeIdentifierEOT_PChar: return CFrame.EFrameType.EOT_P;
        case C_FTL.TypeIdentifierEOT_SChar: return CFrame.EFrameType.EOT_S;
        case C_FTL.TypeIdentifierACKChar: return CFrame.EFrameType.ACK;
        case C_FTL.TypeIdentifierSYNChar: return CFrame.EFrameType.SYN;
        case C_FTL.TypeIdentifierCANChar: return CFrame.EFrameType.CAN;
        case C_FTL.TypeIdentifierTEFChar: return CFrame.EFrameType.TEF;
        case C_FTL.TypeIdentifierNAKChar: return CFrame.EFrameType.NAK;
        default: return CFrame.EFrameType.unknown;
      }
    }

    private CArchiveEntry.EArchiveType BuildArchiveType_FTL(CFrame.EFrameType eFrameType)
    {
      switch (eFrameType)
      {
        case CFrame.EFrameType.EOR_P: return CArchiveEntry.EArchiveType.INPUT_EOR_P;
        case CFrame.EFrameType.EOR_S: return CArchiveEntry.EArchiveType.INPUT_EOR_S;
        case CFrame.EFrameType.ADF_P: return CArchiveEntry.EArchiveType.INPUT_ADF_P;
        case CFrame.EFrameType.ADF_S: return CArchiveEntry.EArchiveType.INPUT_ADF_S;
        case CFrame.EFrameType.EOT_P: return CArchiveEntry.EArchiveType.INPUT_EOT_P;
        case CFrame.EFrameType.EOT_S: return CArchiveEntry.EArchiveType.INPUT_EOT_S;
        case CFrame.EFrameType.ACK: return CArchiveEntry.EArchiveType.INPUT_ACK;
        case CFrame.EFrameType.SYN: return CArchiveEntry.EArchiveType.INPUT_SYN;
        case CFrame.EFrameType.CAN: return CArchiveEntry.EArchiveType.INPUT_CAN;
        case CFrame.EFrameType.TEF: return CArchiveEntry.EArchiveType.INPUT_TEF;
        case CFrame.EFrameType.NAK: return CArchiveEntry.EArchiveType.INPUT_NAK;
        default: return CArchiveEntry.EArchiveType.unknown;
      }
    }
  }
}
