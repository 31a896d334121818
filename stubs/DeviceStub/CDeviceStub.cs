// Device stand-in for BrileVia: a plain stand-in for the EMIS device, not the device itself.
// It keeps a table of the device's variables and answers the program's FTL and FAS frames on a
// serial line (one end of a socat pty pair, see stubs/device), and FTL frames over TCP. Its
// framing is written from the wire facts of the protocols; it does not use the program's classes.
//
//   mono DeviceStub.exe serial <line> FTL|FAS
//   mono DeviceStub.exe tcp <port>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace N_DeviceStub
{
    public static class CDeviceStub
    {
        const byte STX = 0x02, ETX = 0x03, ACK = 0x06, NAK = 0x15;
        const int MaxAnswerContent = 240;

        static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        /// <summary>
        /// The device's variables by path; FTL paths start with the root FTL, FAS paths leave the
        /// root out.
        /// </summary>
        static readonly Dictionary<string, string> _oValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "FTL,SYSTEM,FTL_Vers", "SIM-1.0" },
            { "FTL,SYSTEM,DateTime", "20260101120000" },
            { "FTL,SYSTEM,ErrCount", "3" },
            { "FTL,FS,CWD", "/" },
            { "ADMIN,PROTOCOL,Ping", "Pong" },
            { "ADMIN,CLOCK,Date", "20260101" },
            { "ADMIN,CLOCK,Time", "120000" },
            { "DEVICE,Type", "EMIS2" },
            { "DEVICE,Serial", "4711" },
        };

        public static int Main(string[] astrArgs)
        {
            if (astrArgs.Length == 3 && astrArgs[0] == "serial")
            {
                // One stream for each direction: a FileStream that reads and writes the same
                // terminal would write the bytes it read back out.
                using (FileStream oIn = new FileStream(astrArgs[1], FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
                using (FileStream oOut = new FileStream(astrArgs[1], FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
                {
                    if (astrArgs[2] == "FAS") RunFas(oIn, oOut);
                    else RunFtl(oIn, oOut);
                }
                return 0;
            }
            if (astrArgs.Length == 2 && astrArgs[0] == "tcp")
            {
                RunTcp(int.Parse(astrArgs[1]));
                return 0;
            }
            Console.Error.WriteLine("usage: DeviceStub.exe serial <line> FTL|FAS | tcp <port>");
            return 2;
        }

        static void Log(string strDirection, byte[] abyData)
        {
            StringBuilder oText = new StringBuilder(strDirection + " ");
            foreach (byte by in abyData) oText.Append(by < 0x20 ? "<" + by.ToString("X2") + ">" : ((char)by).ToString());
            lock (_oValues) Console.WriteLine(oText);
        }

        /// <summary>
        /// The pty pair passes a frame at once; a frame of the program takes this long on the real
        /// line at 9600 baud (10 bits a byte), and the device answers only once it has arrived.
        /// </summary>
        static void WaitLineTime(byte[] abyFrame)
        {
            Thread.Sleep(abyFrame.Length * 10 * 1000 / 9600);
        }

        static void Write(Stream oStream, byte[] abyData)
        {
            Log("TX", abyData);
            oStream.Write(abyData, 0, abyData.Length);
            oStream.Flush();
        }

        // ---------------------------------------------------------------- variables

        static bool TryRead(string strPath, out string strValue)
        {
            lock (_oValues) return _oValues.TryGetValue(strPath, out strValue);
        }

        static void Store(string strPath, string strValue)
        {
            lock (_oValues) _oValues[strPath] = strValue;
        }

        /// <summary>
        /// "SET,<path>=<value>" stores the value; false for any other text.
        /// </summary>
        static bool Set(string strDatagram)
        {
            int iEqual = strDatagram.IndexOf('=');
            if (!strDatagram.StartsWith("SET,", StringComparison.OrdinalIgnoreCase) || iEqual < 0) return false;
            Store(strDatagram.Substring(4, iEqual - 4), strDatagram.Substring(iEqual + 1));
            return true;
        }

        // ---------------------------------------------------------------- FTL

        static string Hex4(ushort uiValue)
        {
            return uiValue.ToString("X4");
        }

        static ushort Crc16(byte[] abyData, int iLength)
        {
            ushort uiCrc = 0xFFFF;
            for (int i = 0; i < iLength; i++)
            {
                uiCrc ^= abyData[i];
                for (int iBit = 0; iBit < 8; iBit++)
                    uiCrc = (ushort)((uiCrc & 1) != 0 ? (uiCrc >> 1) ^ 0xA001 : uiCrc >> 1);
            }
            return uiCrc;
        }

        static byte[] FtlFrame(char chType, string strContent)
        {
            byte[] abyBody = Latin1.GetBytes("\x02" + chType + strContent + "\x03");
            return Latin1.GetBytes(Latin1.GetString(abyBody) + Hex4(Crc16(abyBody, abyBody.Length)));
        }

        /// <summary>
        /// Collects one FTL frame, STX through the four CRC digits; null at the end of the stream.
        /// </summary>
        static byte[] ReadFtlFrame(Stream oStream)
        {
            List<byte> oFrame = null;
            int iAfterEtx = -1;
            int iByte;
            while ((iByte = oStream.ReadByte()) >= 0)
            {
                if (iByte == STX) { oFrame = new List<byte>(); iAfterEtx = -1; }
                if (oFrame == null) continue;
                oFrame.Add((byte)iByte);
                if (iAfterEtx >= 0) { if (++iAfterEtx == 4) return oFrame.ToArray(); }
                else if (iByte == ETX) iAfterEtx = 0;
            }
            return null;
        }

        static bool FtlCrcOk(byte[] abyFrame)
        {
            return Latin1.GetString(abyFrame, abyFrame.Length - 4, 4) == Hex4(Crc16(abyFrame, abyFrame.Length - 4));
        }

        static bool _bPrimaryNext = true;

        /// <summary>
        /// The device's data frames alternate between primary (e, l) and secondary (i, p).
        /// </summary>
        static char DataType(char chPrimary, char chSecondary)
        {
            lock (_oValues)
            {
                bool bPrimary = _bPrimaryNext;
                _bPrimaryNext = !bPrimary;
                return bPrimary ? chPrimary : chSecondary;
            }
        }

        /// <summary>
        /// The device's answer to a complete FTL datagram: a REP line for a read of a held
        /// variable (split into ADF frames where it is long), an ACK for a SET, a CLR or any
        /// datagram that ends in an EOR frame (more datagrams follow), a NAK for anything else.
        /// </summary>
        static List<byte[]> FtlAnswer(string strDatagram, bool bEndOfRecord)
        {
            List<byte[]> oAnswer = new List<byte[]>();
            string strValue;
            if (Set(strDatagram)) oAnswer.Add(FtlFrame('a', ""));
            else if (strDatagram.StartsWith("CLR,", StringComparison.OrdinalIgnoreCase))
            {
                Store(strDatagram.Substring(4), "");
                oAnswer.Add(FtlFrame('a', ""));
            }
            else if (bEndOfRecord) oAnswer.Add(FtlFrame('a', ""));
            else if (strDatagram.StartsWith("ENQ,", StringComparison.OrdinalIgnoreCase) && TryRead(strDatagram.Substring(4), out strValue))
            {
                string strReport = "REP," + strDatagram.Substring(4) + "=" + strValue;
                while (strReport.Length > MaxAnswerContent)
                {
                    oAnswer.Add(FtlFrame(DataType('l', 'p'), strReport.Substring(0, MaxAnswerContent)));
                    strReport = strReport.Substring(MaxAnswerContent);
                }
                oAnswer.Add(FtlFrame(DataType('e', 'i'), strReport));
            }
            else oAnswer.Add(FtlFrame('n', "unknown"));
            return oAnswer;
        }

        static void RunFtl(Stream oIn, Stream oOut)
        {
            string strAdf = string.Empty;
            Queue<byte[]> oPending = new Queue<byte[]>();
            byte[] abyLast = null;
            byte[] abyFrame;
            while ((abyFrame = ReadFtlFrame(oIn)) != null)
            {
                Log("RX", abyFrame);
                WaitLineTime(abyFrame);
                if (!FtlCrcOk(abyFrame))
                {
                    Write(oOut, abyLast = FtlFrame('t', ""));
                    continue;
                }
                char chType = (char)abyFrame[1];
                string strContent = Latin1.GetString(abyFrame, 2, abyFrame.Length - 7);
                switch (chType)
                {
                    case 'L':
                    case 'P':
                        strAdf += strContent;
                        abyLast = FtlFrame('a', "");
                        break;
                    case 'E':
                    case 'I':
                    case 'R':
                    case 'V':
                        oPending = new Queue<byte[]>(FtlAnswer(strAdf + strContent, chType == 'R' || chType == 'V'));
                        strAdf = string.Empty;
                        abyLast = oPending.Dequeue();
                        break;
                    case 'A':
                        abyLast = oPending.Count > 0 ? oPending.Dequeue() : FtlFrame('a', "");
                        break;
                    case 'T':
                        // The program saw a bad CRC: the last frame goes again.
                        break;
                    default:
                        abyLast = FtlFrame('a', "");
                        break;
                }
                if (abyLast != null) Write(oOut, abyLast);
            }
        }

        // ---------------------------------------------------------------- FAS

        static string Hex2(byte byValue)
        {
            return byValue.ToString("X2");
        }

        static byte Bcc8(byte[] abyData, int iLength)
        {
            byte byBcc = abyData[0];
            for (int i = 1; i < iLength; i++) byBcc ^= (byte)(abyData[i] + i);
            return byBcc;
        }

        static byte[] FasFrame(string strContent)
        {
            byte[] abyBody = Latin1.GetBytes("\x02" + strContent + "\x03");
            return Latin1.GetBytes(Latin1.GetString(abyBody) + Hex2(Bcc8(abyBody, abyBody.Length)));
        }

        /// <summary>
        /// REQUEST of a held variable and the two SETs that report back get ACK and one REPORT line,
        /// any other SET an ACK only, everything else a NAK.
        /// </summary>
        static void FasAnswer(Stream oOut, string strDatagram, ref byte[] abyLast)
        {
            string strValue;
            string strPath = null;
            if (Set(strDatagram))
            {
                string strUpper = strDatagram.ToUpperInvariant();
                if (strUpper.StartsWith("SET,ADMIN,PROTOCOL,PING") || strUpper.StartsWith("SET,METER,ORDERS,ORDERCOUNT"))
                    strPath = strDatagram.Substring(4, strDatagram.IndexOf('=') - 4);
                Write(oOut, new byte[] { ACK });
            }
            else if (strDatagram.StartsWith("REQUEST,", StringComparison.OrdinalIgnoreCase) && TryRead(strDatagram.Substring(8), out strValue))
            {
                strPath = strDatagram.Substring(8);
                Write(oOut, new byte[] { ACK });
            }
            else Write(oOut, new byte[] { NAK });

            if (strPath != null && TryRead(strPath, out strValue))
                Write(oOut, abyLast = FasFrame("REPORT," + strPath + "=" + strValue));
        }

        static void RunFas(Stream oIn, Stream oOut)
        {
            byte[] abyLast = null;
            List<byte> oFrame = null;
            int iAfterEtx = -1;
            int iByte;
            while ((iByte = oIn.ReadByte()) >= 0)
            {
                if (oFrame == null)
                {
                    if (iByte == ACK) Log("RX", new byte[] { ACK });
                    else if (iByte == NAK && abyLast != null) { Log("RX", new byte[] { NAK }); Write(oOut, abyLast); }
                    else if (iByte == STX) { oFrame = new List<byte> { STX }; iAfterEtx = -1; }
                    continue;
                }
                oFrame.Add((byte)iByte);
                if (iAfterEtx < 0) { if (iByte == ETX) iAfterEtx = 0; continue; }
                if (++iAfterEtx < 2) continue;

                byte[] abyFrame = oFrame.ToArray();
                oFrame = null;
                Log("RX", abyFrame);
                WaitLineTime(abyFrame);
                if (Latin1.GetString(abyFrame, abyFrame.Length - 2, 2) != Hex2(Bcc8(abyFrame, abyFrame.Length - 2)))
                    Write(oOut, new byte[] { NAK });
                else
                    FasAnswer(oOut, Latin1.GetString(abyFrame, 1, abyFrame.Length - 4), ref abyLast);
            }
        }

        // ---------------------------------------------------------------- TCP

        /// <summary>
        /// Each connection carries one FTL frame of the program and gets the whole answer in one
        /// write; a connection that sends nothing (the program's probe) is just closed.
        /// </summary>
        static void RunTcp(int iPort)
        {
            TcpListener oListener = new TcpListener(IPAddress.Loopback, iPort);
            oListener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + iPort);
            while (true)
            {
                TcpClient oClient = oListener.AcceptTcpClient();
                new Thread(() => ServeTcp(oClient)) { IsBackground = true }.Start();
            }
        }

        static void ServeTcp(TcpClient oClient)
        {
            using (oClient)
            using (NetworkStream oStream = oClient.GetStream())
            {
                byte[] abyFrame = ReadFtlFrame(oStream);
                if (abyFrame == null) return;
                Log("RX", abyFrame);
                List<byte[]> oAnswer;
                char chType = (char)abyFrame[1];
                if (!FtlCrcOk(abyFrame)) oAnswer = new List<byte[]> { FtlFrame('t', "") };
                else if (chType == 'E' || chType == 'I')
                    oAnswer = FtlAnswer(Latin1.GetString(abyFrame, 2, abyFrame.Length - 7), false);
                else oAnswer = new List<byte[]> { FtlFrame('a', "") };

                List<byte> oWrite = new List<byte>();
                foreach (byte[] abyAnswer in oAnswer) oWrite.AddRange(abyAnswer);
                Write(oStream, oWrite.ToArray());
            }
        }
    }
}
