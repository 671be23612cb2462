using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    /// <summary>
    /// This class represents a node in a parse tree.
    /// </summary> 
    internal class ParseNode
    {
        /// <summary>
        /// The token corresponding to the node.
        /// </summary>
        private ExpressionToken token;

        /// <summary>
        /// List of all child nodes.
        /// </summary>
        private List<ParseNode> children;

        /// <summary>
        /// Indicates that the expression tree represented by this node
        /// is enclosed in parenthesis.
        /// </summary>
        private bool enclosed;

        /// <summary>
        /// Construct a node without a token.
        /// </summary>
        public ParseNode() : this(null) { }

        /// <summary>
        /// Construct a node with the specified token.
        /// </summary>
        /// <param name="token">
        /// Corresponding token.
        /// </param>
        public ParseNode(ExpressionToken token)
        {
            this.token = token;
            this.children = new List<ParseNode>();
        }

        /// <summary>
        /// Walk the parse tree and invoke the user callback on the nodes.
        /// </summary>
        /// <param name="walker">
        /// Delegate encapsulating some logic to be executed on the nodes.
        /// </param>
        public void Walk(WalkFunction<ParseNode> walker)
        {
            if (walker.TryVisit(this))
            {
                foreach (ParseNode child in children)
                {
                    if (child == null)
                    {
                        walker.TryVisit(null);
                        walker.TryPostVisit(null);
                    }
                    else
                    {
                        child.Walk(walker);
                    }
                }
            }

            walker.TryPostVisit(this);
        }

        public List<ParseNode> Children
        {
            get
            {
                return this.children;
            }
        }

        public ExpressionToken Token
        {
            get
            {
                return this.token;
            }
        }

        public bool Enclosed
        {
            get
            {
                return this.enclosed;
            }
            set
            {
                this.enclosed = value;
            }
        }
    }
}
