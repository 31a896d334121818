/*
 * Checks an XML file in up to three stages. The file must exist and be well-formed; when an XSD
 * path is given, the XSD must also exist and be well-formed, and the XML must validate against it.
 * XmlValidationOK runs the stages in order and stops at the first failure. It records an
 * EValidationResult code in a static field and a readable message in the static ValidationError
 * through one of the BuildErrorString overloads, while ValidationHandler records schema messages
 * that arrive without an exception. XmlWellFormed runs only the first stage, and because the state
 * is static, each call overwrites the previous call's message.
 */
using System;
using System.Xml;
using System.IO;
using System.Xml.Schema;


namespace N_XMLValidation
{
    public static class CXMLValidation
    {
        /// <summary>
        /// Empty when the last call returned true. Otherwise it holds the code name, CR LF, then
        /// the message, for example NoXmlFile CR LF No File: followed by the path.
        /// </summary>
        public static string ValidationError
        {
            get { return _strValidationError; }
        }


        public enum EValidationResult
        {
            unknown = -1,
            ValidationOK = 0,
            NoXmlFile = 1,
            XmlReaderSettingsError = 2,
            XmlReaderError = 3,
            XmlWellFormedError = 4,
            NoXsdFile = 5,
            XsdReaderSettingsError = 6,
            XsdReaderError = 7,
            XsdWellFormedError = 8,
            ValidationReaderError = 9,
            ValidationError = 10
        }


        /// <summary>
        /// Reset to unknown at the start of each call. If it is still unknown at the end, no step
        /// and no handler reported a problem.
        /// </summary>
        private static EValidationResult _eValidationError;
        private static string _strValidationError;

        public static bool XmlWellFormed(string strXmlPath)
        {
            // An empty XSD path makes XmlValidationOK return right after the well-formed check.
            return XmlValidationOK (strXmlPath, string.Empty);
        }

