/*
 * Gives typed access to a settings XML file, by default the path StandardXMLFilePathName builds
 * from the executable. The constructor writes a default file first if none exists, then loads it,
 * which also fixes the root that every XPath starts from. Each property builds a path of the form
 * root/Setup/element/@attribute and reads it through the base helpers, which return the given
 * default when the node is missing. Setters overwrite an existing attribute and save the file at
 * once, but they create nothing when the attribute is absent.
 */
using System;
using System.IO;
using System.Windows.Forms;
using N_GenericDom_XML;
using N_ConverterMethods;
using N_GenericWrite_XML;

namespace N_Config_XML {
  public class CConfig_XML : CGenericDom_XML {
    /* Config.xml format:
      <Config Application="EMIS Org" ConfigFileVersion="1.0.0.0">
        <Setup>
        •
        •
        •
        </Setup>
      </Config>
    */

    // define the contents of the xml file
    private const String _str_0_Root            = "Config";
    /// <summary>
    /// In the constant names, _0_ marks the root element, _1_ the Setup child, _2_ its children,
    /// and _strAttribut the attribute names.
    /// </summary>
    private const String _strAttributApplication   = "Application";

    private const String _strAttributConfigVersion = "ConfigFileVersion";
    private const String _strConfigVersion         = "1.0.0.0";

    private const String _str_1_Setup           = "Setup";

    private const String _str_2_ComPort         = "ComPort";
    private const String _strAttributNumber       = "Number";

    private const String _str_2_Culture = "Culture";
    private const String _strAttributShow = "Show";
    private const String _strAttributCultureName = "CultureName";

    private const String _str_2_Protocol = "Protocol";
    private const String _strAttributProtocolType = "ProtocolType";

    private const String _str_2_Timeout = "Timeout";
    private const String _strAttributdT = "dT";

    private const String _str_2_DeviceType     = "DeviceType";
    private const String _strAttributType        = "Type";

    private const String _str_2_TreeName       = "TreeName";
    private const String _strAttributTree        = "Tree";

    private const String _str_2_TcpIpAddress   = "TcpIpAddress";
    private const String _strAttributAddress     = "Address";

    private const String _str_2_TcpIpPort      = "TcpIpPort";
    private const String _strAttributPort        = "Port";

    public CConfig_XML() : this(CGenericDom_XML.StandardXMLFilePathName()) 
    {
    }

    /// <summary>
    /// The default file is written before loading so the load has a file to read. If the load still
    /// fails, the getters fall back to their defaults.
    /// </summary>
    public CConfig_XML(string strConfigFilePathName) 
    {
      // no config file present
      if (!File.Exists(strConfigFilePathName)) WriteDefaultConfig_XML(strConfigFilePathName);

      LoadXMLDomFile(strConfigFilePathName);
    }

    /// <summary>
    /// Writes Config/Setup with one element per setting, each preceded by an XML comment that lists
    /// the accepted values. The getters read back exactly these attributes, so a new setting needs
    /// an element here, or new files give only the getter's default.
    /// </summary>
    private void WriteDefaultConfig_XML(string strConfigFilePathName)
    {
      CGenericWrite_XML oXmlWriter = new CGenericWrite_XML(strConfigFilePathName);

      oXmlWriter.WriteStartElement(_str_0_Root);
      oXmlWriter.WriteAttribute(_strAttributApplication, Application.ProductName);
      oXmlWriter.WriteAttribute(_strAttributConfigVersion, _strConfigVersion);
      oXmlWriter.WriteStartElement(_str_1_Setup);


      oXmlWriter.WriteComment("Number=1..n fix=9600:8:N:1");
      oXmlWriter.WriteStartElement(_str_2_ComPort);
      oXmlWriter.WriteAttribute(_strAttributNumber, "1");
      oXmlWriter.WriteEndElement();


      oXmlWriter.WriteComment("Show=\"true\" / \"false\", CultureName=\"en-GB\"");
      oXmlWriter.WriteStartElement(_str_2_Culture);
      oXmlWriter.WriteAttribute(_strAttributShow, "true");
      oXmlWriter.WriteAttribute(_strAttributCultureName, "en-GB");
      oXmlWriter.WriteEndElement();


      oXmlWriter.WriteComment("Show=\"true\" / \"false\", ProtocolType=\"FAS\" / \"FTL\"");
      oXmlWriter.WriteStartElement(_str_2_Protocol);
      oXmlWriter.WriteAttribute(_strAttributShow, "true");
      oXmlWriter.WriteAttribute(_strAttributProtocolType, "FTL");
      oXmlWriter.WriteEndElement();


      oXmlWriter.WriteComment("dT=\"3\" / \"2000\" [mSec.]");
      oXmlWriter.WriteStartElement(_str_2_Timeout);
      // 30 lies inside the 3..2000 range that TimeoutdT clamps to.
      oXmlWriter.WriteAttribute(_strAttributdT, "30");
      oXmlWriter.WriteEndElement();


      oXmlWriter.WriteComment("Type=EMIS2-Dok411, EMIS2-FTL, EMIS4, MultiTask");
      oXmlWriter.WriteStartElement(_str_2_DeviceType);
      oXmlWriter.WriteAttribute(_strAttributType, "EMIS2-Dok411");
      oXmlWriter.WriteEndElement();


      oXmlWriter.WriteComment("Tree=EMISTree + _EMIS2-Dok411, _EMIS2_FTL, EMIS4, MultiTask");
      oXmlWriter.WriteStartElement(_str_2_TreeName);
      oXmlWriter.WriteAttribute(_strAttributTree, "EMISTree_EMIS2_Dok411");
      oXmlWriter.WriteEndElement();


      oXmlWriter.WriteComment("Address=n.n.n.n");
      oXmlWriter.WriteStartElement(_str_2_TcpIpAddress);
      oXmlWriter.WriteAttribute(_strAttributAddress, "1.1.1.1");
      oXmlWriter.WriteEndElement();


      oXmlWriter.WriteComment("Port=8000..9999");
      oXmlWriter.WriteStartElement(_str_2_TcpIpPort);
      oXmlWriter.WriteAttribute(_strAttributPort, "8888");
      oXmlWriter.WriteEndElement();


      // The first call closes Setup and the second closes the root; Close then finishes the file.
      oXmlWriter.WriteEndElement();
      oXmlWriter.WriteEndElement();

      oXmlWriter.Close();
    }

