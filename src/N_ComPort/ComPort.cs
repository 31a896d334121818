/*
 * Wraps SerialPort for a numbered COM port at 9600 baud and turns incoming bytes into ReadData
 * events, each carrying up to 400 bytes in a CReadData. Open configures and opens the port and
 * reports failure by returning false instead of throwing; Write and Close do the same. Incoming
 * data reaches OnReadData through the DataReceived handler Read or, on Mono, through a background
 * polling thread. Both paths share the ComPortInitialized flag, which Close clears to stop the
 * polling thread.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace N_ComPort
{
    public class CComPort : SerialPort
    {
        private bool _bComPortInitialized;
        public bool ComPortInitialized
        {
            get { return _bComPortInitialized;}
        }
        public bool ComPortNotInitialized
        {
            get { return ! _bComPortInitialized; }
        }

        private int _iComPortNo;
        public int ComPortNo
        {
            get { return _iComPortNo; }
        }

        public enum EComPortNo
        {
            unknown = -1,
            _1 = 1, _2 = 2, _3 = 3, _4 = 4, _5 = 5,
            _6 = 6, _7 = 7, _8 = 8, _9 = 9, _10 = 10
        }

        public CComPort()
        {
            _bComPortInitialized = false;
            _iComPortNo = -1;
        }

        public bool Open(EComPortNo eComPortNo)
        {
            return Open((int)eComPortNo);
        }

        public bool Open(int iComPortNo)
        {

            // The number is kept even when a later step fails. ComPortInitialized stays false
            // until base.Open succeeds, so ComPortNotInitialized tells the caller whether the port
            // is usable.
            _iComPortNo = iComPortNo;
            _bComPortInitialized = false;

            try
            {
                PortName = "COM" + iComPortNo.ToString();
            }
            catch
            {
                return false;
            }

            try
            {
                BaudRate = 9600;
            }
            catch
            {
                return false;
            }

            // Removed first, so calling Open again on the same object keeps a single handler.
            DataReceived -= new SerialDataReceivedEventHandler(Read);
            DataReceived += new SerialDataReceivedEventHandler(Read);

            try
            {
                base.Open();
            }
            catch
            {
                return false;
            }

            _bComPortInitialized = true;

            // Mono never raises DataReceived, so there a reading thread raises ReadData instead.
            if (Type.GetType("Mono.Runtime") != null) new Thread(ReadThread) { IsBackground = true }.Start();
            return true;
        }

        /// <summary>
        /// Polls the port and raises ReadData for the bytes that arrived. It ends when Close clears
        /// ComPortInitialized; a read that fails because the port was closed just ends it.
        /// </summary>
        private void ReadThread()
        {
            try
            {
                while (ComPortInitialized)
                {
                    if (BytesToRead > 0) OnReadData(new CReadData(this));
                    else Thread.Sleep(2);
                }
            }
            catch
            {
                if (ComPortInitialized) throw;
            }
        }


        public bool Write(byte[] abyWriteBuffer)
        {
            System.Diagnostics.Debug.Write("ComPort - Write");
            try
            {
                base.Write(abyWriteBuffer, 0, abyWriteBuffer.Length);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Declared with new, so it hides SerialPort.Close rather than overriding it. A call
        /// through a SerialPort or Component reference runs the base Close and leaves
        /// ComPortInitialized set.
        /// </summary>
        public new bool Close()
        {
            if (! ComPortInitialized) return true;

            // Cleared before closing so that the Mono polling thread leaves its loop. A read that
            // fails because of this close is then swallowed there instead of rethrown.
            _bComPortInitialized = false;

            try
            {
                base.Close();
            }
            catch
            {
                return false;
            }

            try
            {
                base.Dispose();
            }
            catch
            {
                return false;
            }


            return true;
        }


        /// <summary>
        /// SerialPort raises DataReceived on a secondary thread, so ReadData subscribers run off
        /// the UI thread.
        /// </summary>
        private void Read(object sender, SerialDataReceivedEventArgs e)
        {
            OnReadData(new CReadData(this));
        }


        public event EventHandler<CReadData> ReadData;
        private void OnReadData(CReadData oReadData)
        {
            // Copying the delegate first means a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            EventHandler<CReadData> oReadDataTemp = ReadData;
            if (oReadDataTemp != null)
            {
                oReadDataTemp (this, oReadData);
            }
        }

    }

    public class CReadData : EventArgs
    {
        private int _iBytesInReadBuffer;
        public int BytesInReadBuffer
        {
            get { return _iBytesInReadBuffer; }
        }

        public byte[] ReadBuffer
        {
            get { return _abyReadBuffer; }
        }

        /// <summary>
        /// ReadBuffer hands out the live array. This copy lets a handler keep the bytes without
        /// sharing them with other subscribers of the same event.
        /// </summary>
        public byte[] CloneOfReadBuffer
        {
            get { return (byte[])_abyReadBuffer.Clone(); }
        }

        private byte[] _abyReadBuffer = new byte[400];

        public CReadData(CComPort oSerialPort)
        {
            _iBytesInReadBuffer = oSerialPort.BytesToRead;
            // Constructing the object consumes the bytes from the port, at most 400 of them. With
            // 650 bytes waiting, 400 are taken and 250 stay for the next event or poll. Read may
            // also return fewer bytes than requested, so BytesInReadBuffer holds the count
            // actually read.
            if (_iBytesInReadBuffer > 400)
                _iBytesInReadBuffer = oSerialPort.Read(_abyReadBuffer, 0, 400);
            else
                _iBytesInReadBuffer = oSerialPort.Read(_abyReadBuffer, 0, _iBytesInReadBuffer);
        }
    }
}
