/*
 * Each instance records one logged event: its time, kind, protocol, derived opcode and raw text.
 * The constructor adds the instance to the shared CArchive.Archive collection, so creating an
 * entry is also the act of logging it. Frames come in through the CFrame constructor and free text
 * through the constructor without a protocol; both pass through the full constructor. The
 * read-only properties then format the timestamp, classify the kind as primary or secondary, and
 * build a tab-padded label for aligned text columns.
 */
using System;
using System.Linq;
using N_ConverterMethods;
using N_Datagram;
using N_Frame;
using N_Archive;

namespace N_ArchiveEntry
{
    /// <summary>
    /// Every field is set once in the full constructor and exposed only through getters, so an
    /// entry does not change after construction. Deriving from EventArgs lets an entry serve as
    /// event data.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("CArchiveEntry: {_eArchiveType.ToString()}{DateTimeStampStr}{_strText}{OpCodeType.ToString()}")]
    public class CArchiveEntry : EventArgs
    {
        #region Fields

        private DateTime _oDateTime;
        private N_Protocol.CProtocol.EProtocolType _eProtocolType;
        private EArchiveType _eArchiveType;
        /// <summary>
        /// Derived from the text by CDatagram.GetOpCode during construction rather than passed in.
        /// </summary>
        private N_Datagram.CDatagram.EOpCode _eOpCodeType;
        private string _strText;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Forwards the frame's protocol, archive kind and content to the full constructor. oFrame
        /// must not be null, because its properties are read before any constructor body runs.
        /// </summary>
        public CArchiveEntry(DateTime oDateTime, CFrame oFrame)
            : this(oDateTime, oFrame.ProtocolType, oFrame.ArchiveType, oFrame.ContentOfFrame)
        { }

        /// <summary>
        /// The protocol is set to unknown, so both ProtocolTypeIsFAS and ProtocolTypeIsFTL return
        /// false for entries made this way.
        /// </summary>
        public CArchiveEntry(DateTime oDateTime, EArchiveType eArchiveType, string strArchive)
            : this(oDateTime, N_Protocol.CProtocol.EProtocolType.unknown, eArchiveType, strArchive)
        { }

        public CArchiveEntry(DateTime oDateTime, N_Protocol.CProtocol.EProtocolType eProtocolType, EArchiveType eArchiveType, string strArchive)
        {
            _oDateTime = oDateTime;
            _eProtocolType = eProtocolType;
            _eArchiveType = eArchiveType;
            // The opcode is parsed from the same text that is stored next, so the two cannot
            // disagree.
            _eOpCodeType = CDatagram.GetOpCode(strArchive);

            _strText = strArchive;
            
            // Registration comes last, so the archive receives an entry whose fields are already
            // set. Each construction adds one item, even when the text and time duplicate an
            // earlier entry.
            CArchive.Archive.Add(this);
        }
        #endregion Constructors

        #region public attributes

        public DateTime DateTime
        {
            get
            {
                return _oDateTime;
            }
        }

        public string DateStampStr
        {
            get
            {
                // {0:d} is the current culture's short date pattern, so the text follows the
                // machine's regional settings.
                return String.Format("{0:d}", _oDateTime);
            }
        }

        public string TimeStampStr
        {
            get
            {
                // {0:T} is the culture's long time pattern, which has no milliseconds, so they are
                // appended as three zero-padded digits. In a culture with an hh:mm:ss layout,
                // 14:05:09 plus 7 ms gives 14:05:09-007.
                return String.Format("{0:T}", _oDateTime) + "-" + _oDateTime.Millisecond.ToString("D3");
            }
        }

        public string DateTimeStampStr
        {
            get
            {
                // Joins the date and time strings with a spaced dash; the DebuggerDisplay
                // attribute also uses it.
                return DateStampStr + " - " + TimeStampStr;
            }
        }

        #endregion

        #region private attributes

        #region ProtocolType

        /// <summary>
        /// With no access modifier this property is private; outside code uses the two Is
        /// properties below.
        /// </summary>
        N_Protocol.CProtocol.EProtocolType ProtocolType
        {
            get
            {
                return this._eProtocolType;
            }
        }


        public bool ProtocolTypeIsFAS
        {
            get
            {
                if (ProtocolType == N_Protocol.CProtocol.EProtocolType.FAS)
                    return true;
                else
                    return false;
            }
        }

        public bool ProtocolTypeIsFTL
        {
            get
            {
                if (ProtocolType == N_Protocol.CProtocol.EProtocolType.FTL)
                    return true;
                else
                    return false;
            }
        }
        #endregion

        #region ArchiveType

        public EArchiveType ArchiveType
        {
            get
            {
                return _eArchiveType;
            }
        }

