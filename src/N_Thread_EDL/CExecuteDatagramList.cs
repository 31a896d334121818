/*
 * Sends the frames of a datagram list on a worker thread, one at a time, through the FAS or FTL
 * protocol objects held by CMainForm, and archives what was sent in the activity view. SendThread
 * first waits for a running transaction to end. Each executable datagram then raises
 * ComboBoxTextEvent and has its frames transmitted, and any other datagram is only archived as
 * text. Before each frame it waits until no frame succession is running. All state is static: the
 * quit flag, the current datagram and frame, and an accumulator that ADF_Support uses to join ADF
 * frames into one archive entry.
 */
namespace N_Thread_EDL
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows.Forms;

    using N_BrileVia;
    using N_ArchiveEntry;
    using N_Protocol;
    using N_Frame;
    using N_Datagram;
    using N_DatagramList;

    public class CExecuteDatagramList
    {
        /// <summary>
        /// 1 means keep running; any other value stops the wait loops and sends no further frame.
        /// It is reset to 1 when each run starts.
        /// </summary>
        public static long _lMustQuit = 1;

        public static ComboBox    _ThCopyOfDatagramLineComboBox = null;
        /// <summary>
        /// Holds the frame being sent; it is reassigned for each frame, so after a run it still
        /// refers to the last frame taken.
        /// </summary>
        public static CFrame_Tx   _oFrame_Tx                    = null;

        private static CDatagram   _oCurrentDatagram        = null;
        /// <summary>
        /// Collects the content of consecutive FTL ADF frames until an EOR or EOT frame closes the
        /// group. It is cleared at the start of each run and after each summary entry.
        /// </summary>
        private static string      _strADF_Accumulator_Tx = string.Empty;




        /// <summary>
        /// Takes object so it matches the ParameterizedThreadStart signature; anything other than a
        /// CDatagramList returns at once.
        /// </summary>
        public static void SendThread(object objDatagramList)  // CDatagramList oDatagramList)
        {
            if (objDatagramList == null) return;
            if (!(objDatagramList is CDatagramList)) return;
            CDatagramList  oDatagramList = (CDatagramList)objDatagramList;

            Debug.Write("\n+++ SendThread-Start\n");

            _lMustQuit             = 1;
            _oCurrentDatagram      = null;
            _strADF_Accumulator_Tx = String.Empty;

            // Polls every 100 ms and logs every tenth poll, about once a second. A quit request
            // during this wait does not return here; the frame loop below returns at its first
            // check.
            int iSleepCounter = 0;
            while (CProtocol.TransactionRunning && (_lMustQuit == 1))
            {
                Thread.Sleep(100);
                if ((++iSleepCounter % 10) == 0)
                    Debug.Write("\nTransactionSleeping-SleepCounter = " + iSleepCounter.ToString() + "\n");
            }
            Debug.Write("\nTransactionRunning-SleepCounter = " + iSleepCounter.ToString() + "\n");

            while (oDatagramList.DatagramAvailable)
            {
                _oCurrentDatagram = oDatagramList.GetNextDatagram();

                // Executable datagrams are reported to subscribers before their frames go out.
                // Others are only written to the archive as text, and nothing is transmitted for
                // them.
                if (_oCurrentDatagram.Executable)
                {
                    OnComboBoxText(_oCurrentDatagram);
                }
                else
                {
                    CArchiveEntry  oArchiveEntry = new CArchiveEntry(DateTime.Now,
                                                                     _oCurrentDatagram.ProtocolType,
                                                                     CArchiveEntry.EArchiveType.TEXT,
                                                                     _oCurrentDatagram.DatagramStr);
                    CMainForm._oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);

                    continue;
                }

                while (_oCurrentDatagram.NextFrameAvailable)
                {
                    iSleepCounter = 0;
                    // Polls every 20 ms until the previous frame succession finishes. A quit
                    // request ends the whole run here, without the end log line.
                    while (CProtocol.FrameSuccessionRunning && (_lMustQuit == 1))
                    {
                        Thread.Sleep(20);
                        iSleepCounter++;
                    }
                    if (_lMustQuit != 1) return;

                    _oFrame_Tx = _oCurrentDatagram.GetCurrentFrame();
                    if (_oFrame_Tx == null) Debug.Write("\noFrame_Tx = null");

                    // A frame is archived only when its transmit call returns true, but
                    // SelectNextFrame runs either way, so a failed frame is not sent again.
                    if (_oCurrentDatagram.DatagramProtocolType_FAS)
                    {
                        if (CMainForm._oProtocol_FAS.TransmitFrame_FAS(_oFrame_Tx))
                        {
                            CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now, _oFrame_Tx));
                        }
                    }
                    else if (_oCurrentDatagram.DatagramProtocolType_FTL)
                    {
                        if (CMainForm._oProtocol_FTL.TransmitFrame_FTL(_oFrame_Tx))
                        {
                            CMainForm._oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now, _oFrame_Tx));
                            ADF_Support(_oFrame_Tx as CFrame_Tx_FTL);
                        }
                    }
                    _oCurrentDatagram.SelectNextFrame();
                }
            }

            Debug.Write("\n--- SendThread-End\n");
        }




        /// <summary>
        /// ADF_P and ADF_S frames append their content. An EOR or EOT frame appends its own content
        /// and archives the group as one OUTPUT_ADF_SUMM_EOR or OUTPUT_ADF_SUMM_EOT entry, then
        /// clears the accumulator. An EOR or EOT frame with nothing accumulated adds nothing, and
        /// frames of other types leave the accumulator unchanged.
        /// </summary>
        private static void ADF_Support(CFrame_Tx_FTL oFrame_Tx_FTL)
        {
            if ((oFrame_Tx_FTL.ArchiveType == CArchiveEntry.EArchiveType.OUTPUT_ADF_P) ||
                (oFrame_Tx_FTL.ArchiveType == CArchiveEntry.EArchiveType.OUTPUT_ADF_S))     // Summation in Archive
            {
                _strADF_Accumulator_Tx += oFrame_Tx_FTL.ContentOfFrame;
            }
            else if (((oFrame_Tx_FTL.ArchiveType == CArchiveEntry.EArchiveType.OUTPUT_EOR_P) ||
                      (oFrame_Tx_FTL.ArchiveType == CArchiveEntry.EArchiveType.OUTPUT_EOR_S)) &&
                      (!String.IsNullOrEmpty(_strADF_Accumulator_Tx)))                      // Summation in Archive
            {
                _strADF_Accumulator_Tx += oFrame_Tx_FTL.ContentOfFrame;

                CArchiveEntry oArchiveEntry = new CArchiveEntry(DateTime.Now,
                                                                oFrame_Tx_FTL.ProtocolType,
                                                                CArchiveEntry.EArchiveType.OUTPUT_ADF_SUMM_EOR,
                                                                _strADF_Accumulator_Tx);
                CMainForm._oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);

                _strADF_Accumulator_Tx = String.Empty;
            }
            else if (((oFrame_Tx_FTL.ArchiveType == CArchiveEntry.EArchiveType.OUTPUT_EOT_P) ||
                      (oFrame_Tx_FTL.ArchiveType == CArchiveEntry.EArchiveType.OUTPUT_EOT_S)) &&
                      (!String.IsNullOrEmpty(_strADF_Accumulator_Tx)))                      // Summation in Archive
            {
                _strADF_Accumulator_Tx += oFrame_Tx_FTL.ContentOfFrame;

                CArchiveEntry oArchiveEntry = new CArchiveEntry(DateTime.Now,
                                                                oFrame_Tx_FTL.ProtocolType,
                                                                CArchiveEntry.EArchiveType.OUTPUT_ADF_SUMM_EOT,
                                                                _strADF_Accumulator_Tx);
                CMainForm._oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);

                _strADF_Accumulator_Tx = String.Empty;
            }
        }




        public static event EventHandler<CDatagram> ComboBoxTextEvent;

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed on another thread between the
        /// null check and the call cannot cause a call on null. The sender is null because the
        /// event is static.
        /// </summary>
        private static void OnComboBoxText(CDatagram oDatagram)
        {
            EventHandler<CDatagram> eventHandler = ComboBoxTextEvent;
            if (eventHandler != null)
            {
                eventHandler(null, oDatagram);
            }
        }


    }
}
