using System;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Represents a redimentsion action in a table node.
	/// </summary>
	internal struct RedimAction
	{
		// the action
		internal ActionEnum Action;

		// the source index
		internal int SourceIndex;

		// the destination index
		internal int DestinationIndex;

		/// <summary>
		/// Initializes a new instance of the <see cref="RedimAction"/> struct.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="sourceIndex">The source index.</param>
		/// <param name="destinationIndex">The destination index.</param>
		internal RedimAction(ActionEnum action, int sourceIndex, int destinationIndex)
		{
			// Values are stored as given. Nothing here checks the indices against the table's row
			// or column count.
			Action = action;
			SourceIndex = sourceIndex;
			DestinationIndex = destinationIndex;
		}
	}
}
