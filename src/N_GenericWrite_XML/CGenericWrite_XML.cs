/*
 * Wraps an XmlTextWriter that writes a UTF-8 XML file indented by three spaces. The constructor
 * opens the file and writes the XML declaration. If opening fails, an error box is shown; if setup
 * fails, the writer is closed. In both cases the writer field stays null, and every later call
 * does nothing. Callers open elements, add attributes, comments and leaf elements, then call
 * Close, which ends the document and releases the file.
 */
using System.Windows.Forms;
using System.Xml;
using System.Text;


namespace N_GenericWrite_XML
{
    internal class CGenericWrite_XML
    {
        private XmlTextWriter _xmlTextWriter;

        public CGenericWrite_XML(string strXMLPath)
        {
            try
            {
                _xmlTextWriter = new XmlTextWriter(strXMLPath, Encoding.UTF8);
            }
            catch (System.Exception ex)
            {
                _xmlTextWriter = null;
                MessageBox.Show("xmlTextWriter HandleFileToDatagramList-Error: " + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); return;
            }

            try
            {
                _xmlTextWriter.Formatting = Formatting.Indented;
                _xmlTextWriter.Indentation = 3;
                _xmlTextWriter.IndentChar = ' ';
                // Passing true writes the declaration with standalone="yes".
                _xmlTextWriter.WriteStartDocument(true);
            }
            catch
            {
                if (_xmlTextWriter != null)
                {
                    _xmlTextWriter.Close();
                    _xmlTextWriter = null;
                }
            }

        }


        public void WriteStartElement(string strStartElement)
        {
            if (_xmlTextWriter == null)
                return;

            _xmlTextWriter.WriteStartElement(strStartElement);
        }

        public void WriteAttribute(string strAttribute, string strAttributeValue)
        {
            if (_xmlTextWriter == null)
                return;

            // XmlTextWriter accepts an attribute only inside an open start tag, right after
            // WriteStartElement and before any content.
            _xmlTextWriter.WriteAttributeString(strAttribute, strAttributeValue);
        }

        public void WriteComment(string strComment)
        {
            if (_xmlTextWriter == null)
                return;

            _xmlTextWriter.WriteComment(strComment);
        }

        public void WriteElement(string strElement, string strElementValue)
        {
            if (_xmlTextWriter == null)
                return;

            _xmlTextWriter.WriteElementString(strElement, strElementValue);
        }


        public void WriteEndElement()
        {
            if (_xmlTextWriter == null)
                return;

            _xmlTextWriter.WriteEndElement();
        }

        public void Close()
        {
            if (_xmlTextWriter != null)
            {
                // WriteEndDocument closes any elements still open. Setting the field to null makes
                // a second Close do nothing.
                _xmlTextWriter.WriteEndDocument();
                _xmlTextWriter.Close();
                _xmlTextWriter = null;
            }
        }

    }
}
