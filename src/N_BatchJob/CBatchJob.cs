/*
 * Lets the user pick a job file, reads it whole as ISO-8859-1 text and turns its lines into
 * datagrams in a caller-supplied CDatagramList. HandleFileToDatagramList runs the dialog and the
 * read, then hands the text to JobsToDatagramList, which clears the list and consumes the text one
 * line at a time. Lines starting with a single ';' or with '!' are dropped. Lines starting with
 * ';;' become non-executable datagrams, and all other lines become executable datagrams whose
 * protocol follows CProtocol.ProtocolType_FTL. BatchFileName keeps the last confirmed path and is
 * empty until a file is chosen.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms ;
using System.IO ;
using N_DatagramList;
using N_Datagram;
using N_FTL;
using N_MultiCulture;
using N_Protocol;
using N_Generics;


namespace N_BatchJob
{
    public class CBatchJob
    {
        /// <summary>
        /// Set only when the dialog returns OK. A cancelled dialog leaves both the previous path
        /// and the list untouched, because the list is cleared only in JobsToDatagramList.
        /// </summary>
        private String _strBatchFileName;
        public String BatchFileName
        {
            get { return _strBatchFileName; }
        }


        public CBatchJob()
        {
            _strBatchFileName = string.Empty ;
        }


        public void HandleFileToDatagramList(CDatagramList oDatagramList)
        {
            OpenFileDialog oBatchJob = new OpenFileDialog();
            oBatchJob.DefaultExt = "*.job";
            oBatchJob.Filter = " (*.job)|*.job";
            oBatchJob.Title = CMultiCulture.GetResourceString("Batch_Datei_Auswahl");

            if (oBatchJob.ShowDialog() == DialogResult.OK) // selected a valid path+file
            {
                _strBatchFileName = oBatchJob.FileName;


                // The whole file is read into memory before parsing. ISO-8859-1 maps each byte to
                // exactly one char, so byte values above 127 reach the parser as chars rather than
                // being replaced.
                StreamReader oReader = new StreamReader(oBatchJob.FileName, System.Text.Encoding.GetEncoding("ISO-8859-1"));
                String strRemainBatch = oReader.ReadToEnd (); // all file content
                oReader.Close();

                JobsToDatagramList(strRemainBatch, oDatagramList);

            }// if oBatchJob
        }


        /// <summary>
        /// Each pass of the loop removes one line from the front of strRemainBatch, and the loop
        /// ends when the text runs out. Example for CR LF ;;note CR LF JOB CR LF: the leading CR LF
        /// is skipped and ;note is added as NON_EXECUTABLE. JOB is then added as LAST_EXECUTABLE,
        /// provided J is not C_FTL.NOT_LAST_EXECUTABLE_Char. After that only CR LF remains, the
        /// skip reaches the end and the method returns.
        /// </summary>
        private void JobsToDatagramList(string strRemainBatch, CDatagramList oDatagramList)
        {
            // The list is cleared first, so afterwards it holds only this text's datagrams; an
            // empty text leaves it empty.
            oDatagramList.Clear();

            while (true)
            {

                // check available
                if (string.IsNullOrEmpty(strRemainBatch))
                {
                    return; // no more data
                }




                // --------------------------------------------
                // eleminate lc and executable at job's start
                // --------------------------------------------
                int iInd, iStart;
                int iLength = strRemainBatch.Length;

                iInd = 0;
                // Skips leading whitespace and control characters, which are all values up to and
                // including space.
                while ((iInd < iLength) && (!(strRemainBatch[iInd] > (char)CGenerics.ASCII._SPC))) // not a character
                {
                    iInd++;
                }

                if (!(iInd < iLength ))
                {
                    strRemainBatch = string.Empty;
                    return; // only lc or no more data
                }


               
                // ------------
                // find a job
                // ------------
                iStart = iInd;
                string strJob;

                if (strRemainBatch[iInd] == ';' && iInd + 1 < iLength && strRemainBatch[iInd + 1] == ';') // lc + lc + job
                {
                    iInd++;
                    iStart = iInd; // correct iStart to the second ';'

                    // The job ends at the first CR or LF or at the end of the text. The terminator
                    // stays in strRemainBatch and is eaten by the whitespace skip of the next
                    // pass.
                    while ((iInd < iLength) && (CGenerics.IsNotCRorLF(strRemainBatch[iInd]))) 
                    {
                        if (CGenerics.IsLSSpc(strRemainBatch[iInd]))
                        {
                            // Remove followed by Insert keeps the string length unchanged, so
                            // iLength and the indexes stay valid for the Substring calls below.
                            strRemainBatch = strRemainBatch.Remove(iInd, 1);
                            strRemainBatch = strRemainBatch.Insert(iInd, " "); // replace other control characters inside a job with a space
                        }
                        iInd++;
                    }

                    // The job keeps one ';' because iStart was moved to the second one, so ;;note
                    // yields ;note.
                    strJob = strRemainBatch.Substring(iStart, iInd - iStart);
                    strRemainBatch = strRemainBatch.Substring(iInd, iLength - iInd);

                    oDatagramList.Add(new CDatagram(CProtocol.EProtocolType.unknown, CDatagram.EDatagramType.NON_EXECUTABLE, strJob));
                    continue;


                } // lc + lc + job
                else if (strRemainBatch[iInd] == ';') // lc only, no job
                {
                    while ((iInd < iLength) && (CGenerics.IsNotCRorLF(strRemainBatch[iInd])))
                    {
                        iInd++;
                    }

                    if (!(iInd < iLength)) strRemainBatch = string.Empty;
                    else strRemainBatch = strRemainBatch.Substring(iInd, iLength - iInd);
                    continue;
                } // lc only, no job
                else if (strRemainBatch[iInd] == '!') // cm
                {
                    while ((iInd < iLength) && (CGenerics.IsNotCRorLF(strRemainBatch[iInd])))
                    {
                        iInd++;
                    }

                    if (!(iInd < iLength)) strRemainBatch = string.Empty;
                    else  strRemainBatch = strRemainBatch.Substring(iInd, iLength - iInd);
                    continue;
                } // cm
                else
                {
                    CDatagram.EDatagramType eDatagramType = CDatagram.EDatagramType.unknown;

                    // A leading NOT_LAST_EXECUTABLE_Char marks the job as NOT_LAST_EXECUTABLE and
                    // is stripped from its text below. Any other first character gives
                    // LAST_EXECUTABLE.
                    if (strRemainBatch[iInd] == C_FTL.NOT_LAST_EXECUTABLE_Char)
                    {
                        eDatagramType = CDatagram.EDatagramType.NOT_LAST_EXECUTABLE;
                    }
                    else eDatagramType = CDatagram.EDatagramType.LAST_EXECUTABLE ;

                    // Like the ";;" branch, a job ends only at CR or LF; other control characters
                    // inside it become spaces, so a tab does not split the job.
                    while ((iInd < iLength) && (CGenerics.IsNotCRorLF(strRemainBatch[iInd])))
                    {
                        if (CGenerics.IsLSSpc(strRemainBatch[iInd]))
                        {
                            strRemainBatch = strRemainBatch.Remove(iInd, 1);
                            strRemainBatch = strRemainBatch.Insert(iInd, " ");
                        }
                        iInd++;
                    }

                    strJob = strRemainBatch.Substring(iStart, iInd - iStart);
                    // strJob has at least one character here, because the scan started on a
                    // character above space that is not CR or LF. A line holding only the marker
                    // therefore becomes an empty job.
                    if (strJob[0] == C_FTL.NOT_LAST_EXECUTABLE_Char) strJob = strJob.Remove(0,1);

                    strRemainBatch = strRemainBatch.Substring(iInd, iLength - iInd);

                    // The protocol comes from the static CProtocol.ProtocolType_FTL flag as it
                    // stands at parse time, not from anything in the file.
                    if (CProtocol.ProtocolType_FTL) 
                    {
                        oDatagramList.Add(new CDatagram(CProtocol.EProtocolType.FTL, eDatagramType, strJob));
                    }
				    else 
                    { 
                        oDatagramList.Add(new CDatagram(CProtocol.EProtocolType.FAS, eDatagramType, strJob));
                    }
                    continue;
                } // job
            } // while most outer
        }
    }
}
