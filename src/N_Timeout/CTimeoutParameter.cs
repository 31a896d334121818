/*
 * Describes one timeout: its protocol, whether it is of the AT or dT kind, its length (CTimeout
 * uses it as a timer due time in milliseconds) and a message. The client and server frame types
 * and the character count start at unknown and 0 and can be set after construction. SumTimeoutType
 * combines the timeout kind with the frame types into a single case value. Clone and DeepClone
 * return a member-wise copy.
 */
using System;

using N_Protocol;

namespace N_Timeout
{
    [Serializable]
    public class CTimeoutParameter: ICloneable
    {
        private CProtocol.EProtocolType _eProtocolType;
        public    CTimeoutParameter.ETimeoutType _eTimeoutType;
        private int _iTimeoutValue;
        private string _strTimeoutMessage;
        private ETimeout_FrameType _eTimeout_FrameType_Client;
        private ETimeout_FrameType _eTimeout_FrameType_Server;
        private int _iTimeoutCharCount;

        public CProtocol.EProtocolType ProtocolType
        {
            get { return _eProtocolType; }
        }

        public CTimeoutParameter.ETimeoutType TimeoutType
        {
            get { return _eTimeoutType; }
        }

        public int TimeoutValue
        {
            get { return _iTimeoutValue; }
        }

        public string TimeoutMessage
        {
            get { return _strTimeoutMessage; }
        }

        /// <summary>
        /// Can be written from outside but is read only inside the class, by SumTimeoutType.
        /// </summary>
        public ETimeout_FrameType Timeout_FrameType_Client
        {
            private get { return _eTimeout_FrameType_Client; }
            set { _eTimeout_FrameType_Client = value; }
        }

        public ETimeout_FrameType Timeout_FrameType_Server
        {
            private get { return _eTimeout_FrameType_Server; }
            set { _eTimeout_FrameType_Server = value; }
        }

        /// <summary>
        /// AT looks only at the client frame type, while dT needs both client and server. For
        /// example, dT with client Data and server Contrl gives dT_Client_Data_Server_Contrl, and
        /// AT with client Contrl gives AT_Client_Contrl whatever the server type is.
        /// </summary>
        public ESumTimeoutType SumTimeoutType
        {
            get
            {
                if (TimeoutType == ETimeoutType.AT)
                {
                    if (Timeout_FrameType_Client == ETimeout_FrameType.Data) return ESumTimeoutType.AT_Client_Data;
                    else if (Timeout_FrameType_Client == ETimeout_FrameType.Contrl) return ESumTimeoutType.AT_Client_Contrl;
                }
                else if (TimeoutType == ETimeoutType.dT)
                {
                    if (Timeout_FrameType_Client == ETimeout_FrameType.Data)
                    {
                        if (Timeout_FrameType_Server == ETimeout_FrameType.Data) return ESumTimeoutType.dT_Client_Data_Server_Data;
                        if (Timeout_FrameType_Server == ETimeout_FrameType.Contrl) return ESumTimeoutType.dT_Client_Data_Server_Contrl;
                    }
                    else if (Timeout_FrameType_Client == ETimeout_FrameType.Contrl)
                    {
                        if (Timeout_FrameType_Server == ETimeout_FrameType.Data) return ESumTimeoutType.dT_Client_Contrl_Server_Data;
                        if (Timeout_FrameType_Server == ETimeout_FrameType.Contrl) return ESumTimeoutType.dT_Client_Contrl_Server_Contrl;
                    }
                }
                // Reached for an unknown timeout kind, or when a needed frame type is still
                // unknown.
                return ESumTimeoutType.unknown;
            }
        }

        public int TimeoutCharCount
        {
            get { return _iTimeoutCharCount; }
            set { _iTimeoutCharCount = value; }
        }

        /// <summary>
        /// Both frame types start as unknown, so SumTimeoutType returns unknown until the frame
        /// type setters are called.
        /// </summary>
        public CTimeoutParameter(CProtocol.EProtocolType eProtocolType, CTimeoutParameter.ETimeoutType TimeoutType, int iTimeoutValue, string strTimeoutMessage) 
        {            
            _eProtocolType = eProtocolType;
            _eTimeoutType = TimeoutType;
            _iTimeoutValue = iTimeoutValue;
            _strTimeoutMessage = strTimeoutMessage;

            _eTimeout_FrameType_Client = ETimeout_FrameType.unknown;
            _eTimeout_FrameType_Server = ETimeout_FrameType.unknown;
            _iTimeoutCharCount = 0;
        }

        /// <summary>
        /// A typed wrapper over Clone, so callers get a CTimeoutParameter without a cast.
        /// </summary>
        public CTimeoutParameter DeepClone()
        {
            return (CTimeoutParameter)Clone();
        }

        public Object Clone()
        {
            // All fields are value types or immutable strings, so a member-wise copy is a full copy.
            return MemberwiseClone();
        }

        public enum ETimeoutType
        {
            unknown = -1,
            AT = 0,
            dT = 1,
        }

        public enum ETimeout_FrameType
        {
            unknown = -1,
            Data = 0,
            Contrl = 1,
        }

        /// <summary>
        /// After unknown = -1 the members are numbered implicitly from 0: AT_Client_Data is 0 and
        /// dT_Client_Contrl_Server_Contrl is 5.
        /// </summary>
        public enum ESumTimeoutType
        {
            unknown = -1,
            AT_Client_Data,
            AT_Client_Contrl,
            dT_Client_Data_Server_Data,
            dT_Client_Data_Server_Contrl,
            dT_Client_Contrl_Server_Data,
            dT_Client_Contrl_Server_Contrl
        }
    }
}
