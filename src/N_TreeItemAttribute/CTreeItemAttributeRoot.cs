/*
 * Root-level attribute set with no access; its validation checks the attributes through the base
 * class.
 */
namespace N_TreeItemAttribute
{
    public class CTreeItemAttributeRoot : CTreeItemAttribute
    {
        public CTreeItemAttributeRoot(int iRootDepth) 
            : base(iRootDepth, EItemType.ROOT)
        {
            Access = EAccess.NO_ACCESS;
        }


        public bool RootValidation_OK()
        {
            return AttributesValidation_OK();   // wichtig für Root !!
        }
    }
}