        /// <summary>
        /// Returns false at the first failing step and leaves the matching code and message in the
        /// static fields. Schema warnings or errors that reach the handler set ValidationError, and
        /// the method then returns false.
        /// </summary>
        public static bool XmlValidationOK(string strXmlPath, string strXsdPath)
        {
            _strValidationError = string.Empty;
            _eValidationError = EValidationResult.unknown;


            // check temporary existence of Xml-file
            if (! File.Exists (strXmlPath))
            {
                _eValidationError = EValidationResult.NoXmlFile;
                BuildErrorString(_eValidationError, strXmlPath);
                return false;
            }


            // set Xml-Well-Formed validation
            XmlReaderSettings oXmlReaderSettingsXml = null;
            try
            {
                oXmlReaderSettingsXml = new XmlReaderSettings();
                // None means this reader checks only well-formedness and characters. The same
                // settings are reused below to read the XSD as plain XML.
                oXmlReaderSettingsXml.ValidationType = ValidationType.None;
                oXmlReaderSettingsXml.ValidationEventHandler += new ValidationEventHandler (ValidationHandler);
                oXmlReaderSettingsXml.CheckCharacters = true;
                oXmlReaderSettingsXml.ConformanceLevel = ConformanceLevel.Document;
            }
            catch (Exception e)
            {
                _eValidationError = EValidationResult.XmlReaderSettingsError;
                BuildErrorString(_eValidationError, e);
                return false;
            }


            XmlReader oXmlReaderXml = null;
            try
            {
                oXmlReaderXml = XmlReader.Create(strXmlPath, oXmlReaderSettingsXml);
            }
            catch(Exception e)
            {
                if (oXmlReaderXml != null)
                {
                    oXmlReaderXml.Close();
                    oXmlReaderXml = null;
                }
                _eValidationError = EValidationResult.XmlReaderError;
                BuildErrorString(_eValidationError, e);
                return false;
            }


            // check temporary well-formed Xml-File
            try
            {
                // Reading every node to the end makes the parser see the whole document. A
                // malformed spot throws XmlException, which lands in the catch below.
                while (oXmlReaderXml.Read()){;}
            }
            catch(Exception e)
            {
                if (oXmlReaderXml != null)
                {
                    oXmlReaderXml.Close();
                    oXmlReaderXml = null;
                }
                _eValidationError = EValidationResult.XmlWellFormedError;
                BuildErrorString(_eValidationError, e);
                return false;
            }
            // Closed on success so the file is not held open while the later stages reopen it.
            oXmlReaderXml.Close();



            // if no strValidationXsdPath then return after only Xml-Well-Formed check
            if (string.IsNullOrEmpty(strXsdPath))
            {
                // Keeps a ValidationError already set by the handler instead of overwriting it
                // with ValidationOK, and reports it.
                if (_eValidationError == EValidationResult.unknown) _eValidationError = EValidationResult.ValidationOK;
                return _eValidationError == EValidationResult.ValidationOK;
            };


            // check existence of Xsd-file
            if (!File.Exists(strXsdPath))
            {
                _eValidationError = EValidationResult.NoXsdFile;
                BuildErrorString(_eValidationError, strXsdPath);
                return false;
            }


            // set Xsd-Well-Formed validation
            XmlReader oXmlReaderXsd = null;
            try
            {
                // The XSD is only parsed as XML here; a well-formed file that is not a valid
                // schema is caught in a later stage.
                oXmlReaderXsd = XmlReader.Create(strXsdPath, oXmlReaderSettingsXml);
            }
            catch (Exception e)
            {
                if (oXmlReaderXsd != null)
                {
                    oXmlReaderXsd.Close();
                    oXmlReaderXsd = null;
                }
                _eValidationError = EValidationResult.XsdReaderError;
                BuildErrorString(_eValidationError, e);
                return false;
            }


            // check temporay well-formed Xsd-file
            try
            {
                while (oXmlReaderXsd.Read()){;}
            }
            catch (Exception e)
            {
                if (oXmlReaderXsd != null)
                {
                    oXmlReaderXsd.Close();
                    oXmlReaderXsd = null;
                }
                _eValidationError = EValidationResult.XsdWellFormedError;
                BuildErrorString(_eValidationError, e);
                return false;
            }
            oXmlReaderXsd.Close();




            // set Validation Schema validation
            XmlReaderSettings oXmlReaderSettings = null;
            try
            {
                oXmlReaderSettings = new XmlReaderSettings();
                oXmlReaderSettings.ValidationType = ValidationType.Schema;
                // With a handler attached, schema violations are reported through
                // ValidationHandler instead of being thrown, so reading continues past them.
                oXmlReaderSettings.ValidationEventHandler += new ValidationEventHandler (ValidationHandler);
                // A null target namespace makes the schema set use the targetNamespace declared in
                // the XSD. An invalid schema throws here and is reported as
                // XsdReaderSettingsError.
                oXmlReaderSettings.Schemas.Add(null, strXsdPath);
            }
            catch (Exception e)
            {
                _eValidationError = EValidationResult.XsdReaderSettingsError;
                BuildErrorString(_eValidationError, e);
                return false;
            }


            XmlReader oXmlReader = null;
            try
            {
                oXmlReader = XmlReader.Create(strXmlPath, oXmlReaderSettings);
            }
            catch (Exception e)
            {
                if (oXmlReader != null)
                {
                    oXmlReader.Close();
                    oXmlReader = null;
                }
                _eValidationError = EValidationResult.ValidationReaderError;
                BuildErrorString(_eValidationError, e);
                return false;
            }


            // validation Xml-File accordinmg to Xsd-File
            try
            {
                // Reading every node drives validation. A well-formedness break still throws and
                // is reported as ValidationError with the exception's message.
                while (oXmlReader.Read()){;}
            }
            catch (Exception e)
            {
                if (oXmlReader != null)
                {
                    oXmlReader.Close();
                    oXmlReader = null;
                }
                _eValidationError = EValidationResult.ValidationError;
                BuildErrorString(_eValidationError, e);
                return false;
            }
            oXmlReader.Close();

            // Same guard as the well-formed-only path. A handler-set ValidationError survives and
            // makes the method return false.
            if (_eValidationError == EValidationResult.unknown) _eValidationError = EValidationResult.ValidationOK;
            return _eValidationError == EValidationResult.ValidationOK;
        }


        /// <summary>
        /// Called for each reported violation during the schema read. Each call overwrites the
        /// message, so with several violations only the last one is kept; the return value is
        /// decided from _eValidationError after the read.
        /// </summary>
        private static void ValidationHandler(Object sender, ValidationEventArgs e)
        {
            _eValidationError = EValidationResult.ValidationError;
            BuildErrorString(_eValidationError, e);
        }

        private static void BuildErrorString(EValidationResult eValidationResult, Exception e)
        {
            _strValidationError = eValidationResult.ToString() + "\r\n" + e.Message;
            if (e is XmlSchemaException)
            {
                XmlSchemaException oXmlSchemaException = (XmlSchemaException)e;
                _strValidationError += "\r\n" + "Line: " + oXmlSchemaException.LineNumber.ToString() + " / Position: " + oXmlSchemaException.LinePosition.ToString();
            }
        }

        private static void BuildErrorString(EValidationResult eValidationResult, string strPath)
        {
            _strValidationError = eValidationResult.ToString() + "\r\n" + "No File: " + strPath;
        }

        private static void BuildErrorString(EValidationResult eValidationResult, ValidationEventArgs e)
        {
            // Always appends line and position, taken from the schema exception the event carries.
            _strValidationError = eValidationResult.ToString() + "\r\n" + e.Message + "\r\n" + "Line: " + e.Exception.LineNumber.ToString() + " / Position: " + e.Exception.LinePosition.ToString();
        }

    }
}
