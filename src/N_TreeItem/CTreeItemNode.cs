/*
 * Tree item for a node; passes the index and node attributes unchanged to the base.
 */
namespace N_TreeItem
{
    public class CTreeItemNode : CTreeItem
    {
        public CTreeItemNode(int iTreeItemIndex, N_TreeItemAttribute.CTreeItemAttributeNode oTreeXMLAttributeNode)
            : base(iTreeItemIndex, oTreeXMLAttributeNode)
        {
        }
    }
}
