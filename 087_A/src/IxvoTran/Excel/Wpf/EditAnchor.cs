namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// Anchoring modes for a drawing; FieldName text is the written form.
	/// </summary>
	internal enum EditAnchor
	{
		[FieldName("absolute")]
		Absolute,
		/// <summary>
		/// Moves with its top-left cell but keeps its own size.
		/// </summary>
		[FieldName("oneCell")]
		OneCell,
		[FieldName("twoCell")]
		TwoCell
	}
}
