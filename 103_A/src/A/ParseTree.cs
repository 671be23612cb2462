/*
 * Builds, evaluates, compares and writes out expression trees for spreadsheet formulas.
 * ExpressionTreeWalker turns a parsed token tree into expression nodes, attaching each new node
 * under the one currently open and returning to the parent when a parse node is left. The nodes
 * evaluate themselves against an EvaluationContext, either as scalars or cell by cell over
 * matrices. They also accept visitors by double dispatch: each node's MM calls the visitor method
 * for its own type. Visitors built on ExpressionVisitorBase collect dependencies, rewrite cell
 * references in place, or write the tree back as text, while ExpressionCopyComparer checks whether
 * two trees match up to one uniform reference shift.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 1591

namespace A
{
    /// <summary>
    /// Node for an operator with two operands, held as Children[0] (left) and Children[1] (right);
    /// both must be present before evaluation.
    /// </summary>
    internal class BinaryOperatorExpression : IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode
    {
        /// <summary>
        /// Operator code fixed at construction and exposed read-only through Op, which the comparer
        /// and the text writer switch on.
        /// </summary>
        private QTF operation;
        public BinaryOperatorExpression(QTF op)
        {
            operation = op;
        }

        /// <summary>
        /// Returns a new node carrying the same operator; this method adds no children to it.
        /// </summary>
        protected override IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode Create()
        {
            return new BinaryOperatorExpression(operation);
        }

        /// <summary>
        /// Double dispatch: routes the visitor to its binary-operator method, so visitors choose
        /// behaviour by node type without type tests.
        /// </summary>
        internal override void MM(ExpressionVisitorBase visitor)
        {
            visitor.VM(this);
        }

        /// <summary>
        /// Reduces each operand to a scalar through the context, then applies the operator. An
        /// OverflowException thrown while combining becomes an error value instead of propagating.
        /// Operand evaluation sits outside the try, so exceptions raised there are not caught here.
        /// </summary>
        public override object Evaluate(IxvoTran.Spreadsheet.Wpf.Expressions.EvaluationContext context)
        {
            object left = context.EvaluateToScalarValue((IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode)base.Children[0]);
            object right = context.EvaluateToScalarValue((IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode)base.Children[1]);
            try {
                return FXF.V(left, right, operation, context);
            }
            catch (OverflowException) {
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.PM.HY(LCF.V(49948));
            }
        }

        /// <summary>
        /// Matrix counterpart of Evaluate: both operands are evaluated as matrix values and
        /// combined cell by cell. An overflow in any single cell discards the whole partial result
        /// and returns one error value.
        /// </summary>
        public override object EvaluateAsMatrix(IxvoTran.Spreadsheet.Wpf.Expressions.EvaluationContext context)
        {
            object left = context.EvaluateToMatrixValue((IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode)base.Children[0]);
            object right = context.EvaluateToMatrixValue((IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode)base.Children[1]);
            try {
                return ApplyToMatrices(left, right, operation, context);
            }
            catch (OverflowException) {
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.PM.HY(LCF.V(49948));
            }
        }

        /// <summary>
        /// Chooses among four cases by operand kind. Two matrices broadcast to the larger size in
        /// each dimension. A matrix with a scalar, on either side, applies the scalar to every cell
        /// in the matrix's own shape. Two scalars fall through to the plain scalar operation. Cell
        /// arrays are indexed [column, row].
        /// </summary>
        private object ApplyToMatrices(object left, object right, QTF op, IxvoTran.Spreadsheet.Wpf.Expressions.EvaluationContext context)
        {
            if (left is BGF) {
                BGF leftMatrix = (BGF)left;
                if (right is BGF) {
                    BGF rightMatrix = (BGF)right;
                    // Result size is the larger extent per dimension. Example: a left operand with
                    // 1 column and 3 rows against a right operand with 2 columns and 3 rows gives
                    // a 2x3 result, and the single left column is reused for column 1.
                    int columns = System.Math.Max(leftMatrix.Columns, rightMatrix.Columns);
                    int rows = System.Math.Max(leftMatrix.Rows, rightMatrix.Rows);
                    IxvoTran.Spreadsheet.Wpf.Expressions.Base[,] result = new IxvoTran.Spreadsheet.Wpf.Expressions.Base[columns, rows];
                    for (int column = 0; column < columns; column++) {
                        for (int row = 0; row < rows; row++) {
                            IxvoTran.Spreadsheet.Wpf.Expressions.Base leftValue = GetElement(leftMatrix, column, row);
                            IxvoTran.Spreadsheet.Wpf.Expressions.Base rightValue = GetElement(rightMatrix, column, row);
                            // GetElement returns null where a smaller operand can't be stretched,
                            // such as column 2 of a 2-column operand against a 3-column one; those
                            // cells get Error.VM instead of a computed value.
                            if (leftValue != null && rightValue != null) {
                                result[column, row] = (IxvoTran.Spreadsheet.Wpf.Expressions.Base)FXF.V(leftValue, rightValue, op, context);
                            }
                            else {
                                result[column, row] = IxvoTran.Spreadsheet.Wpf.Expressions.Error.VM;
                            }
                        }
                    }
                    return new BGF(result);
                }
                else {
                    // Scalar right operand: the result keeps the left matrix's shape and pairs
                    // each cell with the same right value, with the cell kept as the left operand
                    // so operand order is preserved.
                    int columns = leftMatrix.Columns;
                    int rows = leftMatrix.Rows;
                    IxvoTran.Spreadsheet.Wpf.Expressions.Base[,] values = leftMatrix.Value;
                    IxvoTran.Spreadsheet.Wpf.Expressions.Base[,] result = new IxvoTran.Spreadsheet.Wpf.Expressions.Base[columns, rows];
                    for (int column = 0; column < columns; column++) {
                        for (int row = 0; row < rows; row++) {
                            result[column, row] = (IxvoTran.Spreadsheet.Wpf.Expressions.Base)FXF.V(values[column, row], right, op, context);
                        }
                    }
                    return new BGF(result);
                }
            }
            else {
                // Scalar left operand with a matrix right operand: mirror of the branch above,
                // with the scalar kept on the left.
                if (right is BGF) {
                    BGF rightMatrix = (BGF)right;
                    int columns = rightMatrix.Columns;
                    int rows = rightMatrix.Rows;
                    IxvoTran.Spreadsheet.Wpf.Expressions.Base[,] values = rightMatrix.Value;
                    IxvoTran.Spreadsheet.Wpf.Expressions.Base[,] result = new IxvoTran.Spreadsheet.Wpf.Expressions.Base[columns, rows];
                    for (int column = 0; column < columns; column++) {
                        for (int row = 0; row < rows; row++) {
                            result[column, row] = (IxvoTran.Spreadsheet.Wpf.Expressions.Base)FXF.V(left, values[column, row], op, context);
                        }
                    }
                    return new BGF(result);
                }
                else {
                    // Neither side is a matrix, so this is the same scalar operation that Evaluate
                    // performs.
                    return FXF.V(left, right, op, context);
                }
            }
        }

        /// <summary>
        /// Broadcasting lookup: an index past the matrix's extent maps to 0 when that extent is 1,
        /// and yields null otherwise. Example: on a 1-column, 3-row matrix, column 4 row 2 reads
        /// [0, 2]; on a 2-column matrix, column 2 returns null.
        /// </summary>
        private IxvoTran.Spreadsheet.Wpf.Expressions.Base GetElement(BGF matrix, int column, int row)
        {
            if (column >= matrix.Columns) {
                if (matrix.Columns == 1) {
                    column = 0;
                }
                else {
                    return null;
                }
            }
            if (row >= matrix.Rows) {
                if (matrix.Rows == 1) {
                    row = 0;
                }
                else {
                    return null;
                }
            }
            return matrix.Value[column, row];
        }

        public QTF Op
        {
            get
            {
                return operation;
            }
        }
    }

    /// <summary>
    /// Node for an operator with one operand in Children[0]; the operator code decides both
    /// evaluation and whether the text writer puts the symbol before or after the operand.
    /// </summary>
    internal class UnaryOperatorExpression : IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode
    {
        private PTF operation;
        public UnaryOperatorExpression(PTF op)
        {
            operation = op;
        }

        protected override IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode Create()
        {
            return new UnaryOperatorExpression(operation);
        }

        internal override void MM(ExpressionVisitorBase visitor)
        {
            visitor.UM(this);
        }

        /// <summary>
        /// Scalar evaluation of the single operand; an OverflowException is turned into an error
        /// value, as in the binary node.
        /// </summary>
        public override object Evaluate(IxvoTran.Spreadsheet.Wpf.Expressions.EvaluationContext context)
        {
            object operand = context.EvaluateToScalarValue((IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode)base.Children[0]);
            try {
                return FXF.V(operand, operation, context);
            }
            catch (OverflowException) {
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.PM.HY(LCF.V(49948));
            }
        }

        /// <summary>
        /// The operand is evaluated as a matrix value, and ApplyToMatrix handles it whether or not
        /// it turns out to be a matrix.
        /// </summary>
        public override object EvaluateAsMatrix(IxvoTran.Spreadsheet.Wpf.Expressions.EvaluationContext context)
        {
            object operand = context.EvaluateToMatrixValue((IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode)base.Children[0]);
            try {
                return ApplyToMatrix(operand, operation, context);
            }
            catch (OverflowException) {
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.PM.HY(LCF.V(49948));
            }
        }

        /// <summary>
        /// A matrix operand yields a matrix of the same shape with the operator applied to every
        /// cell; any other value gets the scalar operation directly.
        /// </summary>
        private object ApplyToMatrix(object operand, PTF op, IxvoTran.Spreadsheet.Wpf.Expressions.EvaluationContext context)
        {
            if (operand is BGF) {
                BGF matrix = (BGF)operand;
                int columns = matrix.Columns;
                int rows = matrix.Rows;
                IxvoTran.Spreadsheet.Wpf.Expressions.Base[,] values = matrix.Value;
                IxvoTran.Spreadsheet.Wpf.Expressions.Base[,] result = new IxvoTran.Spreadsheet.Wpf.Expressions.Base[columns, rows];
                for (int column = 0; column < columns; column++) {
                    for (int row = 0; row < rows; row++) {
                        result[column, row] = (IxvoTran.Spreadsheet.Wpf.Expressions.Base)FXF.V(values[column, row], op, context);
                    }
                }
                return new BGF(result);
            }
            else {
                return FXF.V(operand, op, context);
            }
        }

        public PTF Op
        {
            get
            {
                return operation;
            }
        }

        /// <summary>
        /// True only for PTF.U, which the walker creates from FGF.LM tokens; the text writer uses
        /// it to emit the operand before the symbol.
        /// </summary>
        public bool IsPostfix
        {
            get
            {
                return operation == PTF.U;
            }
        }
    }

    /// <summary>
    /// Placeholder for an omitted argument; the walker creates it for a null parse node and never
    /// walks below it.
    /// </summary>
    internal class EmptyArgumentExpression : IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode
    {
        public EmptyArgumentExpression()
        {
        }

        protected override IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode Create()
        {
            return new EmptyArgumentExpression();
        }

        internal override void MM(ExpressionVisitorBase visitor)
        {
            visitor.XM(this);
        }

        /// <summary>
        /// Evaluates to null, so whatever consumes this argument receives null.
        /// </summary>
        public override object Evaluate(IxvoTran.Spreadsheet.Wpf.Expressions.EvaluationContext context)
        {
            return null;
        }
    }

    /// <summary>
    /// Node for a function call. Its arguments are its Children, which are handed as nodes,
    /// together with the name, to the context's InvokeFunction.
    /// </summary>
    internal class FunctionCallExpression : IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode
    {
        /// <summary>
        /// Spelling as written in the source, kept so the text writer can reproduce it.
        /// </summary>
        private string originalName;
        /// <summary>
        /// Uppercased copy used for evaluation, for comparison and for the DXF queries, so
        /// differently cased spellings of one function behave the same.
        /// </summary>
        private string name;
        public FunctionCallExpression(string text)
        {
            originalName = text;
            // ToUpper follows the current culture's casing rules.
            name = text.ToUpper();
        }

        /// <summary>
        /// The new node is built from the uppercased name, so its OriginalName is the uppercased
        /// form rather than the source spelling.
        /// </summary>
        protected override IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode Create()
        {
            return new FunctionCallExpression(name);
        }

        internal override void MM(ExpressionVisitorBase visitor)
        {
            visitor.TM(this);
        }

        /// <summary>
        /// When BM() holds, the call runs between EnterInvariant and LeaveInvariant. The finally
        /// block keeps the two calls paired even when InvokeFunction throws.
        /// </summary>
        public override object Evaluate(IxvoTran.Spreadsheet.Wpf.Expressions.EvaluationContext context)
        {
            if (BM()) {
                context.EnterInvariant();
            }
            try {
                // All argument nodes go to the context unevaluated; any evaluation of them happens
                // there.
                return context.InvokeFunction(context, name, base.Children);
            }
            finally {
                if (BM()) {
                    context.LeaveInvariant();
                }
            }
        }

        /// <summary>
        /// Each of these four predicates asks DXF about the uppercased name.
        /// ExpressionDependencyCollector reads them to decide which references it records and which
        /// flags it sets.
        /// </summary>
        public bool BM()
        {
            return DXF.JM(name);
        }

        public bool PM()
        {
            return DXF.DM(name);
        }

        public bool VM()
        {
            return DXF.HM(name);
        }

        public bool UM()
        {
            return DXF.AF(name);
        }

        public string OriginalName
        {
            get
            {
                return originalName;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }
    }

    internal class ExpressionTreeWalker : EGF<IxvoTran.Spreadsheet.Wpf.Expressions.ParseTreeNode>
    {
        private System.Collections.Generic.Stack<IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode> parents;
        /// <summary>
        /// The open node under which new expressions are added; the first node built has no parent
        /// and becomes the root that Tree returns.
        /// </summary>
        private IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode current;
        /// <summary>
        /// Culture used to parse numeric literals; a token that doesn't fit it makes double.Parse
        /// throw.
        /// </summary>
        private System.IFormatProvider formatProvider;
        public ExpressionTreeWalker(System.IFormatProvider provider)
        {
            parents = new System.Collections.Generic.Stack<IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode>();
            formatProvider = provider;
        }

        /// <summary>
        /// Builds an expression for the token type, copies the Enclosed flag, attaches it under
        /// current, pushes current and makes the new node current. A false return means the parse
        /// children are not walked, either because the node already consumed them (ranges, sheet
        /// references) or because no expression could be built.
        /// </summary>
        public override bool I(IxvoTran.Spreadsheet.Wpf.Expressions.ParseTreeNode node)
        {
            IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode expression = null;
            bool skipChildren = false;
            bool reuseCurrent = false;
            // A null parse node becomes an empty-argument node, which has no children to walk.
            if (node == null) {
                expression = new EmptyArgumentExpression();
                skipChildren = true;
            }
            else {
                switch (node.Token.Type) {
                    case FGF.PM:
                        expression = new FunctionCallExpression(node.Token.Text);
                        break;
                    case FGF.YM:
                        // A single cell reference is built straight from the token text; any
                        // children are still walked.
                        expression = new ATF(new IxvoTran.Spreadsheet.Wpf.CellRef(node.Token.Text));
                        break;
                    // A range token carries its two corner tokens as children; both are read here
                    // into one reference, so they are not walked separately.
                    case FGF.AF:
                        expression = new ATF(IxvoTran.Spreadsheet.Wpf.CellRef.FromRange(node.Children[0].Token.Text, node.Children[1].Token.Text, null));
                        skipChildren = true;
                        break;
                    // Sheet-qualified reference: Children[0] is the sheet token and Children[1] is
                    // the target, which may be a range, a name (FGF.MM) or a single cell. Every
                    // form is built in one step, so the children are skipped.
                    case FGF.HM:
                        var sheet = node.Children[0];
                        var target = node.Children[1];
                        if (target.Token.Type == FGF.AF) {
                            expression = new ATF(IxvoTran.Spreadsheet.Wpf.CellRef.FromRange(target.Children[0].Token.Text, target.Children[1].Token.Text, sheet.Token.Text));
                        }
                        else if (target.Token.Type == FGF.MM) {
                            // For a sheet-qualified name only the name text is kept; the sheet
                            // token is not used in this case.
                            expression = new FTF(target.Token.Text);
                        }
                        else {
                            // Single cell on a named sheet.
                            expression = new ATF(new IxvoTran.Spreadsheet.Wpf.CellRef(new IxvoTran.Spreadsheet.Wpf.CellIndex(target.Token.Text), sheet.Token.Text));
                        }
                        skipChildren = true;
                        break;
                    // Both numeric token kinds become number constants parsed with formatProvider,
                    // so a decimal separator in the literal must match that culture.
                    case FGF.VM:
                        expression = new MTF(new IxvoTran.Spreadsheet.Wpf.Expressions.Number(double.Parse(node.Token.Text, formatProvider)));
                        break;
                    case FGF.UM:
                        expression = new MTF(new IxvoTran.Spreadsheet.Wpf.Expressions.Number(double.Parse(node.Token.Text, formatProvider)));
                        break;
                    case FGF.XM:
                        expression = new MTF(new IxvoTran.Spreadsheet.Wpf.Expressions.Text(node.Token.Text));
                        break;
                    case FGF.MM:
                        expression = new FTF(node.Token.Text);
                        break;
                    case FGF.FM:
                        expression = new FTF(node.Token.Text);
                        break;
                    // Each of these token kinds maps to one fixed binary operator code; the text
                    // writer's switch on Op maps the codes back to symbols.
                    case FGF.IM:
                        expression = new BinaryOperatorExpression(QTF.P);
                        break;
                    case FGF.DM:
                        expression = new BinaryOperatorExpression(QTF.V);
                        break;
                    case FGF.OM:
                        expression = new BinaryOperatorExpression(QTF.U);
                        break;
                    case FGF.NM:
                        expression = new BinaryOperatorExpression(QTF.K);
                        break;
                    case FGF.JM:
                        expression = new BinaryOperatorExpression(QTF.I);
                        break;
                    case FGF.ZM:
                        expression = new BinaryOperatorExpression(QTF.O);
                        break;
                    case FGF.SM:
                        expression = new BinaryOperatorExpression(QTF.W);
                        break;
                    case FGF.KM:
                        expression = new BinaryOperatorExpression(QTF.J);
                        break;
                    case FGF.WM:
                        expression = new BinaryOperatorExpression(QTF.AM);
                        break;
                    case FGF.TM:
                        expression = new BinaryOperatorExpression(QTF.YM);
                        break;
                    case FGF.GM:
                        expression = new BinaryOperatorExpression(QTF.EM);
                        break;
                    // This token serves two operators: with one child it is unary, otherwise
                    // binary. The text writer emits the same symbol for both forms (QTF.MM and
                    // PTF.P here, QTF.FM and PTF.V below).
                    case FGF.CM:
                        if (node.Children.Count == 1) {
                            expression = new UnaryOperatorExpression(PTF.P);
                        }
                        else {
                            expression = new BinaryOperatorExpression(QTF.MM);
                        }
                        break;
                    case FGF.RM:
                        if (node.Children.Count == 1) {
                            expression = new UnaryOperatorExpression(PTF.V);
                        }
                        else {
                            expression = new BinaryOperatorExpression(QTF.FM);
                        }
                        break;
                    case FGF.LM:
                        expression = new UnaryOperatorExpression(PTF.U);
                        break;
                    // Array literal: rows is the number of child rows, and columns is taken from
                    // the first row only, so an empty literal gets 0 by 0. The children are still
                    // walked.
                    case FGF.J:
                        int rows = node.Children.Count;
                        int columns = 0;
                        if (rows > 0) {
                            columns = node.Children[0].Children.Count;
                        }
                        // YTF takes columns first, then rows.
                        expression = new YTF(columns, rows);
                        break;
                    // This token adds no node. current is reused, is not added as a child of
                    // itself, and is pushed so that O restores the same node, so the token's
                    // children attach directly to the enclosing expression. If there is no current
                    // node yet, expression stays null and the token is skipped.
                    case FGF.AM:
                        expression = current;
                        reuseCurrent = true;
                        break;
                }
            }
            // Unrecognised token types end here without touching parents, so nothing is pushed and
            // nothing is built beneath them.
            if (expression == null) {
                return false;
            }
            // Keeps the grouping from the source so the text writer can wrap the node again.
            if (node != null && node.Enclosed) {
                expression.Enclosed = true;
            }
            // The root is never pushed. Every later node is attached (unless reused) and its
            // parent is saved so that O can return to it.
            if (current != null) {
                if (!reuseCurrent) {
                    current.Children.Add(expression);
                }
                parents.Push(current);
            }
            current = expression;
            return !skipChildren;
        }

        /// <summary>
        /// Returns to the saved parent. With an empty stack current stays as it is, so after
        /// leaving the root, Tree still returns the root.
        /// </summary>
        public override void O(IxvoTran.Spreadsheet.Wpf.Expressions.ParseTreeNode node)
        {
            if (parents.Count > 0) {
                current = parents.Pop();
            }
        }

        /// <summary>
        /// The complete tree once the walk has finished; partway through a walk it is the node
        /// currently open.
        /// </summary>
        public IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode Tree
        {
            get
            {
                return current;
            }
        }
    }

    /// <summary>
    /// Decides whether two expression trees are the same formula apart from cell references, all of
    /// which differ by one common column and row offset.
    /// </summary>
    internal class ExpressionCopyComparer
    {
        public ExpressionCopyComparer()
        {
        }

        /// <summary>
        /// True when the trees match; the offset found is discarded.
        /// </summary>
        public bool P(IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode first, IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode second)
        {
            ExpressionShift<int> offset = null;
            return Compare(first, second, ref offset);
        }

        /// <summary>
        /// Returns the common offset, or null when the trees differ. Null also comes back when the
        /// trees match with every reference identical, because an offset is only created for a pair
        /// of references that differ.
        /// </summary>
        public ExpressionShift<int> V(IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode first, IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode second)
        {
            ExpressionShift<int> offset = null;
            Compare(first, second, ref offset);
            return offset;
        }

        /// <summary>
        /// Compares depth-first, left to right: same runtime type, then the payload for that node
        /// kind, then the same child count and each child pair recursively. offset is shared by ref
        /// through the whole recursion, so the first differing reference fixes it and every later
        /// one must agree; any mismatch clears it and returns false.
        /// </summary>
        private bool Compare(IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode first, IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode second, ref ExpressionShift<int> offset)
        {
            if (first.GetType() != second.GetType()) {
                offset = null;
                return false;
            }
            if (first is ATF) {
                IxvoTran.Spreadsheet.Wpf.CellRef firstRef = ((ATF)first).CellRef;
                IxvoTran.Spreadsheet.Wpf.CellRef secondRef = ((ATF)second).CellRef;
                // References that are equal under != need no offset. Otherwise they must share a
                // sheet name and have equal width and height, and their top-left difference
                // becomes the offset or must equal it. Example: Left 1, Top 1 against Left 3, Top
                // 4 gives (2, 3); a later pair Left 5, Top 5 against Left 7, Top 8 agrees, while
                // Left 5, Top 5 against Left 6, Top 8 gives (1, 3) and fails.
                if (firstRef != secondRef) {
                    if (!IxvoTran.Spreadsheet.Wpf.Utilities.SameName(firstRef.SheetRef, secondRef.SheetRef) || firstRef.Width != secondRef.Width || firstRef.Height != secondRef.Height) {
                        offset = null;
                        return false;
                    }
                    int dx = secondRef.Left - firstRef.Left;
                    int dy = secondRef.Top - firstRef.Top;
                    if (offset == null) {
                        offset = new ExpressionShift<int>(dx, dy);
                    }
                    else if (offset.DX != dx || offset.DY != dy) {
                        offset = null;
                        return false;
                    }
                }
            }
            else if (first is MTF) {
                MTF firstValue = (MTF)first;
                MTF secondValue = (MTF)second;
                // Constants must be equal by the value's Equals.
                if (!firstValue.Value.Equals(secondValue.Value)) {
                    offset = null;
                    return false;
                }
            }
            else if (first is FTF) {
                FTF firstIdentifier = (FTF)first;
                FTF secondIdentifier = (FTF)second;
                // Identifiers are compared with SameName, as sheet names are above.
                if (!IxvoTran.Spreadsheet.Wpf.Utilities.SameName(firstIdentifier.Identifier, secondIdentifier.Identifier)) {
                    offset = null;
                    return false;
                }
            }
            else if (first is YTF) {
            }
            else if (first is BinaryOperatorExpression) {
                BinaryOperatorExpression firstBinary = (BinaryOperatorExpression)first;
                BinaryOperatorExpression secondBinary = (BinaryOperatorExpression)second;
                if (firstBinary.Op != secondBinary.Op) {
                    offset = null;
                    return false;
                }
            }
            else if (first is UnaryOperatorExpression) {
                UnaryOperatorExpression firstUnary = (UnaryOperatorExpression)first;
                UnaryOperatorExpression secondUnary = (UnaryOperatorExpression)second;
                if (firstUnary.Op != secondUnary.Op) {
                    offset = null;
                    return false;
                }
            }
            else if (first is EmptyArgumentExpression) {
            }
            else if (first is FunctionCallExpression) {
                // Both names are already uppercased, so this ordinal comparison ignores the casing
                // of the source.
                FunctionCallExpression firstFunction = (FunctionCallExpression)first;
                FunctionCallExpression secondFunction = (FunctionCallExpression)second;
                if (firstFunction.Name != secondFunction.Name) {
                    offset = null;
                    return false;
                }
            }
            // For array literals and empty arguments, which get no payload check above, this count
            // and the children are all that is compared.
            if (first.Children.Count != second.Children.Count) {
                offset = null;
                return false;
            }
            for (int i = 0; i < first.Children.Count; i++) {
                // A failing child aborts at once, so later siblings are not compared.
                if (!Compare((IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode)first.Children[i], (IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode)second.Children[i], ref offset)) {
                    offset = null;
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Plain pair of column and row offsets; the comparer fills it with the shift between two
    /// matching trees.
    /// </summary>
    internal class ExpressionShift<T0>
    {
        private T0 dx;
        private T0 dy;
        public ExpressionShift()
        {
        }

        public ExpressionShift(T0 dx, T0 dy)
        {
            DX = dx;
            DY = dy;
        }

        public T0 DX
        {
            get
            {
                return dx;
            }
            set
            {
                dx = value;
            }
        }

        public T0 DY
        {
            get
            {
                return dy;
            }
            set
            {
                dy = value;
            }
        }
    }

    /// <summary>
    /// Base visitor: each typed method funnels into YM, which hands the visitor to node.FM. A
    /// derived visitor overrides a typed method to act on one node kind, or YM to act around every
    /// node. Overriding a typed method without calling base skips the YM call for that node.
    /// </summary>
    internal abstract class ExpressionVisitorBase
    {
        protected ExpressionVisitorBase()
        {
        }

        /// <summary>
        /// Common path for every node kind; overriding it, as the dependency collector does, wraps
        /// work around each node's FM call.
        /// </summary>
        protected virtual void YM(IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode node)
        {
            node.FM(this);
        }

        public virtual void EM(ATF node)
        {
            YM(node);
        }

        public virtual void QM(MTF node)
        {
            YM(node);
        }

        public virtual void BM(FTF node)
        {
            YM(node);
        }

        public virtual void PM(YTF node)
        {
            YM(node);
        }

        public virtual void VM(BinaryOperatorExpression node)
        {
            YM(node);
        }

        public virtual void UM(UnaryOperatorExpression node)
        {
            YM(node);
        }

        public virtual void XM(EmptyArgumentExpression node)
        {
            YM(node);
        }

        public virtual void TM(FunctionCallExpression node)
        {
            YM(node);
        }
    }

    /// <summary>
    /// Gathers the cell references a tree reads, the identifiers it names, and three flags taken
    /// from its function calls. Nothing is reset, so reusing one instance accumulates results
    /// across trees.
    /// </summary>
    internal class ExpressionDependencyCollector : ExpressionVisitorBase
    {
        /// <summary>
        /// Nodes whose YM call is still in progress, innermost on top; a reference uses it to see
        /// which function calls enclose it.
        /// </summary>
        private Stack<IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode> path;
        /// <summary>
        /// Set semantics drop repeated references, using CellRef's equality.
        /// </summary>
        private HashSet<IxvoTran.Spreadsheet.Wpf.CellRef> dependencies;
        private HashSet<string> identifiers;
        private bool isVolatile;
        private bool isDynamic;
        private bool isCustom;
        public ExpressionDependencyCollector()
        {
            path = new System.Collections.Generic.Stack<IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode>();
            dependencies = new System.Collections.Generic.HashSet<IxvoTran.Spreadsheet.Wpf.CellRef>();
            identifiers = new System.Collections.Generic.HashSet<string>();
            isVolatile = false;
            isDynamic = false;
            isCustom = false;
        }

        /// <summary>
        /// Pushes the node before the base call and pops it after, so the node stays on path while
        /// its FM call runs.
        /// </summary>
        protected override void YM(IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode node)
        {
            path.Push(node);
            base.YM(node);
            path.Pop();
        }

        /// <summary>
        /// Skips the reference when any node still on path is a function call whose BM() is true,
        /// and records it otherwise. The base call has already popped this node, so only enclosing
        /// nodes are checked.
        /// </summary>
        public override void EM(ATF node)
        {
            base.EM(node);
            foreach (IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode ancestor in path) {
                FunctionCallExpression function = ancestor as FunctionCallExpression;
                if (function != null && function.BM()) {
                    return;
                }
            }
            dependencies.Add(node.CellRef);
        }

        /// <summary>
        /// Records each identifier once; strings compare by default ordinal, case-sensitive
        /// equality.
        /// </summary>
        public override void BM(FTF node)
        {
            base.BM(node);
            identifiers.Add(node.Identifier);
        }

        /// <summary>
        /// Each flag only ever turns on: one matching call anywhere in the visit is enough, and
        /// later calls never clear it.
        /// </summary>
        public override void TM(FunctionCallExpression node)
        {
            base.TM(node);
            if (node.PM()) {
                isVolatile = true;
            }
            if (node.VM()) {
                isDynamic = true;
            }
            if (node.UM()) {
                isCustom = true;
            }
        }

        public System.Collections.Generic.IEnumerable<IxvoTran.Spreadsheet.Wpf.CellRef> Dependencies
        {
            get
            {
                return dependencies;
            }
        }

        public System.Collections.Generic.IEnumerable<string> Identifiers
        {
            get
            {
                return identifiers;
            }
        }

        public bool IsVolatile
        {
            get
            {
                return isVolatile;
            }
        }

        public bool IsDynamic
        {
            get
            {
                return isDynamic;
            }
        }

        public bool IsCustom
        {
            get
            {
                return isCustom;
            }
        }
    }

    /// <summary>
    /// Rewrites every cell reference it visits, in place, through the supplied function, noting
    /// whether any reference changed and collecting the rewritten ones. Unlike the dependency
    /// collector it does not look at enclosing function calls, so references under every function
    /// are collected.
    /// </summary>
    internal class ExpressionReferenceTranslator : ExpressionVisitorBase
    {
        private Func<IxvoTran.Spreadsheet.Wpf.CellRef, IxvoTran.Spreadsheet.Wpf.CellRef> transform;
        private HashSet<IxvoTran.Spreadsheet.Wpf.CellRef> dependencies;
        private bool causedChanges;
        public ExpressionReferenceTranslator(Func<IxvoTran.Spreadsheet.Wpf.CellRef, IxvoTran.Spreadsheet.Wpf.CellRef> transform)
        {
            this.transform = transform;
            dependencies = new System.Collections.Generic.HashSet<IxvoTran.Spreadsheet.Wpf.CellRef>();
        }

        /// <summary>
        /// The node's CellRef is replaced by the transform's result, and object.Equals against the
        /// old value decides whether this counts as a change.
        /// </summary>
        public override void EM(ATF node)
        {
            base.EM(node);
            IxvoTran.Spreadsheet.Wpf.CellRef original = node.CellRef;
            node.CellRef = transform(node.CellRef);
            if (!object.Equals(original, node.CellRef)) {
                causedChanges = true;
            }
            // The reference after rewriting is recorded, not the original.
            dependencies.Add(node.CellRef);
        }

        public System.Collections.Generic.IEnumerable<IxvoTran.Spreadsheet.Wpf.CellRef> Dependencies
        {
            get
            {
                return dependencies;
            }
        }

        /// <summary>
        /// Stays true once any reference has changed; it is never reset.
        /// </summary>
        public bool CausedChanges
        {
            get
            {
                return causedChanges;
            }
        }
    }

    /// <summary>
    /// Writes a tree back out as formula text, appending to one builder as nodes are visited.
    /// </summary>
    internal class ExpressionTextWriter : ExpressionVisitorBase
    {
        private System.Text.StringBuilder builder;
        private System.IFormatProvider formatProvider;
        /// <summary>
        /// Argument separator for function calls, chosen once per culture in the constructor.
        /// </summary>
        private string separator;
        public ExpressionTextWriter(System.IFormatProvider provider)
        {
            formatProvider = provider;
            builder = new System.Text.StringBuilder();
            // LCF.V(3262) is the separator by default. When the culture's decimal separator is
            // that same string, LCF.V(3265) is used instead, so argument separators can't be mixed
            // up with decimal separators. The provider must supply a NumberFormatInfo.
            if (((System.Globalization.NumberFormatInfo)provider.GetFormat(typeof(System.Globalization.NumberFormatInfo))).NumberDecimalSeparator == LCF.V(3262)) {
                separator = LCF.V(3265);
            }
            else {
                separator = LCF.V(3262);
            }
        }

        /// <summary>
        /// References are written through CellRef.ToString, so they reflect any rewriting done by a
        /// translator.
        /// </summary>
        public override void EM(ATF node)
        {
            OpenParenthesis(node);
            builder.Append(node.CellRef.ToString());
            CloseParenthesis(node);
        }

        /// <summary>
        /// Text constants get the same delimiter string on both sides. Every constant is formatted
        /// through formatProvider, so numbers follow the same culture the walker used to parse
        /// them.
        /// </summary>
        public override void QM(MTF node)
        {
            OpenParenthesis(node);
            if ((object)node.Value is IxvoTran.Spreadsheet.Wpf.Expressions.Text) {
                builder.AppendFormat(LCF.V(21535), new object[0]);
            }
            builder.AppendFormat(formatProvider, LCF.V(3268), node.Value);
            if ((object)node.Value is IxvoTran.Spreadsheet.Wpf.Expressions.Text) {
                builder.AppendFormat(LCF.V(21535), new object[0]);
            }
            CloseParenthesis(node);
        }

        public override void BM(FTF node)
        {
            OpenParenthesis(node);
            builder.Append(node.Identifier);
            CloseParenthesis(node);
        }

        /// <summary>
        /// Children are written in order and broken into rows by Columns: after each child comes a
        /// row separator when the next index starts a new row, otherwise a column separator.
        /// Example: Columns 3 with 6 children writes column, column, row, column, column, and
        /// nothing after the last child. The column separator is the fixed LCF.V(3265), not the
        /// culture-chosen one.
        /// </summary>
        public override void PM(YTF node)
        {
            OpenParenthesis(node);
            builder.Append(LCF.V(50621));
            for (int i = 0; i < node.Children.Count; i++) {
                node.Children[i].MM(this);
                if (i != node.Children.Count - 1) {
                    if ((i + 1) % node.Columns == 0) {
                        builder.Append(LCF.V(35239));
                    }
                    else {
                        builder.Append(LCF.V(3265));
                    }
                }
            }
            builder.Append(LCF.V(17496));
            CloseParenthesis(node);
        }

        /// <summary>
        /// Infix order: left child, operator symbol chosen by Op, right child. An Op not listed
        /// appends no symbol.
        /// </summary>
        public override void VM(BinaryOperatorExpression node)
        {
            OpenParenthesis(node);
            node.Children[0].MM(this);
            switch (node.Op) {
                case QTF.MM:
                    builder.Append(LCF.V(50624));
                    break;
                case QTF.YM:
                    builder.Append(LCF.V(16642));
                    break;
                case QTF.P:
                    builder.Append(LCF.V(24681));
                    break;
                case QTF.V:
                    builder.Append(LCF.V(3259));
                    break;
                case QTF.U:
                    builder.Append(LCF.V(752));
                    break;
                case QTF.EM:
                    builder.Append(LCF.V(50627));
                    break;
                case QTF.K:
                    builder.Append(LCF.V(808));
                    break;
                case QTF.I:
                    builder.Append(LCF.V(848));
                    break;
                case QTF.O:
                    builder.Append(LCF.V(870));
                    break;
                case QTF.W:
                    builder.Append(LCF.V(904));
                    break;
                case QTF.J:
                    builder.Append(LCF.V(1975));
                    break;
                case QTF.AM:
                    builder.Append(LCF.V(780));
                    break;
                case QTF.FM:
                    builder.Append(LCF.V(4654));
                    break;
            }
            node.Children[1].MM(this);
            CloseParenthesis(node);
        }

        /// <summary>
        /// Postfix operators write the operand (through FM) before the symbol, and prefix ones
        /// write it after.
        /// </summary>
        public override void UM(UnaryOperatorExpression node)
        {
            OpenParenthesis(node);
            if (node.IsPostfix) {
                node.FM(this);
            }
            switch (node.Op) {
                case PTF.V:
                    builder.Append(LCF.V(4654));
                    break;
                case PTF.U:
                    builder.Append(LCF.V(31342));
                    break;
                case PTF.P:
                    builder.Append(LCF.V(50624));
                    break;
            }
            if (!node.IsPostfix) {
                node.FM(this);
            }
            CloseParenthesis(node);
        }

        /// <summary>
        /// Omitted arguments write nothing, so the separators around them appear side by side.
        /// </summary>
        public override void XM(EmptyArgumentExpression node)
        {
        }

        /// <summary>
        /// Writes the escaped OriginalName, so the source casing is kept, then the arguments
        /// between LCF.V(1912) and LCF.V(1934), joined by the culture-chosen separator.
        /// </summary>
        public override void TM(FunctionCallExpression node)
        {
            OpenParenthesis(node);
            builder.Append(IxvoTran.Spreadsheet.Wpf.Utilities.EscapeFunctionName(node.OriginalName));
            builder.Append(LCF.V(1912));
            for (int i = 0; i < node.Children.Count; i++) {
                node.Children[i].MM(this);
                if (i != node.Children.Count - 1) {
                    builder.Append(separator);
                }
            }
            builder.Append(LCF.V(1934));
            CloseParenthesis(node);
        }

        /// <summary>
        /// Enclosed nodes are wrapped in LCF.V(1912) and LCF.V(1934), the same strings used around
        /// function arguments.
        /// </summary>
        private void OpenParenthesis(IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode node)
        {
            if (node.Enclosed) {
                builder.Append(LCF.V(1912));
            }
        }

        private void CloseParenthesis(IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionTreeNode node)
        {
            if (node.Enclosed) {
                builder.Append(LCF.V(1934));
            }
        }

        /// <summary>
        /// The builder is never cleared, so a second visit appends to the text of the first.
        /// </summary>
        public string Text
        {
            get
            {
                return builder.ToString();
            }
        }
    }

    /// <summary>
    /// Function help read from an XML document embedded in the assembly; every query goes to the
    /// XmlInformationProvider built once in the constructor.
    /// </summary>
    internal class EmbeddedFunctionHelpProvider : IxvoTran.Spreadsheet.Wpf.Expressions.IInformationProvider
    {
        private IxvoTran.Spreadsheet.Wpf.Expressions.XmlInformationProvider provider;
        public EmbeddedFunctionHelpProvider()
        {
            // The resource is looked up by name in the assembly that defines this type. If it is
            // not found, the stream is null and the StreamReader constructor throws.
            System.IO.Stream stream = GetType().Assembly.GetManifestResourceStream(LCF.V(50630));
            try {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(stream)) {
                    provider = IxvoTran.Spreadsheet.Wpf.Expressions.XmlInformationProvider.Create(System.Xml.Linq.XDocument.Load(reader));
                }
            }
            finally {
                // Covers the case where creating the reader fails before it owns the stream;
                // disposing a stream the reader has already closed has no further effect.
                if (stream != null) {
                    stream.Dispose();
                }
            }
        }

        public System.Collections.Generic.IEnumerable<string> GetFunctions()
        {
            return provider.GetFunctions();
        }

        public string GetFunctionSummary(string name)
        {
            return provider.GetFunctionSummary(name);
        }

        public object GetFunctionInformation(string name)
        {
            return provider.GetFunctionInformation(name);
        }
    }

    /// <summary>
    /// Help record for one function: the name is fixed at construction, and the other properties
    /// are filled in through setters.
    /// </summary>
    internal class FunctionHelpEntry
    {
        private string name;
        private string summary;
        private string example;
        private bool isAggregate;
        /// <summary>
        /// Starts as an empty list and can't be replaced from outside, so callers add parameters to
        /// this same instance.
        /// </summary>
        private IList<FunctionParameterHelp> parameters;
        public FunctionHelpEntry(string name)
        {
            Name = name;
            Parameters = new List<FunctionParameterHelp>();
        }

        public string Name
        {
            get
            {
                return name;
            }
            private set
            {
                name = value;
            }
        }

        public string Summary
        {
            get
            {
                return summary;
            }
            set
            {
                summary = value;
            }
        }

        public string Example
        {
            get
            {
                return example;
            }
            set
            {
                example = value;
            }
        }

        public bool IsAggregate
        {
            get
            {
                return isAggregate;
            }
            set
            {
                isAggregate = value;
            }
        }

        public IList<FunctionParameterHelp> Parameters
        {
            get
            {
                return parameters;
            }
            private set
            {
                parameters = value;
            }
        }
    }

    /// <summary>
    /// Help record for one parameter, named at construction; the other properties stay null or
    /// false until they are set.
    /// </summary>
    internal class FunctionParameterHelp
    {
        private string name;
        private string summary;
        private bool isOptional;
        private bool isSequenceStart;
        public FunctionParameterHelp(string name)
        {
            Name = name;
        }

        public string Name
        {
            get
            {
                return name;
            }
            private set
            {
                name = value;
            }
        }

        public string Summary
        {
            get
            {
                return summary;
            }
            set
            {
                summary = value;
            }
        }

        public bool IsOptional
        {
            get
            {
                return isOptional;
            }
            set
            {
                isOptional = value;
            }
        }

        public bool IsSequenceStart
        {
            get
            {
                return isSequenceStart;
            }
            set
            {
                isSequenceStart = value;
            }
        }
    }
}
