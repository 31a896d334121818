/*
 * Abstract base that holds one XmlDocument and gives subclasses XPath reads and writes on it.
 * LoadXMLDomFile must run before BuildXPath, because it records the root element name that every
 * built path starts with. The readers return the caller's default when the node is missing or an
 * exception occurs. SetElementValue saves the whole document to the loaded path after each change.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace N_GenericDom_XML {
  public abstract class CGenericDom_XML {

    private XmlDocument _oXmlDocument;
    private string      _strXmlFilePathName;

    public CGenericDom_XML()
    {
      _oXmlDocument       = new XmlDocument();
      // With no resolver, external resources the file refers to, such as DTDs, are not fetched
      // during Load.
      _oXmlDocument.XmlResolver = null;
      _strXmlFilePathName = string.Empty;
    }

    /// <summary>
    /// Tool.exe becomes Tool.Config.xml, and other extensions get .xml appended, so Tool.bin
    /// becomes Tool.bin.xml. If ExecutablePath throws, the name is empty and the result is .xml.
    /// </summary>
    protected static string StandardXMLFilePathName()
    {
      string strExecutablePathName = string.Empty;
      try {
        strExecutablePathName = System.Windows.Forms.Application.ExecutablePath;
      }
      catch {
        // ignore any exception
        // strExecutablePathName unchanged string.Empty
      }

      string strExt = Path.GetExtension(strExecutablePathName).ToLower();
      if (strExt == ".exe" || strExt == ".dll") {
        return Path.ChangeExtension(strExecutablePathName, ".Config.xml");
      }
      else {
        return strExecutablePathName + ".xml";
      }
    }

    /// <summary>
    /// The path is stored before loading, so later saves target it whether or not the load
    /// succeeds. On any failure it returns false and leaves the root path as it was, which is null
    /// after a failed first load.
    /// </summary>
    protected bool LoadXMLDomFile(string strXmlFilePathName)
    {
      _strXmlFilePathName = strXmlFilePathName;
      try {
        _oXmlDocument.Load(_strXmlFilePathName);
        _str_0_Root         = _oXmlDocument.DocumentElement.Name;
        _strRootXPath       = "/" + _oXmlDocument.DocumentElement.Name;
        return true;
      }
      catch {
        return false;
      }
    }

    /// <summary>
    /// Only the first matching node is used; its InnerText includes the text of all its
    /// descendants.
    /// </summary>
    protected string GetElementValue(string strXPath, string strDefaulValue)
    {
      if (_oXmlDocument == null) {
        return "";
      }

      try {
        XmlNode xmlNode = _oXmlDocument.SelectSingleNode(strXPath);

        if (xmlNode == null) return strDefaulValue;

        return xmlNode.InnerText;
      }
      catch {
        return strDefaulValue;
      }
    }

    /// <summary>
    /// A missing node and any exception, including a failed save, are silently ignored.
    /// </summary>
    protected void SetElementValue(string strXPath, string strElementValue)
    {
      if (_oXmlDocument == null) {
        return;
      }

      try {
        XmlNode xmlNode = _oXmlDocument.SelectSingleNode(strXPath);

        if (xmlNode == null) return;

        xmlNode.InnerText = strElementValue;

        if (!string.IsNullOrEmpty(_strXmlFilePathName)) _oXmlDocument.Save(_strXmlFilePathName);
      }
      catch {
      }
    }

    protected string GetAttribute(string strXPath, string strDefaulValue)
    {
      if (_oXmlDocument == null) { return strDefaulValue; }
      try {
        XmlNode xmlNode = _oXmlDocument.SelectSingleNode(strXPath);

        // For an attribute node, InnerText is the attribute value, which is how @ paths are read.
        return xmlNode != null ? xmlNode.InnerText : strDefaulValue;
      }
      catch {
        return strDefaulValue;
      }
    }

    protected bool GetBoolAttribute(string strXPath, bool bDefaulValue) {
      if (_oXmlDocument == null) { return bDefaulValue; }
      try {
        XmlNode xmlNode = _oXmlDocument.SelectSingleNode(strXPath);
        if (xmlNode == null)                                      return bDefaulValue;
        if (string.Compare(xmlNode.InnerText, bool.TrueString, true) == 0) return true;

        return false;
      }
      catch {
        return bDefaulValue;
      }
    }

    protected int GetNodeListCount(string strXPath)
    {
      if (_oXmlDocument == null) { return 0; }

      try {
        XmlNodeList xmlNodeList = _oXmlDocument.SelectNodes(strXPath);
        return xmlNodeList.Count;
      }
      catch {
        return 0;
      }
    }

    /// <summary>
    /// Null until a load succeeds; a StringBuilder built from null starts empty, so built paths
    /// then lack the root segment.
    /// </summary>
    private string _str_0_Root     = null;
    private string _strRootXPath   = null;

    /// <summary>
    /// Null or empty text adds nothing. The new element belongs to this document, so oXmlElement
    /// must also belong to it for AppendChild to accept it.
    /// </summary>
    public void AppendChildIfNotEmpty(XmlElement oXmlElement, string strElement, string strInnerText)
    {
      if (string.IsNullOrEmpty(strInnerText)) return;

      XmlElement oXmlNewElement = _oXmlDocument.CreateElement(strElement);

      oXmlNewElement.InnerText = strInnerText;
      oXmlElement.AppendChild(oXmlNewElement);
    }

    public void SaveValueToXmlDocument(string strElement, string strValue)
    {
      if (string.IsNullOrEmpty(strElement)) return;
    }

    /// <summary>
    /// The live document; edits made through it reach the file only when a later SetElementValue
    /// saves.
    /// </summary>
    public XmlDocument XML_Dom {
      get { return _oXmlDocument; }
    }

    /// <summary>
    /// Indexes are zero-based and become XPath's one-based predicates. A negative index adds no
    /// predicate, and empty names are skipped. Example: {A,B}, 0, C, 2, D gives
    /// /root/A/B[1]/C[3]/D.
    /// </summary>
    public string BuildXPath(string[] astr_1_ParentNodes, int NodeIdx_1, string str_2_ParentNode, int NodeIdx_2, string str_3_ParentNode)
    {
      StringBuilder strXPath = CreateXPath(astr_1_ParentNodes);

      Append_NodeIdx(ref strXPath, NodeIdx_1);
      Append_Node   (ref strXPath, str_2_ParentNode);

      Append_NodeIdx(ref strXPath, NodeIdx_2);
      Append_Node   (ref strXPath, str_3_ParentNode);

      return strXPath.ToString();
    }

    public string BuildXPath(string str_1_ParentNode, int NodeIdx_1, string str_2_ParentNode, int NodeIdx_2, string str_3_ParentNode)
    {
      StringBuilder strXPath = CreateXPath(str_1_ParentNode);

      Append_NodeIdx(ref strXPath, NodeIdx_1);
      Append_Node   (ref strXPath, str_2_ParentNode);

      Append_NodeIdx(ref strXPath, NodeIdx_2);
      Append_Node   (ref strXPath, str_3_ParentNode);

      return strXPath.ToString();
    }

    public string BuildXPath(string[] astr_1_ParentNodes, int NodeIdx_1, string str_2_ParentNode)
    {
      StringBuilder strXPath = CreateXPath(astr_1_ParentNodes);

      Append_NodeIdx(ref strXPath, NodeIdx_1);
      Append_Node   (ref strXPath, str_2_ParentNode);

      return strXPath.ToString();
    }

    public string BuildXPath(string str_1_ParentNode, int NodeIdx_1, string str_2_ParentNode)
    {
      StringBuilder strXPath = CreateXPath(str_1_ParentNode);

      Append_NodeIdx(ref strXPath, NodeIdx_1);
      Append_Node   (ref strXPath, str_2_ParentNode);

      return strXPath.ToString();
    }

    public string BuildXPath(string[] astr_1_ParentNodes, int NodeIdx_1)
    {
      StringBuilder strXPath = CreateXPath(astr_1_ParentNodes);

      Append_NodeIdx(ref strXPath, NodeIdx_1);

      return strXPath.ToString();
    }

    public string BuildXPath(string[] astr_1_ParentNodes)
    {
      return CreateXPath(astr_1_ParentNodes).ToString();
    }

    public string BuildXPath(string str_1_ParentNode)
    {
      return CreateXPath(str_1_ParentNode).ToString();
    }

    private StringBuilder CreateXPath(string[] astr_1_ParentNodes)
    {
      StringBuilder strXPath = new StringBuilder(_strRootXPath);

      if (astr_1_ParentNodes != null) {
        for (int i = 0; i < astr_1_ParentNodes.Length; i++) {
          Append_Node(ref strXPath, astr_1_ParentNodes[i]);
        }
      }
      return strXPath;
    }

    private StringBuilder CreateXPath(string str_1_ParentNode)
    {
      StringBuilder strXPath = new StringBuilder(_strRootXPath);

      Append_Node(ref strXPath, str_1_ParentNode);

      return strXPath;
    }

    private void Append_NodeIdx(ref StringBuilder strXPath, int iNodeIdx)
    {
      // Example: an index of 2 appends [3].
      if (iNodeIdx >= 0) strXPath.Append("[" + (iNodeIdx + 1).ToString() + "]"); 
    }

    private void Append_Node(ref StringBuilder strXPath, string strNode)
    {
      if (!string.IsNullOrEmpty(strNode)) strXPath.Append("/" + strNode);
    }
  }
}
