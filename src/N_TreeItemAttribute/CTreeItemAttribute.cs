/*
 * Holds the attributes of one tree item: kind, depth, name, index, access and protocol. These are
 * filled one name/value pair at a time. AddAllowedAttributValue maps the known names and text
 * codes onto enums; unrecognized names are ignored and unrecognized access codes become unknown.
 * Subclasses extend it by calling this version first. After all pairs are applied,
 * AttributesValidation_OK reports whether every required attribute ended up known. The class is
 * Serializable, so its fields form its serialized state.
 */
using System;

namespace N_TreeItemAttribute
{
    [Serializable]
    public abstract class CTreeItemAttribute
    {
        #region Constructors
        /// <summary>
        /// Depth and kind are fixed here. Every other attribute starts empty or unknown, so an item
        /// that receives no pairs fails validation.
        /// </summary>
        public CTreeItemAttribute(int iItemDepth, EItemType eItemType)
        {
            _iItemDepth = iItemDepth;
            _eItemType = eItemType;
            _strName = string.Empty;
            _iIndex = -1;
            _eAccess = EAccess.unknown;
            _eProtocol = EProtocol.unknown;
        }

        #endregion

        #region Attributes

        public enum EItemType
        {
            unknown = -1,
            ROOT,
            VARIABLE,
            NODE,
        }

        private EItemType _eItemType;
        public EItemType ItemType
        {
            get
            {
                return _eItemType;
            }
            private set
            {
                _eItemType = value;
            }
        }

        public bool ItemTypeIsROOT
        {
            get
            {
                if (_eItemType == EItemType.ROOT)
                    return true;
                else
                    return false;
            }
        }

        public bool ItemTypeIsNODE
        {
            get
            {
                if (_eItemType == EItemType.NODE)
                    return true;
                else
                    return false;
            }
        }

        public bool ItemTypeIsROOTorNODE
        {
            get
            {
                if (_eItemType == EItemType.NODE || _eItemType == EItemType.ROOT)
                    return true;
                else
                    return false;
            }
        }

        public bool ItemTypeIsVARIABLE
        {
            get
            {
                if (_eItemType == EItemType.VARIABLE)
                    return true;
                else
                    return false;
            }
        }

        private string _strName;
        public string Name
        {
            get
            {
                return _strName;
            }
        }
        /// <summary>
        /// The index is appended in parentheses only when it is zero or more. With Name "TEMP",
        /// Index 3 gives "TEMP(3)", Index 0 gives "TEMP(0)" and -1 gives "TEMP".
        /// </summary>
        public string NameWithIndex
        {
            get
            {
                string strName = this.Name;

                if (_iIndex >= 0)
                    strName += "(" + _iIndex.ToString() + ")";

                return strName;
            }
        }

        /// <summary>
        /// -1 means no index; the constructor sets the same value.
        /// </summary>
        private int _iIndex = -1;
        public int Index
        {
            get
            {
                return _iIndex;
            }

            set
            {
                _iIndex = value;
             }
        }

        #region Access

        public enum EAccess
        {
            unknown = -1,
            NO_ACCESS = 0,
            READ,
            READ_HWS,
            WRITE,
            READ_WRITE,
            READ_WRITE_CLEAR,
            READ_FS,
        }

        private EAccess _eAccess;
        public EAccess Access
        {
            get { return _eAccess; }
            protected set { _eAccess = value; }
        }

        /// <summary>
        /// True for every reading kind; NO_ACCESS, WRITE and unknown give false.
        /// </summary>
        public bool AnyReadAccess
        {
            get
            {
                switch (Access)
                {
                    case EAccess.READ:
                    case EAccess.READ_HWS:
                    case EAccess.READ_WRITE:
                    case EAccess.READ_WRITE_CLEAR:
                    case EAccess.READ_FS:
                        return true;

                    default:
                        return false;
                }
            }
        }
        #endregion Access

        #region Protocol

        public enum EProtocol
        {
            unknown = -1,
            _411 = 0,
            FTL,
            TDL,
        }
        private EProtocol _eProtocol;
        public EProtocol Protocol
        {
            get { return _eProtocol; }
            protected set { _eProtocol = value; }
        }

