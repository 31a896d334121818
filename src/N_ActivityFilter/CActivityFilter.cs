/*
 * Decides which archive entries a protocol view shows, using one static set of four flag bits that
 * every instance and caller shares. NewActivityFilter lets the user edit those bits in a modal
 * dialog and reports whether they changed. FilterAccepts maps each entry's archive type to one
 * bit, or accepts it outright. It also keeps a static flag saying whether the previous call saw an
 * ADF type, so results for the P/S end frames depend on calling it once per entry, in the order
 * the entries appear.
 */
using System;
using System.Windows.Forms;

using N_MultiCulture;
using N_ArchiveEntry;

namespace N_ActivityFilter
{
    public class CActivityFilter
    {

        //----------------------------------------------------------
        //----------------------------------------------------------
        #region Konstruktoren

        public CActivityFilter ()
        {
        }

        #endregion Konstruktoren



        //----------------------------------------------------------
        //----------------------------------------------------------
        #region Properties

        public static EArchiveEntryFilter  ArchiveEntryFilter           {
            // The backing field is static, so setting this changes the filter for all users of the
            // class at once; it does not reset the leading-ADF flag.
            get { return _eArchiveEntryFilter;           } set { _eArchiveEntryFilter           = value; }
        }
        #endregion Properties

        //----------------------------------------------------------
        //----------------------------------------------------------
        #region Methoden
        public bool NewActivityFilter ()
        {
            CActivityFilter_Dlg   oActivityFilterDlg;
            EArchiveEntryFilter     eReturnArchiveEntryFilter;

                // The dialog receives the currently stored filter as its starting value.
                oActivityFilterDlg = new CActivityFilter_Dlg (ArchiveEntryFilter);

                oActivityFilterDlg.Text = N_MultiCulture.CMultiCulture.GetResourceString("_Protocol_Filter");
                // The modal dialog is disposed once it has been read.
                using (oActivityFilterDlg)
                if (oActivityFilterDlg.ShowDialog() == DialogResult.OK) { 
                // True is returned only when the user confirms with OK and picks a value different
                // from the stored one; cancelling, or confirming the same bits, falls through to
                // false and leaves the filter untouched.
                eReturnArchiveEntryFilter = oActivityFilterDlg.NewActivityFilter;
                if (ArchiveEntryFilter != eReturnArchiveEntryFilter) {
                        ArchiveEntryFilter = eReturnArchiveEntryFilter;
                        return true;
                    }
                }
            return false;
        }

        #region Statische Methoden



