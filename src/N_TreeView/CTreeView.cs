/*
 * Fills a WinForms TreeView from a flat, ordered list of tree items and maps clicks back to item
 * indexes. Each added node's Tag holds its position in the build order, and GetTreeItemIndex
 * returns that Tag for the node under the mouse. The icon index stored on each node comes from
 * ETreeIconIndex, so the enum order must match the image list.
 */
using System.Windows.Forms;
using N_TreeItem;
using N_TreeItemAttribute;

namespace N_TreeView
{
  public class CTreeView
  {
    private int _iTreeItemCount;

    /// <summary>
    /// The values are used directly as image list indexes, from IMAGE_QUESTION at 0 to
    /// IMAGE_ARRAY_READ_WRITE_CLEAR at 14. Reordering them changes which icon appears.
    /// </summary>
    public enum ETreeIconIndex
    {
      IMAGE_QUESTION,                     // QUESTION
      IMAGE_ROOT,                         // ROOT
      IMAGE_NODE,                         // NODE

      IMAGE_VALUE_READ,                   // READ
      IMAGE_VALUE_READ_FACTORY,           // READ_FS   Factory Setting with button
      IMAGE_VALUE_READ_HARDWARE,          // READ_HWS  Hardware Setting with button
      IMAGE_VALUE_READ_WRITE,             // READ_WRITE
      IMAGE_VALUE_WRITE,                  // WRITE_RESPONSE_ACK
      IMAGE_VALUE_WRITE_AND_REPORT,       // WRITE_RESPONSE_ACK_LINE

      IMAGE_LIST_READ,                    // LIST_READ
      IMAGE_LIST_READ_WRITE,              // LIST_READ_WRITE
      IMAGE_LIST_READ_WRITE_CLEAR,        // LIST_READ_WRITE_CLEAR

      IMAGE_ARRAY_READ,                   // ARRAY_READ
      IMAGE_ARRAY_READ_WRITE,             // ARRAY_READ_WRITE
      IMAGE_ARRAY_READ_WRITE_CLEAR        // ARRAY_READ_WRITE_CLEAR
    }

    private int GetTreeIconIndex_Root()
    {
      return (int)ETreeIconIndex.IMAGE_ROOT;
    }

    private int GetTreeIconIndex_Node()
    {
      return (int)ETreeIconIndex.IMAGE_NODE;
    }

    /// <summary>
    /// Picks an icon by variable kind and then by access. WRITE on a value splits further on
    /// response type: ACK_AND_1_LINE gets IMAGE_VALUE_WRITE_AND_REPORT, and any other response gets
    /// IMAGE_VALUE_WRITE. An unmatched kind or access, or an attribute that is not a variable
    /// attribute, gives IMAGE_QUESTION.
    /// </summary>
    private int GetTreeIconIndex(CTreeItemVariable oTreeItemVariable)
    {
      if (oTreeItemVariable.TreeItemAttribute is CTreeItemAttributeVariable)
      {
        CTreeItemAttributeVariable oTAVariable = (CTreeItemAttributeVariable)oTreeItemVariable.TreeItemAttribute;
        if (oTAVariable.VariableType == CTreeItemAttributeVariable.EVariableType.VALUE)
        {
          switch (oTreeItemVariable.TreeItemAttribute.Access)
          {
            case CTreeItemAttribute.EAccess.READ: return (int)ETreeIconIndex.IMAGE_VALUE_READ;
            case CTreeItemAttribute.EAccess.READ_FS: return (int)ETreeIconIndex.IMAGE_VALUE_READ_FACTORY;
            case CTreeItemAttribute.EAccess.READ_HWS: return (int)ETreeIconIndex.IMAGE_VALUE_READ_HARDWARE;
            case CTreeItemAttribute.EAccess.READ_WRITE: return (int)ETreeIconIndex.IMAGE_VALUE_READ_WRITE;
            case CTreeItemAttribute.EAccess.WRITE:
              switch (oTAVariable.ResponseType)
              {
                case CTreeItemAttributeNodeVariable.EResponseType.ACK_AND_1_LINE: return (int)ETreeIconIndex.IMAGE_VALUE_WRITE_AND_REPORT;
                default: return (int)ETreeIconIndex.IMAGE_VALUE_WRITE;
              }
            default: return (int)ETreeIconIndex.IMAGE_QUESTION;
          }
        }
        else if (oTAVariable.VariableType == CTreeItemAttributeVariable.EVariableType.LIST)
        {
          switch (oTreeItemVariable.TreeItemAttribute.Access)
          {
            case CTreeItemAttribute.EAccess.READ: return (int)ETreeIconIndex.IMAGE_LIST_READ;
            case CTreeItemAttribute.EAccess.READ_WRITE: return (int)ETreeIconIndex.IMAGE_LIST_READ_WRITE;
            case CTreeItemAttribute.EAccess.READ_WRITE_CLEAR: return (int)ETreeIconIndex.IMAGE_LIST_READ_WRITE_CLEAR;
            default: return (int)ETreeIconIndex.IMAGE_QUESTION;
          }
        }
        else if (oTAVariable.VariableType == CTreeItemAttributeVariable.EVariableType.ARRAY)
        {
          switch (oTreeItemVariable.TreeItemAttribute.Access)
          {
            case CTreeItemAttribute.EAccess.READ: return (int)ETreeIconIndex.IMAGE_ARRAY_READ;
            case CTreeItemAttribute.EAccess.READ_WRITE: return (int)ETreeIconIndex.IMAGE_ARRAY_READ_WRITE;
            case CTreeItemAttribute.EAccess.READ_WRITE_CLEAR: return (int)ETreeIconIndex.IMAGE_ARRAY_READ_WRITE_CLEAR;
            default: return (int)ETreeIconIndex.IMAGE_QUESTION;
          }
        }
      }
      return (int)ETreeIconIndex.IMAGE_QUESTION;
    }

