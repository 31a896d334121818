/*
 * Collects a frame character by character in a StringBuilder and offers it as text, as bytes, as
 * the payload between the delimiters and as a readable debug form, together with its type, error,
 * opcode and archive type. CFrame_Rx_FAS adds FAS handling. ValidateFrame_FAS checks length,
 * leading STX, content characters, ETX, two hex digits and the computed BCC in that order, stops
 * at the first failure and stores it in FrameError. BuildTypes_FAS turns a type character into a
 * frame type and then into an archive type. All classifications start as unknown, so a frame
 * counts as erroneous until it has been validated.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;

using N_Protocol;
using N_Generics;
using N_ConverterMethods;
using N_FAS;
using N_TreeItemAttribute;
using N_ArchiveEntry;


namespace N_Frame
{
    /// <summary>
    /// As an EventArgs subclass, an instance can be handed directly to event handlers as their
    /// argument.
    /// </summary>
    public class CFrame : EventArgs
    {

        /// <summary>
        /// There is one buffer per instance; ClearBuffer empties it in place, so the same frame
        /// object can be refilled for the next frame.
        /// </summary>
        private StringBuilder _strbFrameBuffer;
        private CProtocol.EProtocolType _eProtocolType;
        private EFrameType _eFrameType;
        private EFrameError _eFrameError;
        private EFrameOpCode _eFrameOpCode;
        private CArchiveEntry.EArchiveType _eArchiveType;

        // accessor methods
        private StringBuilder StrbFrameBuffer
        {
            get
            {
                return _strbFrameBuffer;
            }
        }


        // accesses StringBuilder in transparent way 
        public string Frame
        {
            get
            {
                return _strbFrameBuffer.ToString();
            }
        }
        /// <summary>
        /// It is converted from the current Frame text on every read, so it reflects the buffer at
        /// that moment.
        /// </summary>
        public byte[] ByteArrayOfFrameBuffer
        {
            get
            {
                return CConverterMethods.StringToByteArray(Frame);
            }
        }

        // in FAS/FTL Frame starts with STX ends with ETX and (BCC)
        public string ContentOfFrame
        {
            get
            {
                // FAS drops the STX at index 0 and the last three characters (ETX and the two BCC
                // digits); a 10-character frame gives Substring(1, 6), indices 1 to 6, with ETX at
                // index 7, and frames under four characters give null. FTL leaves out seven
                // characters and starts at index 2, so a 17-character frame yields 10 characters,
                // and any other protocol gives null.
                if (ProtocolType == CProtocol.EProtocolType.FAS)
                {
                    if (FrameLength >= 4)
                        return _strbFrameBuffer.ToString().Substring(1, FrameLength - 4);
                    else
                        return null;
                }
                else if (ProtocolType == CProtocol.EProtocolType.FTL)
                {
                    // '_' STX '_' Content '_' ETX '_' '_'

                    if (FrameLength >= 7)
                        return _strbFrameBuffer.ToString().Substring(2, FrameLength - 7);
                    else
                        return null;
                }
                else
                    return null;
            }
        }


        // number of characters in Frame
        public int FrameLength
        {
            get
            {
                return _strbFrameBuffer.Length;
            }
        }

        // accesses StringBuilder in transparent way 
        // Frame with escape sequence for [Ctrl]-characters
        public string DebugFrame
        {
            get
            {
                // [Ctrl] characters are <..>
                StringBuilder oSB = new StringBuilder();
                // Printable characters, DEL included, are copied as they are, and every other one
                // is replaced by its bracketed name, so the bytes 02 41 03 appear as <STX>A<ETX>.
                for (int i = 0; i < FrameLength; i++)
                {
                    if (CGenerics.IsPrint(Frame[i]) == true)
                        oSB.Append(Frame[i]);
                    else
                        oSB.Append(CGenerics.CntrlCharInBrackets(Frame[i]));
                }
                return oSB.ToString();
            }
        }

        // accessor methods
        public CProtocol.EProtocolType ProtocolType
        {
            get
            {
                return _eProtocolType;
            }
        }

        /// <summary>
        /// Paired _P and _S members belong to one family; unknown (-1) is the value before a type
        /// has been determined.
        /// </summary>
        public enum EFrameType
        {
            unknown = -1,

            EOR_P = 0,
            EOR_S = 1,

            ADF_P = 2,
            ADF_S = 3,

            EOT = 4,
            EOT_P = 5,
            EOT_S = 6,

            ACK = 7,
            SYN = 8,
            CAN = 9,
            TEF = 10,

            NAK = 11,
        }

        // accessor methods
        public EFrameType FrameType
        {
            get
            {
                return _eFrameType;
            }
            protected set
            {
                _eFrameType = value;
            }
        }

        /// <summary>
        /// The EOR, ADF and EOT families, plain EOT included, count as data frames; ACK, SYN, CAN,
        /// TEF, NAK and unknown do not.
        /// </summary>
        public bool IsDataFrame
        {
            get
            {
                switch (FrameType)
                {
                    case EFrameType.EOR_P:
                    case EFrameType.EOR_S:

                    case EFrameType.ADF_P:
                    case EFrameType.ADF_S:

                    case EFrameType.EOT:
                    case EFrameType.EOT_P:
                    case EFrameType.EOT_S:

                        return true;

                    default:
                        return false;
                }
            }
        }

        public bool IsEORFrame
        {
            get
            {
                if (FrameType == EFrameType.EOR_P
                    ||
                    FrameType == EFrameType.EOR_S)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        public bool IsADFFrame
        {
            get
            {
                if (FrameType == EFrameType.ADF_P
                    ||
                    FrameType == EFrameType.ADF_S)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Only the _P and _S variants match, so the plain EOT that BuildFrameType returns for 'e'
        /// is a data frame but gives false here.
        /// </summary>
        public bool IsEOTFrame
        {
            get
            {
                if (FrameType == EFrameType.EOT_P
                    ||
                    FrameType == EFrameType.EOT_S)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        public bool IsACKFrame
        {
            get
            {
                if (FrameType == EFrameType.ACK)
                    return true;
                return false;
            }
        }

        public bool IsSYNFrame
        {
            get
            {
                if (FrameType == EFrameType.SYN)
                    return true;
                return false;
            }
        }

        public bool IsCANFrame
        {
            get
            {
                if (FrameType == EFrameType.CAN)
                    return true;
                return false;
            }
        }

        public bool IsTEFFrame
        {
            get
            {
                if (FrameType == EFrameType.TEF)
                    return true;
                return false;
            }
        }

        public bool IsNAKFrame
        {
            get
            {
                if (FrameType == EFrameType.NAK)
                    return true;
                return false;
            }
        }


        /// <summary>
        /// Each failing check in ValidateFrame_FAS stores one of these codes; unknown (-1) means no
        /// validation has run yet.
        /// </summary>
        public enum EFrameError
        {
            unknown = -1,
            NO_FRAME_ERROR = 0,
            NO_STX_AT_BEGIN = 1,
            NO_VALID_TYPE_CHAR = 2,
            FRAME_TO_LONG = 3,
            WRONG_CONTENT_CHAR = 4,
            NO_ETX_AT_END = 5,
            WRONG_BBC_1_FORMAT = 6,
            WRONG_BBC_2_FORMAT = 7,
            WRONG_BBC8 = 8,
            WRONG_CRC16 = 9,
        }

        // accessor methods
        public EFrameError FrameError
        {
            get
            {
                return _eFrameError;
            }
            protected set
            {
                _eFrameError = value;
            }
        }

        public bool AnyFrameError
        {
            get
            {
                return !NoFrameError;
            }
        }

        /// <summary>
        /// Only NO_FRAME_ERROR counts as error-free, so AnyFrameError reports a frame that is still
        /// unknown as erroneous.
        /// </summary>
        public bool NoFrameError
        {
            get
            {
                if (_eFrameError == EFrameError.NO_FRAME_ERROR)
                    return true;

                return false;
            }
        }


        /// <summary>
        /// The opcode stays unknown unless a derived class assigns it through the protected setter.
        /// </summary>
        public enum EFrameOpCode
        {
            unknown = -1,
            NO_OP_CODE = 0,
            REQUEST = 1,
            SET = 2,
            REPORT = 3,
            ENQUIRY = 4,
            CLEAR = 5
        }
        // accessor methods
        public EFrameOpCode FrameOpCode
        {
            get
            {
                return _eFrameOpCode;
            }
            protected set
            {
                _eFrameOpCode = value;
            }
        }

        // accessor methods
        public CArchiveEntry.EArchiveType ArchiveType
        {
            get
            {
                return _eArchiveType;
            }
            protected set
            {
                _eArchiveType = value;
            }
        }

        public CFrame(CProtocol.EProtocolType eProtocolType)
            : this(eProtocolType, CFrame.EFrameType.unknown)
        {
        }

        /// <summary>
        /// Only protocol and frame type come from the caller; archive type, opcode and error all
        /// start as unknown, and the buffer starts empty.
        /// </summary>
        public CFrame(CProtocol.EProtocolType eProtocolType, CFrame.EFrameType eFrameType)
        {
            _eProtocolType = eProtocolType;
            _eFrameType = eFrameType;

            _eArchiveType = CArchiveEntry.EArchiveType.unknown;
            _eFrameOpCode = EFrameOpCode.unknown;

            _strbFrameBuffer = new StringBuilder();
            _eFrameError = EFrameError.unknown;
        }

        public void ClearBuffer(CGenerics.ASCII eFirstChar)
        {
            ClearBuffer((char)eFirstChar);
        }

        /// <summary>
        /// Empties the buffer and then seeds it with one character, so
        /// ClearBuffer(CGenerics.ASCII._STX) begins a new frame whose first character is STX.
        /// </summary>
        public void ClearBuffer(char cNewChar)
        {
            ClearBuffer();
            AppendToFrameBuffer(cNewChar);
        }

        /// <summary>
        /// Removing every character keeps the same StringBuilder instance in use.
        /// </summary>
        public void ClearBuffer()
        {
            // delete all characters (from Rx-Frame-Buffer)
            _strbFrameBuffer.Remove(0, _strbFrameBuffer.Length);
        }

        /// <summary>
        /// No length limit applies here; an oversize frame is only caught later, when
        /// ValidateFrame_FAS reports FRAME_TO_LONG.
        /// </summary>
        public void AppendToFrameBuffer(char cNewChar)
        {
            // from serial port object append a character to frame
            // maxSizeFAS check not needed

            StrbFrameBuffer.Append(cNewChar);
        }

        public void AppendToFrameBuffer(CGenerics.ASCII eChar)
        {
            // from serial port object append a character to frame
            // maxSizeFAS check not needed

            StrbFrameBuffer.Append((char)eChar);
        }
        /// <summary>
        /// A null or empty string appends nothing.
        /// </summary>
        public void AppendToFrameBuffer(string strToAppend)
        {
            // from serial port object append a character to frame
            // maxSizeFAS check not needed

            StrbFrameBuffer.Append(strToAppend);
        }



    }



    /// <summary>
    /// This receive-side frame base adds nothing but a constructor that passes the protocol
    /// through.
    /// </summary>
    public class CFrame_Rx:CFrame
    {
        public CFrame_Rx(CProtocol.EProtocolType eProtocolType):base(eProtocolType)
        {
        }
    }

    public class CFrame_Rx_FAS : CFrame_Rx
    {

        #region setters
        /// <summary>
        /// The value is set from outside, and the ACK_ONLY property below tests it.
        /// </summary>
        private CTreeItemAttributeNodeVariable.EResponseType _eFrame_Rx_ResponseType_FAS;
        public CTreeItemAttributeNodeVariable.EResponseType Frame_Rx_ResponseType_FAS
        {
            get { return _eFrame_Rx_ResponseType_FAS; }
            set { _eFrame_Rx_ResponseType_FAS = value; }
        }

        public bool Frame_Rx_ResponseType_FAS_is_ACK_ONLY
        {
            get
            {
                if (Frame_Rx_ResponseType_FAS == CTreeItemAttributeNodeVariable.EResponseType.ACK_ONLY)
                    return true;
                else
                    return false;
            }
        }
        #endregion

        /// <summary>
        /// The protocol is fixed to FAS, and the frame type starts as unknown through the base
        /// constructors.
        /// </summary>
        public CFrame_Rx_FAS()
            : base(CProtocol.EProtocolType.FAS)
        {
        }

        /// <summary>
        /// Stores the given error as is, without inspecting the buffer.
        /// </summary>
        public void ValidateFrame_FAS(CFrame.EFrameError eFrameError)
        {
            FrameError = eFrameError;
        }

        // STX | data | ETX | HH
        // FAS format: BCC as hex number

        public void ValidateFrame_FAS() // N_FAS.C_FAS.MaxFrameSize_FAS == 500
        {
            // The text is read once into a string because Frame builds a new string from the
            // buffer on every access.
            string strFrame = Frame;

            // 1. FrameSize0..MaxFrameSize_FAS-1
            if (FrameLength >= C_FAS.MaxFrameSize_FAS)
            {
                // Any frame of 500 or more characters is rejected before anything else, so the
                // largest accepted frame has 499 characters.
                FrameError = EFrameError.FRAME_TO_LONG;
                return;
            }

            // 2. Frame[0] = STX; an empty frame has none
            if (FrameLength == 0 || strFrame[0] != (byte)CGenerics.ASCII._STX) // 0x02
            {
                // The length test comes first because indexing an empty string would throw; the
                // character is compared with the numeric value 0x02.
                FrameError = EFrameError.NO_STX_AT_BEGIN;
                return;
            }

            // 3. Frame[1..FrameSize -3]: no invalid characters allowed
            for (int i = 1; i < FrameLength - 3; i++)
            {
                // The loop covers indices 1 to FrameLength - 4, the content between STX and ETX,
                // and does not run for four or fewer characters. Content is checked before ETX, so
                // a frame with both a bad character and no ETX reports WRONG_CONTENT_CHAR.
                if (C_FAS.InvalidContentChar_FAS(strFrame[i]) == true)
                {
                    FrameError = EFrameError.WRONG_CONTENT_CHAR;
                    return;
                }
            }

            // 4. Frame[FrameSize - 3]: must be ETX; a frame shorter than three has no room for it
            if (FrameLength < 3 || strFrame[FrameLength - 3] != (byte)CGenerics.ASCII._ETX)
            {
                // Lengths 1 and 2 fail the length test, and length 3 fails because index 0 holds
                // STX, so the shortest frame that gets past here is STX ETX plus two digits.
                FrameError = EFrameError.NO_ETX_AT_END;
                return;
            }

            // 5.1 hight nibble of BCC: must be HEX-format
            char chBBC_high = strFrame[FrameLength - 2];
            if (CGenerics.IsHexNumber(chBBC_high) == false)
            {
                // Lowercase 'a' to 'f' are accepted as well as uppercase digits.
                FrameError = EFrameError.WRONG_BBC_1_FORMAT;
                return;
            }

            // 5.2 low nibble of BCC: must be HEX-format
            char chBBC_low = strFrame[FrameLength - 1];
            if (CGenerics.IsHexNumber(chBBC_low) == false)
            {
                FrameError = EFrameError.WRONG_BBC_2_FORMAT;
                return;
            }

            // 6. calculated BCC with Frame[0..FrameSize - 3]
            //    must be equal BCC
            byte byCalculated_BBC8 = C_FAS.Build_BCC8(strFrame.Substring(0, FrameLength - 2));
            // The check value covers STX through ETX, everything except the two digits, which are
            // joined as high nibble times 16 plus low nibble. For the bytes 02 41 03, Build_BCC8
            // gives 0x45, so the frame must end in '4' '5'.
            if (((CGenerics.HexNumberOfASCII(chBBC_high)) << 4) + (CGenerics.HexNumberOfASCII(chBBC_low))
                != byCalculated_BBC8)
            {
                FrameError = EFrameError.WRONG_BBC8;
                return;
            }

            // This line is reached only when every check has passed.
            FrameError = EFrameError.NO_FRAME_ERROR;
        }


        public void BuildTypes_FAS(char chTypeChar)
        {
            // FrameType is assigned first because the archive type is derived from it.
            FrameType = BuildFrameType(chTypeChar);
            ArchiveType = BuildArchiveType_FAS(FrameType);
        }

        private EFrameType BuildFrameType(char chTypeChar)
        {
            // Only ACK, NAK and 'e' are recognized, and WAIT ON and WAIT OFF, which like a SYN ask
            // to keep waiting; every other type character gives unknown, which maps to archive
            // type unknown.
            switch (chTypeChar)
            {
                case (char)CGenerics.ASCII._ACK: // 0x06
                    return CFrame.EFrameType.ACK;

                case (char)CGenerics.ASCII._DC3: // WAIT ON
                case (char)CGenerics.ASCII._DC4: // WAIT OFF
                    return CFrame.EFrameType.SYN;

                case (char)CGenerics.ASCII._NAK: // 0x15
                    return CFrame.EFrameType.NAK;

                // 'e' yields plain EOT, not EOT_P or EOT_S.
                case 'e':
                    return CFrame.EFrameType.EOT;
            }

            return CFrame.EFrameType.unknown;
        }


        private CArchiveEntry.EArchiveType BuildArchiveType_FAS(EFrameType eFrameType)
        {
            // Each frame type maps to the INPUT_ archive type of the same name; unknown and any
            // unlisted value fall through to archive type unknown.
            switch (eFrameType)
            {
                case CFrame.EFrameType.EOR_P:
                    return CArchiveEntry.EArchiveType.INPUT_EOR_P;
                case CFrame.EFrameType.EOR_S:
                    return CArchiveEntry.EArchiveType.INPUT_EOR_S;

                case CFrame.EFrameType.ADF_P:
                    return CArchiveEntry.EArchiveType.INPUT_ADF_P;
                case CFrame.EFrameType.ADF_S:
                    return CArchiveEntry.EArchiveType.INPUT_ADF_S;

                case CFrame.EFrameType.EOT:
                 return CArchiveEntry.EArchiveType.INPUT_EOT;
                case CFrame.EFrameType.EOT_P:
                    return CArchiveEntry.EArchiveType.INPUT_EOT_P;
                case CFrame.EFrameType.EOT_S:
                    return CArchiveEntry.EArchiveType.INPUT_EOT_S;

                case CFrame.EFrameType.ACK:
                    return CArchiveEntry.EArchiveType.INPUT_ACK;
                case CFrame.EFrameType.SYN:
                    return CArchiveEntry.EArchiveType.INPUT_SYN;
                case CFrame.EFrameType.CAN:
                    return CArchiveEntry.EArchiveType.INPUT_CAN;
                case CFrame.EFrameType.TEF:
                    return CArchiveEntry.EArchiveType.INPUT_TEF;

                case CFrame.EFrameType.NAK:
                    return CArchiveEntry.EArchiveType.INPUT_NAK;
            }

            return CArchiveEntry.EArchiveType.unknown;

        }
















    }
}
