/*
 * Adds what nodes and variables share to the base attributes: an index range, a special kind and a
 * response kind. The constructor copies the protocol from the nearest root or node above the item,
 * so children inherit it unless a Protocol pair overrides it. AddAllowedAttributValue first lets
 * the base class handle its names. It then parses StartIndex, LastIndex, SpecialType and
 * ResponseType, keeping LastIndex no smaller than StartIndex. NodeVariableValidation_OK extends
 * the base validation with the two kind checks.
 */
using N_ConverterMethods;
using System;
using System.Collections.Generic;

namespace N_TreeItemAttribute
{
    [Serializable]
    public abstract class CTreeItemAttributeNodeVariable : CTreeItemAttribute
    {
        #region enum

        public enum ESpecialType
        {
            unknown = -1,

            NO_SPECIAL_TYPE = 0,

            _411_CLOCK,
            QAS_EVENT,
            TDL_EVENT,

            _411_DATE,
            _411_TIME,
            FTL_DATE_TIME,
            FAS_DATE,
            FAS_TIME,
            FMC_KEY,
        }

        #endregion enum

        #region Constructors

        /// <summary>
        /// oTreeXMLAttributeLastRootOrNode must not be null, since its protocol is read.
        /// ResponseType starts as unknown and fails validation unless a subclass constructor or a
        /// ResponseType pair sets it.
        /// </summary>
        public CTreeItemAttributeNodeVariable(int iXmlItemDepth, CTreeItemAttribute oTreeXMLAttributeLastRootOrNode, EItemType eItemType)
            : base(iXmlItemDepth, eItemType)
        {
            this.Protocol = oTreeXMLAttributeLastRootOrNode.Protocol;
            _iStartIndex = -1;
            _iLastIndex = -1;
            _eSpecialType = ESpecialType.NO_SPECIAL_TYPE;
            _eResponseType = EResponseType.unknown;
        }
        #endregion

        #region attributes
        #region index

        private int _iStartIndex;
        public int StartIndex
        {
            get { return _iStartIndex; }
            private set { _iStartIndex = value; }
        }
        private int _iLastIndex;   // for List only
        public int LastIndex
        {
            get { return _iLastIndex; }
            private set { _iLastIndex = value; }
        }

        /// <summary>
        /// Only StartIndex decides this; a LastIndex on its own does not make an index available.
        /// </summary>
        public bool IndexAvailable
        {
            get
            {
                if (StartIndex < 0)
                    return false;
                else
                    return true;
            }
        }

        #endregion
        #region special Type

        private ESpecialType _eSpecialType;

        public ESpecialType SpecialType
        {
            get { return _eSpecialType; }
            private set { _eSpecialType = value; }
        }
        public bool SpecialTypeIsCLOCK
        {
            get
            {
                if (SpecialType == ESpecialType._411_CLOCK)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Shows "NO" for the default kind and the member name otherwise, such as "FMC_KEY" or
        /// "unknown".
        /// </summary>
        public string SpecialTypeStr
        {
            get
            {
                if (SpecialType == ESpecialType.NO_SPECIAL_TYPE)
                    return "NO";
                else
                    return SpecialType.ToString();
            }
        }

        #endregion
        #region ResponseType

        public enum EResponseType
        {
            unknown = -1,
            NO_RESPONSE = 0,
            ACK_ONLY,
            ACK_AND_1_LINE,
            ACK_AND_MULTIPLE_LINES,
            FTL_RESPONSE,
        }

        private EResponseType _eResponseType;
        public EResponseType ResponseType
        {
            get { return _eResponseType; }
            protected set { _eResponseType = value; }
        }
        #endregion
        #endregion attributes

        #region methodes

        public override void AddAllowedAttributValue(string strAttributName, string strAttributValue)
        {
            int iTemp;

            // The base class runs first, so Name, Access and Protocol are handled there; the names
            // below do not overlap with those.
            base.AddAllowedAttributValue(strAttributName, strAttributValue);
            switch (strAttributName)
            {
                #region StartIndex
                // Negative results become -1, meaning no index. LastIndex is raised to match when
                // it is smaller, so the range stays ordered whichever pair arrives first.
                // LastIndex 5 followed by StartIndex 7 gives 7..7, and StartIndex 2 followed by
                // LastIndex 5 gives 2..5.
                case "StartIndex":
                    iTemp = CConverterMethods.StringToInt(strAttributValue);
                    if (iTemp < 0)
                    {
                        StartIndex = -1;
                        if (LastIndex < StartIndex)
                            LastIndex = StartIndex;
                        break;
                    }
                    StartIndex = iTemp;
                    if (LastIndex < StartIndex)
                        LastIndex = StartIndex;
                    break;
                #endregion
                #region LastIndex
                // A LastIndex below StartIndex is raised to it: StartIndex 4 with LastIndex "1"
                // leaves LastIndex at 4. A negative value becomes -1 and is then raised the same
                // way.
                case "LastIndex":
                    iTemp = CConverterMethods.StringToInt(strAttributValue);
                    if (iTemp < 0)
                        LastIndex = -1;
                    else
                        LastIndex = iTemp;
                    if (LastIndex < StartIndex)
                        LastIndex = StartIndex;
                    break;
                #endregion
                #region SpecialType

                case "SpecialType":
                    try
                    {
                        // Enum.Parse is case-sensitive here and also accepts numeric strings,
                        // including numbers with no named member. Any text that fails to parse
                        // gives unknown, which fails validation.
                        SpecialType = (ESpecialType)Enum.Parse(typeof(ESpecialType), strAttributValue);
                    }
                    catch
                    {
                        SpecialType = ESpecialType.unknown;
                    }
                    break;
                #endregion
                #region DisplayResponse

              case "ResponseType":
                    try
                    {
                        // The parsing rules match SpecialType. A failed parse replaces any default
                        // set by a constructor with unknown.
                        ResponseType = (EResponseType)Enum.Parse(typeof(EResponseType), strAttributValue);
                    }
                    catch
                    {
                        ResponseType = EResponseType.unknown;
                    }
                    break;
                    #endregion
                default:
                    break;
            }
        }

        #region Validation
        /// <summary>
        /// A node or variable is valid only if the base checks pass and its response type and
        /// special type are known.
        /// </summary>
        protected bool NodeVariableValidation_OK()
        {
            // The base checks come first, so a missing name, access or protocol fails before the
            // kind checks run.
            if (!AttributesValidation_OK())
                return false;

            if (ResponseType == EResponseType.unknown) return false;
            if (SpecialType == ESpecialType.unknown) return false;

            return true;
        }

        private bool AccessInvalid()
        {
            if (Access == EAccess.NO_ACCESS || Access == EAccess.READ)
                return false;
            else
                return true;
        }


        private bool ResponseTypeInvalid()
        {
            switch (ResponseType)
            {
                case EResponseType.ACK_AND_1_LINE:
                case EResponseType.ACK_AND_MULTIPLE_LINES:
                case EResponseType.NO_RESPONSE:
                    return false;
                default:
                    return true;
            }
        }
        #endregion
        #endregion
    }
}
