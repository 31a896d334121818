using System;
using System.Diagnostics;

using N_Timeout;
using N_ComPort;
using N_Frame;
using N_ArchiveEntry;


namespace N_Protocol
{
	/// <summary>
	/// Class that manages the protocol of serial communication:
	/// Tx/Rx FrameSuccession with Timeout.
	/// </summary>
	public class CProtocol
    {
        #region Enums

        protected enum EProtocolStatus
        {
            unknown = -1,
            RECEIVE_READY = 0
        }

        public enum EProtocolType
        {
            unknown = -1,
            FAS = 0,
            FTL = 1
        }

        #endregion


        #region Fields

        private const string cFMCKeyValue = "FMCMEASUREMENT";
        private const string cFMCKeyValueDummy = "***************";
        private const string cFMCKeyPath = "FMC,SETUP,Key=";

        /// <summary>
        /// Unlike _eProtocolType, this field has no initializer, so it starts as FAS (value 0), not
        /// unknown.
        /// </summary>
        private static EProtocolType _eProtocolTypeTransaction;
        /// <summary>
        /// This stays unknown until ValidateAndStoreProtocolType parses a valid name or number.
        /// </summary>
        private static EProtocolType _eProtocolType = EProtocolType.unknown;
        /// <summary>
        /// Static, so a change through DefaultTimeout_dT applies to every protocol instance.
        /// </summary>
        private static int _iDefaultTimeout_dT = 3;
        private static bool _bFrameSuccessionRunning = false;
        private static bool _bTransactionRunning = false;

        private CComPort _oComPort;
        private EProtocolStatus _eStatus;
        private CTimeout _oTimeout;

        #endregion


        #region Properties

        public static EProtocolType ProtocolTypeTransaction
        {
            get
            {
                return _eProtocolTypeTransaction;
            }

            set
            {
                _eProtocolTypeTransaction = value;
            }
        }

        public static EProtocolType ProtocolType
        {
            get
            {
                return _eProtocolType;
            }
        }

        public static bool ProtocolType_UNKNOWN
        {
            get
            {
                // This is true both before any type has been stored and after a failed parse.
                if (ProtocolType == EProtocolType.unknown) return true;
                return false;
            }
        }

        public static bool ProtocolType_FTL
        {
            get
            {
                if (ProtocolType == EProtocolType.FTL) return true;
                return false;
            }
        }

        public static int DefaultTimeout_dT
        {
            get { return _iDefaultTimeout_dT; }
            set { _iDefaultTimeout_dT = value; }
        }

        protected CComPort ComPort
        {
            get
            {
                return _oComPort;
            }
        }

        protected EProtocolStatus Status
        {
            get
            {
                return _eStatus;
            }

            set
            {
                _eStatus = value;
            }
        }


        /// <summary>
        /// Flag that signals that communication with the use of message frames
        /// is running. That is, after the serial transmission of
        /// a message frame and until the time-out corresponding to
		/// the reception of a response frame or, if a corresponding
		/// response is received, until the arrival of a response in
		/// the serial reception buffer. 
        /// </summary>
        public static bool FrameSuccessionRunning
        {
            get
            {
                return _bFrameSuccessionRunning;
            }

            set
            {
                _bFrameSuccessionRunning = value;
            }
        }
        
        public static bool FrameSuccessionReady
        {
            get
            {
                // This is always the negation of FrameSuccessionRunning; it holds no separate
                // state.
                return !FrameSuccessionRunning;
            }
        }
       
        /// <summary>
        /// Flag that signals that communication with the use of message frame
        /// transactions is running. That is, after the serial transmission of
        /// a message frame and until the time-out corresponding to
        /// reception of a response frame in a coherent transaction
        /// or until the reception of an error or the indication of the end of
        /// transaction or FL.
        /// </summary>
        public static bool TransactionRunning
        {
            get
            {
                return _bTransactionRunning;
            }

            set
            {
                _bTransactionRunning = value;
            }
        }

        private CTimeout Timeout
        {
            get
            {
                return _oTimeout;
            }

            set
            {
                _oTimeout = value;
            }
        }

        public static string FMCKeyValue
        {
            get
            {
                return cFMCKeyValue;
            }
        }

        public static string FMCKeyValueDummy
        {
            get
            {
                return cFMCKeyValueDummy;
            }
        }

        public static string FMCKeyPath
        {
            get
            {
                // For example, this gives "FMC,SETUP,Key=" followed by the real key value.
                return cFMCKeyPath + cFMCKeyValue;
            }
        }

        public static string FMCKeyPathToUpper
        {
            get
            {
                // The path is already all upper case, so this only differs if the constants are
                // changed.
                return FMCKeyPath.ToUpper();
            }
        }

        public static string FMCKeyPathDummy
        {
            get
            {
                // This has the same prefix as FMCKeyPath, but with the masked value in place of
                // the key.
                return cFMCKeyPath + cFMCKeyValueDummy;
            }
        }

        #endregion












        #region Constructors

