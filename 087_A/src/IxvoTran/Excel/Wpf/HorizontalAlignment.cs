namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// Horizontal cell alignment; the attribute holds the exact token written and read, so its
	/// casing matters.
	/// </summary>
	public enum HorizontalAlignment
	{
		[FieldNameAttribute("general")]
		General = 0,

		[FieldNameAttribute("left")]
		Left = 1,

		[FieldNameAttribute("center")]
		Center = 2,

		[FieldNameAttribute("right")]
		Right = 3,

		[FieldNameAttribute("fill")]
		Fill = 4,

		[FieldNameAttribute("justify")]
		Justify = 5,

		[FieldNameAttribute("centerContinuous")]
		CenterContinuous = 6,

		[FieldNameAttribute("distributed")]
		Distributed = 7
	};
}
