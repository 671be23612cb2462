/*
 * Compares, walks and prints NJP expression trees. TreeShiftComparer matches two trees node by
 * node and requires every HJP pair for which CellRef.V holds to share one column and row shift,
 * which GetDistance hands back as a TreeShift. TreeNodeVisitor sends each node-type method through
 * OY, which calls node.LY(this). TreeDependencyCollector, TreeReferenceTranslator and
 * TreeFormulaPrinter override those methods to gather references and flags, to rewrite references
 * in place, or to build formula text. Each visitor accumulates its results in its own fields, so
 * one instance serves one tree and its properties are read after the walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    /// <summary>
    /// Holds no state. Equal and GetDistance each start Match with a fresh null offset, so calls
    /// never affect one another.
    /// </summary>
    internal class TreeShiftComparer
    {
        public TreeShiftComparer()
        {
        }
        /// <summary>
        /// True whenever the trees match, even when no HJP pair ever set an offset.
        /// </summary>
        public bool Equal(NJP first, NJP second)
        {
            TreeShift<int> offset = null;
            return Match(first, second, ref offset);
        }
        /// <summary>
        /// Returns null both when the trees differ and when they match with no qualifying HJP pair,
        /// so a null result alone does not tell those two cases apart.
        /// </summary>
        public TreeShift<int> GetDistance(NJP first, NJP second)
        {
            TreeShift<int> result = null;
            Match(first, second, ref result);
            return result;
        }
        /// <summary>
        /// The offset is shared by ref across the whole recursion: the first qualifying HJP pair
        /// fixes it and every later pair must repeat it. Example: Left 2, Top 3 against Left 5, Top
        /// 4 gives (3, 1). A later pair at Left 1, Top 1 against Left 4, Top 2 also gives (3, 1)
        /// and passes, while one giving (2, 1) fails. Every failure path sets offset to null before
        /// returning false.
        /// </summary>
        private bool Match(NJP first, NJP second, ref TreeShift<int> offset)
        {
            // Nodes of different runtime types never match, which is what makes the casts of
            // second in the branches below valid.
            if (first.GetType() != second.GetType())
            {
                offset = null;
                return false;
            }
            if (first is HJP)
            {
                CellRef firstRef = ((HJP)first).CellRef;
                CellRef secondRef = ((HJP)second).CellRef;
                // Pairs for which CellRef.V does not hold leave offset untouched and go straight
                // on to the child checks.
                if (CellRef.V(firstRef, secondRef))
                {
                    // A shift is only taken between references whose SheetRef values pass ULP.YY
                    // and whose Width and Height agree. Otherwise the whole match fails.
                    if (!ULP.YY(firstRef.SheetRef, secondRef.SheetRef) ||
                        firstRef.Width != secondRef.Width || firstRef.Height != secondRef.Height)
                    {
                        offset = null;
                        return false;
                    }

                    // The shift is measured from first to second, so a target lying to the right
                    // of or below the source gives positive values.
                    int dx = secondRef.Left - firstRef.Left;
                    int dy = secondRef.Top - firstRef.Top;
                    // The first qualifying pair seeds the offset. Each later pair is only compared
                    // against it.
                    if (offset == null)
                        offset = new TreeShift<int>(dx, dy);
                    else if (offset.DX != dx || offset.DY != dy)
                    {
                        offset = null;
                        return false;
                    }
                }
            }
            else if (first is WJP)
            {
                WJP firstValue = (WJP)first;
                WJP secondValue = (WJP)second;
                if (!firstValue.Value.Equals(secondValue.Value))
                {
                    offset = null;
                    return false;
                }
            }
            else if (first is TJP)
            {
                TJP firstIdentifier = (TJP)first;
                TJP secondIdentifier = (TJP)second;
                if (!ULP.YY(firstIdentifier.Identifier, secondIdentifier.Identifier))
                {
                    offset = null;
                    return false;
                }
            }
            else if (first is FJP)
            {
                if (((FJP)first).Columns != ((FJP)second).Columns)
                {
                    offset = null;
                    return false;
                }
            }
            else if (first is VJP)
            {
                VJP firstBinary = (VJP)first;
                VJP secondBinary = (VJP)second;
                if (firstBinary.Op != secondBinary.Op)
                {
                    offset = null;
                    return false;
                }
            }
            else if (first is ZJP)
            {
                ZJP firstUnary = (ZJP)first;
                ZJP secondUnary = (ZJP)second;
                if (firstUnary.Op != secondUnary.Op)
                {
                    offset = null;
                    return false;
                }
            }
            else if (first is QIP)
            {
            }
            else if (first is YIP)
            {
                YIP firstFunction = (YIP)first;
                YIP secondFunction = (YIP)second;
                if (firstFunction.Name != secondFunction.Name)
                {
                    offset = null;
                    return false;
                }
            }
            // Children are compared by position only after the node's own test passes, so child
            // order matters and differing counts fail at once.
            if (first.Children.Count != second.Children.Count)
            {
                offset = null;
                return false;
            }
            for (int i = 0; i < first.Children.Count; i++)
            {
                // The same offset is passed down, so a shift fixed in one subtree constrains all
                // the subtrees after it.
                if (!Match(first.Children[i], second.Children[i], ref offset))
                {
                    offset = null;
                    return false;
                }
            }

            return true;
        }
    }
    /// <summary>
    /// A plain pair of shift values. The parameterless constructor leaves both at default(T0).
    /// </summary>
    internal class TreeShift<T0>
    {
        private T0 dx;
        private T0 dy;
        public TreeShift()
        {
        }
        public TreeShift(T0 dx, T0 dy)
        {
            DX = dx;
            DY = dy;
        }
        public T0 DX
        {
            get { return dx; }
            set { dx = value; }
        }
        public T0 DY
        {
            get { return dy; }
            set { dy = value; }
        }
    }
    /// <summary>
    /// Every typed method defaults to OY, which hands the visitor back to the node through
    /// node.LY(this). Overrides that call the base method keep that step, and overrides that skip
    /// it do not.
    /// </summary>
    internal abstract class TreeNodeVisitor
    {
        protected TreeNodeVisitor()
        {
        }
        protected virtual void OY(NJP node)
        {
            node.LY(this);
        }
        public virtual void KY(HJP node)
        {
            OY(node);
        }
        public virtual void LY(WJP node)
        {
            OY(node);
        }
        public virtual void BY(TJP node)
        {
            OY(node);
        }
        public virtual void JY(FJP node)
        {
            OY(node);
        }
        public virtual void IY(VJP node)
        {
            OY(node);
        }
        public virtual void AY(ZJP node)
        {
            OY(node);
        }
        public virtual void MY(QIP node)
        {
            OY(node);
        }
        public virtual void SY(YIP node)
        {
            OY(node);
        }
    }
    internal class TreeDependencyCollector : TreeNodeVisitor
    {
        /// <summary>
        /// Holds the nodes whose OY call has not returned yet. Inside KY, once base.KY is done,
        /// that is the chain of enclosing nodes with the nearest one on top.
        /// </summary>
        private Stack<NJP> path;
        private HashSet<CellRef> dependencies;
        private HashSet<string> identifiers;
        private bool isVolatile;
        private bool isDynamic;
        private bool isCustom;
        public TreeDependencyCollector()
        {
            path = new Stack<NJP>();
            dependencies = new HashSet<CellRef>();
            identifiers = new HashSet<string>();
            isVolatile = false;
            isDynamic = false;
            isCustom = false;
        }
        /// <summary>
        /// The push and pop wrap the base call, so each node is on path exactly while the work
        /// started from it runs.
        /// </summary>
        protected override void OY(NJP node)
        {
            path.Push(node);
            base.OY(node);
            path.Pop();
        }
        /// <summary>
        /// A reference is recorded unless some enclosing YIP has BY() true. The scan stops at the
        /// first such node. The HashSet collapses references that appear more than once.
        /// </summary>
        public override void KY(HJP node)
        {
            base.KY(node);
            Stack<NJP>.Enumerator enumerator = path.GetEnumerator();
            while (enumerator.MoveNext())
            {
                YIP function = enumerator.Current as YIP;
                if (function == null)
                    continue;
                if (function.BY())
                    return;
            }
            dependencies.Add(node.CellRef);
        }
        public override void BY(TJP node)
        {
            base.BY(node);
            identifiers.Add(node.Identifier);
        }
        /// <summary>
        /// The flags only ever change from false to true. After a walk, each flag tells whether any
        /// visited YIP satisfied JY, IY or AY.
        /// </summary>
        public override void SY(YIP node)
        {
            base.SY(node);
            if (node.JY())
            {
                isVolatile = true;
            }
            if (node.IY())
            {
                isDynamic = true;
            }
            if (node.AY())
            {
                isCustom = true;
            }
        }
        public IEnumerable<CellRef> Dependencies
        {
            get { return dependencies; }
        }
        public IEnumerable<string> Identifiers
        {
            get { return identifiers; }
        }
        public bool IsVolatile
        {
            get { return isVolatile; }
        }
        public bool IsDynamic
        {
            get { return isDynamic; }
        }
        public bool IsCustom
        {
            get { return isCustom; }
        }
    }
    internal class TreeReferenceTranslator : TreeNodeVisitor
    {
        private Func<CellRef, CellRef> transform;
        private HashSet<CellRef> dependencies;
        private bool causedChanges;
        public TreeReferenceTranslator(Func<CellRef, CellRef> transform)
        {
            this.transform = transform;
            dependencies = new HashSet<CellRef>();
        }
        /// <summary>
        /// base.KY runs first, and then the node's CellRef is replaced with transform's result.
        /// CausedChanges becomes true once any result differs from its input by object.Equals.
        /// Dependencies gathers the rewritten references, not the originals.
        /// </summary>
        public override void KY(HJP node)
        {
            base.KY(node);
            CellRef original = node.CellRef;
            node.CellRef = transform(node.CellRef);
            if (!object.Equals(original, node.CellRef))
            {
                causedChanges = true;
            }
            dependencies.Add(node.CellRef);
        }
        public IEnumerable<CellRef> Dependencies
        {
            get { return dependencies; }
        }
        public bool CausedChanges
        {
            get { return causedChanges; }
        }
    }
    internal class TreeFormulaPrinter : TreeNodeVisitor
    {
        private StringBuilder builder;
        private IFormatProvider formatProvider;
        private string argumentSeparator;
        public TreeFormulaPrinter(IFormatProvider formatProvider)
        {
            this.formatProvider = formatProvider;
            builder = new StringBuilder();
            // formatProvider must supply a NumberFormatInfo for the cast and member access to
            // work. The argument separator is IAP.O(3265) when the decimal separator equals
            // IAP.O(3262), and IAP.O(3262) otherwise.
            if (((System.Globalization.NumberFormatInfo)formatProvider.GetFormat(typeof(System.Globalization.NumberFormatInfo))).NumberDecimalSeparator == IAP.O(3262))
            {
                argumentSeparator = IAP.O(3265);
            }
            else
            {
                argumentSeparator = IAP.O(3262);
            }
        }
        /// <summary>
        /// Appends the reference text directly and does not call the base method, so this override
        /// never reaches OY.
        /// </summary>
        public override void KY(HJP node)
        {
            AppendOpening(node);
            builder.Append(node.CellRef.ToString());
            AppendClosing(node);
        }
        public override void LY(WJP node)
        {
            AppendOpening(node);
            // Text values get IAP.O(21316) on both sides. All values, Text included, are written
            // through the IAP.O(3268) format with formatProvider.
            if (node.Value is IxvoTran.Spreadsheet.Wpf.Expressions.Text)
            {
                builder.AppendFormat(IAP.O(21316));
            }
            builder.AppendFormat(formatProvider, IAP.O(3268), node.Value);
            if (node.Value is IxvoTran.Spreadsheet.Wpf.Expressions.Text)
            {
                builder.AppendFormat(IAP.O(21316));
            }
            AppendClosing(node);
        }
        public override void BY(TJP node)
        {
            AppendOpening(node);
            builder.Append(node.Identifier);
            AppendClosing(node);
        }
        public override void JY(FJP node)
        {
            AppendOpening(node);
            builder.Append(IAP.O(50246));
            // Children are laid out row by row. After each child but the last, a child that ends a
            // row of Columns gets IAP.O(34991) and any other child gets IAP.O(3265). Example,
            // Columns 2 with four children: IAP.O(3265), IAP.O(34991), IAP.O(3265). Columns must
            // be non-zero once there are two or more children.
            for (int i = 0; i < node.Children.Count; i++)
            {
                node.Children[i].OY(this);
                if (i != node.Children.Count - 1)
                {
                    if ((i + 1) % node.Columns == 0)
                    {
                        builder.Append(IAP.O(34991));
                    }
                    else
                    {
                        builder.Append(IAP.O(3265));
                    }
                }
            }
            builder.Append(IAP.O(17277));
            AppendClosing(node);
        }
        public override void IY(VJP node)
        {
            AppendOpening(node);
            // Writes Children[0], then the operator text, then Children[1], so the node needs at
            // least two children. An Op value missing from the switch puts nothing between the two
            // operands.
            node.Children[0].OY(this);
            switch (node.Op)
            {
                case (RJP.YY):
                    builder.Append(IAP.O(50249));
                    break;
                case (RJP.OY):
                    builder.Append(IAP.O(16423));
                    break;
                case (RJP.P):
                    builder.Append(IAP.O(24462));
                    break;
                case (RJP.O):
                    builder.Append(IAP.O(3259));
                    break;
                case (RJP.K):
                    builder.Append(IAP.O(752));
                    break;
                case (RJP.KY):
                    builder.Append(IAP.O(50252));
                    break;
                case (RJP.J):
                    builder.Append(IAP.O(808));
                    break;
                case (RJP.I):
                    builder.Append(IAP.O(848));
                    break;
                case (RJP.U):
                    builder.Append(IAP.O(870));
                    break;
                case (RJP.W):
                    builder.Append(IAP.O(904));
                    break;
                case (RJP.V):
                    builder.Append(IAP.O(1975));
                    break;
                case (RJP.QY):
                    builder.Append(IAP.O(780));
                    break;
                case (RJP.PY):
                    builder.Append(IAP.O(4654));
                    break;
            }
            node.Children[1].OY(this);
            AppendClosing(node);
        }
        public override void AY(ZJP node)
        {
            AppendOpening(node);
            // IsPostfix decides whether the operator text goes after or before the node.LY(this)
            // call.
            if (node.IsPostfix)
            {
                node.LY(this);
            }
            switch (node.Op)
            {
                case (EJP.O):
                    builder.Append(IAP.O(4654));
                    break;
                case (EJP.K):
                    builder.Append(IAP.O(31123));
                    break;
                case (EJP.P):
                    builder.Append(IAP.O(50249));
                    break;
            }
            if (!node.IsPostfix)
            {
                node.LY(this);
            }
            AppendClosing(node);
        }
        public override void MY(QIP node)
        {
        }
        public override void SY(YIP node)
        {
            AppendOpening(node);
            // The name comes from ULP.QY(OriginalName). The arguments sit between the same
            // IAP.O(1912) and IAP.O(1934) that wrap enclosed nodes, joined by argumentSeparator.
            // With no children only those two strings are written.
            builder.Append(ULP.QY(node.OriginalName));
            builder.Append(IAP.O(1912));
            for (int i = 0; i < node.Children.Count; i++)
            {
                node.Children[i].OY(this);
                if (i != node.Children.Count - 1)
                {
                    builder.Append(argumentSeparator);
                }
            }
            builder.Append(IAP.O(1934));
            AppendClosing(node);
        }
        /// <summary>
        /// Every printing override calls this pair around its own output, so the Enclosed wrapping
        /// nests along with the tree.
        /// </summary>
        private void AppendOpening(NJP node)
        {
            if (node.Enclosed)
            {
                builder.Append(IAP.O(1912));
            }
        }
        private void AppendClosing(NJP node)
        {
            if (node.Enclosed)
            {
                builder.Append(IAP.O(1934));
            }
        }
        /// <summary>
        /// Returns everything appended so far. A printer that has walked two trees returns both
        /// texts run together.
        /// </summary>
        public string Text
        {
            get { return builder.ToString(); }
        }
    }
}
