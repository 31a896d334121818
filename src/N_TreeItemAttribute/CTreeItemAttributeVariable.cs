/*
 * Describes a single variable. It adds a value kind (single value, list or array) and a format
 * string to the shared node and variable attributes, and it picks a default response kind from the
 * parent's protocol. It can be copied so one description serves several indexed items.
 * Validation_OK chains through NodeVariableValidation_OK and AttributesValidation_OK, and also
 * requires a known value kind and a non-empty format.
 */
using System;

namespace N_TreeItemAttribute
{
    [Serializable]
    public class CTreeItemAttributeVariable : CTreeItemAttributeNodeVariable, ICloneable
    {
        #region Constructors

        public CTreeItemAttributeVariable(int iXmlItemDepthVariable, CTreeItemAttribute oTreeXMLAttributeLastRootOrNode)
            : base(iXmlItemDepthVariable, oTreeXMLAttributeLastRootOrNode, EItemType.VARIABLE)
        {
            // FTL parents get FTL_RESPONSE, and every other protocol, including unknown, gets
            // ACK_AND_1_LINE. A ResponseType pair can still override either default.
            if (oTreeXMLAttributeLastRootOrNode.ProtocolIsFTL)
            {
                ResponseType = EResponseType.FTL_RESPONSE;
            }
            else
            {
                ResponseType = EResponseType.ACK_AND_1_LINE;

            }

            _eVariableType = EVariableType.VALUE;

            // Format starts empty, so a variable fails Validation_OK until a Format pair supplies
            // one.
            _strFormat = string.Empty;
        }

        #endregion

        #region attributes

        public enum EVariableType
        {
            unknown = -1,
            VALUE = 0,
            LIST,
            ARRAY,
        }

        private EVariableType _eVariableType;
        public EVariableType VariableType
        {
            get { return _eVariableType; }
            private set { _eVariableType = value; }
        }

        private string _strFormat;
        public string Format
        {
            get { return _strFormat; }
            private set { _strFormat = value; }
        }
        #endregion attributes

        #region methodes

        #region CreateItemIn RootOrNodeList
        /// <summary>
        /// Declared with new, so it hides the base method rather than overriding it. A call through
        /// a CTreeItemAttributeVariable reference runs this version, which runs the base chain
        /// first and then handles Type and Format. A call through a base-class reference runs only
        /// the base chain.
        /// </summary>
        public new void AddAllowedAttributValue(string strAttributName, string strAttributValue)
        {
            base.AddAllowedAttributValue(strAttributName, strAttributValue);
            if (strAttributValue == "Loading") System.Diagnostics.Debug.Write("Loading");

            switch (strAttributName)
            {
                #region VariableType

                case "Type":
                    try
                    {
                        // Accepts the member names in exact case; a failed parse gives unknown,
                        // which fails validation.
                        VariableType = (EVariableType)Enum.Parse(typeof(EVariableType), strAttributValue);
                    }
                    catch
                    {
                        VariableType = EVariableType.unknown;
                    }
                    break;
                #endregion
                #region Format

                case "Format":
                    Format = strAttributValue;
                    break;
                #endregion
                default:
                    break;
            }
        }
        #endregion CreateItemIn RootOrNodeList

        #region Validation

        public bool Validation_OK()
        {
            if (!NodeVariableValidation_OK())
                return false;

            if (VariableType == EVariableType.unknown) return false;

            if (string.IsNullOrEmpty(Format)) return false;

            return true;
        }

        private bool ResponseTypeInvalid()
        {
            switch (ResponseType)
            {
                case EResponseType.ACK_ONLY:
                case EResponseType.ACK_AND_1_LINE:
                case EResponseType.ACK_AND_MULTIPLE_LINES:
                    return false;
                default:
                    return true;
            }

        }
        #endregion Validation
        #endregion methodes

        #region Clone

        /// <summary>
        /// Copies this description and sets the given index on the copy, leaving the original
        /// unchanged. A template with Name "TEMP" and Index -1, cloned with 4, gives a copy whose
        /// NameWithIndex is "TEMP(4)".
        /// </summary>
        public CTreeItemAttributeVariable FullCloneWithCurrentIndex(int iCurrentIndex)
        {
            CTreeItemAttributeVariable oClone;

            oClone = FullClone();
            oClone.Index = iCurrentIndex;

            return oClone;
        }

        public CTreeItemAttributeVariable FullClone()
        {
            return (CTreeItemAttributeVariable)this.Clone();
        }

        public object Clone()
        {
            // all fields are value types or immutable strings, so a member copy is a full copy
            return this.MemberwiseClone();
        }
        #endregion
    }
}
