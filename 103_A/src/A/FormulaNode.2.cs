/*
 * A parse tree node: one token, an ordered list of child nodes and a flag for a parenthesized
 * sub-expression. It also offers a depth-first walk over the tree.
 */
namespace A
{
	class FormulaNode
	{
		public FormulaNode() : this(null)
		{
		}
		public FormulaNode(FormulaToken token)
		{
			this.token = token;
			this.children = new System.Collections.Generic.List<FormulaNode>();
		}
		/// <summary>
		/// Calls visitor.P before the children and visitor.I after them. Children are walked only
		/// when P returns true. A null child still gets a P(null), I(null) pair.
		/// </summary>
		public void Accept(JOC<FormulaNode> visitor)
		{
			if (visitor.P(this))
			{
				using (System.Collections.Generic.List<FormulaNode>.Enumerator enumerator = this.children.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						FormulaNode child = enumerator.Current;
						if (child == null)
						{
							visitor.P(null);
							visitor.I(null);
						}
						else
						{
							child.Accept(visitor);
						}
					}
				}
			}
			visitor.I(this);
		}
		public System.Collections.Generic.List<FormulaNode> Children
		{
			get
			{
				return this.children;
			}
		}
		public FormulaToken Token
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
		private bool enclosed;

		private FormulaToken token;

		private System.Collections.Generic.List<FormulaNode> children;
	}
}
