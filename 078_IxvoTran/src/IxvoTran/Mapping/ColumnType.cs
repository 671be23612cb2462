namespace IxvoTran.Mapping
{
	/// <summary>
	/// Type of a dBase column, one per field type letter (C, N, L, D, M, B, F, I).
	/// </summary>
	public enum ColumnType
	{
		Character,
		Number,
		Boolean,
		Date,
		Memo,
		Binary,
		FloatingPoint,
		Integer
	}
}
