/*
 * Fills a WinForms ComboBox with the serial ports found on the machine, sorted by the number after
 * the first three characters of each name, and reports which port number is selected.
 * CComPortComboBox wraps a combo supplied by the caller. InitialComPortComboBox must run before
 * SelectedComPort or SetPreferedComPortNo give anything useful, because until it has added real
 * port items the wrapper treats the list as invalid and answers -1 or does nothing. CComPortItem
 * holds one port name together with its parsed number and shows the name in the list.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Resources;

namespace N_ComPortComboBox
{
    /// <summary>
    /// Keeps a validity flag beside the combo because, when no ports exist, the list holds a plain
    /// string placeholder that cannot be cast to CComPortItem.
    /// </summary>
    internal class CComPortComboBox
    {
        #region ===== private data-members
        private ComboBox _oComboBox;
        private bool _bComboBoxDataValid;
        #endregion

        #region ===== properties
        private bool ComboBoxDataValid { get { return _bComboBoxDataValid; } set { _bComboBoxDataValid = value; } }
        private bool ComboBoxDataInvalid { get { return (!_bComboBoxDataValid); } }
        /// <summary>
        /// Returns the number of the selected item, or -1 while the list is invalid; a selected
        /// item whose name did not parse also gives -1.
        /// </summary>
        internal int SelectedComPort
        {
            get
            {
                if (ComboBoxDataInvalid) 
                    return -1;
                CComPortItem oItem = (CComPortItem)_oComboBox.SelectedItem;
                return oItem.ComPortNo;
            }
        }
        #endregion

        #region ===== construktor
        internal CComPortComboBox(ComboBox oComboBox)
        {
            _oComboBox = oComboBox;
            _bComboBoxDataValid = false;
        }
        #endregion

        #region ===== methods
        /// <summary>
        /// Refills the list and selects the item whose number equals iPreferedComPortNo, or the
        /// first item if none does; if several match, the last one wins. Returns the selected port
        /// number, or -1 when no ports were found.
        /// </summary>
        internal int InitialComPortComboBox(int iPreferedComPortNo)
        {
            // The list is invalid until it is filled again, so a refill that finds no ports leaves
            // the placeholder uncast.
            ComboBoxDataValid = false;
            _oComboBox.Items.Clear();
            string[] cstrRsComPortNames = SerialPort.GetPortNames();
            // On Linux the names are /dev/tty* paths, while a port "COMn" is opened relative to the
            // working folder; there the COMn entries of that folder (links to serial devices) are
            // listed.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                cstrRsComPortNames = Array.ConvertAll(Directory.GetFileSystemEntries(".", "COM*"), Path.GetFileName);
            int iDimension_cstrRsComPortNames = cstrRsComPortNames.Length;

            // The placeholder is selected so the box does not look empty; the flag stays false so
            // SelectedComPort never casts it.
            if (iDimension_cstrRsComPortNames == 0)     // no COM-Ports available
            {
                _oComboBox.Items.Add("No COM-Ports available");
                _oComboBox.SelectedIndex = 0;
                return -1;
            }
            
            CComPortItem[] coRsComPort = new CComPortItem[iDimension_cstrRsComPortNames];
            int iIndex_RsComPort = 0;
            foreach (string strRsComPortName in cstrRsComPortNames)
            {
                coRsComPort[iIndex_RsComPort] = new CComPortItem(strRsComPortName);
                iIndex_RsComPort++;
            }   // end foreach (string strRsComPortName in cstrRsComPortNames)
            

            // Sort ComPort-Numbers

            CComPortItem oTemp = null;
            // Bubble sort, ascending by number, so ports sort numerically rather than by name:
            // COM10, COM3, COM1 become COM1, COM3, COM10. Names that did not parse carry -1 and
            // end up first.
            for (int i = iDimension_cstrRsComPortNames; i >= 1; i--)
            {
                for (int j = 1; j < i; j++)
                {
                    if (coRsComPort[j - 1].ComPortNo > coRsComPort[j].ComPortNo)
                    {   // Vertauschen
                        oTemp = coRsComPort[j - 1];  coRsComPort[j - 1] = coRsComPort[j];  coRsComPort[j] = oTemp;
                    }
                }   // end for j
            }   // end for i      
      
            // sorted data

            int iIndex_UseComPortNo = -1;   // Index to default ComPort
            for (iIndex_RsComPort = 0; iIndex_RsComPort < iDimension_cstrRsComPortNames; ++iIndex_RsComPort)
            {
                _oComboBox.Items.Add(coRsComPort[iIndex_RsComPort]);
                if (coRsComPort[iIndex_RsComPort].ComPortNo == iPreferedComPortNo)
                    iIndex_UseComPortNo = iIndex_RsComPort;
            }   // end for iIndex_RsComPort

            // Set before SelectedIndex is assigned, because that assignment raises
            // SelectedIndexChanged and a handler reading SelectedComPort must already see the list
            // as valid.
            ComboBoxDataValid = true;
            if (iIndex_UseComPortNo == -1)
                _oComboBox.SelectedIndex = 0;
            else
                _oComboBox.SelectedIndex = iIndex_UseComPortNo;

            return (SelectedComPort);
        }   // end InitialComPortComboBox
        /// <summary>
        /// Selects the first item with the given number; with an invalid list or no match the
        /// selection is left unchanged.
        /// </summary>
        internal void SetPreferedComPortNo(int iPreferedComPortNo)
        {
            if (ComboBoxDataInvalid) return;
            CComPortItem oItem;
            for (int i = 0; i < _oComboBox.Items.Count; ++i)
            {
                oItem = (CComPortItem)_oComboBox.Items[i];
                if (oItem.ComPortNo == iPreferedComPortNo)
                {
                    _oComboBox.SelectedIndex = i;
                    return;
                }
            }
        }
        #endregion
    }       // end class CComPortComboBox


    /// <summary>
    /// ToString returns the name, which is what the ComboBox shows for each item.
    /// </summary>
    internal class CComPortItem
    {
        #region ===== private data-members
        private int _iComPortNo;
        private string _strComPortName;
        #endregion

        #region ===== construktor
        internal CComPortItem(string strComPortName)
        {
            _strComPortName = strComPortName;
            _iComPortNo = GetComPortNoFromString(_strComPortName);
        }
        #endregion

        #region ===== properties
        internal string ComPortName
        {
            get { return (_strComPortName); }
            // Reparsing here keeps the number in step with the name.
            set
            {
                _strComPortName = value;
                _iComPortNo = GetComPortNoFromString(value);
            }
        }
        internal int ComPortNo { get { return (_iComPortNo); } }
        #endregion

        #region ===== override methods
        public override String ToString() { return _strComPortName; }

        #endregion

        #region ===== private methods
        /// <summary>
        /// Parses everything after the first three characters, so "COM12" gives 12. Any failure,
        /// such as "COM" with an empty rest, a name shorter than three characters, non-digits or
        /// null, yields -1.
        /// </summary>
        private int GetComPortNoFromString(string strComPort)
        {
            try
            {
                return (Convert.ToInt32(strComPort.Substring(3)));
            }
            catch
            {
                return (-1);
            }
        }   // end GetComPortNoFromString
        #endregion
    }   // end class CComPortItem
}       // end namespace N_ComPortComboBox
