/*
 * Drives the FAS serial protocol on top of CProtocol, using a state machine held in Status.
 * TransmitFrame_FAS writes one frame or a single ACK, NAK or CAN byte and arms the response
 * timeout, and HandleReadData_FAS feeds every received byte through the state machine. In the
 * states that accept them, control bytes move the state and, for ACK, NAK, DC3, DC4 and CAN,
 * report a one-byte frame through OnFrameReady. An STX-to-ETX frame followed by two BCC bytes is
 * collected in the shared CFrame_Rx_FAS and reported when the second BCC arrives. DC3 and DC4
 * pause and resume a transaction, SYN only restarts the timeout, and Close_FAS detaches from the
 * port.
 */
using System;
using N_Protocol;
using N_ComPort;
using N_TreeItemAttribute;
using N_Timeout;
using N_Frame;

namespace N_Protocol_FAS
{
    public class CProtocol_FAS : CProtocol
    {
        public enum EProtocolStatus_FAS { unknown = -1,
                                          RECEIVE_READY = 0, WAITING_FOR_ACK,        WAITING_FOR_STX,
                                          WAITING_FOR_CONTENTCHARS, WAITING_FOR_BCC_1, WAITING_FOR_BCC_2,
                                          WAITING_FOR_WAIT_OFF }


        private CFrame_Rx_FAS _oRxFrame_FAS;
        private CTimeoutParameter _oTimeoutParameter;




        /// <summary>
        /// An ACK counts only in WAITING_FOR_ACK. If the expected response is ACK_ONLY the
        /// transaction ends here; otherwise the timeout keeps running and the state moves on to
        /// wait for the peer's STX. Either way the ACK is reported as its own frame, and outside
        /// WAITING_FOR_ACK the byte is dropped.
        /// </summary>
        private void Received_ACK()
        {
            if (Status == EProtocolStatus_FAS.WAITING_FOR_ACK) // n_ok transaction
            {
                if (Frame_FAS_Rx.Frame_Rx_ResponseType_FAS_is_ACK_ONLY)
                {
                    StopTimeout();
                    Status = EProtocolStatus_FAS.RECEIVE_READY;
                }
                else
                {
                    Status = EProtocolStatus_FAS.WAITING_FOR_STX;
                }
                
                Frame_FAS_Rx.AppendToFrameBuffer(N_Generics.CGenerics.ASCII._ACK);
                Frame_FAS_Rx.ValidateFrame_FAS(CFrame.EFrameError.NO_FRAME_ERROR);                
                Frame_FAS_Rx.BuildTypes_FAS((char)N_Generics.CGenerics.ASCII._ACK);
                OnFrameReady(Frame_FAS_Rx);
            }
        }

        /// <summary>
        /// Accepted in any state. The state is set to RECEIVE_READY before the NAK frame is
        /// reported, so a FrameReady handler already sees the transaction ended.
        /// </summary>
        private void Received_NAK()
        {
            StopTimeout();
            Status = EProtocolStatus_FAS.RECEIVE_READY;
        
            Frame_FAS_Rx.AppendToFrameBuffer(N_Generics.CGenerics.ASCII._NAK);
            Frame_FAS_Rx.ValidateFrame_FAS(CFrame.EFrameError.NO_FRAME_ERROR);
            Frame_FAS_Rx.BuildTypes_FAS((char)N_Generics.CGenerics.ASCII._NAK);
            OnFrameReady(Frame_FAS_Rx);
            } 

        /// <summary>
        /// An STX outside WAITING_FOR_STX is ignored, so a frame starts only after an ACK that
        /// announces one or after a sent control byte.
        /// </summary>
        private void Received_STX()
        {
            if (Status == EProtocolStatus_FAS.WAITING_FOR_STX) // start receiving at first character behind STX
            {
                Frame_FAS_Rx.ClearBuffer(N_Generics.CGenerics.ASCII._STX);
                Status = EProtocolStatus_FAS.WAITING_FOR_CONTENTCHARS; // n_ok
            }
        }

        /// <summary>
        /// ETX, or EOT routed here, closes the content only in WAITING_FOR_CONTENTCHARS;
        /// Received_AnyOther takes the next two bytes as BCC.
        /// </summary>
        private void Received_ETX()
        {
            if (Status == EProtocolStatus_FAS.WAITING_FOR_CONTENTCHARS) // start receive BCC, ETX also received as a BCC character
            {
                Frame_FAS_Rx.AppendToFrameBuffer(N_Generics.CGenerics.ASCII._ETX);
                Status = EProtocolStatus_FAS.WAITING_FOR_BCC_1; // n_ok
            }
        }


