/*
 * Event data pairing an UpdateType with CellTypeFlags, both set once in the constructor and
 * exposed only through read-only properties.
 */
using System;

internal class CellUpdateEventArgs : EventArgs
{
	private UpdateType updateType;

	private CellTypeFlags cellTypes;

	public CellUpdateEventArgs(UpdateType updateType, CellTypeFlags cellTypes)
	{
		this.updateType = updateType;
		this.cellTypes = cellTypes;
	}

	public UpdateType UpdateType
	{
		get { return updateType; }
	}

	public CellTypeFlags CellTypes
	{
		get { return cellTypes; }
	}
}
