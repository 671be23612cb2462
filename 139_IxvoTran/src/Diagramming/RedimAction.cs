namespace IxvoTran.Diagramming
{
	using System;

	using System.Windows;


	/// <summary>
	/// Represents a resize action performed over table rows or columns.
	/// </summary>
	internal struct RedimAction
	{
		/// <summary>
		/// The performed action.
		/// </summary>
		internal ActionEnum Action;

		/// <summary>
		/// The index from which to actually remove or to move a row/column.
		/// </summary>
		internal int SourceIndex;

		/// <summary>
		/// The index to move a row/column to.
		/// </summary>
		internal int DestinationIndex;

		/// <summary>
		/// Initializes a new instance of the RedimAction class.
		/// </summary>
		/// <param name="a">The action being performed.</param>
		/// <param name="s">The index from which to remove or to move a row/column.</param>
		/// <param name="d">The index to move a row/column to.</param>
		internal RedimAction(ActionEnum a, int s, int d)
		{
			// As a struct, a stored RedimAction is copied on read; changing one held in a
			// collection needs the modified copy written back.
			this.Action = a;
			this.SourceIndex = s;
			this.DestinationIndex = d;
		}
	}
}
