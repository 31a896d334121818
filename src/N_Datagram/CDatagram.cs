/*
 * Turns one text datagram into the list of transmit frames for the FAS or FTL protocol and hands
 * those frames out one at a time. The constructor fixes the protocol, datagram type, text, op code
 * and FAS response type, then builds the frame list at once, so a caller only reads the frames and
 * the error state. A caller takes GetCurrentFrame, then SelectNextFrame, for as long as
 * NextFrameAvailable holds. The FTL primary/secondary identifier is static, so it alternates over
 * every FTL frame that any instance builds, in build order.
 */
using System;
using System.Collections.Generic;
using N_FAS;
using N_FTL;
using N_Frame;
using N_Protocol;
using N_TreeItemAttribute;

namespace N_Datagram
{
  [System.Diagnostics.DebuggerDisplay("CDatagram: {DatagramStr}{_eFrameType.ToString()}")]

  public class CDatagram : EventArgs
  {
    /// <summary>
    /// GetOpCode takes the op code from the text before the first comma. It is unknown when that
    /// part is empty or is not one of these five words.
    /// </summary>
    public enum EOpCode
    {
      unknown = -1,
      REQUEST = 0,
      SET = 1,
      REPORT = 2,
      ENQUIRY = 3,
      CLEAR = 4
    }

    /// <summary>
    /// Holds the protocol in use; the constructor substitutes CProtocol.ProtocolType when the
    /// caller passes unknown.
    /// </summary>
    private CProtocol.EProtocolType _eDatagramProtocolType;

    /// <summary>
    /// Frames in send order. BuildFrameList rebuilds the list and leaves it empty when the text
    /// fails validation.
    /// </summary>
    private List<CFrame_Tx> _oFrame_Tx_List = null;
    private List<CFrame_Tx> Frame_Tx_List
    {
      get { return _oFrame_Tx_List; }
      set { _oFrame_Tx_List = value; }
    }

    /// <summary>
    /// Cursor into the frame list, ranging from 0 to Count; a value of Count means every frame has
    /// been handed out.
    /// </summary>
    private int _iFrameIdx = 0;
    private int FrameIdx
    {
      get { return _iFrameIdx; }
      set { _iFrameIdx = value; }
    }

    /// <summary>
    /// Only LAST_EXECUTABLE closes an FTL datagram with an EOT frame, and every other value closes
    /// it with EOR. Executable treats NON_EXECUTABLE and unknown as not executable.
    /// </summary>
    public enum EDatagramType
    {
      unknown = -1,
      NON_EXECUTABLE = 0,
      NOT_LAST_EXECUTABLE = 1,
      LAST_EXECUTABLE = 2
    }

    private EDatagramType _eDatagramType;

    public enum ETypeIdentifier_FTL
    {
      unknown = -1,
      PRIMARY = 0,
      SECONDARY = 1
    }

    /// <summary>
    /// Shared by all instances and starts at unknown, which counts as not primary. So the first FTL
    /// frame built after start gets a primary type, the next a secondary one, and so on across
    /// datagrams.
    /// </summary>
    static private ETypeIdentifier_FTL eTypeIdentifier = ETypeIdentifier_FTL.unknown;

    private static ETypeIdentifier_FTL TypeIdentifier
    {
      get { return eTypeIdentifier; }
      set { eTypeIdentifier = value; }
    }

    private static bool TypeIdentifier_Primary
    {
      get
      {
        if (eTypeIdentifier == ETypeIdentifier_FTL.PRIMARY) return true;
        return false;
      }
    }

    /// <summary>
    /// Changes the static identifier, not instance state. Each GetToggled method calls it once
    /// before reading the result, so every FTL frame that is built advances it.
    /// </summary>
    private void ToggleTypeIdentifier()
    {
      if (TypeIdentifier_Primary) eTypeIdentifier = ETypeIdentifier_FTL.SECONDARY;
      else eTypeIdentifier = ETypeIdentifier_FTL.PRIMARY;
    }

