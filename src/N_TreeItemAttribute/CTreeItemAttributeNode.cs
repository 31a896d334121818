/*
 * Attribute set for a tree node, created with no access and no response and checked through the
 * inherited node-variable validation. Copies are made deeply by binary serialization, so a clone
 * shares no objects with the original.
 */
namespace N_TreeItemAttribute
{
    [System.Serializable]
    public class CTreeItemAttributeNode : CTreeItemAttributeNodeVariable, System.ICloneable
    {
        public CTreeItemAttributeNode(int iXmlItemDepthNode, CTreeItemAttribute oTreeXMLAttributeLastRootOrNode)
            : base(iXmlItemDepthNode, oTreeXMLAttributeLastRootOrNode, EItemType.NODE)
        {
            Access = EAccess.NO_ACCESS;
            ResponseType = EResponseType.NO_RESPONSE;
        }


        public bool Validation_OK()
        {
            if (!NodeVariableValidation_OK())
                return false;
                
            return true;
        }

        public CTreeItemAttributeNode FullCloneWithCurrentIndex(int iCurrentIndex)
        {
            CTreeItemAttributeNode oClone = FullClone();
            // Only the clone's Index is changed; the original keeps its own.
            oClone.Index = iCurrentIndex;

            return oClone;
        }

        public CTreeItemAttributeNode FullClone()
        {
            return (CTreeItemAttributeNode)Clone();
        }
        public object Clone()
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.MemoryStream ms = new System.IO.MemoryStream();

            // Serialize throws unless this type and every object it references are serializable.
            serializer.Serialize(ms, this);

            // Go to the begininning
            ms.Position = 0;

            object clone = serializer.Deserialize(ms);

            return clone;
        }
    }
}
