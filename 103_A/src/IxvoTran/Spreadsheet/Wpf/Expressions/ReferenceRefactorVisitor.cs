/*
 * Visits a tree and replaces each cell reference in place with the result of the supplied
 * function. It also gathers the new references into a set.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	/// <summary>
	/// Refactors all references in expression and collects new list of dependencies.
	/// </summary>
	internal class ReferenceRefactorVisitor : ExpressionTreeVisitor
	{
		private Func<CellRef, CellRef> func;
		private HashSet<CellRef> dependencies;
		private bool causedChanges;
		
		public ReferenceRefactorVisitor(Func<CellRef, CellRef> func)
		{
			this.func = func;
			this.dependencies = new HashSet<CellRef>();
		}
		
		public override void VisitReferenceNode(ReferenceNode node)
		{
			base.VisitReferenceNode(node);
			
			CellRef dependency = node.CellRef;
			// The old value is kept in a local so that the change check below can compare it with
			// the rewritten one.
			node.CellRef = func(node.CellRef);
			
			if (!object.Equals(dependency, node.CellRef))
			{
				causedChanges = true;
			}
			
			// The rewritten reference is recorded even when it is unchanged, so Dependencies
			// covers every reference in the tree, including those under invariant calls.
			dependencies.Add(node.CellRef);
		}
		
		public IEnumerable<CellRef> Dependencies
		{
			get {return dependencies;}
		}
		
		public bool CausedChanges
		{
			get {return causedChanges;}
		}
	}
}