    /// <summary>
    /// False once SelectNextFrame has stepped past the last frame. It is also false when validation
    /// failed or the protocol was neither FAS nor FTL, because the list is then empty.
    /// </summary>
    public bool NextFrameAvailable
    {
      get
      {
        if (Frame_Tx_List.Count == 0) return false;
        if (FrameIdx >= Frame_Tx_List.Count) return false;
        return true;
      }
    }

    /// <summary>
    /// The list is cleared and the index reset first, so an early return on a validation error
    /// leaves no frames. The error stays unknown during the build and becomes NO_DATAGRAM_ERROR
    /// only at the end, also when the protocol is neither FAS nor FTL and no frame was added.
    /// </summary>
    private void BuildFrameList()
    {
      if (Frame_Tx_List == null) Frame_Tx_List = new List<CFrame_Tx>();
      else Frame_Tx_List.Clear();
      FrameIdx = 0;

      CFrame_Tx oFrame_Tx;

      this.DatagramError = EDatagramError.unknown;

      // FAS sends the whole text as one EOT frame carrying the response type. The character check
      // runs before the length check, so a text that is too long and also holds a bad character
      // reports WRONG_CONTENT_CHAR.
      if (this.DatagramProtocolType_FAS)
      {
        for (int iCounter = 0; iCounter < this.DatagramStr.Length; iCounter++)
        {
          if (C_FAS.InvalidContentChar_FAS(this.DatagramStr[iCounter]))
          {
            this.DatagramError = EDatagramError.WRONG_CONTENT_CHAR;
            return;
          }
        }
        if (this.DatagramStr.Length > C_FAS.MaxContentSize_FAS)
        {
          this.DatagramError = EDatagramError.DATAGRAM_TO_LONG;
          return;
        }
        oFrame_Tx = new CFrame_Tx_FAS(this.DatagramStr, CFrame.EFrameType.EOT, this.DatagramResponseType_FAS);
        Frame_Tx_List.Add(oFrame_Tx);
      }
      else if (this.DatagramProtocolType_FTL)
      {
        for (int iCounter = 0; iCounter < this.DatagramStr.Length; iCounter++)
        {
          if (C_FTL.InvalidContentChar_FTL(this.DatagramStr[iCounter]))
          {
            this.DatagramError = EDatagramError.WRONG_CONTENT_CHAR;
            return;
          }
        }
        string strDatagramStr = this.DatagramStr;
        string strDecomposedFrameStr;
        // The do-while lets an empty datagram still produce one frame. Full chunks go out as ADF,
        // and the rest closes with EOT for the last executable datagram, otherwise EOR. With the
        // identifier still unknown, 600 characters give ADF_P (247), ADF_S (247), EOT_P (106).
        do
        {
          if (strDatagramStr.Length <= C_FTL.MaxContentSize_FTL)
          {
            strDecomposedFrameStr = strDatagramStr;
            strDatagramStr = string.Empty;
            if (this.DatagramType_Last_Executable) oFrame_Tx = new CFrame_Tx_FTL(strDecomposedFrameStr, GetToggledEOT());
            else oFrame_Tx = new CFrame_Tx_FTL(strDecomposedFrameStr, GetToggledEOR());
          }
          else
          {
            // Exactly 494 characters give one ADF and then a 247-character closing frame, never an
            // empty trailing frame.
            strDecomposedFrameStr = strDatagramStr.Substring(0, C_FTL.MaxContentSize_FTL);
            strDatagramStr = strDatagramStr.Remove(0, C_FTL.MaxContentSize_FTL);
            oFrame_Tx = new CFrame_Tx_FTL(strDecomposedFrameStr, GetToggledADF());
          }
          Frame_Tx_List.Add(oFrame_Tx);
        } while (string.IsNullOrEmpty(strDatagramStr) == false);
      }
      this.DatagramError = EDatagramError.NO_DATAGRAM_ERROR;
    }

    /// <summary>
    /// Each call advances the shared identifier before choosing, so two calls in a row yield EOR_P
    /// then EOR_S, or the reverse.
    /// </summary>
    private CFrame.EFrameType GetToggledEOR()
    {
      this.ToggleTypeIdentifier();
      if (TypeIdentifier_Primary) return CFrame.EFrameType.EOR_P;
      return CFrame.EFrameType.EOR_S;
    }

