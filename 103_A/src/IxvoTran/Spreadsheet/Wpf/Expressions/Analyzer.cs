/*
 * Walks an expression tree and records the cells it depends on, the identifiers it names, and
 * whether any function call in it is volatile, dynamic or custom. VisitNode keeps a stack of the
 * nodes being visited, so a reference can look at the nodes that enclose it. Results build up in
 * sets and flags across visits, so duplicates collapse and a reused instance keeps earlier
 * results.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal class Analyzer : ExpressionTreeVisitor
	{
		private Stack<ExpressionTreeNode> nodeStack;
		private HashSet<CellRef> dependencies;
		private HashSet<string> identifiers;
		private bool isVolatile;
		private bool isDynamic;
		private bool isCustom;
		
		public Analyzer()
		{
			nodeStack = new Stack<ExpressionTreeNode>();
			dependencies = new HashSet<CellRef>();
			identifiers = new HashSet<string>();
			isVolatile = false;
			isDynamic = false;
			isCustom = false;
		}
		
		protected override void VisitNode(ExpressionTreeNode node)
		{
			// The node is pushed before its children are visited and popped afterwards, so during
			// a child's visit the stack holds its enclosing nodes with the innermost on top.
			nodeStack.Push(node);
			base.VisitNode(node);
			nodeStack.Pop();
		}
		
		public override void VisitReferenceNode(ReferenceNode node)
		{
			base.VisitReferenceNode(node);
			
			// An invariant call at any level above the reference, not only the direct parent,
			// stops the reference from being recorded as a dependency.
			foreach (ExpressionTreeNode parent in nodeStack)
			{
				FunctionCallNode mode = parent as FunctionCallNode;
				if (mode != null && mode.IsInvariant())
				{
					return;
				}
			}
			
			dependencies.Add(node.CellRef);
		}
		
		public override void VisitIdentifierNode(IdentifierNode node)
		{
			base.VisitIdentifierNode(node);
			
			identifiers.Add(node.Identifier);
		}
		
		public override void VisitFunctionCallNode(FunctionCallNode node)
		{
			base.VisitFunctionCallNode(node);
			
			// These flags only ever turn on: one matching call anywhere in the tree sets them for
			// good.
			if (node.IsVolatile())
			{
				isVolatile = true;
			}
			
			if (node.IsDynamic())
			{
				isDynamic = true;
			}

			if (node.IsCustom())
			{
				isCustom = true;
			}
		}

		public IEnumerable<CellRef> Dependencies
		{
			get {return dependencies;}
		}
		
		public IEnumerable<string> Identifiers
		{
			get {return identifiers;}
		}
		
		public bool IsVolatile
		{
			get {return isVolatile;}
		}
		
		public bool IsDynamic
		{
			get {return isDynamic;}
		}

		public bool IsCustom
		{
			get { return isCustom; }
		}
	}
}