        /// <summary>
        /// Only the six _P input and output kinds count. INPUT_EOT, OUTPUT_EOT and the ADF_SUMM
        /// kinds are neither primary nor secondary.
        /// </summary>
        public bool ArchiveTypeIsPrimary
        {
            get
            {
                switch (this._eArchiveType)
                {
                    case EArchiveType.INPUT_EOR_P:
                    case EArchiveType.INPUT_ADF_P:
                    case EArchiveType.INPUT_EOT_P:
                    case EArchiveType.OUTPUT_EOR_P:
                    case EArchiveType.OUTPUT_ADF_P:
                    case EArchiveType.OUTPUT_EOT_P:
                        return true;

                    default:
                        return false;
                }
            }
        }

        public bool ArchiveTypeIsSecondary
        {
            get
            {
                switch (this._eArchiveType)
                {
                    case EArchiveType.INPUT_EOR_S:
                    case EArchiveType.INPUT_ADF_S:
                    case EArchiveType.INPUT_EOT_S:
                    case EArchiveType.OUTPUT_EOR_S:
                    case EArchiveType.OUTPUT_ADF_S:
                    case EArchiveType.OUTPUT_EOT_S:
                        return true;

                    default:
                        return false;
                }
            }
        }

        public N_Datagram.CDatagram.EOpCode OpCodeType
        {
            get
            {
                return _eOpCodeType;
            }
        }
        #endregion


        #endregion private attributes


        #region Methodes public

        /// <summary>
        /// Returns only the raw text, without time or kind; DateTimeStampStr and TypeStr supply
        /// those.
        /// </summary>
        public override string ToString()
        {
            return this._strText;
        }

        public string TypeStr
        {
            get
            {
                string str;
                // ENQUIRY, CLEAR and FRAME_RECEIVED have no case and fall to the default "<????>",
                // which differs from the "<???>" shown for unknown.
                switch (_eArchiveType)
                {
                    case EArchiveType.unknown: str = "<???>"; break;
                    case EArchiveType.COMPORT_OPEN_SUCCESS: str = "<Comport Open>"; break;
                    case EArchiveType.COMPORT_OPEN_ERROR: str = "<Comport Open Error>"; break;
                    case EArchiveType.COMPORT_CLOSE: str = "<Comport Close>"; break;
                    case EArchiveType.FILE_READ: str = "<File Read>"; break;
                    case EArchiveType.INPUT_EOR_P: str = "<Input EOR_P>"; break;
                    case EArchiveType.INPUT_EOR_S: str = "<Input EOR_S>"; break;
                    case EArchiveType.INPUT_ADF_P: str = "<Input ADF_P>"; break;
                    case EArchiveType.INPUT_ADF_S: str = "<Input ADF_S>"; break;
                    case EArchiveType.INPUT_ADF_SUMM_EOR: str = "<Input EOR(ADFs)>"; break;
                    case EArchiveType.INPUT_ADF_SUMM_EOT: str = "<Input EOT(ADFs)>"; break;
                    case EArchiveType.INPUT_EOT: str = "<Input EOT>"; break;
                    case EArchiveType.INPUT_EOT_P: str = "<Input EOT_P>"; break;
                    case EArchiveType.INPUT_EOT_S: str = "<Input EOT_S>"; break;
                    case EArchiveType.INPUT_ACK: str = "<Input ACK>"; break;
                    case EArchiveType.INPUT_NAK: str = "<Input NAK>"; break;
                    case EArchiveType.INPUT_CAN: str = "<Input CAN>"; break;
                    case EArchiveType.INPUT_TEF: str = "<Input TEF>"; break;
                    case EArchiveType.INPUT_WAIT_ON: str = "<Input WAT_ON>"; break;
                    case EArchiveType.INPUT_WAIT_OFF: str = "<Input WAIT_OFF>"; break;
                    case EArchiveType.INPUT_SYN: str = "<Input SYN>"; break;
                    case EArchiveType.OUTPUT_EOR_P: str = "<Output EOR_P>"; break;
                    case EArchiveType.OUTPUT_EOR_S: str = "<Output EOR_S>"; break;
                    case EArchiveType.OUTPUT_ADF_P: str = "<Output ADF_P>"; break;
                    case EArchiveType.OUTPUT_ADF_S: str = "<Output ADF_S>"; break;
                    case EArchiveType.OUTPUT_ADF_SUMM_EOR: str = "<Output EOR(ADFs)>"; break;
                    case EArchiveType.OUTPUT_ADF_SUMM_EOT: str = "<Output EOT(ADFs)>"; break;
                    case EArchiveType.OUTPUT_EOT: str = "<Output EOT>"; break;
                    case EArchiveType.OUTPUT_EOT_P: str = "<Output EOT_P>"; break;
                    case EArchiveType.OUTPUT_EOT_S: str = "<Output EOT_S>"; break;
                    case EArchiveType.OUTPUT_ACK: str = "<Output ACK>"; break;
                    case EArchiveType.OUTPUT_NAK: str = "<Output NAK>"; break;
                    case EArchiveType.OUTPUT_CAN: str = "<Output CAN>"; break;
                    case EArchiveType.OUTPUT_TEF: str = "<Output TEF>"; break;
                    case EArchiveType.REQUEST: str = "<Request>"; break;
                    case EArchiveType.SET: str = "<Set>"; break;
                    case EArchiveType.REPORT: str = "<Report>"; break;
                    case EArchiveType.TRANSACTION_READY: str = "<Transaction Ready>"; break;
                    case EArchiveType.TEXT: str = "<Text>"; break;
                    case EArchiveType.TIMEOUT: str = "<Timeout>"; break;
                    case EArchiveType.QUESTION: str = "<?>"; break;
                    case EArchiveType.ERROR: str = "<Error>"; break;
                    case EArchiveType.OTHER: str = "<Other>"; break;
                    default: str = "<????>"; break;
                }

                // Pads the label to a 16-character column, assuming tab stops every 4 characters.
                // One tab is always added; then 4 minus (length with that tab)/4, minus one, more
                // tabs follow. "<Set>" is 5 characters, 6 with the tab, and 6/4 = 1 gives iCount
                // 3, so two more tabs reach column 16. "<Input EOR_P>" gives 14/4 = 3 and iCount
                // 1, so no extra tab is added. Labels of 15 or more characters make iCount zero or
                // negative and keep a single tab.
                int iCount;
                const int iTabLength = 4;
                str += "\t";
                iCount = 4 - str.Length / iTabLength;
                for (int i = 1; i < iCount; i++)
                {
                    str += "\t";
                }

                return str;
            }
        }

