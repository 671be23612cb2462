using System;
using System.Collections.Generic;
using System.Windows;
using System.IO.Packaging;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
	/// <summary>
	/// Represents a visitor that performs relative cell references correction.
	/// </summary>
	internal class RelativeCorrector : Node
	{
		/// <summary>
		/// Maps each free reference to its corrected coordinates. A reference it returns unchanged
		/// causes no change.
		/// </summary>
		Func<CellRef, CellRef> srcReferenceCoordsGetter;
		bool causedChanges;
		HashSet<CellRef> refs;

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		/// <param name="srcReferenceCoordsGetter">A function that provides the expression's
		/// original free cell reference coordinates.</param>
		public RelativeCorrector(Func<CellRef, CellRef> srcReferenceCoordsGetter)
		{
			this.srcReferenceCoordsGetter = srcReferenceCoordsGetter;

			refs = new HashSet<CellRef>();
		}

		/// <summary>
		/// Accepts a visitor into a free cell reference node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Visit(FreeRef visitor)
		{
			base.Visit(visitor);

			var oldCoords = visitor.CellRef;

			// The tree is changed in place, and the reference is recorded after mapping, so
			// Dependencies lists the corrected references.
			visitor.CellRef = srcReferenceCoordsGetter(visitor.CellRef);

			// The comparison uses object.Equals, so CellRef equality decides whether a change is
			// reported.
			if (!object.Equals(oldCoords, visitor.CellRef))
			{
				causedChanges = true;
			}

			var added = refs.Add(visitor.CellRef);
		}

		/// <summary>
		/// Gets a collection of all references used in the expression.
		/// </summary>
		public IEnumerable<CellRef> Dependencies
		{
			get { return refs; }
		}

		/// <summary>
		/// Gets whether the references corrector caused changes in the original formula.
		/// </summary>
		public bool CausedChanges
		{
			get { return causedChanges; }
		}
	}
}
