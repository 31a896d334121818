/*
 * Builds, sends and parses FTL frames over a serial port and over TCP. A frame is STX, a type
 * char, printable content, ETX, then four upper-case hex digits of a 16-bit CRC over STX through
 * ETX; sent type chars are upper-case, received ones lower-case. On TCP, WriteTcpIpData opens a
 * connection per frame, reads one reply and feeds it to the TcpIp_Received_ handlers, which use
 * eActualStatus_FTL and _strReadProtocolBuffer, raise OnNewResultHandler for data frames and
 * answer with ACK, or TEF on a bad CRC, through nested sends. On the serial port,
 * TransmitFrame_FTL writes and HandleReadData_FTL drives the Received_ handlers on the inherited
 * Status and Frame_Rx_FTL, ending in OnFrameReady. Both paths share the timeout parameters.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.Diagnostics;

using N_ArchiveEntry;
using N_ComPort;
using N_BrileVia;
using N_Protocol;
using N_ConverterMethods;
using N_Frame;
using N_FTL;
using N_Generics;
using N_MultiCulture;

using System.Net.Sockets;
using N_Timeout;

namespace N_Protocol_FTL
{
	public class CProtocol_FTL:N_Protocol.CProtocol
	{
		/// <summary>
		/// The receive side maps lower-case type chars to these values in BuildFrameType; the _P
		/// and _S data kinds are paired there with "primaer" and "sekundaer" for CheckFrameType.
		/// </summary>
		public enum EFrameType
		{
			unknown = -1,
			EOR_P   =  0,
			EOR_S   =  1,
			ADF_P   =  2,
			ADF_S   =  3,
			EOT_P   =  4,
			EOT_S   =  5,
			ACK     =  6,
			SYN     =  7,
			CAN     =  8,
			TEF     =  9,
			NAK     = 10
		}
		
		public enum EFrameError
		{
			unknown					= -1,
			NO_FRAME_ERROR			=  0,
			NO_STX_AT_BEGIN			=  1,
			NO_VALID_TYPE_CHAR		=  2,
			FRAME_TO_LONG			=  3,
			WRONG_CONTENT_CHAR		=  4,
			NO_ETX_AT_END			=  5,
			WRONG_BBC_1_FORMAT		=  6,
			WRONG_BBC_2_FORMAT		=  7,
			WRONG_BBC_3_FORMAT		=  8,
			WRONG_BBC_4_FORMAT		=  9,
			WRONG_BBC8			=  10,
			WRONG_CRC16			=  11
		}
		
		/// <summary>
		/// Result of CheckProtocol_FTL on the TCP path; a non-hex char in any CRC position is
		/// reported as WRONG_CRC16, not as a format error.
		/// </summary>
		public enum ETelegramError
		{
			NO_TELEGRAM_ERROR		=  0,
			TELEGRAM_TO_LONG		=  1,
			NO_STX_AT_BEGINN		=  2,
			NO_ETX_AT_END			=  3,
			WRONG_BBC1_FORMAT		=  4,
			WRONG_BBC2_FORMAT		=  5,
			WRONG_CHAR_FORMAT		=  6,
			WRONG_BBC			=  7,
			WRONG_CRC16			=  8,
			NO_VALID_TYPE_CHAR		=  9
		}
		
		/// <summary>
		/// Used by both receive machines: the serial path stores it through the Status property,
		/// the TCP path in eActualStatus_FTL. RECEIVE_READY makes both STX handlers ignore STX, so
		/// a new frame is only taken after a send, or on the serial path a stray char, has moved
		/// the state away from it.
		/// </summary>
		public enum EProtocolStatus_FTL
		{
			unknown					= -1,
			RECEIVE_READY			=  0,
			WAITING_FOR_STX			=  1,
			WAITING_FOR_TYPE		=  2,
			WAITING_FOR_CONTENTCHARS	=  3,
			WAITING_FOR_BCC_1		=  4,
			WAITING_FOR_BCC_2		=  5,
			WAITING_FOR_BCC_3		=  6,
			WAITING_FOR_BCC_4		=  7,
			UNEXPECTED_CHAR			=  8
		}
		
		/// <summary>
		/// Returned by FTL_GetCurrentResponseType, which never yields NAK.
		/// </summary>
		public enum EResponseType
		{
			unknown				= -1,
			ACK_ONLY			=  0,
			ACK_AND_1_LINE		=  1,
			ACK_AND_MULTI_LINES	=  2,
			NAK					=  3
		}
		
		public enum MessageType
		{
			Incoming,
			Outgoing,
			Normal,
			Warning,
			Error
		}
		
		/// <summary>
		/// Longest command text Build_FTL_TcpIp accepts; the frame adds 7 bytes to it.
		/// AnalyzeIncomingTcpIp also compares the length of a whole read buffer against it.
		/// </summary>
		public const int iMAX_COMMAND_LENGTH = 9996;
		
		public enum ASCII:byte
		{
			_NUL   =   0,
			_STX   =   2,
			_ETX   =   3,
			_EOT   =   4,
			_ACK   =   6,
			_LF    =  10,
			_CR    =  13,
			_NAK   =  21,
			_WAITON  =  18,
			_WAITOFF  =  20,
			_SYNC  =  22,
			_CAN   =  24,
			_SPC   =  32,
			_DEL   = 127
		}
		
		/// <summary>
		/// Answer timeout, built with the value 1000; armed after a send and, on the TCP path, on
		/// the type char and on a SYN frame.
		/// </summary>
		private N_Timeout.CTimeoutParameter TimeoutParameter_FTL_AT
		{
			get
			{
				return _oTimeoutParameter_AT;
			}
		}

		/// <summary>
		/// Inter-character timeout; its TimeoutCharCount is set from the number of chars received
		/// so far before each restart.
		/// </summary>
		private N_Timeout.CTimeoutParameter TimeoutParameter_FTL_dT
		{
			get
			{
				return _oTimeoutParameter_dT;
			}
		}

		/// <summary>
		/// Static, so subscribers get the commands of every instance; DisplayTcpIpMessage raises it
		/// with the content text of each outgoing frame that carries content.
		/// </summary>
		public static event EventHandler<CTcpIpCommand> OnNewCommandHandler;
		public class CTcpIpCommand : System.EventArgs
		{
			private string _strCommand;
			
			public string strCommand
			{
				get{return _strCommand;}
				set{_strCommand = value;}
			}
		}
		/// <summary>
		/// The handler is copied to a local first so that a subscriber leaving between the null
		/// check and the call cannot make the call hit null.
		/// </summary>
		protected virtual void OnNewCommandComboBox(CTcpIpCommand oCommandComboBox)
		{
			EventHandler<CTcpIpCommand> eventHandler = OnNewCommandHandler;
			if (eventHandler != null)
				eventHandler(this, oCommandComboBox);
		}
		
		
		/// <summary>
		/// Static like OnNewCommandHandler; TcpIp_Received_AnyOther raises it once per received
		/// data frame that passes CheckProtocol_FTL, with strResult holding only the content
		/// between type char and ETX.
		/// </summary>
		public static event EventHandler<CTcpIpResult> OnNewResultHandler;
		public class CTcpIpResult : System.EventArgs
		{
			private DateTime _oDateTime;
			public DateTime oDateTime
			{
				get{return _oDateTime;}
				set{_oDateTime = value;}
			}
			
			private N_Protocol.CProtocol.EProtocolType _oProtocolType;
			public N_Protocol.CProtocol.EProtocolType oProtocolType
			{
				get{return _oProtocolType;}
				set{_oProtocolType = value;}
			}
			
			private CArchiveEntry.EArchiveType _oArchiveType;
			public CArchiveEntry.EArchiveType oArchiveType
			{
				get{return _oArchiveType;}
				set{_oArchiveType = value;}
			}
			
			private string _strResult;
			public string strResult
			{
				get{return _strResult;}
				set{_strResult = value;}
			}
		}

		protected virtual void OnNewResultTree(CTcpIpResult oResultTree)
		{
			EventHandler<CTcpIpResult> eventHandler = OnNewResultHandler;
			if (eventHandler != null)
				eventHandler(this, oResultTree);
		}

		/// <summary>
		/// This sends one frame over a fresh TCP connection, waits for a single read, feeds the
		/// reply through the receive state machine, then closes the connection. It returns false
		/// when the send fails, and for a null frame, which Build_FTL_TcpIp returns for text it
		/// cannot send.
		/// </summary>
		public bool WriteTcpIpData(byte[] byMessage)
		{
			if(byMessage == null) return false;
			// Runs before the send because for content frames it sets eActualStatus_FTL to
			// WAITING_FOR_STX; without that TcpIp_Received_STX would ignore the reply's STX.
			DisplayTcpIpMessage(byMessage);
			bool bSent = SendToDevice(byMessage);
			if(bSent) {
				// The answer timeout starts before the blocking read. ReadFromDevice does a single
				// Read, so only what that Read returns is parsed.
				StartTimeout(TimeoutParameter_FTL_AT, TimeoutEvent);
				
				byte[] abyReadData = ReadFromDevice();
				// A data reply sends its ACK over a connection of its own, which replaces client;
				// the field is set back so that this call closes its own connection.
				TcpClient oClient = client;
				AnalyzeIncomingTcpIp(abyReadData);
				client = oClient;
				
			}
			else {
				CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.ERROR,"TCP-IP "+CMultiCulture.GetResourceString("_not_connected")));
			}
			if(client != null) client.Close();
			return bSent;
		}

		/// <summary>
		/// Opens a new connection to strAddress:strPort on every call and stores it in client and
		/// networkStream, which ReadFromDevice then uses. A port text that is not a number makes
		/// Convert.ToInt32 throw, which the catch turns into false with an error entry.
		/// </summary>
		public bool SendToDevice(byte[] byMessage)
		{
			try
			{
				client = new TcpClient(strAddress, Convert.ToInt32(strPort));
				networkStream = client.GetStream();
				networkStream.Write(byMessage, 0, byMessage.Length);
			}
			catch (Exception Ex)
			{
				CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.ERROR,"Es konnte keine Verbindung zu "+strAddress+":"+strPort+" hergestellt werden."));
				Debug.Write("Exception: " + Ex);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads once into a fresh 300-byte buffer; the count Read returns is discarded, so bytes
		/// it leaves unfilled stay zero and AnalyzeIncomingTcpIp treats the first zero as the end
		/// of data. On an exception it returns whatever bytesToRead holds at that point.
		/// </summary>
		public byte[] ReadFromDevice()
		{
			try
			{
				client.ReceiveBufferSize = 300;
				bytesToRead = new byte[client.ReceiveBufferSize];
				this.networkStream.Read(bytesToRead, 0, client.ReceiveBufferSize);
			}
			catch (Exception Ex)
			{
				Debug.Write("Exception: " + Ex);
				return bytesToRead;
			}
			return bytesToRead;
		}


		/// <summary>
		/// State of the TCP receive machine; the serial machine uses the inherited Status, so
		/// neither sees the other's progress.
		/// </summary>
		private EProtocolStatus_FTL eActualStatus_FTL;
		public TcpClient client;
		public NetworkStream networkStream;
		public byte[] bytesToRead;
		/// <summary>
		/// Static: text of the last frame built by Build_FTL_TcpIp or BuildControlFrame, shared by
		/// all instances.
		/// </summary>
		private static string strLastTelegram = string.Empty;
		/// <summary>
		/// Static: type char of the last data frame sent, "I" or "E"; starting at "I" makes the
		/// first data frame go out as 'E'.
		/// </summary>
		private static string strActualFrameType = "I";
		/// <summary>
		/// "primaer", "sekundaer" or "unknown"; set by CheckFrameType on each received data frame
		/// and flipped by SendTEF_FTL.
		/// </summary>
		string _strLastDataFrameType				= "unknown";
		/// <summary>
		/// "Data", "Record" or ""; CheckFrame uses it to spot an 'r' or 'v' frame right after an
		/// 'e' or 'i' frame.
		/// </summary>
		string _strLastFrame					= "";

		public void DisplayTcpIpMessage(byte[] byMessage)
		{
			// Runs for every frame: a 7-byte control frame yields empty content, and fewer than 7
			// bytes yield exception text, which only the Length > 3 branch shows.
			string strMessage = RemoveStartEnd_FTL(byMessage);
			// Byte 1 is the type char. A 7-byte frame is a control frame with no content.
			if(byMessage.Length == 7 && byMessage[1] == 'A'){
				CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.OUTPUT_ACK,"<<A_ACK>"));
			}
			else if(byMessage.Length == 7 && byMessage[1] == 'T'){
				CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.OUTPUT_TEF,"<<T_TEF>"));
			}
			else if(byMessage.Length > 3)
			{
				CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.REQUEST,strMessage));
				eActualStatus_FTL 	= EProtocolStatus_FTL.WAITING_FOR_STX;
				CTcpIpCommand oCommandComboBox		= new CTcpIpCommand();
				oCommandComboBox.strCommand 			= strMessage;
				OnNewCommandComboBox(oCommandComboBox);
			}
		}

		/// <summary>
		/// For a command of n chars the frame has n+7 bytes: STX, type char, n content bytes, ETX,
		/// four CRC hex chars over the first n+3 bytes. For "SET" that is 10 bytes with the CRC
		/// over bytes 0 to 5. Returns null for text that is too long or has a char outside
		/// 0x20..0x7F other than 0xB0; WriteTcpIpData turns null into false.
		/// </summary>
		public byte[] Build_FTL_TcpIp(string strCommand)
		{
			int iCommandLength = strCommand.Length;
			if(iCommandLength > iMAX_COMMAND_LENGTH) return null;                    

			int i = 0;
			byte[] abyTcpIpMessage = new byte[iCommandLength+7];
			abyTcpIpMessage[i] = (byte)ASCII._STX;
			i++;
			
			// The type char for data frames alternates between 'E' and 'I' across calls through
			// the static strActualFrameType. A "CAN" command goes out as 'C' and leaves the
			// alternation as it was.
			if(strCommand == "CAN"){
				abyTcpIpMessage[i] = (byte)'C';
			}
			else if(strActualFrameType == "I"){
				abyTcpIpMessage[i] = (byte)'E';
				strActualFrameType = "E";
			}
			else if(strActualFrameType == "E"){
				abyTcpIpMessage[i] = (byte)'I';
				strActualFrameType = "I";
			}
			i++;

			for(int q=0;q<iCommandLength;q++)
			{
				if(!IsPrint(strCommand[q]))
				{	
					// 0xB0 is the one char above the IsPrint range let through, and the byte cast
					// below keeps it as the single byte 0xB0. Any other such char rejects the
					// command after the 'E'/'I' alternation has already advanced.
					if(strCommand[q] != 0xb0) return null;
				}
				abyTcpIpMessage[i] =	(byte)strCommand[q];
				i++;
			}
			abyTcpIpMessage[i] = (byte)ASCII._ETX;
			
			// The CRC covers Length-4 bytes, STX through ETX, leaving out the four CRC positions
			// still empty; i is advanced only afterwards, so it still points at ETX here.
			UInt16 u16CRC16 = CRC16_14116(abyTcpIpMessage, abyTcpIpMessage.Length-4);
			i++;
			// High byte first, each nibble as an upper-case hex digit: CRC 0x1A2B becomes
			// '1','A','2','B'. CheckProtocol_FTL reads incoming CRCs in the same order.
			abyTcpIpMessage[i] = ASCII_High((byte)(u16CRC16>>8));
			i++;
			abyTcpIpMessage[i] = ASCII_Low((byte)(u16CRC16>>8));
			i++;
			abyTcpIpMessage[i] = ASCII_High((byte)(u16CRC16 & 0x00ff));
			i++;
			abyTcpIpMessage[i] = ASCII_Low((byte)(u16CRC16 & 0x00ff));
			strLastTelegram = CConverterMethods.ByteArrayToString(abyTcpIpMessage);
			// Clearing _strLastFrame means the first 'r' or 'v' frame received after this command
			// cannot trigger the CheckFrame error.
			_strLastFrame = "";
			return abyTcpIpMessage;
		}

		/// <summary>
		/// Called from TcpIp_Received_AnyOther while a data frame is still being handled, so it
		/// starts a nested send, read and parse on a second connection; the caller's later state
		/// assignment replaces the RECEIVE_READY set here.
		/// </summary>
		private bool SendACK_FTL()
		{
			System.Diagnostics.Debug.Write("\nSendACK_FTL over TcpIp");
			if(WriteTcpIpData(BuildControlFrame("ACK"))){
				eActualStatus_FTL = EProtocolStatus_FTL.RECEIVE_READY;
				return true;
			}
			else return false;
		}
		/// <summary>
		/// Called on WRONG_CRC16. On a successful send it waits for a new frame and flips
		/// strLastDataFrameType, so a following data frame with the same primaer/sekundaer value as
		/// the last one does not raise the CheckFrameType error; "unknown" stays as it is.
		/// </summary>
		public bool SendTEF_FTL()
		{
			if(WriteTcpIpData(BuildControlFrame("TEF"))){
				eActualStatus_FTL = EProtocolStatus_FTL.WAITING_FOR_STX;

				if(strLastDataFrameType == "primaer") strLastDataFrameType = "sekundaer";
				else if(strLastDataFrameType == "sekundaer") strLastDataFrameType = "primaer";
				return true;
			}
			else return false;
		}
		/// <summary>
		/// The reply to the CAN is still parsed, since DisplayTcpIpMessage armed the machine before
		/// the read; only afterwards does RECEIVE_READY make the TCP machine ignore STX until the
		/// next send.
		/// </summary>
		public bool SendCAN_FTL()
		{
			if(WriteTcpIpData(BuildControlFrame("CAN"))){
				eActualStatus_FTL = EProtocolStatus_FTL.RECEIVE_READY;
				return true;
			}
			else return false;
		}

		/// <summary>
		/// Seven bytes: STX, type char, ETX and four CRC hex chars over the first three bytes. An
		/// strType other than "ACK", "TEF" or "CAN" leaves the type byte 0.
		/// </summary>
		public byte[] BuildControlFrame(string strType)
		{
			byte[] abyControlFrame = new byte[7];
			abyControlFrame[0] = (byte)ASCII._STX;
			if(strType == "ACK") abyControlFrame[1] = (byte)'A';
			else if(strType == "TEF") abyControlFrame[1] = (byte)'T';
			else if(strType == "CAN") abyControlFrame[1] = (byte)'C';
			abyControlFrame[2] = (byte)ASCII._ETX;

			UInt16 u16CRC16 = CRC16_14116(abyControlFrame, abyControlFrame.Length-4);
			abyControlFrame[3] = ASCII_High((byte)(u16CRC16>>8));
			abyControlFrame[4] = ASCII_Low((byte)(u16CRC16>>8));
			abyControlFrame[5] = ASCII_High((byte)(u16CRC16 & 0x00ff));
			abyControlFrame[6] = ASCII_Low((byte)(u16CRC16 & 0x00ff));

			strLastTelegram = CConverterMethods.ByteArrayToString(abyControlFrame);

			return abyControlFrame;
		}
		private UInt16 CRC16_14116(byte[] abyTest)
		{
			return CRC16_14116(abyTest, abyTest.Length);
		}
		/// <summary>
		/// Bitwise 16-bit CRC: start at 0xFFFF, XOR each byte into the low byte, then shift right
		/// eight times, XORing 0xA001 whenever the dropped bit was 1; no final XOR. A length past
		/// the array end is clipped. Build_CRC16 runs the same steps, so frames built here pass
		/// CheckProtocol_FTL.
		/// </summary>
		private static UInt16 CRC16_14116(byte[] abyTest, int iLength)
		{
			UInt16 u16Cont = 0xa001;
			int iBytindex;
			int iIndex;

			if (iLength > abyTest.Length) 
				iLength = abyTest.Length;

			UInt16 u16Resl = 0xffff;
			for (iBytindex=0; iBytindex<iLength; iBytindex++)
			{
				u16Resl ^= abyTest[iBytindex];
				for (iIndex=1; iIndex<=8; iIndex++)
				{
					if((u16Resl & 1) != 0)
					{
						u16Resl = (UInt16)(u16Cont^(u16Resl>>1));
					}
					else
					{
						u16Resl = (UInt16)(u16Resl>>1);
					}
				}
			}
			return u16Resl;
		}

		/// <summary>
		/// Copies bytes 2 through Length-6, the content between type char and ETX: for a 10-byte
		/// "SET" frame that is indices 2 to 4. Arrays shorter than 7 make the array size negative,
		/// and the exception text is returned instead of content.
		/// </summary>
		public string RemoveStartEnd_FTL(byte[] byMessage)
		{
			try{
				byte[] byCommand;
				int iCommandCount = 0;
				byCommand = new byte[byMessage.Length-7];

				for(int i=2 ;i<=(byMessage.Length-6) ;i++)
				{
					if(i>(byMessage.Length-4)){ // remove trailer: ETX and BCC
						continue;
					}
					byCommand[iCommandCount] = byMessage[i];
					iCommandCount++;
				}
				return CConverterMethods.ByteArrayToString(byCommand);
			}
			catch(Exception Ex)
			{
				return Ex.ToString();
			}
		}

		/// <summary>
		/// Ignored while RECEIVE_READY; in any other state, even mid-frame, it drops the partial
		/// frame, restarts the inter-character timeout counting one char and starts a new frame
		/// with STX.
		/// </summary>
		private void Received_STX()
		{
			if(Status == EProtocolStatus_FTL.RECEIVE_READY) return;
			
			StopTimeout();
			TimeoutParameter_FTL_dT.TimeoutCharCount = 1;
			
			StartTimeout(TimeoutParameter_FTL_dT, TimeoutEvent);
			Frame_Rx_FTL.ClearBuffer(CGenerics.ASCII._STX);
			
			Status = EProtocolStatus_FTL.WAITING_FOR_TYPE;
		}

		/// <summary>
		/// Appends ETX and moves one state forward. In WAITING_FOR_TYPE it skips the type step
		/// without setting a frame type, and in a BCC state it counts as that CRC char; in
		/// WAITING_FOR_BCC_4, WAITING_FOR_STX or UNEXPECTED_CHAR it is appended with no state
		/// change.
		/// </summary>
		private void Received_ETX()
		{
			if (Status == EProtocolStatus_FTL.RECEIVE_READY) return;           // Gehoert zu keiner Uebertragung

			StopTimeout();
			// The char count given to the timeout is the number of chars received so far plus this
			// one.
			TimeoutParameter_FTL_dT.TimeoutCharCount = Frame_Rx_FTL.FrameLength + 1;
			
			StartTimeout(TimeoutParameter_FTL_dT, TimeoutEvent);
			Frame_Rx_FTL.AppendToFrameBuffer(CGenerics.ASCII._ETX);
			
			if (Status == EProtocolStatus_FTL.WAITING_FOR_CONTENTCHARS)
			{
				Status = EProtocolStatus_FTL.WAITING_FOR_BCC_1;
			}
			else if (Status == EProtocolStatus_FTL.WAITING_FOR_TYPE)
			{
				Status = EProtocolStatus_FTL.WAITING_FOR_CONTENTCHARS;
			}
			else if (Status == EProtocolStatus_FTL.WAITING_FOR_BCC_1)
			{
				Status = EProtocolStatus_FTL.WAITING_FOR_BCC_2;
			}
			else if (Status == EProtocolStatus_FTL.WAITING_FOR_BCC_2)
			{
				Status = EProtocolStatus_FTL.WAITING_FOR_BCC_3;
			}
			else if (Status == EProtocolStatus_FTL.WAITING_FOR_BCC_3)
			{
				Status = EProtocolStatus_FTL.WAITING_FOR_BCC_4;
			}
		}

		/// <summary>
		/// Serial handler for every byte other than STX, ETX and NAK. The timeout is stopped first
		/// and restarted in each branch except the last CRC char, so no inter-character timeout
		/// runs after a complete frame.
		/// </summary>
		public void Received_AnyOther(char cReceivedCharacter)
		{
			StopTimeout();
			TimeoutParameter_FTL_dT.TimeoutCharCount = Frame_Rx_FTL.FrameLength + 1;

			if (Status == EProtocolStatus_FTL.WAITING_FOR_TYPE)
			{
				Frame_Rx_FTL.AppendToFrameBuffer(cReceivedCharacter);
				Frame_Rx_FTL.BuildTypes_FTL(cReceivedCharacter);
				// The type char decides which server frame type the inter-character timeout uses
				// for the rest of this frame.
				if(Frame_Rx_FTL.IsDataFrame) TimeoutParameter_FTL_dT.Timeout_FrameType_Server = CTimeoutParameter.ETimeout_FrameType.Data;
				else TimeoutParameter_FTL_dT.Timeout_FrameType_Server = CTimeoutParameter.ETimeout_FrameType.Contrl;
				StartTimeout(TimeoutParameter_FTL_dT, TimeoutEvent);
				Status = EProtocolStatus_FTL.WAITING_FOR_CONTENTCHARS;
			}
			else if (Status == EProtocolStatus_FTL.WAITING_FOR_CONTENTCHARS)
			{
				StartTimeout(TimeoutParameter_FTL_dT, TimeoutEvent);
				Frame_Rx_FTL.AppendToFrameBuffer(cReceivedCharacter);
			}
			else if (Status == EProtocolStatus_FTL.WAITING_FOR_BCC_1)
			{
				StartTimeout(TimeoutParameter_FTL_dT, TimeoutEvent);
				Frame_Rx_FTL.AppendToFrameBuffer(cReceivedCharacter);
				Status = EProtocolStatus_FTL.WAITING_FOR_BCC_2;
			}
			else if (Status == EProtocolStatus_FTL.WAITING_FOR_BCC_2)
			{
				StartTimeout(TimeoutParameter_FTL_dT, TimeoutEvent);
				Frame_Rx_FTL.AppendToFrameBuffer(cReceivedCharacter);
				Status = EProtocolStatus_FTL.WAITING_FOR_BCC_3;
			}
			else if (Status == EProtocolStatus_FTL.WAITING_FOR_BCC_3)
			{
				StartTimeout(TimeoutParameter_FTL_dT, TimeoutEvent);
				Frame_Rx_FTL.AppendToFrameBuffer(cReceivedCharacter);
				Status = EProtocolStatus_FTL.WAITING_FOR_BCC_4;
			}
			else if (Status == EProtocolStatus_FTL.WAITING_FOR_BCC_4)
			{
				Frame_Rx_FTL.AppendToFrameBuffer(cReceivedCharacter);
				// After a SYN frame the machine keeps accepting STX; after any other frame
				// RECEIVE_READY makes Received_STX ignore the next STX. Status changes before
				// ValidateFrame_FTL and OnFrameReady run, so their code already sees the new
				// state.
				if(Frame_Rx_FTL.IsSYNFrame) Status = EProtocolStatus_FTL.WAITING_FOR_STX;
				else Status = EProtocolStatus_FTL.RECEIVE_READY;
				Frame_Rx_FTL.ValidateFrame_FTL();
				OnFrameReady(Frame_Rx_FTL);
			}
			else
			{
				// In WAITING_FOR_STX, RECEIVE_READY or UNEXPECTED_CHAR the byte is kept and the
				// state becomes UNEXPECTED_CHAR, which, unlike RECEIVE_READY, lets the next STX
				// start a frame.
				Frame_Rx_FTL.AppendToFrameBuffer(cReceivedCharacter);
				StartTimeout(TimeoutParameter_FTL_dT, TimeoutEvent);
				Debug.Write("\n<unbekannt>>");
				Status = EProtocolStatus_FTL.UNEXPECTED_CHAR;
			}
		}

		/// <summary>
		/// HandleReadData_FTL tests for NAK before the frame length, so it is taken in any state,
		/// even mid-frame; it is appended to whatever is buffered and reported at once without
		/// ValidateFrame_FTL.
		/// </summary>
		private void Received_NAK()
		{
			StopTimeout();
			Frame_Rx_FTL.AppendToFrameBuffer(CGenerics.ASCII._NAK);
			Status = EProtocolStatus_FTL.RECEIVE_READY;
			OnFrameReady(Frame_Rx_FTL);
		}
		
		/// <summary>
		/// On the TCP path BuildTypes_FTL sets it from the type char, and TcpIp_Received_AnyOther
		/// reads it after the CRC check.
		/// </summary>
		public EFrameType FrameType
		{
			get {return _eFrameType;} 
			protected set {_eFrameType = value;}
		}
		
		public string strNextExpectedFrameType
		{
			get {return _strNextExpectedFrameType;} 
			set {_strNextExpectedFrameType = value;}
		}
		
		public string strLastDataFrameType
		{
			get {return _strLastDataFrameType;} 
			set {_strLastDataFrameType = value;}
		}

		/// <summary>
		/// A zero byte ends the scan and resets the machine, matching the zero fill ReadFromDevice
		/// leaves. The length test uses the whole array, so for the 300-byte buffers from
		/// ReadFromDevice it always passes. Unlike the serial path, NAK bytes get no special
		/// handling and go to TcpIp_Received_AnyOther.
		/// </summary>
		public void AnalyzeIncomingTcpIp(byte[] abyReadData)
		{
			for(int i=0;i<abyReadData.Length;i++)
			{
				if(abyReadData[i] == (char)ASCII._STX)
				{
					TcpIp_Received_STX();
				}
				else if(abyReadData[i] == 0){
					i = abyReadData.Length;
					eActualStatus_FTL = EProtocolStatus_FTL.RECEIVE_READY;
				}
				else if(abyReadData.Length < iMAX_COMMAND_LENGTH){
					if(abyReadData[i] == (char)ASCII._ETX)
					{
						TcpIp_Received_ETX();
					}
					else{
						TcpIp_Received_AnyOther((char)abyReadData[i]);
					}
				}
				else
				{
					eActualStatus_FTL = EProtocolStatus_FTL.RECEIVE_READY;	// In den ersten Status zurueckschalten und erwarten, dass wieder von vorne begonnen wird.
				}
			}
		}

		/// <summary>
		/// TCP form of Received_STX; ClearBuffer(ASCII._STX) empties _strReadProtocolBuffer and
		/// starts it with STX, so a frame reaching CheckProtocol_FTL begins with STX.
		/// </summary>
		private void TcpIp_Received_STX()
		{
			if(eActualStatus_FTL == EProtocolStatus_FTL.RECEIVE_READY) return;
			
			StopTimeout();                                    
			TimeoutParameter_FTL_dT.TimeoutCharCount = 1;
			
			StartTimeout(TimeoutParameter_FTL_dT, TimeoutEvent);   
			ClearBuffer(ASCII._STX);
			Debug.Write("TcpIp_Received_STX - ClearBuffer finished. NewStatus = EProtocolStatus_FTL.WAITING_FOR_TYPE");
			
			eActualStatus_FTL = EProtocolStatus_FTL.WAITING_FOR_TYPE;
		}

		private void TcpIp_Received_ETX()
		{
			if (eActualStatus_FTL == EProtocolStatus_FTL.RECEIVE_READY) return;           // Gehoert zu keiner Uebertragung

			StopTimeout();
			// The char count is the buffer length plus this ETX.
			TimeoutParameter_FTL_dT.TimeoutCharCount = _strReadProtocolBuffer.Length + 1;
			
			StartTimeout(TimeoutParameter_FTL_dT, TimeoutEvent);
			AppendToBuffer(ASCII._ETX);
			
			if (eActualStatus_FTL == EProtocolStatus_FTL.WAITING_FOR_CONTENTCHARS)
			{
				eActualStatus_FTL = EProtocolStatus_FTL.WAITING_FOR_BCC_1;
			}
			else if (eActualStatus_FTL == EProtocolStatus_FTL.WAITING_FOR_TYPE)
			{
				eActualStatus_FTL = EProtocolStatus_FTL.WAITING_FOR_CONTENTCHARS;
			}
			else if (eActualStatus_FTL == EProtocolStatus_FTL.WAITING_FOR_BCC_1)
			{
				eActualStatus_FTL = EProtocolStatus_FTL.WAITING_FOR_BCC_2;
			}
			else if (eActualStatus_FTL == EProtocolStatus_FTL.WAITING_FOR_BCC_2)
			{
				eActualStatus_FTL = EProtocolStatus_FTL.WAITING_FOR_BCC_3;
			}
			else if (eActualStatus_FTL == EProtocolStatus_FTL.WAITING_FOR_BCC_3)
			{
				eActualStatus_FTL = EProtocolStatus_FTL.WAITING_FOR_BCC_4;
			}
		}

		/// <summary>
		/// Only the type char and a complete SYN frame start a timeout here, and both use the
		/// answer timeout; content and CRC chars leave it stopped. In WAITING_FOR_STX,
		/// RECEIVE_READY or UNEXPECTED_CHAR the byte is dropped, unlike on the serial path.
		/// </summary>
		private void TcpIp_Received_AnyOther(char cReadDataCopy)
		{
			StopTimeout();

			if (eActualStatus_FTL == EProtocolStatus_FTL.WAITING_FOR_TYPE)
			{
				StartTimeout(TimeoutParameter_FTL_AT, TimeoutEvent); 
				AppendToBuffer(cReadDataCopy);
				// This also runs the primaer/sekundaer and record checks of BuildFrameType, so
				// those errors are logged when the type char arrives, before the CRC is known to
				// be good.
				BuildTypes_FTL(cReadDataCopy);
				eActualStatus_FTL = EProtocolStatus_FTL.WAITING_FOR_CONTENTCHARS;
			}
			else if (eActualStatus_FTL == EProtocolStatus_FTL.WAITING_FOR_CONTENTCHARS)
			{
				AppendToBuffer(cReadDataCopy);
			}
			else if (eActualStatus_FTL == EProtocolStatus_FTL.WAITING_FOR_BCC_1)
			{
				AppendToBuffer(cReadDataCopy);
				eActualStatus_FTL = EProtocolStatus_FTL.WAITING_FOR_BCC_2;
			}
			else if (eActualStatus_FTL == EProtocolStatus_FTL.WAITING_FOR_BCC_2)
			{
				AppendToBuffer(cReadDataCopy);
				eActualStatus_FTL = EProtocolStatus_FTL.WAITING_FOR_BCC_3;
			}
			else if (eActualStatus_FTL == EProtocolStatus_FTL.WAITING_FOR_BCC_3)
			{
				AppendToBuffer(cReadDataCopy);
				eActualStatus_FTL = EProtocolStatus_FTL.WAITING_FOR_BCC_4;
			}
			else if (eActualStatus_FTL == EProtocolStatus_FTL.WAITING_FOR_BCC_4)
			{
				AppendToBuffer(cReadDataCopy);
				
				// The buffer holds at least 7 chars here, since reaching this state takes STX, a
				// type char or ETX, an ETX, three CRC chars and this fourth one, so the fixed
				// offsets from the end in CheckProtocol_FTL stay in range. On success the buffer
				// is cut down to the content.
				ETelegramError ParseError = CheckProtocol_FTL();
				if(ParseError == ETelegramError.NO_TELEGRAM_ERROR)
				{
					string strBuffer = _strReadProtocolBuffer.ToString();
					if (FrameType == EFrameType.NAK)
					{
						CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.INPUT_NAK,"NAK"));
					}
					else if (FrameType == EFrameType.ACK)
					{
						CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.INPUT_ACK,"<a_ACK>>"));
					}
					else if (FrameType == EFrameType.TEF)
					{
						CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.INPUT_TEF,"<t_TEF>>"));
					}
					else if (FrameType == EFrameType.SYN)
					{
						StartTimeout(TimeoutParameter_FTL_AT, TimeoutEvent); 
						CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.INPUT_SYN,"SYN"));
					}
					else if (FrameType == EFrameType.CAN)
					{
						CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.INPUT_CAN,"CAN"));
					}
					else
					{
						CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.REPORT,strBuffer));
						Debug.Write("\nFTL_Received_AnyOther - strBuffer = "+strBuffer);
						CTcpIpResult oResultTree		= new CTcpIpResult();
						oResultTree.oDateTime			= DateTime.Now;
						oResultTree.oProtocolType		= CProtocol.EProtocolType.FTL;
						oResultTree.oArchiveType		= CArchiveEntry.EArchiveType.INPUT_ADF_SUMM_EOT;
						oResultTree.strResult			= strBuffer;
						OnNewResultTree(oResultTree);
						
						// The ACK goes out over its own connection inside this call, and its reply
						// is parsed by a nested AnalyzeIncomingTcpIp while this frame is still
						// being finished.
						SendACK_FTL();
					}
					// Runs after SendACK_FTL and so replaces the RECEIVE_READY it sets; the TCP
					// machine goes on accepting frames.
					eActualStatus_FTL = EProtocolStatus_FTL.WAITING_FOR_STX;
				}
				else if(ParseError == ETelegramError.WRONG_CRC16)
				{
					CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.ERROR,"WRONG_CRC16"));
					SendTEF_FTL();
				}
				else if(ParseError == ETelegramError.NO_VALID_TYPE_CHAR)
				{
					CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.ERROR,"NO_VALID_TYPE_CHAR"));
				}
				else /* Any other problem */
				{
					AppendToBuffer(cReadDataCopy);
					eActualStatus_FTL = EProtocolStatus_FTL.UNEXPECTED_CHAR;
				}
				// Runs for every outcome, so no partial frame is left in the buffer for the next
				// STX.
				ClearBuffer();
			}
		}

		/// <summary>
		/// Case-insensitive prefix tests in order; the two SET prefixes that expect a line are
		/// tested before the bare "SET", which would match them too.
		/// "set,meter,orders,ordercount,5" gives ACK_AND_1_LINE, "SET,X" gives ACK_ONLY, and
		/// anything unmatched gives ACK_AND_1_LINE.
		/// </summary>
		private EResponseType FTL_GetCurrentResponseType(string strDatagram)
		{
			if(string.Compare(strDatagram,0,"REQUEST,QAS,EVENT",0,"REQUEST,QAS,EVENT".Length,true) == 0) return EResponseType.ACK_AND_MULTI_LINES;
			
			if(string.Compare(strDatagram,0,"REQUEST,TDL,L_FILE",0,"REQUEST,TDL,L_FILE".Length,true) == 0) return EResponseType.ACK_AND_MULTI_LINES;
			
			if(string.Compare(strDatagram,0,"SET,ADMIN,PROTOCOL,PING",0,"SET,ADMIN,PROTOCOL,PING".Length,true) == 0) return EResponseType.ACK_AND_1_LINE;
			
			if(string.Compare(strDatagram,0,"SET,METER,ORDERS,ORDERCOUNT",0,"SET,METER,ORDERS,ORDERCOUNT".Length,true) == 0) return EResponseType.ACK_AND_1_LINE;
			
			if(string.Compare(strDatagram,0,"SET",0,"SET".Length,true) == 0) return EResponseType.ACK_ONLY;
			
			return EResponseType.ACK_AND_1_LINE;
		}
		
		public void BuildTypes_FTL(char chTypeChar)
		{
			FrameType = BuildFrameType(chTypeChar);
		}
		
		/// <summary>
		/// A char not listed gives unknown. e and i record "Data" in _strLastFrame, r and v check
		/// it through CheckFrame, and l and p run only the primaer/sekundaer check.
		/// </summary>
		private EFrameType BuildFrameType(char chTypeChar)
		{
			switch(chTypeChar)
			{
				case 'a': return EFrameType.ACK;
				case 'c': return EFrameType.CAN;
				case 'e': CheckFrameType("primaer","e");		_strLastFrame = "Data";  return EFrameType.EOT_P;
				case 'i': CheckFrameType("sekundaer","i");	_strLastFrame = "Data";  return EFrameType.EOT_S;
				case 'r': CheckFrameType("primaer","r");		CheckFrame("Record");  return EFrameType.EOR_P;
				case 'v': CheckFrameType("sekundaer","v");	CheckFrame("Record");  return EFrameType.EOR_S;
				case 'l': CheckFrameType("primaer","l");  	return EFrameType.ADF_P;
				case 'p': CheckFrameType("sekundaer","p");	return EFrameType.ADF_S;
				case 's': return EFrameType.SYN;
				case 't': return EFrameType.TEF;
				case 'n': return EFrameType.NAK;
			}
			return EFrameType.unknown;
		}

		/// <summary>
		/// Logs an error when a "Record" frame comes right after a "Data" one, then records the new
		/// kind either way.
		/// </summary>
		private void CheckFrame(string strFrame)
		{
			if(strFrame == "Record")
				if(_strLastFrame == "Data") 
					CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.ERROR,"Received DataFrameType instead of RecordFrameType."));
			
			_strLastFrame = strFrame;
		}

		/// <summary>
		/// Logs an error when two data frames in a row carry the same value, e.g. 'e' then 'r',
		/// both primaer; the new value is stored either way.
		/// </summary>
		private void CheckFrameType(string strFrameType, string strFrameIdentifier)
		{
			if(strFrameType == _strLastDataFrameType)
				CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now,CArchiveEntry.EArchiveType.ERROR,"Received same FrameType : "+strFrameIdentifier+" = "+strFrameType));
				
			_strLastDataFrameType = strFrameType;
		}


		/// <summary>
		/// Returns the text after the first comma: "SET,METER,X" gives "METER,X". Without a comma
		/// IndexOf gives -1, the start becomes 0 and the whole string comes back; a null string
		/// returns the exception text.
		/// </summary>
		public string SeparateTcpIpDataString(string strData)
		{
			try{
				int iEqualIndex = strData.IndexOf(",")+1;
				return strData.Substring(iEqualIndex,strData.Length-iEqualIndex);
			}
			catch(Exception Ex){
				return Ex.ToString();
			}
		}

		/// <summary>
		/// Returns the text before the first comma, e.g. "SET,METER" gives "SET"; a null string
		/// returns the exception text.
		/// </summary>
		public string SeparateTcpIpOpCode(string strData)
		{
			try{
				if(strData == "CAN") return strData;
				if(strData == "XON") return strData;
				if(strData == "XOFF") return strData;
				int iCommaIndex	= strData.IndexOf(",");
				// Without a comma the whole string is the opcode.
				if(iCommaIndex < 0) return strData;
				string strOpCode = strData.Substring(0,iCommaIndex);
				return strOpCode;
			}
			catch(Exception Ex){
				return Ex.ToString();
			}
		}
		/// <summary>
		/// Stores the address and port used by every later SendToDevice and checks them by opening
		/// and closing one connection; no connection stays open, since each send opens its own.
		/// </summary>
		public bool ConnectTcpIp(string strIpAddress,string strIpPort)
		{
			_strAddress = strIpAddress;
			_strPort = strIpPort;
			
			try
			{
				client = new TcpClient(_strAddress, Convert.ToInt32(strPort));
				networkStream = client.GetStream();
			}
			catch (Exception Ex)
			{
				Debug.Write("Exception: " + Ex);
				return false;
			}
			client.Close();
			return true;
		}

		/// <summary>
		/// Closes _clientSocket, the TcpClient created with the object, not the client field that
		/// SendToDevice fills; returns true in every case.
		/// </summary>
		public bool DisconnectTcpIp()
		{
			_clientSocket.Close();
			return true;
		}
		protected   CFrame_Rx_FTL Frame_Rx_FTL
		{
			get {return _oFrame_Rx_FTL;}
			set {_oFrame_Rx_FTL = value;}
		}

		/// <summary>
		/// Hides the base Status and casts both ways by numeric value, so the base field holds the
		/// numbers of EProtocolStatus_FTL.
		/// </summary>
		public new EProtocolStatus_FTL Status
		{
			get {return (EProtocolStatus_FTL)base.Status;}
			set {base.Status = (EProtocolStatus)value;}
		}
		/// <summary>
		/// Empties the TCP assembly buffer; the overload below starts it again with the given char.
		/// </summary>
		public void ClearBuffer()
		{
			_strReadProtocolBuffer.Remove(0,_strReadProtocolBuffer.Length);
		}
		
		public void ClearBuffer(ASCII eFirstChar)
		{
			ClearBuffer();
			AppendToBuffer(eFirstChar);
		}
		
		public void AppendToBuffer(char cNewChar)
		{
			_strReadProtocolBuffer.Append(cNewChar);
		}

		public void AppendToBuffer(ASCII eChar)
		{
			_strReadProtocolBuffer.Append((char)eChar);
		}
		
		/// <summary>
		/// Checks in order: length below 255, STX first, content chars from index 2 to Length-6 at
		/// least 0x20, ETX at Length-5, four hex CRC chars with only the first required upper-case,
		/// the CRC over all chars before them, then the type char. For STX 'e' "ABC" ETX "1A2B",
		/// length 10: content at 2 to 4, ETX at 5, CRC over 0 to 5.
		/// </summary>
		public ETelegramError CheckProtocol_FTL()
		{
			int iLenProtocolBuffer = _strReadProtocolBuffer.Length;
			
			if(iLenProtocolBuffer >= 255)
			{
				return ETelegramError.TELEGRAM_TO_LONG;
			}
			if(_strReadProtocolBuffer[0] != (char)ASCII._STX)
			{
				return ETelegramError.NO_STX_AT_BEGINN;
			}
			
			
			int iIndex;
			for(iIndex = 2; iIndex<iLenProtocolBuffer-5;++iIndex)
			{
				if(InvalidContentChar_FTL(_strReadProtocolBuffer[iIndex]))
				{
					return ETelegramError.WRONG_CHAR_FORMAT;
				}
			}
			
			if(_strReadProtocolBuffer[iLenProtocolBuffer-5] != (char)ASCII._ETX)
			{
				return ETelegramError.NO_ETX_AT_END;
			}
			
			char chBCC1 = _strReadProtocolBuffer[iLenProtocolBuffer-4];
			if(!IsCapitalHexNumber(chBCC1))
			{
				return ETelegramError.WRONG_CRC16;
			}
			char chBCC2 = _strReadProtocolBuffer[iLenProtocolBuffer-3];
			if(!IsHexNumber(chBCC2))
			{
				return ETelegramError.WRONG_CRC16;
			}
			char chBCC3 = _strReadProtocolBuffer[iLenProtocolBuffer-2];
			if(!IsHexNumber(chBCC3))
			{
				return ETelegramError.WRONG_CRC16;
			}
			char chBCC4 = _strReadProtocolBuffer[iLenProtocolBuffer-1];
			if(!IsHexNumber(chBCC4))
			{
				return ETelegramError.WRONG_CRC16;
			}
			
			// The four digits are joined high to low, so "1A2B" gives 0x1A2B to compare with the
			// computed CRC.
			UInt16 iLocalBCC = Build_CRC16(_strReadProtocolBuffer.ToString(),iLenProtocolBuffer - 4);
			if(((HexNumberOfASCII(chBCC1) << 12) + (HexNumberOfASCII(chBCC2) << 8) + (HexNumberOfASCII(chBCC3) << 4) + HexNumberOfASCII(chBCC4)) != iLocalBCC)
			{
				return ETelegramError.WRONG_CRC16;
			}
			
			// The accepted type chars are the set BuildFrameType maps; _chTypeDef keeps the last
			// one for strTypeDef.
			switch (_strReadProtocolBuffer[1])
			{
				case 'a':
				case 'c':
				case 'e':
				case 'i':
				case 'l':
				case 'n':
				case 'p':
				case 'r':
				case 's':
				case 't':
				case 'v':
				
					_chTypeDef = _strReadProtocolBuffer[1];
					// After the first two chars go the length is Length-2, so removing 5 from
					// Length-7 drops exactly ETX and the CRC: the example above ends as "ABC". The
					// default branch cuts the same way.
					_strReadProtocolBuffer.Remove(0,2);
					_strReadProtocolBuffer.Remove(iLenProtocolBuffer-7,5);
					return ETelegramError.NO_TELEGRAM_ERROR;
				
				default:
					Debug.Write("TcpIpReadBuffer - NO_VALID_TYPE_CHAR. Type = "+_strReadProtocolBuffer[1]);
					_strReadProtocolBuffer.Remove(0,2);
					_strReadProtocolBuffer.Remove(iLenProtocolBuffer-7,5);
					return ETelegramError.NO_VALID_TYPE_CHAR;
			}
		}
		public string strTypeDef
		{
			get {return _chTypeDef.ToString();}
		}

		public static byte LowByteOfInteger(int iValue)
		{
			return (byte)(iValue & 0xff);
		}

		/// <summary>
		/// Upper nibble as an upper-case hex digit: 0x3F gives 0x33 ('3'); nibbles 10 to 15 add
		/// 0x37, so 0x0A becomes 'A'.
		/// </summary>
		public static byte ASCII_High(byte byHexDezByte)
		{
			byHexDezByte &= 0xF0;
			byHexDezByte >>= 4;
			return (byte)( (byHexDezByte <= 0x09) ? byHexDezByte+0x30 :  byHexDezByte+0x37);
		}

		/// <summary>
		/// Lower nibble with the same mapping: 0x3F gives 'F'.
		/// </summary>
		public static byte ASCII_Low(byte byHexDezByte)
		{
			byHexDezByte &= 0x0F;
			return (byte)((byHexDezByte <= 0x09) ? byHexDezByte + 0x30 : byHexDezByte + 0x37);
		}

		/// <summary>
		/// Returns the TCP assembly buffer as it stands, complete frame or not.
		/// </summary>
		public override string ToString()
		{
			return _strReadProtocolBuffer.ToString();
		}
		
		public static  bool IsHexDigit(char chChar)
		{
			if ((chChar >= '0') && (chChar <= '9')) return true;
			if ((chChar >= 'A') && (chChar <= 'F')) return true;
			if ((chChar >= 'a') && (chChar <= 'f')) return true;
			return false;
		}
		
		/// <summary>
		/// '7' gives 7, 'C' gives 0x43-0x30-0x07 = 0x0C, and 'c' subtracts a further 0x20 to reach
		/// 0x0C too; a non-hex char gives 0xFF.
		/// </summary>
		public static  byte ByteOfCharacter(char chChar)
		{
			if (IsHexDigit(chChar) == false) return 0xFF;
			byte byHexValue = (byte)(chChar - 0x30);
			if (byHexValue > 0x09) byHexValue -= 0x07;
			if (byHexValue > 0x0F) byHexValue -= 0x20;
			return byHexValue;
		}

		/// <summary>
		/// Accepts 0x20 to 0x7F inclusive, so DEL counts as printable; Build_FTL_TcpIp uses it for
		/// outgoing content.
		/// </summary>
		public static  bool IsPrint(char chChar)
		{
			if (chChar < 0x20) return false;
			if (chChar > 0x7f) return false;
			return true;
		}

		public static bool IsHexNumber(byte byASCII)
		{
			return (IsHexNumber((char) byASCII));
		}

		/// <summary>
		/// CheckProtocol_FTL applies this to the first CRC char only; the other three may also be
		/// lower-case.
		/// </summary>
		public static bool IsCapitalHexNumber(char chASCIIChar)
		{
			if (chASCIIChar >= '0' && chASCIIChar <= '9') return true;
			if (chASCIIChar >= 'A' && chASCIIChar <= 'F') return true;
			return false;
		}
		
		public static bool IsHexNumber(char chASCIIChar)
		{
			if (chASCIIChar >= '0' && chASCIIChar <= '9') return true;
			if (chASCIIChar >= 'A' && chASCIIChar <= 'F') return true;
			if (chASCIIChar >= 'a' && chASCIIChar <= 'f') return true;
			return false;
		}

		/// <summary>
		/// Same arithmetic as ByteOfCharacter. CheckProtocol_FTL tests each CRC char before calling
		/// it, so 0xFF never enters the CRC sum there.
		/// </summary>
		public static byte HexNumberOfASCII(char chASCIIChar)
		{
			if (IsHexNumber(chASCIIChar) == false)			 return 0xFF;
			byte chHexNumber = (byte)(chASCIIChar - 0x30);
			if (chHexNumber > 0x09)	chHexNumber -= 0x07;
			if (chHexNumber > 0x0F)	chHexNumber -= 0x20;
			return chHexNumber;
		}

		/// <summary>
		/// Only the low nibble counts: 0x1C is masked to 0x0C and becomes 'C' (0x43); the result is
		/// always upper-case.
		/// </summary>
		public static byte ASCIIByteOfHexByteNumber(byte byHexNumber)
		{
			if (byHexNumber > 0x0F)		byHexNumber &= 0x0F;
			byte chASCIIChar = (byte)(byHexNumber + 0x30);
			if (chASCIIChar > '9')	chASCIIChar += 0x07;
			return chASCIIChar;
		}

		public static char CharOfHexByteNumber(byte byHexNumber)
		{
			if (byHexNumber > 0x0F)		byHexNumber &= 0x0F;
			char chASCIIChar = (char) (byHexNumber + 0x30);
			if (chASCIIChar > '9')	chASCIIChar = (char) (chASCIIChar + 0x07);
			return chASCIIChar;
		}

		/// <summary>
		/// Only control chars below 0x20 are invalid; chars from 0x80 up pass here, unlike IsPrint
		/// on the send side.
		/// </summary>
		public static  bool InvalidContentChar_FTL(char chFrameChar)
		{
			if (IsLSSpc(chFrameChar)) return true;
			return false;
		}

		/// <summary>
		/// Same algorithm as CRC16_14116, run on the bytes CConverterMethods.StringToByteArray
		/// gives for the buffer text.
		/// </summary>
		public static UInt16 Build_CRC16(string strPreparedFrame, int iBuildLength)
		{
			return Build_CRC16(CConverterMethods.StringToByteArray(strPreparedFrame),iBuildLength);
		}
		private static UInt16 Build_CRC16(byte[] abyPreparedFrame, int iBuildLength)
		{
			UInt16 u16Cont = 0xa001;
			int iBytindex;
			int iIndex;

			if (iBuildLength > abyPreparedFrame.Length) iBuildLength = abyPreparedFrame.Length;

			UInt16 u16Resl = 0xffff;
			for (iBytindex=0; iBytindex<iBuildLength; iBytindex++)
			{
				u16Resl ^= abyPreparedFrame[iBytindex];
				for (iIndex=1; iIndex<=8; iIndex++)
				{
					if((u16Resl & 1) != 0)
						u16Resl = (UInt16)(u16Cont^(u16Resl>>1));
					else
						u16Resl = (UInt16)(u16Resl>>1);
				}
			}
			return u16Resl;
		}

		public static  bool IsLSSpc(char chChar)
		{
			if (chChar < 0x20) return true;
			return false;
		}
		public string strAddress{
			get {return _strAddress;}
			set {_strAddress = value;}
		}
		/// <summary>
		/// SendToDevice passes it through Convert.ToInt32, so it must hold a decimal number.
		/// </summary>
		public string strPort{
			get {return _strPort;}
			set {_strPort = value;}
		}
		public TcpClient clientSocket{
			get {return _clientSocket;}
			set {_clientSocket = value;}
		}
		/// <summary>
		/// Created unconnected with the object; only DisconnectTcpIp and clientSocket use it, while
		/// sends use client.
		/// </summary>
		public TcpClient _clientSocket						= new TcpClient();
		private string _strAddress							= string.Empty;
		private string _strPort								= string.Empty;
		/// <summary>
		/// Assembly buffer of the TCP receive path, created in the constructor; the serial path
		/// collects into Frame_Rx_FTL instead.
		/// </summary>
		private StringBuilder _strReadProtocolBuffer		= null;
		private EFrameType _eFrameType;
		private string _strNextExpectedFrameType;
		private char _chTypeDef;
		private CFrame_Rx_FTL _oFrame_Rx_FTL;
		private CTimeoutParameter _oTimeoutParameter_AT;
		private CTimeoutParameter _oTimeoutParameter_dT;
		
		/// <summary>
		/// Subscribes to the COM port's read event at once; HandleReadData_FTL ignores data until
		/// TransmitFrame_FTL marks the transaction as FTL, and Close_FTL removes the subscription.
		/// </summary>
		public CProtocol_FTL(CComPort oComPort) :  base (oComPort)
		{
			BuildTimeoutParameter_AT();
			BuildTimeoutParameter_dT();
			
			ComPort.ReadData += new EventHandler<CReadData>(HandleReadData_FTL);
				
			_oFrame_Rx_FTL			= new CFrame_Rx_FTL();
			_strReadProtocolBuffer 	= new StringBuilder();
		}

		/// <summary>
		/// Works on a clone of the read buffer, only up to BytesInReadBuffer. STX and NAK are
		/// handled at any frame length; other bytes only while Frame_Rx_FTL is shorter than
		/// C_FTL.MaxFrameSize_FTL, and past that each byte resets to RECEIVE_READY.
		/// </summary>
		private void HandleReadData_FTL(object sender, CReadData oReadData)
		{
			if(ProtocolTypeTransaction != EProtocolType.FTL) return;

			byte[] abyReadData = oReadData.CloneOfReadBuffer;
			for(int i=0;i<oReadData.BytesInReadBuffer;i++)
			{
				if(abyReadData[i] == (char)ASCII._STX)
				{
					Received_STX();
				}
				else if(abyReadData[i] == (char)ASCII._NAK)
				{
					Received_NAK();
				}
				else if(Frame_Rx_FTL.FrameLength < C_FTL.MaxFrameSize_FTL)
				{
					if(abyReadData[i] == (char)ASCII._ETX)
					{
						Received_ETX();
					}
					else
					{
						Received_AnyOther((char)abyReadData[i]);
					}
				}
				else
				{
					Status = EProtocolStatus_FTL.RECEIVE_READY;	// In den ersten Status zurueckschalten und erwarten, dass wieder von vorne begonnen wird.
				}
			}
		}
		
		/// <summary>
		/// An empty frame text returns false without touching any state. Otherwise the transaction
		/// type and WAITING_FOR_STX are set before the write, so a reply arriving right after it
		/// finds the state HandleReadData_FTL and Received_STX require. Server frame types and char
		/// counts reset here and are set again as the reply arrives.
		/// </summary>
		public bool TransmitFrame_FTL(CFrame_Tx oFrame_Tx_FTL)
		{
			System.Diagnostics.Debug.Write("TransmitFrame_FTL");
			if(string.IsNullOrEmpty(oFrame_Tx_FTL.Frame)) return false;
			
			byte[] abyFrame	= oFrame_Tx_FTL.ByteArrayOfFrameBuffer;
			Frame_Rx_FTL.ClearBuffer();

			ProtocolTypeTransaction = EProtocolType.FTL;
			Status = EProtocolStatus_FTL.WAITING_FOR_STX;
			
			if(oFrame_Tx_FTL.IsDataFrame)
			{
				TimeoutParameter_FTL_AT.Timeout_FrameType_Client = CTimeoutParameter.ETimeout_FrameType.Data;
				TimeoutParameter_FTL_dT.Timeout_FrameType_Client = CTimeoutParameter.ETimeout_FrameType.Data;
			}
			else
			{
				TimeoutParameter_FTL_AT.Timeout_FrameType_Client = CTimeoutParameter.ETimeout_FrameType.Contrl;
				TimeoutParameter_FTL_dT.Timeout_FrameType_Client = CTimeoutParameter.ETimeout_FrameType.Contrl;
			}
			TimeoutParameter_FTL_AT.Timeout_FrameType_Server = CTimeoutParameter.ETimeout_FrameType.unknown;
			TimeoutParameter_FTL_dT.Timeout_FrameType_Server = CTimeoutParameter.ETimeout_FrameType.unknown;
			TimeoutParameter_FTL_AT.TimeoutCharCount = 0;
			TimeoutParameter_FTL_dT.TimeoutCharCount = 0;
			
			if(ComPortWrite(abyFrame))
			{
				// Only the answer timeout runs after a successful write; the inter-character
				// timeout starts with the reply's STX.
				StartTimeout(TimeoutParameter_FTL_AT, TimeoutEvent);
				return true;
			}
			 else return false;
		}

		private void BuildTimeoutParameter_AT()
		{
			_oTimeoutParameter_AT = new CTimeoutParameter(EProtocolType.FTL, CTimeoutParameter.ETimeoutType.AT, 1000, "Timeout_FTL_AT");
		}

		private void BuildTimeoutParameter_dT()
		{
			_oTimeoutParameter_dT = new CTimeoutParameter(EProtocolType.FTL, CTimeoutParameter.ETimeoutType.dT, DefaultTimeout_dT, "Timeout_FTL_dT");
		}
		/// <summary>
		/// Removes the read handler the constructor added; until it is called the instance keeps
		/// receiving COM port data.
		/// </summary>
		public void Close_FTL()
		{
			ComPort.ReadData -= HandleReadData_FTL;
		}
	}
}