        /// <summary>
        /// Text and file-read entries follow the TEXT bit, question and other entries the QUESTION
        /// bit, input and output ACKs the ACKs bit, and ADF types the ADFs bit. Plain INPUT_EOT and
        /// OUTPUT_EOT, and every type not matched by a case, are always accepted.
        /// </summary>
        public static bool FilterAccepts (N_ArchiveEntry.CArchiveEntry.EArchiveType eArchiveType)
        {
            bool    bFilter_by_ACKs,  
                    bFilter_by_QUESTION, 
                    bFilter_by_TEXT,
                    bFilter_by_ADFs;

            // Each test is true only when its bit is set; with the default value 15 (all four
            // bits), every type passes.
            bFilter_by_ACKs     =  (ArchiveEntryFilter & EArchiveEntryFilter.ACKs) == EArchiveEntryFilter.ACKs; 
            bFilter_by_QUESTION =  (ArchiveEntryFilter & EArchiveEntryFilter.QUESTION) == EArchiveEntryFilter.QUESTION;   
            bFilter_by_TEXT     =  (ArchiveEntryFilter & EArchiveEntryFilter.TEXT) == EArchiveEntryFilter.TEXT;   
            bFilter_by_ADFs     =  (ArchiveEntryFilter & EArchiveEntryFilter.ADFs) == EArchiveEntryFilter.ADFs;   

            switch (eArchiveType)  {
                case CArchiveEntry.EArchiveType.FILE_READ: 
                case CArchiveEntry.EArchiveType.TEXT: 
                    _bLeadingADFs = false;
                    return bFilter_by_TEXT;

                case CArchiveEntry.EArchiveType.QUESTION: 
                case CArchiveEntry.EArchiveType.OTHER: 
                    _bLeadingADFs = false;
                    return bFilter_by_QUESTION;

                case ( CArchiveEntry.EArchiveType.INPUT_ACK )  : 
                case ( CArchiveEntry.EArchiveType.OUTPUT_ACK ) : 
                    _bLeadingADFs = false;
                    return bFilter_by_ACKs;

                case ( CArchiveEntry.EArchiveType.INPUT_EOR_P ): 
                case ( CArchiveEntry.EArchiveType.INPUT_EOR_S ): 
                case ( CArchiveEntry.EArchiveType.INPUT_EOT_P ): 
                case ( CArchiveEntry.EArchiveType.INPUT_EOT_S ): 
                case ( CArchiveEntry.EArchiveType.OUTPUT_EOR_P ):
                case ( CArchiveEntry.EArchiveType.OUTPUT_EOR_S ):
                case ( CArchiveEntry.EArchiveType.OUTPUT_EOT_P ):
                case ( CArchiveEntry.EArchiveType.OUTPUT_EOT_S )    : 
                    // A P/S end frame is hidden only when ADFs are filtered out and the entry just
                    // before it was an ADF. With ADFs off, the sequence ADF_P, ADF_S, EOT_P yields
                    // false, false, false, while an EOT_P after a TEXT entry yields true.
                    if (!bFilter_by_ADFs && _bLeadingADFs) {
                        _bLeadingADFs = false;
                        return false;
                    }else{
                        _bLeadingADFs = false;
                        return true;
                    }

                case ( CArchiveEntry.EArchiveType.INPUT_EOT ) :
                case ( CArchiveEntry.EArchiveType.OUTPUT_EOT ):
                    _bLeadingADFs = false;
                    return true;

                case ( CArchiveEntry.EArchiveType.INPUT_ADF_P ) :
                case ( CArchiveEntry.EArchiveType.INPUT_ADF_S ) :
                case ( CArchiveEntry.EArchiveType.OUTPUT_ADF_P )  :
                case ( CArchiveEntry.EArchiveType.OUTPUT_ADF_S )     :
                    // Records that the next entry follows an ADF, so a P/S end frame right after
                    // it can be hidden together with it.
                    _bLeadingADFs = true;
                    return bFilter_by_ADFs;

                case ( CArchiveEntry.EArchiveType.INPUT_NAK ) : 
                case ( CArchiveEntry.EArchiveType.INPUT_CAN ) : 
                case ( CArchiveEntry.EArchiveType.INPUT_TEF ) : 
                case ( CArchiveEntry.EArchiveType.INPUT_WAIT_ON ) : 
                case ( CArchiveEntry.EArchiveType.INPUT_WAIT_OFF ) : 
                case ( CArchiveEntry.EArchiveType.INPUT_SYN ) : 
                case ( CArchiveEntry.EArchiveType.INPUT_ADF_SUMM_EOR ) :
                case ( CArchiveEntry.EArchiveType.INPUT_ADF_SUMM_EOT ) :
                case ( CArchiveEntry.EArchiveType.OUTPUT_NAK ) : 
                case ( CArchiveEntry.EArchiveType.OUTPUT_CAN ) : 
                case ( CArchiveEntry.EArchiveType.OUTPUT_TEF ) : 
                case ( CArchiveEntry.EArchiveType.OUTPUT_ADF_SUMM_EOR ) :
                case ( CArchiveEntry.EArchiveType.OUTPUT_ADF_SUMM_EOT ) :
                case ( CArchiveEntry.EArchiveType.TIMEOUT )      :
                case CArchiveEntry.EArchiveType.ERROR     :
                default                                              :  break;
            }
            // NAK, CAN, TEF, wait, SYN, summary, timeout, error and unlisted types are always
            // shown. Like every non-ADF case, this clears the flag, so the flag only describes the
            // immediately preceding call.
            _bLeadingADFs = false;
            return true;
        }
        #endregion Statische Methoden
        #endregion Methoden


        //----------------------------------------------------------
        //----------------------------------------------------------
        #region private Variable
        [Flags]
        public enum EArchiveEntryFilter : int  {
            /// <summary>
            /// Bit values are 1, 2, 4 and 8; they are combined with | and tested with &amp; in
            /// FilterAccepts.
            /// </summary>
            TEXT = 1 << 0 ,
            QUESTION = 1 << 1,
            ACKs = 1 << 2,
            ADFs = 1 << 3,
        }

        /// <summary>
        /// Starts with all four bits set, so nothing is filtered out until the dialog changes it.
        /// </summary>
        private   static  EArchiveEntryFilter     _eArchiveEntryFilter   
                = EArchiveEntryFilter.TEXT
                | EArchiveEntryFilter.QUESTION 
                | EArchiveEntryFilter.ACKs
                | EArchiveEntryFilter.ADFs  ;

        private   static  bool _bLeadingADFs   =  false; 

        #endregion private Variable

    }
}
