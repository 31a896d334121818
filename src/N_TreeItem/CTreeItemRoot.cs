/*
 * Tree item for the top level; CTreeView recognizes this type to add a root node.
 */
using N_TreeItemAttribute;

namespace N_TreeItem
{
  public class CTreeItemRoot : CTreeItem
  {
    public CTreeItemRoot(int iTreeItemIndex, CTreeItemAttributeRoot oTreeXMLAttributeRoot)
      : base(iTreeItemIndex, oTreeXMLAttributeRoot)
    {
    }
  }
}
