/*
 * Tree node for a parsed formula, holding a token, ordered children that may include null entries
 * for empty function arguments, and a flag that FormulaParser sets on parenthesized expressions.
 */
using System.Collections.Generic;

namespace A
{
	internal class FormulaNode
	{
		private bool enclosed;
		private FormulaToken token;
		private List<FormulaNode> children;

		public FormulaNode() : this((FormulaToken)null){}

		public FormulaNode(FormulaToken token)
		{
			this.token = token;
			children = new List<FormulaNode>();
		}

		public void Accept(VIP<FormulaNode> visitor)
		{
			if(visitor.I(this))
			{
				foreach(FormulaNode child in children)
				{
					if(child == null)
					{
						visitor.I(null);
						visitor.U(null);
					}
					else
					{
						child.Accept(visitor);
					}
				}
			}
			visitor.U(this);
		}

		public List<FormulaNode> Children
		{
			get
			{
				return children;
			}
		}

		public FormulaToken Token
		{
			get
			{
				return token;
			}
		}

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
	}
}