    public string TreeItemCountStr
    {
      get { return _iTreeItemCount.ToString(); }
    }

    /// <summary>
    /// Walks the list once, in order. treeNodeArray remembers the last node added at each level,
    /// and every non-root item hangs under the entry one level up. So the list must place each
    /// parent before its children, and levels must stay within 0 to 5. For example, a root at level
    /// 0 gets Tag 0, a level-1 node gets Tag 1, and a level-2 variable under it gets Tag 2. A
    /// following level-1 node then gets Tag 3 under the root and replaces entry 1 for later items.
    /// </summary>
    public CTreeView(TreeView EMIS_Tree, CTreeItemList oTreeItemList)
    {
      TreeNode newTreeNode;
      TreeNode[] treeNodeArray = new TreeNode[6];

      EMIS_Tree.Nodes.Clear();
      EMIS_Tree.PathSeparator = ",";        // setting separator for GetNodeFullPath

      int iTag = 0;
      CTreeItemAttributeNode oTIANode;
      CTreeItemVariable oTreeItemVariable;

      foreach (CTreeItem oTreeItem in oTreeItemList.GenTreeItemList)
      {
        // Roots are recognized by item type, nodes by attribute type and variables by item type.
        // An item that matches none of these gets no tree node and uses no Tag number.
        if (oTreeItem is CTreeItemRoot)
        {
          newTreeNode = EMIS_Tree.Nodes.Add(oTreeItem.TreeItemAttribute.NameWithIndex);
          newTreeNode.SelectedImageIndex = newTreeNode.ImageIndex = GetTreeIconIndex_Root();
          newTreeNode.Tag = iTag;
          oTreeItem.SetTreeNode(newTreeNode);
          treeNodeArray[oTreeItem.TreeItemAttribute.LevelInt] = newTreeNode;
          iTag++;
        }
        else if (oTreeItem.TreeItemAttribute is CTreeItemAttributeNode)
        {
          oTIANode = (CTreeItemAttributeNode)oTreeItem.TreeItemAttribute;
          newTreeNode = treeNodeArray[oTreeItem.TreeItemAttribute.LevelInt - 1].Nodes.Add(oTIANode.NameWithIndex);
          newTreeNode.SelectedImageIndex = newTreeNode.ImageIndex = GetTreeIconIndex_Node();
          newTreeNode.Tag = iTag;
          oTreeItem.SetTreeNode(newTreeNode);
          treeNodeArray[oTreeItem.TreeItemAttribute.LevelInt] = newTreeNode;
          iTag++;
        }
        else if (oTreeItem is CTreeItemVariable)
        {
          oTreeItemVariable = (CTreeItemVariable)oTreeItem;
          newTreeNode = treeNodeArray[(int)oTreeItem.TreeItemAttribute.Level - 1].Nodes.Add(oTreeItemVariable.NameWithIndexAndValue());
          newTreeNode.SelectedImageIndex = newTreeNode.ImageIndex = GetTreeIconIndex(oTreeItemVariable);
          newTreeNode.Tag = iTag;
          oTreeItem.SetTreeNode(newTreeNode);
          treeNodeArray[(int)oTreeItem.TreeItemAttribute.Level] = newTreeNode;
          iTag++;
        }
      }
      // Counts only the items that received a node.
      _iTreeItemCount = iTag;
    }

    /// <summary>
    /// Selects the node under the mouse as a side effect. Returns -1 when no node is there, -2 when
    /// the node has no Tag, and otherwise the node's build-order Tag.
    /// </summary>
    public int GetTreeItemIndex(TreeView oTreeView, MouseEventArgs e)
    {
      TreeNode selectedNode = oTreeView.GetNodeAt(e.X, e.Y);
      if (selectedNode == null) return -1;

      oTreeView.SelectedNode = selectedNode;
      if (selectedNode.Tag == null) return -2;

      return (int)selectedNode.Tag;
    }
  }
}
