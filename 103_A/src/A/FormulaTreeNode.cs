using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// An abstract class serving as a base for the expression parse tree node classes.
    /// </summary>
    internal abstract class FormulaTreeNode
    {
        #region Fields
        private bool enclosed;
        private List<FormulaTreeNode> children;
        #endregion

        #region Methods
        /// <summary>
        /// Creates a bare copy of this node without its children; Clone adds the copied children.
        /// </summary>
        protected abstract FormulaTreeNode Create();

        public abstract void Accept(PUD visitor);

        public abstract object Evaluate(CFD evaluator);
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a Node instance.
        /// </summary>
        protected FormulaTreeNode()
        {
            children = new List<FormulaTreeNode>();
        }

        /// <summary>
        /// Makes a copy of this node.
        /// </summary>
        /// <returns>A copy of this node.</returns>
        public virtual FormulaTreeNode Clone()
        {
            // Children are copied recursively, so the copy shares no child nodes with the
            // original. The Enclosed flag is carried over explicitly because Create does not set it.
            FormulaTreeNode copy = Create();
            copy.Enclosed = Enclosed;
            foreach (FormulaTreeNode child in children)
            {
                copy.children.Add(child.Clone());
            }
            return copy;
        }

        /// <summary>
        /// Accepts a visitor which is expected to process all nodes
        /// in the parse tree.
        /// </summary>
        /// <param name="visitor">Parse tree visitor.</param>
        public void AcceptChildren(PUD visitor)
        {
            // Only the direct children are visited here; deeper nodes depend on each visitor
            // callback continuing the walk.
            foreach (FormulaTreeNode node in children)
            {
                node.Accept(visitor);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the list of this node's children.
        /// </summary>
        public List<FormulaTreeNode> Children
        {
            get { return children; }
        }

        /// <summary>
        /// Gets or sets a <b>Boolean</b> indicating whether this node was enclosed in parentheses.
        /// </summary>
        public bool Enclosed
        {
            get { return enclosed; }
            set { enclosed = value; }
        }
        #endregion
    }

    /// <summary>
    /// Parse tree node corresponding to a cell reference with no column/row anchoring.
    /// </summary>
    internal class FormulaReferenceNode : FormulaTreeNode
    {
        #region Constructors
        /// <summary>
        /// Constructs a cell reference node.
        /// </summary>
        /// <param name="cellRef">The referenced cells.</param>
        public FormulaReferenceNode(CellRef cellRef)
        {
            reference = new Reference(cellRef);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds a new Reference from the same CellRef rather than sharing the field.
        /// </summary>
        protected override FormulaTreeNode Create()
        {
            return new FormulaReferenceNode(CellRef);
        }

        /// <inheritdoc />
        public override void Accept(PUD visitor)
        {
            visitor.CB(this);
        }

        /// <inheritdoc />
        public override object Evaluate(CFD evaluator)
        {
            // The node yields the Reference wrapper, not the cell values; resolving them is left
            // to the caller.
            return reference;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the cell reference represented by this node.
        /// </summary>
        public CellRef CellRef
        {
            get { return reference.Value; }
            // The setter wraps the new cell reference in a new Reference object, so a Reference
            // already returned by Evaluate is not changed.
            set { reference = new Reference(value); }
        }
        #endregion

        #region Fields
        private Reference reference;
        #endregion
    }

    /// <summary>
    /// Parse tree node representing a value.
    /// </summary>
    internal class FormulaValueNode : FormulaTreeNode
    {
        #region Constructors
        /// <summary>
        /// Constructs a value node.
        /// </summary>
        /// <param name="value">The stored value.</param>
        public FormulaValueNode(Base value)
        {
            this.value = value;
        }
        #endregion

        #region Methods
        protected override FormulaTreeNode Create()
        {
            return new FormulaValueNode(value);
        }

        /// <inheritdoc />
        public override void Accept(PUD visitor)
        {
            visitor.MB(this);
        }

        /// <inheritdoc />
        public override object Evaluate(CFD evaluator)
        {
            return value;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the value represented by this node.
        /// </summary>
        public Base Value
        {
            get { return value; }
        }
        #endregion

        #region Fields
        private Base value;
        #endregion
    }

    /// <summary>
    /// Parse tree node containing an identifier string.
    /// </summary>
    internal class FormulaIdentifierNode : FormulaTreeNode
    {
        #region Constructors
        /// <summary>
        /// Constructs an identifier node.
        /// </summary>
        /// <param name="identifier">The identifier the parse tree node will represent.</param>
        public FormulaIdentifierNode(string identifier)
        {
            this.identifier = identifier;
        }
        #endregion

        #region Methods
        protected override FormulaTreeNode Create()
        {
            return new FormulaIdentifierNode(identifier);
        }

        /// <inheritdoc />
        public override void Accept(PUD visitor)
        {
            visitor.NB(this);
        }

        /// <inheritdoc />
        public override object Evaluate(CFD evaluator)
        {
            // Identifiers are resolved when the tree is evaluated, not while it is built.
            return evaluator.EvaluateIdentifier(evaluator, identifier);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the identifier represented by this parse tree node.
        /// </summary>
        public string Identifier
        {
            get { return identifier; }
        }
        #endregion

        #region Fields
        private string identifier;
        #endregion
    }

    /// <summary>
    /// Parse tree node representing an array.
    /// </summary>
    internal class FormulaArrayNode : FormulaTreeNode
    {
        #region Constructors
        /// <summary>
        /// Constructs an array node.
        /// </summary>
        /// <param name="columns">The columns in the array.</param>
        /// <param name="rows">The rows in the array.</param>
        public FormulaArrayNode(int columns, int rows)
        {
            this.columns = columns;
            this.rows = rows;
        }
        #endregion

        #region Methods
        protected override FormulaTreeNode Create()
        {
            return new FormulaArrayNode(columns, rows);
        }

        /// <inheritdoc />
        public override void Accept(PUD visitor)
        {
            visitor.KB(this);
        }

        /// <inheritdoc />
        public override object Evaluate(CFD evaluator)
        {
            // The first array index is the column and the second is the row.
            Base[,] values = new Base[columns, rows];
            for (int i = 0; i < Children.Count; i++)
            {
                // Children are laid out row by row. For example, with 3 columns, child 4 goes to
                // column 1, row 1.
                values[i % columns, i / columns] = evaluator.IB<Base>(Children[i]);
            }
            return new DLD(values);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the number of columns in the array.
        /// </summary>
        public int Columns
        {
            get { return columns; }
        }

        /// <summary>
        /// Gets the number of rows in the array.
        /// </summary>
        public int Rows
        {
            get { return rows; }
        }
        #endregion

        private int columns;
        private int rows;
    }
}