        /// <summary>
        /// Accepted in any state. The state at the moment of DC3 is saved in _eStatusAtWaitOn and
        /// the timeout restarts in full, so the peer's pause gets a fresh period.
        /// </summary>
        private void Received_WAITON()
        {
            StopTimeout();
            _eStatusAtWaitOn = Status;
            Status = EProtocolStatus_FAS.WAITING_FOR_WAIT_OFF;
            StartTimeout(TimeoutParameter_FAS, new CTimeout.TimeoutParameter_Delegate(TimeoutEvent));

            Frame_FAS_Rx.AppendToFrameBuffer(N_Generics.CGenerics.ASCII._DC3);
            Frame_FAS_Rx.ValidateFrame_FAS(CFrame.EFrameError.NO_FRAME_ERROR);
            Frame_FAS_Rx.BuildTypes_FAS((char)N_Generics.CGenerics.ASCII._DC3);
            OnFrameReady(Frame_FAS_Rx);
        }

        private void Received_WAITOFF()
        {
            // A DC4 without a preceding DC3 is ignored. On resume the saved state returns and the
            // timeout starts from the beginning instead of continuing.
            if (Status == EProtocolStatus_FAS.WAITING_FOR_WAIT_OFF)
            {
                StopTimeout();
                Status = _eStatusAtWaitOn;
                StartTimeout(TimeoutParameter_FAS, new CTimeout.TimeoutParameter_Delegate(TimeoutEvent));

                Frame_FAS_Rx.AppendToFrameBuffer(N_Generics.CGenerics.ASCII._DC4);
                Frame_FAS_Rx.ValidateFrame_FAS(CFrame.EFrameError.NO_FRAME_ERROR);
                Frame_FAS_Rx.BuildTypes_FAS((char)N_Generics.CGenerics.ASCII._DC4);
                OnFrameReady(Frame_FAS_Rx);
            }
        }


        private void Received_SYN()
        {
            StopTimeout();
            StartTimeout(TimeoutParameter_FAS, new CTimeout.TimeoutParameter_Delegate(TimeoutEvent));
        }


        /// <summary>
        /// Like a NAK, a CAN ends the transaction; its frame lets the host close the succession.
        /// </summary>
        private void Received_CAN()
        {
            StopTimeout();
            Status = EProtocolStatus_FAS.RECEIVE_READY;

            Frame_FAS_Rx.AppendToFrameBuffer(N_Generics.CGenerics.ASCII._CAN);
            Frame_FAS_Rx.ValidateFrame_FAS(CFrame.EFrameError.NO_FRAME_ERROR);
            Frame_FAS_Rx.BuildTypes_FAS((char)N_Generics.CGenerics.ASCII._CAN);
            OnFrameReady(Frame_FAS_Rx);
        }


        /// <summary>
        /// Content bytes are collected in any state. Only the second BCC byte completes and
        /// validates the frame, which ends the reception.
        /// </summary>
        private void Received_AnyOther(char cReceivedCharacter)
        {
            // Worked trace for STX, A, B, ETX, b1, b2: STX clears the buffer and starts the
            // content, and A and B are appended. ETX is appended and moves the state to BCC_1,
            // then b1 is appended and moves it to BCC_2. Finally b2 is appended, and the frame is
            // validated and reported.
            Frame_FAS_Rx.AppendToFrameBuffer(cReceivedCharacter);

            if (Status == EProtocolStatus_FAS.WAITING_FOR_BCC_1)
            {
                Status = EProtocolStatus_FAS.WAITING_FOR_BCC_2;
            }
            else if (Status == EProtocolStatus_FAS.WAITING_FOR_BCC_2)
            {
                StopTimeout();
                Status = EProtocolStatus_FAS.RECEIVE_READY;
                Frame_FAS_Rx.ValidateFrame_FAS();
                Frame_FAS_Rx.BuildTypes_FAS('e');
                OnFrameReady(Frame_FAS_Rx);
            }
            else
            {
                // do nothing, just collect possible characters 
            }
        }


        protected CFrame_Rx_FAS Frame_FAS_Rx
        {
            get { return _oRxFrame_FAS; }
        }

        /// <summary>
        /// Hides the base Status. The value is cast by number between the two enums, so base code
        /// sees the FAS values as CProtocol.EProtocolStatus with the same integers.
        /// </summary>
        public new EProtocolStatus_FAS Status
        {
            get { return (EProtocolStatus_FAS)base.Status; }
            set { base.Status = (CProtocol.EProtocolStatus)value; }
        }

        private CTimeoutParameter TimeoutParameter_FAS
        {
            get { return _oTimeoutParameter; }
        }




        private EProtocolStatus_FAS _eStatusAtWaitOn = EProtocolStatus_FAS.unknown;


        public CProtocol_FAS(CComPort oComPort) : base (oComPort)
        {
            BuildTimeoutParameter();

            ComPort.ReadData += new EventHandler<CReadData>(HandleReadData_FAS);

            _oRxFrame_FAS = new CFrame_Rx_FAS();
            Status = EProtocolStatus_FAS.RECEIVE_READY;
        }