    public String ConfigVersionStr {
      get {
        // The single-string BuildXPath appends the attribute directly under the root, giving
        // /root/@ConfigFileVersion.
        string strXPath = BuildXPath("@" + _strAttributConfigVersion);
        return GetAttribute(strXPath, "0.0.0.0");
      }
    }

    public int ComPortNo {
      get {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_ComPort, "@" + _strAttributNumber });
        // A missing attribute reaches StringToInt as an empty string, with 0 passed as the
        // fallback.
        string strNum   = GetAttribute(strXPath, "");
        return CConverterMethods.StringToInt(strNum, 0);
      }
    }

    public Boolean ShowCulture {
      get {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_Culture, "@" + _strAttributShow });
        // Yields true only when the text is True in any casing. Other text such as yes or 1 yields
        // false, and a missing attribute yields the default true.
        return GetBoolAttribute(strXPath, true);
      }
    }

    public String CultureName {
      get {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_Culture, "@" + _strAttributCultureName });
        return GetAttribute(strXPath, "");
      }
      set {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_Culture, "@" + _strAttributCultureName });
        // Updates the value in memory and saves the whole file at once; if the Culture element or
        // its attribute is missing, nothing is written.
        SetElementValue(strXPath, value);
      }
    }

    public Boolean ShowProtocolType {
      get {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_Protocol, "@" + _strAttributShow });
        return GetBoolAttribute(strXPath, true);
      }
    }

    public String ProtocolType {
      get {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_Protocol, "@" + _strAttributProtocolType });
        return GetAttribute(strXPath, "");
      }
    }

    public int TimeoutdT {
      get {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_Timeout, "@" + _strAttributdT });
        string strNum   = GetAttribute(strXPath, "");
        int    iNum     = CConverterMethods.StringToInt(strNum, 0);
        // Clamps to 3..2000: 30 stays 30, 5000 becomes 2000, and 0 or any negative number becomes
        // 3.
        if      (iNum < 3   ) iNum = 3;
        else if (iNum > 2000) iNum = 2000;

        return iNum;
      }
    }

    public String DeviceType {
      get {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_DeviceType, "@" + _strAttributType });
        return GetAttribute(strXPath, "");
      }
      set {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_DeviceType, "@" + _strAttributType });
        SetElementValue(strXPath, value);
      }
    }

    public String TreeName {
      get {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_TreeName, "@" + _strAttributTree });
        return GetAttribute(strXPath, "");
      }
      set {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_TreeName, "@" + _strAttributTree });
        SetElementValue(strXPath, value);
      }
    }

    public String TcpIpAddress {
      get {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_TcpIpAddress, "@" + _strAttributAddress });
        return GetAttribute(strXPath, "");
      }
      set {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_TcpIpAddress, "@" + _strAttributAddress });
        SetElementValue(strXPath, value);
      }
    }

    public String TcpIpPort {
      get {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_TcpIpPort, "@" + _strAttributPort });
        // Returned as text without any range check.
        return GetAttribute(strXPath, "");
      }
      set {
        string strXPath = BuildXPath(new string[] { _str_1_Setup, _str_2_TcpIpPort, "@" + _strAttributPort });
        SetElementValue(strXPath, value);
      }
    }
  }
}
