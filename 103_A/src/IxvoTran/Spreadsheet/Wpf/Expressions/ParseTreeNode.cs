/*
 * Stores one parse tree node, a token (null from the parameterless constructor) plus an ordered
 * child list, and walks its subtree with a visitor.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	public class ParseTreeNode
	{
		public ParseTreeNode()
			: this(null)
		{
		}

		internal ParseTreeNode(Token token)
		{
			this.token = token;
			this.children = new List<ParseTreeNode>();
		}

		internal void Accept(ITreeVisitor<ParseTreeNode> visitor)
		{
			if (visitor.EnterVisit(this))
				foreach (ParseTreeNode node in children)
				{
					// A null child, such as an empty function argument, still gets a matching
					// EnterVisit and LeaveVisit pair with null.
					if (node == null)
					{
						visitor.EnterVisit(null);
						visitor.LeaveVisit(null);
					}
					else
						node.Accept(visitor);
				}

			visitor.LeaveVisit(this);
		}

		public List<ParseTreeNode> Children
		{
			get { return children; }
		}

		internal Token Token
		{
			get { return token; }
		}

		public bool Enclosed
		{
			get { return enclosed; }
			set { enclosed = value; }
		}

		private bool enclosed;
		private Token token;
		private List<ParseTreeNode> children;
	}
}
