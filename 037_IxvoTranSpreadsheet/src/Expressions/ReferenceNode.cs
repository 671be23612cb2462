
namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Represent a node holding a cell or range reference.
    /// </summary>
    internal class ReferenceNode : ExpressionTreeNode
    {
        private Reference reference;

        /// <summary>
        /// Initializes a new instance of the ReferenceNode class with the specified cell reference.
        /// </summary>
        public ReferenceNode(CellRef cellRef)
        {
            // The CellRef is wrapped once, and Evaluate hands out this same Reference object on
            // every call.
            this.reference = new Reference(cellRef);
        }

        /// <summary>
        /// Creates a new instance of ReferenceNode.
        /// </summary>
        protected override ExpressionTreeNode Create()
        {
            return new ReferenceNode(this.CellRef);
        }

        /// <summary>
        /// Gets or sets the reference this instance represents.
        /// </summary>
        public CellRef CellRef
        {
            get { return this.reference.Value; }
            // Setting replaces the wrapper, so Reference objects returned earlier keep the old
            // cell reference.
            set { this.reference = new Reference(value); }
        }

        /// <summary>
        /// Allows the visitor to perform an operation on this node without having to determine its exact type.
        /// </summary>
        internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
        {
            visitor.VisitReferenceNode(this);
        }

        /// <summary>
        /// Evaluates the contained reference.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability",
          "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed.")]
        public override object Evaluate(EvaluationContext context)
        {
            // The Reference itself is returned, not the cell contents; resolving it to a value is
            // left to the caller.
            return this.reference;
        }
    }
}
