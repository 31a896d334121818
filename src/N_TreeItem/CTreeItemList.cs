/*
 * Holds a flat, ordered list of tree items built from a CTreeItemAttributeList created for the
 * given path; each item's level encodes the tree shape. The class builds read-request datagrams
 * for single items and writes values from archive entries into variable items. SetVariableValues
 * splits the entry text into an opcode, a node path and assignments. It walks the path with
 * GetTreeItemListIndexOfLastNode, finds each variable below the last node with GetVariableIdx and
 * stores its value with SetVariableValue, which also refreshes the displayed text. Every search
 * depends on list order: a node's children follow it at higher level numbers.
 */
namespace N_TreeItem
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using N_Datagram;
    using N_Protocol;
    using N_TreeItemAttribute;
    using N_ArchiveEntry;
    using System.Diagnostics;

    public class CTreeItemList
    {
         /// <summary>
         /// Position in this list is the index that every public method takes.
         /// </summary>
         private List<CTreeItem> _glTreeItemList = null;

        private CTreeItemAttributeList _oTreeXMLAttributesList = null;

        public List<CTreeItem> GenTreeItemList
        {
            get { return _glTreeItemList; }
        }

        private CTreeItemAttributeList TreeXMLAttributesList
        {
            get { return _oTreeXMLAttributesList; }
        }

        public int ValidationErrorCounter
        {
            get { return TreeXMLAttributesList.ValidationErrorCounter; }
        }

        /// <summary>
        /// Unlike GetTreeItem, which returns null, this throws for an index outside the list.
        /// </summary>
        [IndexerName("TreeItemList_Index")]
        public CTreeItem this[int iIndex]
        {
            get
            {
                if ((iIndex < 0) ||
                    (iIndex >= GenTreeItemList.Count)) throw new IndexOutOfRangeException("Out off Index Range");
                return GenTreeItemList[iIndex];
            }
        }

        /// <summary>
        /// Creates one item per root, node or variable attribute and passes it the attribute index
        /// i. Attributes of any other kind are skipped, so list position equals i only while
        /// nothing has been skipped before it.
        /// </summary>
        public CTreeItemList(string strPathEMISTreeXml)
        {
            _glTreeItemList = new List<CTreeItem>();

            _oTreeXMLAttributesList = new CTreeItemAttributeList(strPathEMISTreeXml);

            for (int i = 0; i < TreeXMLAttributesList.Count; i++)
            {
                if      (_oTreeXMLAttributesList[i] is CTreeItemAttributeRoot)
                    GenTreeItemList.Add(new CTreeItemRoot    (i, (CTreeItemAttributeRoot    )TreeXMLAttributesList[i]));
                else if (_oTreeXMLAttributesList[i] is CTreeItemAttributeNode)
                    GenTreeItemList.Add(new CTreeItemNode    (i, (CTreeItemAttributeNode    )TreeXMLAttributesList[i]));
                else if (_oTreeXMLAttributesList[i] is CTreeItemAttributeVariable)
                    GenTreeItemList.Add(new CTreeItemVariable(i, (CTreeItemAttributeVariable)TreeXMLAttributesList[i]));
            }
        }

        public CTreeItem GetTreeItem(int iTreeItemListIdx)
        {
            if ((iTreeItemListIdx < 0) ||
                (iTreeItemListIdx >= GenTreeItemList.Count)) return null;

            return GenTreeItemList[iTreeItemListIdx];
        }

        /// <summary>
        /// The index must be valid: out of range, GetTreeItem returns null and reading Path from it
        /// throws.
        /// </summary>
        public string GetTreePath(int iTreeItemListIdx)
        {
            return GetTreeItem(iTreeItemListIdx).Path;
        }

        /// <summary>
        /// Returns null when the item has no read access, an empty path, or a protocol that is
        /// neither FTL nor 411/TDL. FTL items get "ENQ,&lt;path&gt;" with protocol type FTL. 411
        /// and TDL items get "REQUEST,&lt;path&gt;" with protocol type FAS.
        /// </summary>
        public CDatagram GetREADDatagramOfTreeItem(int iTreeItemListIdx)
        {
            CTreeItem oTreeItem = GetTreeItem(iTreeItemListIdx);

            if (oTreeItem.TreeItemAttribute.AnyReadAccess)
            {
                string strPathOfTreeItemListIndex = GetTreePath(iTreeItemListIdx);
                if (string.IsNullOrEmpty(strPathOfTreeItemListIndex)) return null;

                CProtocol.EProtocolType eProtocolType;
                string strReadDatagramStr;
                if (oTreeItem.TreeItemAttribute.ProtocolIsFTL)
                {
                    eProtocolType    = CProtocol.EProtocolType.FTL;
                    strReadDatagramStr = "ENQ" + ',' + strPathOfTreeItemListIndex;
                }
                else if (oTreeItem.TreeItemAttribute.ProtocolIs_411OrTDL)
                {
                    eProtocolType    = CProtocol.EProtocolType.FAS;
                    strReadDatagramStr = "REQUEST" + ',' + strPathOfTreeItemListIndex;
                }
                else
                {
                    return null;
                }

                return new CDatagram(eProtocolType, strReadDatagramStr);
            }
            return null;
        }

        /// <summary>
        /// Example: entry text "SET,NODEA,NODEB,VAR=5" gives opcode SET, nodes NODEA and NODEB, and
        /// the assignment text "VAR=5". The comma search covers only the part before the first '=',
        /// so commas inside values do not move the split. The text must contain a comma before its
        /// first '='.
        /// </summary>
        public void SetVariableValues(CArchiveEntry oArchiveEntry)
        {
            string   strOpcode;
            string[] astrNodeNamesWithIndex;
            string   strVariablesAndValues;

            #region NodeNames, Opcode und VariablesAndValues ermitteln
            //--------------------------------------------------------
            int iEqualPos = oArchiveEntry.ToString().IndexOf('=');               // Ein '=' kommt nur beim FAS-Protokoll vor
            if (iEqualPos < 0) return;                                           // FTL-Sätze sind hier nicht von Bedeutung

            string   strArchiveFirstPart = oArchiveEntry.ToString().Substring(0, iEqualPos); // "REPORT,104,FirePanelB,SensorGroup[1],Sensor[1]"
            int      iSeparatorPos       = strArchiveFirstPart.LastIndexOf(',');             // "Sensor[1]" thougth as VariableName is removed
            string   strNodesAndOpcode   = oArchiveEntry.ToString().Substring(0, iSeparatorPos);
            strVariablesAndValues        = oArchiveEntry.ToString().Substring(iSeparatorPos+1);

            string[] astrNodesAndOpcode  = strNodesAndOpcode.Split(',');

             // Opcode and node names are upper-cased here. Node names are later compared with
             // NameWithIndex exactly as stored, while GetVariableIdx compares variable names
             // case-insensitively.
             strOpcode = astrNodesAndOpcode[0].ToUpper();
            
            
            Debug.Write("\nOpcode = " + strOpcode);

                 
            int iLength = astrNodesAndOpcode.Length - 1;
            astrNodeNamesWithIndex = new string[iLength];

            for (int i = 0; i < iLength; i++)                                    // first Element (Sourcecode) will not be loaded
            {
                astrNodeNamesWithIndex[i] = astrNodesAndOpcode[i+1].ToUpper();
            }
            //------------------------------------------------------
            #endregion

            CTreeItemVariable.EValueStatus eTreeValueStatus;
            // Only these four opcodes change values; any other opcode returns with nothing set.
            switch (strOpcode)
            {
                case "REPORT":          eTreeValueStatus = CTreeItemVariable.EValueStatus.VALUE_BY_REPORT; break;
                case "REP":             eTreeValueStatus = CTreeItemVariable.EValueStatus.VALUE_BY_REPORT; break;
                case "SET":             eTreeValueStatus = CTreeItemVariable.EValueStatus.VALUE_BY_SET;    break;
                case "CLR":             eTreeValueStatus = CTreeItemVariable.EValueStatus.VALUE_BY_CLEAR;  break;
                default:                return;
            }

            int iTreeItemListIdxOfLastNode = GetTreeItemListIndexOfLastNode(astrNodeNamesWithIndex, oArchiveEntry);
            if (iTreeItemListIdxOfLastNode < 0)
            {
                Debug.Write("Knoten nicht gefunden: ");
            }
            else
            {
                Debug.Write("\nKnoten gefunden");

                #region if FAS: Variable und Wert ermitteln und setzen
                //---------------------------------------------------------
                if (oArchiveEntry.ProtocolTypeIsFAS)
                {
                    Debug.Write("\nProtocolTypeIsFAS");
                    // Assignments are separated by ';'. Each must split into exactly one name and
                    // one value, or NormalizeVariableAndValue drops it.
                    string[] astrVariablesAndValues = strVariablesAndValues.Split(';');

                    for (int i = 0; i < astrVariablesAndValues.Length; i++)
                    {
                        string[] a_strVariableAndValue = NormalizeVariableAndValue(astrVariablesAndValues[i]);
                        if (a_strVariableAndValue != null)
                        {
                            int iTreeItemListIdxOfVariable = GetVariableIdx(iTreeItemListIdxOfLastNode, a_strVariableAndValue[0]);
                            if (iTreeItemListIdxOfVariable >= 0)
                                SetVariableValue(iTreeItemListIdxOfVariable, a_strVariableAndValue[1], eTreeValueStatus);
                        }
                    }
                }
                //---------------------------------------------------------
                #endregion

                #region if FTL: Variable und Wert ermitteln und setzen
                //---------------------------------------------------------
                else if (oArchiveEntry.ProtocolTypeIsFTL)
                {
                    Debug.Write("\nProtocolTypeIsFTL");
                    Debug.Write("oArchiveEntry.ProtocolTypeIsFTL");
                    string[] a_strVariableAndValue = new string[2];

                    // Always found, because strVariablesAndValues starts after a comma that lies
                    // before the first '='. Only the first '=' splits, so the value keeps any
                    // further '=' and, unlike the FAS branch, keeps its quotes.
                    int iEqualIdx = strVariablesAndValues.IndexOf('=');
                    a_strVariableAndValue[0] = strVariablesAndValues.Substring(0, iEqualIdx);
                    a_strVariableAndValue[1] = strVariablesAndValues.Substring(iEqualIdx+1);

                    Debug.Write("\nAttribute = " + a_strVariableAndValue[0]);

                    int iTreeItemListIdxOfVariable = GetVariableIdx(iTreeItemListIdxOfLastNode, a_strVariableAndValue[0]);
                    if (iTreeItemListIdxOfVariable >= 0)
                        SetVariableValue(iTreeItemListIdxOfVariable, a_strVariableAndValue[1], eTreeValueStatus);
                }
                //---------------------------------------------------------
                #endregion

                Debug.Write("\nEnde von SetVariableValues");
            }
        }

        /// <summary>
        /// Returns the index of the last node in the path, or -1 when any name is not found. For
        /// FAS the search starts after the root at index 0; for other protocols it starts at index
        /// 0. Each later name is searched from the item after the previous match. With no node
        /// names the start value comes back unchanged: 0 for FAS, -1 otherwise.
        /// </summary>
        private int GetTreeItemListIndexOfLastNode(string[]    astrNodes,
                                                   CArchiveEntry oArchiveEntry)
        {
            int iParentNodeIdx;
            if (oArchiveEntry.ProtocolTypeIsFAS) iParentNodeIdx = 0;  // 0 is the Element if the ROOT's idx of GenTreeItemList; in FAS there is no idx==0 elemente (except ROOT)
            else                                 iParentNodeIdx = -1; // only FAS-Protocol is strongly node-structural

            foreach (string strMatchNodeName in astrNodes)
            {
                iParentNodeIdx = GetNextMatchNodeNameOfSameLevel(strMatchNodeName, iParentNodeIdx + 1);
                if (iParentNodeIdx < 0) return (-1);
            }
            return iParentNodeIdx;
        }

        /// <summary>
        /// Scans forward and returns the first ROOT or NODE item whose NameWithIndex equals the
        /// name. Items on other levels are passed over rather than ending the search.
        /// </summary>
        private int GetNextMatchNodeNameOfSameLevel(string strMatchNodeName,
                                                    int    iCurrentItemListIdx)
        {
            // The level is taken from the start item, and only items on that same level are
            // compared.
            // A path that goes on past the end of the list matches nothing.
            if (GetTreeItem(iCurrentItemListIdx) == null) return -1;
            CTreeItemAttribute.ELevel eCurrentLevel    = GetTreeItem(iCurrentItemListIdx).TreeItemAttribute.Level;
            for (int i = iCurrentItemListIdx; i < GenTreeItemList.Count; i++)
            {
                CTreeItem oTreeItem = GetTreeItem(i);
                if (oTreeItem.TreeItemAttribute.Level == eCurrentLevel)
                {
                    if      ((oTreeItem.TreeItemAttribute.ItemTypeIsROOT    || 
                              oTreeItem.TreeItemAttribute.ItemTypeIsNODE)
                             &&
                             (oTreeItem.TreeItemAttribute.NameWithIndex == strMatchNodeName)) return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Examples: NAME="abc" gives {"NAME", "abc"}; a value with only a leading quote loses just
        /// that quote; "A=B=C" has three parts and returns null.
        /// </summary>
        private string[] NormalizeVariableAndValue(string strVariableAndValue)
        {
            string[] a_strVariableAndValue = strVariableAndValue.Split('=');

            if (a_strVariableAndValue.Length != 2) return null;

            if (a_strVariableAndValue[1].IndexOf('"') == 0)
            {
                a_strVariableAndValue[1] = a_strVariableAndValue[1].Substring(1);
                // Without the Length check, a value that was a single quote would be empty here.
                // LastIndexOf would then return -1, which equals Length - 1, and Remove(-1) would
                // throw.
                if (a_strVariableAndValue[1].Length > 0 && a_strVariableAndValue[1].LastIndexOf('"') == (a_strVariableAndValue[1].Length - 1))
                {
                    a_strVariableAndValue[1] = a_strVariableAndValue[1].Remove(a_strVariableAndValue[1].Length - 1);
                }
            }

            return a_strVariableAndValue;
        }

        /// <summary>
        /// Looks for a variable exactly one level below the node. Example: a node at level 2
        /// followed by items at levels 3 (node), 4 (variable) and 3 (variable X). The first loop
        /// skips to X, and the second compares names from there on. In the second loop a deeper
        /// variable ends the search, while deeper nodes are skipped.
        /// </summary>
        private int GetVariableIdx(int iParentNodeIdx,
                                   string strVariable)
        {
            int iParentNodeLevelIdx = GetTreeItem(iParentNodeIdx).TreeItemAttribute.LevelInt + 1;   // Variable muss um 1 höher liegen
            int iNextVariableNodeInListIdx = iParentNodeIdx + 1;
            // Search first VARIABLE in next lower NODE level that will be checked if contains searched Variable name
            // Both searches end where the node's subtree ends, at the next item on the node's
            // level or above, so a later node's variables are never taken.
            while (iNextVariableNodeInListIdx < GenTreeItemList.Count)
            {
                if (GetTreeItem(iNextVariableNodeInListIdx).TreeItemAttribute.LevelInt < iParentNodeLevelIdx) return -1;
                if (GetTreeItem(iNextVariableNodeInListIdx).TreeItemAttribute.ItemTypeIsVARIABLE &&
                    GetTreeItem(iNextVariableNodeInListIdx).TreeItemAttribute.LevelInt == iParentNodeLevelIdx)
                    break;

                iNextVariableNodeInListIdx++;
            }
            if (iNextVariableNodeInListIdx >= GenTreeItemList.Count) return -1;

            // Now, jump through each variable and check these
            while (iNextVariableNodeInListIdx < GenTreeItemList.Count)
            {
                if (GetTreeItem(iNextVariableNodeInListIdx).TreeItemAttribute.LevelInt < iParentNodeLevelIdx) break;
                if (GetTreeItem(iNextVariableNodeInListIdx).TreeItemAttribute.ItemTypeIsVARIABLE)
                {
                    if (GetTreeItem(iNextVariableNodeInListIdx).TreeItemAttribute.LevelInt != iParentNodeLevelIdx)
                        break;

                    if (GetTreeItem(iNextVariableNodeInListIdx).TreeItemAttribute.NameWithIndex.ToUpper() == strVariable.ToUpper())
                        return iNextVariableNodeInListIdx;
                }

                iNextVariableNodeInListIdx++;
            }
            return -1;
        }

        private bool SetVariableValue(int                  iTreeItemListIdx,
                                      string               strNewVariableValue,
                                      CTreeItemVariable.EValueStatus eNewVariableStatus)
        {
            // Only variable items are changed. For any other item nothing happens and false is
            // returned, which SetVariableValues ignores.
            if (GetTreeItem(iTreeItemListIdx).TreeItemAttribute.ItemTypeIsVARIABLE)
            {
                CTreeItemVariable oTreeItemVariable = (CTreeItemVariable)GetTreeItem(iTreeItemListIdx);

                // A value containing CProtocol.FMCKeyValue, checked after upper-casing, is stored
                // as CProtocol.FMCKeyValueDummy instead of the received text.
                if (strNewVariableValue.ToUpper().IndexOf(CProtocol.FMCKeyValue) != -1)
                {
                    oTreeItemVariable.Value = CProtocol.FMCKeyValueDummy;
                }
                else
                {
                    oTreeItemVariable.Value = strNewVariableValue;
                }
                oTreeItemVariable.ValueStatus = eNewVariableStatus;
                // Value and status are set before this call, so the refreshed text is built from
                // the new value.
                oTreeItemVariable.ShowValueInTreeNode(oTreeItemVariable.NameWithIndexAndValue());
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Does nothing for non-variables or for variables that are already empty, so the node
        /// display is refreshed only on an actual change. The index must be valid, because the item
        /// is used without a null check.
        /// </summary>
        public void ClearVariableValue(int         iTreeItemListIdx)
        {
            CTreeItem oTreeItem = GetTreeItem(iTreeItemListIdx);

            if (oTreeItem.TreeItemAttribute.ItemTypeIsVARIABLE)
            {
                CTreeItemVariable oTreeItemVariable = (CTreeItemVariable)oTreeItem;

                if (oTreeItemVariable.ValueStatus != CTreeItemVariable.EValueStatus.VALUE_EMPTY)
                {
                    oTreeItemVariable.Value       = string.Empty;
                    oTreeItemVariable.ValueStatus = CTreeItemVariable.EValueStatus.VALUE_EMPTY;
                    oTreeItemVariable.ShowValueInTreeNode(oTreeItemVariable.NameWithIndexAndValue());
                }
            }
        }
    }
}