        #endregion public methodes

        /// <summary>
        /// Signature for callbacks that receive a single entry.
        /// </summary>
        public delegate void ArchiveEntry_Delegate(CArchiveEntry oArchiveEntry);

        #region enum EnuEventArchiveType

        /// <summary>
        /// After unknown, the values run from 0 in declaration order. Inserting or reordering
        /// members changes the numbers of all later members, so anything that stores or compares
        /// the numeric values depends on this order.
        /// </summary>
        public enum EArchiveType
        {
            unknown = -1,

            COMPORT_OPEN_SUCCESS = 0,
            COMPORT_OPEN_ERROR,
            COMPORT_CLOSE,
            FILE_READ,

            INPUT_ACK,
            INPUT_NAK,
            INPUT_CAN,
            INPUT_TEF,
            INPUT_WAIT_ON,
            INPUT_WAIT_OFF,
            INPUT_SYN,

            INPUT_EOR_P,        /// Input end of report from primary alternative
            INPUT_EOR_S,        /// Input end of report from secondary alternative
            INPUT_ADF_P,        /// Input addition form from primary alternative
            INPUT_ADF_S,        /// Input addition form from secondary alternative (only FMC + Efficiency)
            // ----------- 

            // ------ Summary response
            INPUT_ADF_SUMM_EOR,    /// Input end of report when add form response summary
            INPUT_ADF_SUMM_EOT,    /// Input end of report when add form response summary

            INPUT_EOT,          /// DEF input end of transaction
            INPUT_EOT_P,        /// Input end of transaction from primary alternative
            INPUT_EOT_S,        /// Input end of transaction from secondary alternative


            // ------ Output -------------

            OUTPUT_ACK,
            OUTPUT_NAK,
            OUTPUT_CAN,
            OUTPUT_TEF,

            OUTPUT_EOR_P,        /// Output end of report from primary alternative
            OUTPUT_EOR_S,        /// Output end of report from secondary alternative
            OUTPUT_ADF_P,        /// Output addition form from primary alternative
            OUTPUT_ADF_S,        /// Output addition form from secondary alternative (only FMC + Efficiency)
            // -----------
            
            // ------ Summary response
            OUTPUT_ADF_SUMM_EOR,    /// Output end of report when add form response summary
            OUTPUT_ADF_SUMM_EOT,    /// Output end of report when add form response summary

            
            OUTPUT_EOT,         /// DEF output end of transmission
            OUTPUT_EOT_P,       /// Output end of transmission from primary alternative
            OUTPUT_EOT_S,       /// Output end of transmission from secondary alternative

            ENQUIRY,
            REQUEST,
            SET,
            REPORT,
            CLEAR,

            // ------ output input begin transaction
            TRANSACTION_READY,
            FRAME_RECEIVED,
            // ------------

            
            TEXT,
            TIMEOUT,

            QUESTION,
            ERROR,

            OTHER,
        };

        #endregion
    }
}
