using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// Visits parse tree nodes and builds the corresponding object tree.
    /// </summary>
    internal class ParseTreeExtractor : WLD<TUD>
    {
        #region Constructors
        /// <summary>
        /// Constructs a ParseTreeExtractor instance.
        /// </summary>
        /// <param name="formatProvider">Format provider to use when parsing the expression.</param>
        public ParseTreeExtractor(IFormatProvider formatProvider)
        {
            this.parents = new Stack<FormulaTreeNode>();
            this.formatProvider = formatProvider;
        }
        #endregion

        #region WLD<TUD> Members

        /// <summary>
        /// Callback called when a node has been hit during the traversal.
        /// </summary>
        /// <param name="parseNode">The node that was hit.</param>
        /// <returns><b>True</b> to traverse the children of the hit node, <b>False</b> otherwise.</returns>
        public override bool O(TUD parseNode)
        {
            // Builds the node tree by keeping the current node and a stack of its ancestors. Each
            // hit node is attached under the current node.
            FormulaTreeNode node = null;
            bool endNode = false;
            bool topLevel = false;

            // A null parse node stands for an empty argument. It becomes a leaf node, and its
            // children are not traversed.
            if (parseNode == null)
            {
                node = new QUD();
                endNode = true;
            }
            else
            {
                switch (parseNode.Token.Type)
                {
                    case XUD.MB:
                        node = new CUD(parseNode.Token.Text);
                        break;

                    case XUD.QB:
                        node = new FormulaReferenceNode(new CellRef(parseNode.Token.Text));
                        break;

                    case XUD.ZB:
                        // A range node is built whole from its two child tokens, so its children
                        // are not visited again.
                        node = new FormulaReferenceNode(new CellRef(new CellIndex(parseNode.Children[0].Token.Text), new CellIndex(parseNode.Children[1].Token.Text)));
                        endNode = true;
                        break;

                    case XUD.XB:
                        TUD sheetRef = parseNode.Children[0];
                        TUD second = parseNode.Children[1];
                        // For a sheet-qualified token, the second child decides the node kind: a
                        // range, a name on that sheet, or a single cell.
                        if (second.Token.Type == XUD.ZB)
                        {
                            node = new FormulaReferenceNode(new CellRef(new CellIndex(second.Children[0].Token.Text), new CellIndex(second.Children[1].Token.Text), sheetRef.Token.Text));
                        }
                        else if (second.Token.Type == XUD.BB)
                        {
                            node = new FormulaIdentifierNode(second.Token.Text);
                        }
                        else
                        {
                            node = new FormulaReferenceNode(new CellRef(new CellIndex(second.Token.Text), sheetRef.Token.Text));
                        }
                        // The children of a sheet-qualified token are already used up above, so
                        // the traversal does not descend into them.
                        endNode = true;
                        break;

                    case XUD.NB:
                        node = new FormulaValueNode(new Number(Double.Parse(parseNode.Token.Text, formatProvider)));
                        break;

                    case XUD.KB:
                        double d = Double.Parse(parseNode.Token.Text, formatProvider);
                        node = new FormulaValueNode(new Number(d));
                        break;

                    case XUD.PB:
                        string value = parseNode.Token.Text;
                        node = new FormulaValueNode(new Text(value));
                        break;

                    case XUD.BB:
                        node = new FormulaIdentifierNode(parseNode.Token.Text);
                        break;

                    case XUD.DB:
                        node = new FormulaIdentifierNode(parseNode.Token.Text);
                        break;

                    case XUD.VB:
                        node = new ZFD(WUD.W);
                        break;

                    case XUD.HB:
                        node = new ZFD(WUD.K);
                        break;

                    case XUD.JB:
                        node = new ZFD(WUD.P);
                        break;

                    case XUD.RB:
                        node = new ZFD(WUD.U);
                        break;

                    case XUD.TB:
                        node = new ZFD(WUD.O);
                        break;

                    case XUD.GB:
                        node = new ZFD(WUD.V);
                        break;

                    case XUD.YB:
                        node = new ZFD(WUD.J);
                        break;

                    case XUD.OB:
                        node = new ZFD(WUD.I);
                        break;

                    case XUD.IB:
                        node = new ZFD(WUD.WB);
                        break;

                    case XUD.FB:
                        node = new ZFD(WUD.QB);
                        break;

                    case XUD.UB:
                        node = new ZFD(WUD.CB);
                        break;

                    case XUD.LB:
                        // The same token is unary when it has one operand and binary when it has
                        // two, for example "-A1" against "A1-B1".
                        if (parseNode.Children.Count == 1)
                        {
                            node = new BUD(DUD.W);
                        }
                        else
                        {
                            node = new ZFD(WUD.BB);
                        }
                        break;

                    case XUD.EB:
                        if (parseNode.Children.Count == 1)
                        {
                            node = new BUD(DUD.K);
                        }
                        else
                        {
                            node = new ZFD(WUD.DB);
                        }
                        break;

                    case XUD.SB:
                        node = new BUD(DUD.P);
                        break;

                    case XUD.I:
                        // The child count is passed to the array node as its rows argument, and
                        // the first child's count as its columns argument.
                        int columns = parseNode.Children.Count;
                        int rows = 0;
                        if (columns > 0)
                            rows = parseNode.Children[0].Children.Count;
                        node = new FormulaArrayNode(rows, columns);
                        break;

                    case XUD.WB:
                        // The top-level token reuses the current node instead of creating one. It
                        // is pushed on the stack but not added as its own child.
                        node = this.current;
                        topLevel = true;
                        break;

                    default:
                        break;
                }
            }

            // Tokens that build no node are skipped, together with their children.
            if (node == null)
            {
                return false;
            }

            if (parseNode != null)
            {
                if (parseNode.Enclosed)
                {
                    node.Enclosed = true;
                }
            }

            // The first node built becomes the root. Every later node is added under the current
            // node, which is then pushed so that V can restore it.
            if (this.current != null)
            {
                if (!topLevel)
                {
                    this.current.Children.Add(node);
                }
                this.parents.Push(this.current);
            }

            this.current = node;

            // Leaf nodes return false so their children are not visited. Their parent is still
            // pushed, so V must pop it.
            return !endNode;
        }

        /// <summary>
        /// Callback called after all childen of currently hit node have been traversed.
        /// </summary>
        /// <param name="parseNode">The hit node.</param>
        public override void V(TUD parseNode)
        {
            // Popping restores the parent after its children are done. The root is never pushed,
            // so it remains current and is returned by Tree.
            if (this.parents.Count > 0)
            {
                this.current = this.parents.Pop();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gives the root once traversal has finished; it is null if no node was built.
        /// </summary>
        public FormulaTreeNode Tree
        {
            get { return current; }
        }
        #endregion

        #region Fields
        private Stack<FormulaTreeNode> parents;
        private FormulaTreeNode current;
        private IFormatProvider formatProvider;
        #endregion
    }

    /// <summary>
    /// Provides methods for detecting similarities and differences between expression parse tree.
    /// </summary>
    internal class NUD
    {
        /// <summary>
        /// <see cref="NUD"/> class instance constructor.
        /// </summary>
        public NUD()
        {
        }

        /// <summary>
        /// Traverse and compare two parse trees, returning true if the structure of both trees match and false otherwise.
        /// </summary>
        /// <param name="first">First parse tree </param>
        /// <param name="second">Second parse tree</param>
        /// <returns>true if the structure of both trees match and false otherwise.</returns>
        public bool W(FormulaTreeNode first, FormulaTreeNode second)
        {
            // The difference starts as null so that the first matching cell reference sets the
            // expected offset.
            KUD<int> diff = null;
            return CompareNodes(first, second, ref diff);
        }

        /// <summary>
        /// Traverse and compare two parse trees, returning the difference between the two trees.
        /// </summary>
        /// <param name="first">First parse tree </param>
        /// <param name="second">Second parse tree</param>
        /// <returns>The difference between both trees in the form of a <see cref="KUD{T0}"/> object class.</returns>
        public KUD<int> K(FormulaTreeNode first, FormulaTreeNode second)
        {
            KUD<int> diff = null;
            bool result = CompareNodes(first, second, ref diff);
            return diff;
        }

        /// <summary>
        /// Traverse and compare two parse trees or two sub-trees.
        /// </summary>
        /// <param name="first">First parse tree.</param>
        /// <param name="second">Second parse tree.</param>
        /// <param name="difference">The cell offset found so far; set to null when the trees do not match.</param>
        /// <returns>true if the structure of both trees match and false otherwise.</returns>
        private bool CompareNodes(FormulaTreeNode first, FormulaTreeNode second, ref KUD<int> difference)
        {
            // Nodes of different concrete types never match, so the casts below are safe.
            if (first.GetType() != second.GetType())
            {
                difference = null;
                return false;
            }

            if (first is FormulaReferenceNode)
            {
                CellRef CellRef1 = (first as FormulaReferenceNode).CellRef;
                CellRef CellRef2 = (second as FormulaReferenceNode).CellRef;

                // Reference pairs that fail this check are not compared further, and they add no
                // offset.
                if (CellRef.I(CellRef1, CellRef2))
                {
                    // Matching references must point to the same sheet and have the same size.
                    // Only their position may differ.
                    if (!RKD.BB(CellRef1.SheetRef, CellRef2.SheetRef) || CellRef1.Width != CellRef2.Width || CellRef1.Height != CellRef2.Height)
                    {
                        difference = null;
                        return false;
                    }

                    int diffX = CellRef2.Left - CellRef1.Left;
                    int diffY = CellRef2.Top - CellRef1.Top;

                    // All references in the two trees must shift by the same offset. For example,
                    // A1 against B3 gives (1, 2), and a later C5 against D7 also needs (1, 2).
                    if (difference == null)
                    {
                        difference = new KUD<int>(diffX, diffY);
                    }
                    else if (difference.DX != diffX || difference.DY != diffY)
                    {
                        difference = null;
                        return false;
                    }
                }
            }
            else if (first is FormulaValueNode)
            {
                FormulaValueNode valueNode1 = (first as FormulaValueNode);
                FormulaValueNode valueNode2 = (second as FormulaValueNode);

                if (!valueNode1.Value.Equals(valueNode2.Value))
                {
                    difference = null;
                    return false;
                }
            }
            else if (first is FormulaIdentifierNode)
            {
                FormulaIdentifierNode identifierNode1 = (first as FormulaIdentifierNode);
                FormulaIdentifierNode identifierNode2 = (second as FormulaIdentifierNode);

                if (!RKD.BB(identifierNode1.Identifier, identifierNode2.Identifier))
                {
                    difference = null;
                    return false;
                }
            }
            else if (first is FormulaArrayNode)
            {
                if ((first as FormulaArrayNode).Columns != (second as FormulaArrayNode).Columns)
                {
                    difference = null;
                    return false;
                }
            }
            else if (first is ZFD)
            {
                ZFD operatorNode1 = (first as ZFD);
                ZFD operatorNode2 = (second as ZFD);

                if (operatorNode1.Op != operatorNode2.Op)
                {
                    difference = null;
                    return false;
                }
            }
            else if (first is BUD)
            {
                BUD unaryOperatorNode1 = (first as BUD);
                BUD unaryOperatorNode2 = (second as BUD);

                if (unaryOperatorNode1.Op != unaryOperatorNode2.Op)
                {
                    difference = null;
                    return false;
                }
            }
            else if (first is QUD)
            {
                // nothing to do
            }
            else if (first is CUD)
            {
                CUD functionNode1 = (first as CUD);
                CUD functionNode2 = (second as CUD);

                if (functionNode1.Name != functionNode2.Name)
                {
                    difference = null;
                    return false;
                }
            }

            // Nodes that match but have different numbers of children are treated as different
            // structures.
            if (first.Children.Count != second.Children.Count)
            {
                difference = null;
                return false;
            }

            for (int i = 0; i < first.Children.Count; i++)
            {
                // The same difference is passed to every child, so the offset found first must
                // hold for the whole tree.
                if (!CompareNodes(first.Children[i], second.Children[i], ref difference))
                {
                    difference = null;
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Represents a row/column difference between two cell references.
    /// </summary>
    /// <typeparam name="T0">Type of the difference.</typeparam>
    internal class KUD<T0>
    {
        private T0 dx;

        private T0 dy;

        /// <summary>
        /// <see cref="KUD{T0}"/> class instance constructor.
        /// </summary>
        public KUD() { }

        /// <summary>
        /// <see cref="KUD{T0}"/> class instance constructor.
        /// </summary>
        /// <param name="dx">The column difference.</param>
        /// <param name="dy">The row difference.</param>
        public KUD(T0 dx, T0 dy)
        {
            DX = dx;
            DY = dy;
        }

        /// <summary>
        /// Represents the column difference.
        /// </summary>
        public T0 DX
        {
            get { return dx; }
            set { dx = value; }
        }

        /// <summary>
        /// Represents the row difference.
        /// </summary>
        public T0 DY
        {
            get { return dy; }
            set { dy = value; }
        }
    }
}
