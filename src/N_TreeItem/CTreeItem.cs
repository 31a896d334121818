/*
 * Binds an item described by attribute data to a Windows Forms TreeNode. CTreeItem holds the
 * item's attribute object and index and learns its node through SetTreeNode. It derives a path
 * from the node's full path and rewrites the node text on request. CTreeItemVariable adds a value
 * and its origin, and formats both into the text shown in the node.
 */
using N_TreeItemAttribute;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace N_TreeItem
{
    public abstract class CTreeItem
    {
        #region Constructors

        public CTreeItem(int iTreeItemIndex, CTreeItemAttribute oTreeXMLAttribute)
        {
            _iTreeItemIndex = iTreeItemIndex;
            _oTreeItemAttribute = oTreeXMLAttribute;

            _oTreeNode = null;
        }

        #endregion Constructors


        #region Attributes

        private CTreeItemAttribute _oTreeItemAttribute;
        public CTreeItemAttribute TreeItemAttribute
        {
            get
            {
                return this._oTreeItemAttribute;
            }
        }

        private int _iTreeItemIndex;
        public int TreeItemIndex
        {
            get
            {
                return this._iTreeItemIndex;
            }
        }

        private TreeNode _oTreeNode;
        private TreeNode TreeNode
        {
            get
            {
                return _oTreeNode;
            }
            set
            {
                _oTreeNode = value;
            }
        }


        private string _strFullPath;
        private string FullPath
        {
            get
            {
                return _strFullPath;
            }
            set
            {
                _strFullPath = value;
            }
        }

        private string _strPath;
        public string Path
        {
            get
            {
                return _strPath;
            }
            private set
            {
                _strPath = value;
            }
        }

        /// <summary>
        /// This flag is static, so one value is shared by every tree item in the process rather
        /// than stored per item.
        /// </summary>
        private static bool _s_bFMCSecurityKeySet = false;
        public static bool sFMCSecurityKeySet
        {
            get { return _s_bFMCSecurityKeySet; }
            set { _s_bFMCSecurityKeySet = value; }

        }
        #endregion Attributes


        #region Methods

        /// <summary>
        /// Must run before ShowValueInTreeNode, which otherwise dereferences a null node. The node
        /// text can carry a value after a space, so the full path is cut at the first space. For
        /// 411 and TDL items, everything up to and including the first comma is then dropped.
        /// Example: a full path of "A,B,C = 5" becomes "A,B,C", and for 411 or TDL the Path is
        /// "B,C". With no comma, the Path equals the trimmed full path.
        /// </summary>
        public void SetTreeNode(TreeNode oTreeNode)
        {
            TreeNode = oTreeNode;
            FullPath = oTreeNode.FullPath;
            int iPosition = FullPath.IndexOf(" ");
            if (iPosition >= 0)
                FullPath = FullPath.Remove(iPosition);

            if (TreeItemAttribute.ProtocolIs_411OrTDL)
            {
                int iPositionKomma = FullPath.IndexOf(',');
                if (iPositionKomma < 0)
                    Path = FullPath;
                else
                    Path = FullPath.Remove(0, iPositionKomma + 1);
            }
            else
                Path = FullPath;

        }

        public void ShowValueInTreeNode(string strNameWithIndexAndValue)
        {
            TreeNode.Text = strNameWithIndexAndValue;
        }


        #endregion Methods


    }   // End class CTreeItem


    public class CTreeItemVariable : CTreeItem
    {
        #region Attributes

        public enum EValueStatus
        {
            unknown = -1,
            VALUE_EMPTY = 0,
            VALUE_BY_REPORT,
            VALUE_BY_SET,
            VALUE_BY_CLEAR,
            VALUE_BY_UPDATE,
        }

        private EValueStatus _eValueStatus;
        public EValueStatus ValueStatus
        {
            get { return _eValueStatus; }
            set { _eValueStatus = value; }
        }

        private string _strValue;
        public string Value
        {
            get { return _strValue; }
            set { _strValue = value; }
        }
        #endregion Attributes

        #region Methods

        /// <summary>
        /// Starts from NameWithIndex and appends a marker for where the value came from: " = " for
        /// a report, " =&gt;" for an update, " =:" for a set or clear, and " =? " for any other
        /// status. An empty value gets " ?" unless the item is write-only. Example: "TEMP(3)"
        /// reported as "21" gives "TEMP(3) = 21". Every marker begins with a space, which is where
        /// SetTreeNode cuts the node path.
        /// </summary>
        public string NameWithIndexAndValue()
        {
            string strReturn;

            strReturn = TreeItemAttribute.NameWithIndex;
            switch (ValueStatus)
            {
                case EValueStatus.VALUE_EMPTY:
                    if (TreeItemAttribute.Access != CTreeItemAttribute.EAccess.WRITE)
                        strReturn += " ?";
                    break;

                case EValueStatus.VALUE_BY_REPORT:
                    strReturn += " = " + Value;
                    break;

                case EValueStatus.VALUE_BY_UPDATE:
                    strReturn += " =>" + Value;
                    break;

                case EValueStatus.VALUE_BY_SET:
                case EValueStatus.VALUE_BY_CLEAR:
                    strReturn += " =:" + Value;
                    break;

                default:
                    strReturn += " =? " + Value;
                    break;
            }

            return strReturn;
        }

        #endregion Methods


        #region Constructors

        public CTreeItemVariable(int iTreeItemIndex, CTreeItemAttributeVariable oTreeItemAttributeVariable)
            :
            base(iTreeItemIndex, oTreeItemAttributeVariable)
        {
            // A new variable starts empty, so its text shows " ?", or nothing extra for write-only
            // items, until a value arrives.
            _strValue = string.Empty;
            _eValueStatus = EValueStatus.VALUE_EMPTY;

        }
        #endregion Constructors
    }
}   // End namespace N_TreeItem