    private CFrame.EFrameType GetToggledADF()
    {
      this.ToggleTypeIdentifier();
      if (TypeIdentifier_Primary) return CFrame.EFrameType.ADF_P;
      return CFrame.EFrameType.ADF_S;
    }

    private CFrame.EFrameType GetToggledEOT()
    {
      this.ToggleTypeIdentifier();
      if (TypeIdentifier_Primary) return CFrame.EFrameType.EOT_P;
      return CFrame.EFrameType.EOT_S;
    }

    /// <summary>
    /// Stops at Count, so calls after the last frame keep the index at Count and GetCurrentFrame
    /// keeps returning null.
    /// </summary>
    public void SelectNextFrame()
    {
      if (FrameIdx < Frame_Tx_List.Count) FrameIdx += 1;
    }

    /// <summary>
    /// Returns null both for an empty list and after the last frame, so a null result does not tell
    /// these two cases apart; DatagramError does.
    /// </summary>
    public CFrame_Tx GetCurrentFrame()
    {
      if (Frame_Tx_List.Count == 0) return null;
      if (FrameIdx >= Frame_Tx_List.Count) return null;
      return Frame_Tx_List[FrameIdx];
    }

    public CProtocol.EProtocolType ProtocolType
    {
      get { return _eDatagramProtocolType; }
    }

    public bool DatagramProtocolType_FAS
    {
      get
      {
        if (_eDatagramProtocolType == CProtocol.EProtocolType.FAS) return true;
        return false;
      }
    }

    public bool DatagramProtocolType_FTL
    {
      get
      {
        if (_eDatagramProtocolType == CProtocol.EProtocolType.FTL) return true;
        return false;
      }
    }

    public EDatagramType DatagramType
    {
      get { return _eDatagramType; }
    }

    public bool Executable
    {
      get
      {
        if (this.DatagramType == EDatagramType.LAST_EXECUTABLE
          || this.DatagramType == EDatagramType.NOT_LAST_EXECUTABLE) return true;
        return false;
      }
    }

    public bool NotExecutable
    {
      get { return !this.Executable; }
    }

    public bool DatagramType_Last_Executable
    {
      get
      {
        if (this.DatagramType == EDatagramType.LAST_EXECUTABLE) return true;
        return false;
      }
    }

    private string _strDatagram;
    public string DatagramStr
    {
      get { return _strDatagram; }
    }

    private EOpCode _eOpCode;

    public EOpCode OpCode
    {
      get { return _eOpCode; }
    }

    private N_TreeItemAttribute.CTreeItemAttributeNodeVariable.EResponseType _eDatagramResponseType_FAS;
    public N_TreeItemAttribute.CTreeItemAttributeNodeVariable.EResponseType DatagramResponseType_FAS
    {
      get { return _eDatagramResponseType_FAS; }
    }

    public enum EDatagramError
    {
      unknown = -1,
      NO_DATAGRAM_ERROR = 0,
      DATAGRAM_TO_LONG = 1,
      WRONG_CONTENT_CHAR = 2
    }

    private EDatagramError _eDatagramError;
    public EDatagramError DatagramError
    {
      get { return _eDatagramError; }
      private set { _eDatagramError = value; }
    }

    public bool AnyDatagramError
    {
      get { return !this.NoDatagramError; }
    }

    public bool NoDatagramError
    {
      get
      {
        if (_eDatagramError == EDatagramError.NO_DATAGRAM_ERROR) return true;
        return false;
      }
    }

    /// <summary>
    /// Treats the datagram as LAST_EXECUTABLE, so FTL output ends with an EOT frame.
    /// </summary>
    public CDatagram(CProtocol.EProtocolType eProtocolType, string strDatagram)
      : this(eProtocolType, EDatagramType.LAST_EXECUTABLE, strDatagram)
    {
    }

