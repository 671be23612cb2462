namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The cursor that the grid view shows over a point, as decided by an interaction.
	/// </summary>
	internal enum CursorHint
	{
		/// <summary>Keep the current cursor.</summary>
		DontChange,
		/// <summary>The default arrow.</summary>
		Pointer,
		/// <summary>The operation is not allowed here.</summary>
		Disallow,
		/// <summary>Over something that can be moved.</summary>
		Move,
		/// <summary>Over a horizontal resize handle.</summary>
		HorizontalResize,
		/// <summary>Over a vertical resize handle.</summary>
		VerticalResize,
		/// <summary>Over a top-left / bottom-right resize handle.</summary>
		DiagonalResize,
		/// <summary>Over a top-right / bottom-left resize handle.</summary>
		CounterDiagonalResize,
		/// <summary>Over a column boundary that can be dragged.</summary>
		HorizontalSplit,
		/// <summary>Over a row boundary that can be dragged.</summary>
		VerticalSplit,
		/// <summary>Over the auto-fill handle of the selection.</summary>
		AutoFill,
		/// <summary>Over a hyperlink.</summary>
		Hyperlink
	}
}