        /// <summary>
        /// Create a CProtocol instance.
        /// </summary>
        /// <param name="oComPort">Serial port instance previously created.</param>
        protected CProtocol(CComPort oComPort)
		{
            _oComPort = oComPort;
            // These flags are static, so building any new instance resets them for every instance
            // sharing the process.
            _bFrameSuccessionRunning = false;
            _bTransactionRunning = false;
		}

        #endregion


        #region Events

        /// <summary>
        /// Event on Rx Frame indication.
        /// </summary>
        public event EventHandler<N_Frame.CFrame_Rx> RxFrameReadyEvent;

        /// <summary>
        /// Activate RxFrameReady event with Rx frame information.
        /// </summary>
        /// <param name="oRxFrame">Rx frame information.</param>
        protected void OnFrameReady(CFrame_Rx oRxFrame)
        {
            // The null-conditional call means a frame with no subscribers is simply dropped.
            RxFrameReadyEvent?.Invoke(this, oRxFrame);
        }

        public event EventHandler<N_Timeout.CTimeoutEvent> ProtocolTimeoutEvent;

        /// <summary>
        /// Activate ProtocolTimeout event with the timeout event information received.
        /// </summary>
        /// <param name="oTimeoutEvent">Timeout event information received.</param>
        protected void OnProtocolTimeout(N_Timeout.CTimeoutEvent oTimeoutEvent)
        {
            // As with frames, a timeout with no subscribers raises nothing.
            ProtocolTimeoutEvent?.Invoke(this, oTimeoutEvent);
        }

        #endregion
        



        #region Methods

        /// <summary>
        /// ComPort write method.
        /// </summary>
        /// <param name="abyWriteBuffer">Array of bytes to write to
        /// the serial port buffer.</param>
        protected bool ComPortWrite(byte[] abyWriteBuffer)
        {
            // On a successful write, both the frame-succession flag and the transaction flag are
            // set. On failure only the frame-succession flag is cleared; TransactionRunning keeps
            // whatever value it had before.
            if (ComPort.Write(abyWriteBuffer))
            {
                FrameSuccessionRunning = true;
                Debug.Write("\nFrameSuccessionRunning: <true>\n");

                TransactionRunning = true;
                Debug.Write("\nCProtocol.TransactionRunning = <true>\n");

                return true;
            }
            else
            {
                FrameSuccessionRunning = false;
                Debug.Write("\nFrameSuccessionRunning- ! ComPort.Write: <false>\n");
                return false;
            }
        }

        /// <summary>
        /// Launch the timer with the time-out defined in the current transaction.
        /// </summary>
        protected void StartTimeout(
            CTimeoutParameter oTimeoutParameter,
            CTimeout.TimeoutParameter_Delegate TimeoutEvent)
        {
            // Each call replaces the stored timer reference. An earlier timer is not stopped here,
            // so StopTimeout only reaches the most recent one.
            Timeout = new CTimeout(
                oTimeoutParameter,
                TimeoutEvent);
        }

        /// <summary>
        /// Stop the timer with the time-out defined in the current transaction.
        /// </summary>
        protected void StopTimeout()
        {
            // If StopTimeout is called before any StartTimeout, it does nothing beyond writing a
            // debug message.
            if (Timeout != null)
                Timeout.Stop();
            else
                Debug.Write("\nTimeout == null");
        }

        /// <summary>
        /// Handle the Timeout event.
        /// </summary>
        protected void TimeoutEvent(object sender, CTimeoutParameter oTimeoutParameter)
        {
            // The handler works on a deep copy, so the event raised below carries parameters the
            // timer can no longer change.
            CTimeoutParameter oTimeoutParameterClone = oTimeoutParameter.DeepClone();

            string strDebugMessage =
                "\nTimeoutEvent: <" + oTimeoutParameterClone.TimeoutMessage + ">";

            // The character count is only appended for dT timeouts.
            if (oTimeoutParameterClone.TimeoutType == CTimeoutParameter.ETimeoutType.dT)
                strDebugMessage +=
                    " [" + (oTimeoutParameterClone.TimeoutCharCount).ToString() + "]";

            strDebugMessage += "\n";
            Debug.Write(strDebugMessage);

            // The timeout is forwarded as an archive entry of type TIMEOUT, stamped with the local
            // time at which the handler ran.
            OnProtocolTimeout(
                new CTimeoutEvent(
                    CArchiveEntry.EArchiveType.TIMEOUT,
                    DateTime.Now,
                    oTimeoutParameterClone));
        }

        /// <summary>
        /// Enum.Parse is case-insensitive here, so "ftl" or "Fas" is accepted. Numeric strings also
        /// parse, even ones outside the enum, such as "7". Null, empty or unmatched text throws,
        /// and the catch turns every such failure into unknown.
        /// </summary>
        public static void ValidateAndStoreProtocolType(string strProtocolType)
        {
            try
            {
                _eProtocolType = (EProtocolType)Enum.Parse(typeof(EProtocolType), strProtocolType, true);
            }
            catch
            {
                _eProtocolType = EProtocolType.unknown;
            }
        }        
        
        #endregion
    }
}