        private void HandleReadData_FAS(object sender, CReadData oReadData)
        {
            // Bytes arriving while the current transaction belongs to another protocol type are
            // ignored entirely, with no state change.
            if (ProtocolTypeTransaction != EProtocolType.FAS)
			{
                return;
            }

            byte[] abyBuffer = oReadData.CloneOfReadBuffer;

            // The loop bound is BytesInReadBuffer, not the array length. CReadData's array is
            // always 400 long, and only its first BytesInReadBuffer bytes were read.
            for (int iBufferPointer = 0; iBufferPointer < oReadData.BytesInReadBuffer; iBufferPointer++) // n_ok
            {
                switch ((N_Generics.CGenerics.ASCII)(abyBuffer[iBufferPointer]))
                {
                    case N_Generics.CGenerics.ASCII._ACK:
                        Received_ACK();
                        break;
                    case N_Generics.CGenerics.ASCII._NAK:
                        Received_NAK();
                        break;
                    case N_Generics.CGenerics.ASCII._STX:
                        Received_STX();
                        break;
                    case N_Generics.CGenerics.ASCII._ETX:
                        Received_ETX();
                        break;
                    // DC3, DC4, SYN and CAN go to their own handlers; EOT has none and is taken
                    // like ETX.
                    case N_Generics.CGenerics.ASCII._DC3:
                        Received_WAITON();
                        break;
                    case N_Generics.CGenerics.ASCII._DC4:
                        Received_WAITOFF();
                        break;
                    case N_Generics.CGenerics.ASCII._SYN:
                        Received_SYN();
                        break;
                    case N_Generics.CGenerics.ASCII._EOT:
                        Received_ETX();
                        break;
                    case N_Generics.CGenerics.ASCII._CAN:
                        Received_CAN();
                        break;
                     default:
                        Received_AnyOther((char)(abyBuffer[iBufferPointer]));
                        break;

                } // switch ASCII
            } // for iBufferPointer
        }


        /// <summary>
        /// An empty frame returns false without touching the state. Otherwise the state and the
        /// receive buffer are reset before the write, so a reply arriving right after the write
        /// meets a prepared parser.
        /// </summary>
        public bool TransmitFrame_FAS(CFrame_Tx oFrame_Tx_FAS)
        {
            if (string.IsNullOrEmpty(oFrame_Tx_FAS.Frame)) return false;

            ProtocolTypeTransaction = EProtocolType.FAS;

            // WAITING_FOR_ACK is the default for a data frame. The control branches below replace
            // it with WAITING_FOR_STX, so after a single ACK, NAK or CAN is sent, the next byte
            // the machine acts on is an STX.
            Status = EProtocolStatus_FAS.WAITING_FOR_ACK;
            Frame_FAS_Rx.ClearBuffer();
            // Only a data frame sets the awaited response; an ACK or NAK sent for a line, such as
            // the NAK that asks for it again, keeps the transaction's.
            if (oFrame_Tx_FAS.IsDataFrame) Frame_FAS_Rx.Frame_Rx_ResponseType_FAS = ((CFrame_Tx_FAS)oFrame_Tx_FAS).Frame_Tx_ResponseType_FAS;

            byte[] abyTransmitBuffer;
            
            if (oFrame_Tx_FAS.IsACKFrame) 
            {
                abyTransmitBuffer = new byte[] { (byte)N_Generics.CGenerics.ASCII._ACK };
                Status = EProtocolStatus_FAS.WAITING_FOR_STX;
            }
            else if (oFrame_Tx_FAS.IsNAKFrame)
            {
                abyTransmitBuffer = new byte[] { (byte)N_Generics.CGenerics.ASCII._NAK };
                Status = EProtocolStatus_FAS.WAITING_FOR_STX;
            }
            else if (oFrame_Tx_FAS.IsCANFrame)
            {
                abyTransmitBuffer = new byte[] { (byte)N_Generics.CGenerics.ASCII._CAN };
                Status = EProtocolStatus_FAS.WAITING_FOR_STX;
            }
            else
            {
                abyTransmitBuffer = oFrame_Tx_FAS.ByteArrayOfFrameBuffer;
            }

            if (oFrame_Tx_FAS.IsDataFrame) TimeoutParameter_FAS.Timeout_FrameType_Client = CTimeoutParameter.ETimeout_FrameType.Data;
            else TimeoutParameter_FAS.Timeout_FrameType_Client = CTimeoutParameter.ETimeout_FrameType.Contrl;


            if (ComPortWrite(abyTransmitBuffer))
            {
                // The response type is read from the frame as CFrame_Tx_FAS. A NO_RESPONSE frame
                // is sent without arming the timeout, so its waiting state lasts until a received
                // byte or the next transmit changes it.
                if (! (((CFrame_Tx_FAS)oFrame_Tx_FAS).Frame_Tx_ResponseType_FAS == CTreeItemAttributeNodeVariable.EResponseType.NO_RESPONSE))
                    StartTimeout(TimeoutParameter_FAS, new CTimeout.TimeoutParameter_Delegate(TimeoutEvent));
                return true;
            }
            else
                return false;
        }



        private void BuildTimeoutParameter()
        {
            _oTimeoutParameter = new CTimeoutParameter(EProtocolType.FAS, CTimeoutParameter.ETimeoutType.AT, 3150, "Timeout_FAS");
        }


        public void Close_FAS()
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in the constructor.
            ComPort.ReadData -= new EventHandler<CReadData>(HandleReadData_FAS);
        }


    } // class CProtocol_FAS
}
