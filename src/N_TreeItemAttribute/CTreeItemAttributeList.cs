/*
 * Reads an XML tree description into one flat list in display order, with each item recording its
 * depth. A Tree_411, Tree_FTL or Tree_FAS element starts a root; Node and Variable elements below
 * it become items whose depth is counted from that root. An indexed item is expanded into one
 * clone per index. When a shallower item was expanded into several copies, the new item is
 * inserted after each copy rather than appended, so every copy gets its own children. The
 * constructor does all the work through the private helpers, and callers then read the finished
 * list through the indexer, Count and TreeItemAttributeList.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Diagnostics;

using N_TreeItemAttribute;


namespace N_TreeItemAttribute
{
    public class CTreeItemAttributeList
    {
        /// <summary>
        /// The flattened tree; it is created in the constructor, so it is not null afterward.
        /// </summary>
        List<CTreeItemAttribute>    _oTreeItemAttributeList = null;

        /// <summary>
        /// Counts every recognised root, Node and Variable element read, including ones that fail
        /// validation.
        /// </summary>
        int                         _iElementCount = 0;
        int                         _iValidationErrorCounter;


        public List<CTreeItemAttribute> TreeItemAttributeList {
            get { return _oTreeItemAttributeList; }
        }

        public int  Count {
            get { return _oTreeItemAttributeList.Count;}
        }

        /// <summary>
        /// Number of elements that failed validation; a failing root also stops reading, so nothing
        /// after it is counted.
        /// </summary>
        public int  ValidationErrorCounter {
            get { return _iValidationErrorCounter;}
            private set { _iValidationErrorCounter = value;}
        }

        //============================================================
        //============================================================
        #region  Indexers

        // The indexer parameter is of type int and contains the index value.
        [System.Runtime.CompilerServices.IndexerName ("TreeItemAttribute_Index")]
        public CTreeItemAttribute this [int iIndex] {
            get
            {   // Check the index limits.
                if (iIndex < 0 || iIndex >= _oTreeItemAttributeList.Count) throw new IndexOutOfRangeException ("Out of Index Range");
                return _oTreeItemAttributeList [iIndex];
            }
        }   // End    public CTreeItemAttribute this [int iIndex]
 
        #endregion Indexers

        //============================================================
        //============================================================
        #region  Constructors

        public CTreeItemAttributeList (string strPathEMISTreeXml)
        {
            // Stays -1 until a root is read, so an item before any root gets its XML depth plus
            // one.
            int                         iRootDepth      = -1;
            int                         iValidationErrorCounter = 0;
            // For each depth, the list index of the first copy of the latest valid node at that
            // depth, used as the parent reference for deeper items; it is -1 until set. Item
            // depths must stay below the array length of 6.
            int[]                      aiReferenceParentNodeIndex = new int [6];
            int                         iItemDepth      = -1;
            List<CTreeItemAttribute>    oTreeItemInputAttributeList = null;
            // For each depth, whether the latest item there was expanded into more than one copy.
            bool[]                      abParentNodeOpen   = new bool [aiReferenceParentNodeIndex.Length];
            CTreeItemAttributeRoot      oRoot           = null;
            CTreeItemAttributeNode      oNode           = null;
            CTreeItemAttributeVariable  oVariable       = null;
            CTreeItemAttribute          oTreeItemAttribute = null;

            int                         iIndex;

            _oTreeItemAttributeList = new List<CTreeItemAttribute> ();
            _iValidationErrorCounter = 0;
            iIndex = -1;

            oTreeItemInputAttributeList = new List<CTreeItemAttribute> ();
            for (int i = 0; i < aiReferenceParentNodeIndex.Length; i++) {
                aiReferenceParentNodeIndex [i] = -1;
                abParentNodeOpen[i] = false;
            }

            XmlTextReader reader = new XmlTextReader (strPathEMISTreeXml);
            // With no resolver, the reader does not fetch external DTDs or entities.
            reader.XmlResolver = null;
            try {
            while (reader.Read ()) {
                if (reader.NodeType == XmlNodeType.Element)  {   //  avoiding whitespace, comments, ...

                    if (   reader.Name == "Tree_411"
                        || reader.Name == "Tree_FTL"
                        || reader.Name == "Tree_FAS") {
                        _iElementCount++;
                        // Later item depths are measured from here, so the root itself is depth 0
                        // and its direct children are depth 1.
                        iRootDepth = reader.Depth;
                        oRoot = new CTreeItemAttributeRoot (0);
                        while (reader.MoveToNextAttribute ()) {   //Collect all attributes
                            oRoot.AddAllowedAttributValue (reader.Name, reader.Value);
                        }

                        if (oRoot.RootValidation_OK () == true) {
                            _oTreeItemAttributeList.Add (oRoot);
                            Debug.Write ("\n# [" + (_oTreeItemAttributeList.Count - 1).ToString () + "]  " + oRoot.NameWithIndex);
                        } else  {
                            iValidationErrorCounter++;
                            ValidationErrorCounter = iValidationErrorCounter;
                            // An invalid root ends reading at once; nothing after it is added.
                            break;
                        }
                        oTreeItemAttribute = oRoot;
                    }   // End   if (reader.Name == "Tree_411" || reader.Name == "Tree_FTL" || reader.Name == "Tree_FAS")

                    else   if (reader.Name == "Node")                       {
                        _iElementCount++;
                        iItemDepth = reader.Depth - iRootDepth;
                        // An element shallower than the current root ends reading.
                        if (iItemDepth < 0) {
                            break;
                        }

                        oNode = new CTreeItemAttributeNode (iItemDepth, oTreeItemAttribute);
                        while (reader.MoveToNextAttribute ()) {  //Get all attributes
                            oNode.AddAllowedAttributValue (reader.Name, reader.Value);
                        }
                        if (oNode.Validation_OK () == true) {
                            oTreeItemInputAttributeList.Clear ();
                            if (oNode.IndexAvailable == true) {
                                // Bounds are inclusive: StartIndex 0 and LastIndex 2 give three
                                // clones.
                                for (iIndex = oNode.StartIndex; iIndex <= oNode.LastIndex; iIndex++) {
                                    //  Hier muss eine echte Instanz hinzugefügt werden
                                    oTreeItemInputAttributeList.Add (oNode.FullCloneWithCurrentIndex (iIndex));
                                }
                            }   else   {
                                oTreeItemInputAttributeList.Add (oNode);
                            }

                            // Only a node that produced two or more copies opens an array at its
                            // depth; a single copy clears any flag left at this depth by an
                            // earlier node.
                            if (oTreeItemInputAttributeList.Count > 1) {
                                abParentNodeOpen [iItemDepth] = true;
                            } else {
                                abParentNodeOpen [iItemDepth] = false;
                            }

                            // With no expanded item above, the copies go at the end, and the index
                            // of the first one becomes the reference for deeper items. Otherwise
                            // they are placed under every copy of the parent, starting from the
                            // parent's first copy as recorded one level up.
                            if (AnyParentIsArray (abParentNodeOpen, iItemDepth) == false) {
                                aiReferenceParentNodeIndex [iItemDepth] = AddAtTheEnd (_oTreeItemAttributeList, oTreeItemInputAttributeList);
                            }  else   {
                                aiReferenceParentNodeIndex [iItemDepth] = InsertRecursively (_oTreeItemAttributeList, oTreeItemInputAttributeList, aiReferenceParentNodeIndex [iItemDepth-1]);
                            }
                            // The template node, not a clone, becomes the parent passed to the
                            // next items' constructors; a node that fails validation leaves the
                            // previous parent in place.
                            oTreeItemAttribute = oNode;
                        }   // End    if (oNode.Validation_OK () == true) {
                        else
                        {
                            // An invalid node is skipped, but reading continues.
                            iValidationErrorCounter++;
                            ValidationErrorCounter = iValidationErrorCounter;
                        }

                    }   // End    else if (reader.Name == "Node")


                    else if (reader.Name == "Variable") {
                        _iElementCount++;
                        iItemDepth = reader.Depth - iRootDepth;
                        if (iItemDepth < 0) {
                            break;
                        }

                        oVariable = new CTreeItemAttributeVariable (iItemDepth, oTreeItemAttribute);
                        while (reader.MoveToNextAttribute ()) {  //Get all attributes
                            oVariable.AddAllowedAttributValue (reader.Name, reader.Value);
                        }
                        if (oVariable.Validation_OK () == true) {

                            oTreeItemInputAttributeList.Clear ();
                            if (oVariable.IndexAvailable == true)  {
                                for (iIndex = oVariable.StartIndex; iIndex <= oVariable.LastIndex; iIndex++) {
                                    oTreeItemInputAttributeList.Add (oVariable.FullCloneWithCurrentIndex (iIndex));
                                    // For a variable, any indexed expansion sets the flag at its
                                    // depth, even for a single index; a non-indexed variable
                                    // leaves the flag unchanged.
                                    abParentNodeOpen [iItemDepth] = true;
                                }
                            }  else   {
                                oTreeItemInputAttributeList.Add (oVariable);
                            }
                            

                            if (AnyParentIsArray (abParentNodeOpen, iItemDepth) == false) {
                                // Variables never act as parents, so their insertion index is not
                                // kept.
                                AddAtTheEnd (_oTreeItemAttributeList, oTreeItemInputAttributeList);
                            }  else   {
                                InsertRecursively (_oTreeItemAttributeList, oTreeItemInputAttributeList, aiReferenceParentNodeIndex [iItemDepth - 1]);
                            }
                        }   // End    if (oVariable.Validation_OK () == true) {
                        else {
                            iValidationErrorCounter++;
                            ValidationErrorCounter = iValidationErrorCounter;
                        }
                }   // End    else if (reader.Name == "Variable")  


                    if (_oTreeItemAttributeList.Count >= 1) {
                        // Writes a debug line only when exactly the twelfth recognised element has
                        // just been handled.
                        if (_iElementCount == 12) {
                            Debug.Write (   "\n_oTreeItemAttributeList.Count = " 
                                        + _oTreeItemAttributeList.Count.ToString ()
                                        + "  Name = " 
                                        + _oTreeItemAttributeList [_oTreeItemAttributeList.Count - 1].NameWithIndex 
                                        + "  ElementCount = "
                                        + _iElementCount.ToString ());
                        }
                    }


                }   //   if (reader.NodeType == XmlNodeType.Element)
            }   // End    while (reader.Read ())
            } finally {
            // Reaching a break, or an exception from a malformed file, also closes the reader
            // here.
            reader.Close ();
            }

        }   //  CTreeItemAttributeList



        #endregion Constructors


        //============================================================
        //============================================================
        #region  private function




        private bool AnyParentIsArray (Boolean[] abParentNodeOpen, int iItemDepthIndex)
        {
            // Only depths shallower than the item are checked; flags at its own depth or deeper do
            // not matter.
            for (int i = 0; i < iItemDepthIndex; i++) {
                if (abParentNodeOpen[i] == true) return true;
            }
            return false;
        }

        /// <summary>
        /// Inserts the copies of one item under each copy of its parent and returns the index of
        /// the first insertion. The walk covers the roots and nodes after the parent's first copy
        /// and skips variables. A node at the parent's depth with the same index-free path is
        /// another parent copy, so the items go just before it, closing the previous copy's
        /// subtree. The first shallower node after a group also receives them. bNEXTITEM marks that
        /// the next matching copy starts a new group and must not get an insert before it.
        /// </summary>
        private int InsertRecursively (List<CTreeItemAttribute> oTreeItemAttributeList, List<CTreeItemAttribute> oTreeItemInputAttributeList, int iReferenceParentNodeIndex)
        {
            string      strParentNodeNameWithoutIndex;
            string      strElementContainerNameWithoutIndex;
            int         iParentDepth;
            bool        bInsertAfterTail = false;
            bool        bNEXTITEM  = false;
            int         iIndexForFirstInsert = -1;

            // The parent's path, its ancestor names joined with commas, is what identifies its
            // other copies.
            strParentNodeNameWithoutIndex = BuildNodePathWithoutIndex (oTreeItemAttributeList, iReferenceParentNodeIndex);
            iParentDepth = oTreeItemAttributeList [iReferenceParentNodeIndex].ItemDepth;

            for (int iIndex = iReferenceParentNodeIndex + 1; iIndex < oTreeItemAttributeList.Count; iIndex++) {
                if (   oTreeItemAttributeList [iIndex].ItemTypeIsROOTorNODE == false)
                    continue;

                // Trace for list R, G[0], A[0], A[1], G[1], A[0], A[1] with child C of A, starting
                // from the first A[0]. C goes before the first A[1] and before G[1]. G[1] sets
                // bNEXTITEM, so the A[0] under G[1] gets nothing. C then goes before the second
                // A[1], and is finally appended at the end.
                if (oTreeItemAttributeList [iIndex].ItemDepth < iParentDepth && bNEXTITEM==false) {
                    bInsertAfterTail = true;
                    bNEXTITEM = true;
                }

                else if (oTreeItemAttributeList [iIndex].ItemDepth == iParentDepth) {
                    strElementContainerNameWithoutIndex = BuildNodePathWithoutIndex (oTreeItemAttributeList, iIndex);
                    if (strParentNodeNameWithoutIndex == strElementContainerNameWithoutIndex) {
                        if (bNEXTITEM)
                            bNEXTITEM = false;
                        else
                            bInsertAfterTail = true;
                    }
                    else {
                        bNEXTITEM = true;
                    }
                }

                if (bInsertAfterTail == true) {
                    bInsertAfterTail = false;
                    InsertInputAttributeList (oTreeItemAttributeList, oTreeItemInputAttributeList, iIndex);
                    if (iIndexForFirstInsert < 0)
                        iIndexForFirstInsert = iIndex;

                    // After inserting n items before a sibling copy at iIndex, that copy has moved
                    // to iIndex + n; adding n here lets the loop's increment step past it.
                    iIndex += oTreeItemInputAttributeList.Count;  //  Avoid wrong, gerades 2. Einfügen in #CRUCIAL_UIDs
                }
            }   //   End    for (int iIndex = iReferenceParentNodeIndex + 1; iIndex < oTreeItemAttributeList.Count; iIndex++) 
            // The last parent copy has no sibling after it, so its children always go at the end
            // of the list; the first insert index is taken before they are added.
            if (iIndexForFirstInsert < 0)
                iIndexForFirstInsert = oTreeItemAttributeList.Count;
            InsertInputAttributeList (oTreeItemAttributeList, oTreeItemInputAttributeList, oTreeItemAttributeList.Count);

            return iIndexForFirstInsert;
        }   //   End    private int InsertRecursively    List<CTreeItemAttribute> oTreeItemAttributeList, ...

        /// <summary>
        /// The index advances with each insert, so the block keeps its own order instead of being
        /// reversed.
        /// </summary>
        private void InsertInputAttributeList (List<CTreeItemAttribute> oTreeItemAttributeList, List<CTreeItemAttribute> oTreeItemInputAttributeList, int iInsertIndex)
        {
            for (int i = 0; i < oTreeItemInputAttributeList.Count; i++) {
                oTreeItemAttributeList.Insert (iInsertIndex, oTreeItemInputAttributeList [i]);
                iInsertIndex++;
            }
        }   //   End    private void InsertInputAttributeList  

        /// <summary>
        /// Returns the index of the first appended item, or -1 when the input list is empty.
        /// </summary>
        private int AddAtTheEnd (List<CTreeItemAttribute> oTreeItemAttributeList, List<CTreeItemAttribute> oTreeItemInputAttributeList)
        {
            int     iFirstAdded = -1;
            for (int i = 0; i < oTreeItemInputAttributeList.Count; i++) {
                oTreeItemAttributeList.Add (oTreeItemInputAttributeList [i]);
                if (iFirstAdded < 0)
                    iFirstAdded = oTreeItemAttributeList.Count - 1;
            }
            return iFirstAdded;
        }   //   End    private int AddAtTheEnd  


        /// <summary>
        /// Walks backward from the given item and takes each root or node whose depth equals the
        /// depth still sought, prepending its Name with a comma and then seeking one level up. For
        /// R (0), G (1), A (2), with deeper items in between, A gives "R,G,A". Because Name is used
        /// rather than NameWithIndex, all copies of A under copies of G get the same path.
        /// </summary>
        private string BuildNodePathWithoutIndex (List<CTreeItemAttribute> oTreeItemAttributeList, int iNodeChildIndex)
        {
            string strNodePathWithoutIndex = string.Empty;
            int iDepth = oTreeItemAttributeList [iNodeChildIndex].ItemDepth;
            for (int i = iNodeChildIndex; i >= 0; i--) {
                if (oTreeItemAttributeList [i].ItemTypeIsROOTorNODE && oTreeItemAttributeList [i].ItemDepth == iDepth) {
                    if (!string.IsNullOrEmpty (strNodePathWithoutIndex))
                        strNodePathWithoutIndex = strNodePathWithoutIndex.Insert (0, ",");
                    strNodePathWithoutIndex = strNodePathWithoutIndex.Insert (0, oTreeItemAttributeList [i].Name);
                    iDepth--;
                }
            }
            return strNodePathWithoutIndex;
        }   //   End    private string BuildNodePathWithoutIndex 

        /// <summary>
        /// Writes one debug line per item: a marker (# root, + node, - variable, ? other), four
        /// spaces per depth level, and the indexed name.
        /// </summary>
        private void ShowTreeDebug (List<CTreeItemAttribute> oTreeItemAttributeList)
        {
            string      strMyString;

            Debug.Write ("\n=====================");
            for (int iIndex = 0; iIndex < oTreeItemAttributeList.Count; iIndex++) {
                strMyString = "\n";
                if (oTreeItemAttributeList [iIndex].ItemTypeIsROOT)
                    strMyString += "# ";
                else if (oTreeItemAttributeList [iIndex].ItemTypeIsNODE)
                    strMyString += "+ ";
                else if (oTreeItemAttributeList [iIndex].ItemTypeIsVARIABLE)
                    strMyString += "- ";
                else
                    strMyString += "? ";

                for (int i=0; i < oTreeItemAttributeList [iIndex].ItemDepth; i++) {
                    strMyString += "    ";
                }
                strMyString += GetName (oTreeItemAttributeList [iIndex]);
                Debug.Write (strMyString);
            }
            Debug.Write ("\n (" + oTreeItemAttributeList.Count.ToString ()+ ")");
        }   //   End    private void ShowTreeDebug    List<CTreeItemAttribute> oTreeItemAttributeList

        /// <summary>
        /// Returns NameWithIndex for roots, nodes and variables, and "???" for any other item type.
        /// </summary>
        private string GetName (CTreeItemAttribute oTreeItemAttribute)
        {
            if (oTreeItemAttribute is CTreeItemAttributeRoot)
                return oTreeItemAttribute.NameWithIndex;
            else if (oTreeItemAttribute is CTreeItemAttributeNode)
                return oTreeItemAttribute.NameWithIndex;
            else if (oTreeItemAttribute is CTreeItemAttributeVariable)
                return oTreeItemAttribute.NameWithIndex;
            else
                return "???";
        }   //   End    private string GetName (CTreeItemAttribute oTreeItemAttribute)

        #endregion private function
    }   // End    public class CTreeItemAttributeList
}   // End    namespace N_TreeItemAttribute