    public CDatagram(CProtocol.EProtocolType eProtocolType, EDatagramType eDatagramType, string strDatagram)
    {
      if (eProtocolType == N_Protocol.CProtocol.EProtocolType.unknown)
        this._eDatagramProtocolType = CProtocol.ProtocolType;
      else
        this._eDatagramProtocolType = eProtocolType;
      this._eDatagramType = eDatagramType;
      this._strDatagram = strDatagram;
      this._eOpCode = CDatagram.GetOpCode(this.DatagramStr);

      // A response type is derived for a FAS datagram, also when FAS comes from the global
      // selection. Any other protocol leaves it unknown.
      if (this.DatagramProtocolType_FAS)
      {
        this._eDatagramResponseType_FAS = this.ResponseType();
      }
      else
      {
        this._eDatagramResponseType_FAS = N_TreeItemAttribute.
          CTreeItemAttributeNodeVariable.EResponseType.unknown;
      }

      // Runs last because the FAS frame takes DatagramResponseType_FAS, which is set just above.
      this.BuildFrameList();
    }

    /// <summary>
    /// Runs case-insensitive prefix tests in a fixed order. The two SET prefixes that expect one
    /// line must come before the bare "SET" test, which would otherwise catch them as ACK_ONLY. For
    /// example, "set,admin,protocol,ping,1" gives ACK_AND_1_LINE, "SET,METER,X" gives ACK_ONLY,
    /// "REQUEST,TDL,L_FILE,2" gives ACK_AND_MULTIPLE_LINES, and a text that matches none, such as
    /// "REPORT,A", gives ACK_AND_1_LINE.
    /// </summary>
    private CTreeItemAttributeNodeVariable.EResponseType ResponseType()
    {
      // A text shorter than the prefix compares unequal, so "SE" does not match "SET".
      if (string.Compare(this._strDatagram, 0, "REQUEST,QAS,EVENT", 0,
        "REQUEST,QAS,EVENT".Length, true) == 0)
      {
        return CTreeItemAttributeNodeVariable.EResponseType.ACK_AND_MULTIPLE_LINES;
      }
      else if (string.Compare(this._strDatagram, 0, "REQUEST,TDL,L_FILE", 0,
         "REQUEST,TDL,L_FILE".Length, true) == 0)
      {
        return CTreeItemAttributeNodeVariable.EResponseType.ACK_AND_MULTIPLE_LINES;
      }
      else if (string.Compare(this._strDatagram, 0, "SET,ADMIN,PROTOCOL,PING", 0,
         "SET,ADMIN,PROTOCOL,PING".Length, true) == 0)
      {
        return CTreeItemAttributeNodeVariable.EResponseType.ACK_AND_1_LINE;
      }
      else if (string.Compare(this._strDatagram, 0, "SET,METER,ORDERS,ORDERCOUNT", 0,
        "SET,METER,ORDERS,ORDERCOUNT".Length, true) == 0)
      {
        return CTreeItemAttributeNodeVariable.EResponseType.ACK_AND_1_LINE;
      }
      else if (string.Compare(this._strDatagram, 0, "SET", 0, "SET".Length, true) == 0)
      {
        return CTreeItemAttributeNodeVariable.EResponseType.ACK_ONLY;
      }
      return CTreeItemAttributeNodeVariable.EResponseType.ACK_AND_1_LINE;
    }

    /// <summary>
    /// Only the part before the first comma counts, and it is upper-cased before matching. So
    /// "report,A,B" yields REPORT, and a text that starts with a comma yields unknown.
    /// </summary>
    public static EOpCode GetOpCode(string strDatagram)
    {
      char[] chSeperator = { ',' };
      string strOpCode = strDatagram.Split(chSeperator)[0];
      if (string.IsNullOrEmpty(strOpCode)) return EOpCode.unknown;

      string TestCode = strOpCode.ToUpper();

      switch (TestCode)
      {
        case "REQUEST": return EOpCode.REQUEST;
        case "SET": return EOpCode.SET;
        case "REPORT": return EOpCode.REPORT;
        case "ENQUIRY": return EOpCode.ENQUIRY;
        case "CLEAR": return EOpCode.CLEAR;
        default: return EOpCode.unknown;
      }
    }
  }
}
