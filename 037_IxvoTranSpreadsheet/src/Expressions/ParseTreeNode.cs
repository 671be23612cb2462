using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Expressions
{
	/// <summary>
	/// Represents a single node of the tokens' parse tree.
	/// </summary>
	public class ParseTreeNode
	{
		/// <summary>
		/// Determines whether the node is enclosed in round brackets.
		/// </summary>
		private bool enclosed;

		/// <summary>
		/// The token the node represents.
		/// </summary>
		private Token token;

		/// <summary>
		/// List of the current token subtrees.
		/// </summary>
		private List<ParseTreeNode> children;

		/// <summary>
		/// Creates a node with no token. Code that reads Token must allow for null.
		/// </summary>
		public ParseTreeNode() : this(null) { }

        /// <summary>
        /// Creates a new ParseTreeNode as a part of series of parse trees that forms a tree for an expression.
        /// </summary>
        /// <param name="token">Token to be the root of this parse tree.</param>
        internal ParseTreeNode(Token token)
        {
            this.token = token;
            children = new List<ParseTreeNode>();
        }

        /// <summary>
        /// Accepts a visitor for this node and its subtrees.
        /// </summary>
        /// <param name="visitor">The visitor that visits this node.</param>
        internal void Accept(ITreeVisitor<ParseTreeNode> visitor)
        {
            // Returning false from EnterVisit skips the children, but LeaveVisit is still called
            // for this node.
            if (visitor.EnterVisit(this))
            {
                foreach (ParseTreeNode child in children)
                {
                    // Null children stand for empty arguments. The visitor still gets a paired
                    // Enter and Leave call with null, so the positions of the arguments are kept.
                    if (child == null)
                    {
                        visitor.EnterVisit(null);
                        visitor.LeaveVisit(null);
                    }
                    else
                    {
                        child.Accept(visitor);
                    }
                }
            }

            visitor.LeaveVisit(this);
        }

        /// <summary>
        /// List of the current node's child nodes.
        /// </summary>
        public List<ParseTreeNode> Children
        {
            get
            {
                return children;
            }
        }

		/// <summary>
		/// Specifies whether the node is enclosed in brackets.
		/// </summary>
		public bool Enclosed
		{
			get
			{
				return enclosed;
			}
			set
			{
				enclosed = value;
			}
		}

        internal Token Token
        {
            get
            {
                return token;
            }
        }
	}
}