        public bool ProtocolIsFTL
        {
            get
            {
                if (Protocol == EProtocol.FTL)
                    return true;
                else
                    return false;
            }
        }

        public bool ProtocolIs_411OrTDL
        {
            get
            {
                if (Protocol == EProtocol._411)
                    return true;
                else if (Protocol == EProtocol.TDL)
                    return true;
                else
                    return false;
            }
        }

        #endregion Protocol

        #region Level

        public enum ELevel
        {
            unknown = -1,

            LEVEL_0 = 0,
            LEVEL_1,
            LEVEL_2,
            LEVEL_3,
            LEVEL_4,
            LEVEL_5,

            MAX_NODE_LEVEL,
        };

        /// <summary>
        /// Casts the depth directly. 0 to 5 map to LEVEL_0 through LEVEL_5, 6 maps to
        /// MAX_NODE_LEVEL and -1 to unknown; larger depths yield numbers with no named member.
        /// </summary>
        public ELevel Level
        {
            get
            {
                return (ELevel)ItemDepth;
            }
        }

        public int LevelInt
        {
            get
            {
                return ItemDepth;
            }
        }

        private int _iItemDepth = -1;
        public int ItemDepth
        {
            get
            {
                return _iItemDepth;
            }
        }

        #endregion Level

        #endregion Attributes


        #region Methods

        /// <summary>
        /// Names are matched case-sensitively, and any other name is ignored, so subclasses can
        /// pass every pair here first and then handle their own names. A null value throws only for
        /// Name, whose length is read.
        /// </summary>
        public virtual void AddAllowedAttributValue(string strAttributName, string strAttributValue)
        {
            switch (strAttributName)
            {
                #region Name

                case "Name":
                    // A name longer than 12 characters is dropped and the previous name stays.
                    // That name is empty unless one was set earlier, in which case validation
                    // fails.
                    if (strAttributValue.Length <= 12)
                        _strName = strAttributValue;
                    break;
                #endregion

                #region Access
                case "Access":
                    // The codes of both protocol dialects map onto one access set. Any unlisted
                    // code, including a listed code in different case, sets unknown, which fails
                    // validation.
                    switch (strAttributValue)
                    {
                        case "NO_SPECIAL_NODE":
                            Access = EAccess.NO_ACCESS;
                            break;
                        case "RE_A":    // TDL
                        case "RE":   // 411
                        case "EN":   // TDL         
                            Access = EAccess.READ;
                            break;
                        case "RH":   // 411
                        case "EH":   // TDL
                            Access = EAccess.READ_HWS;
                            break;
                        case "SE":   // 411
                            Access = EAccess.WRITE;
                            break;
                        case "RE_SE":   // 411
                        case "EN_SE":   // TDL
                            Access = EAccess.READ_WRITE;
                            break;
                        case "RE_FS":   // 411
                        case "EN_FS":   // TDL
                            Access = EAccess.READ_FS;
                            break;
                        case "EN_SE_CL":
                            Access = EAccess.READ_WRITE_CLEAR;
                            break;
                        default:
                            Access = EAccess.unknown;
                            break;
                    }
                    break;
                #endregion

                #region Protocol
                case "Protocol":
                    // Unlike Access, an unrecognized protocol string leaves the current value
                    // unchanged rather than resetting it to unknown.
                    if (strAttributValue == "411")
                    {
                        _eProtocol = EProtocol._411;
                    }
                    else if (strAttributValue == "FTL")
                        _eProtocol = EProtocol.FTL;
                    else if (strAttributValue == "TDL")
                        _eProtocol = EProtocol.TDL;
                    break;
                #endregion

                default:
                    break;
            }
        }

        // Validation
        public bool AttributesValidation_OK()
        {
            // The checks stop at the first unknown attribute; the result is true only when kind,
            // name, access and protocol are all set.
            if (ItemType == EItemType.unknown) return false;

            // The name itself is checked: NameWithIndex of a nameless item still holds its index.
            if (string.IsNullOrEmpty(Name)) return false;

            if (Access == EAccess.unknown) return false;

            if (Protocol == EProtocol.unknown) return false;

            return true;
        }
        #endregion Method

    }   // End CTreeItemAttribute

}    // End namespace N_TreeItemAttribute
