namespace IxvoTran.Reporting.Design
{
	/// <summary>
	/// Indices of the icons that TextDialog puts in the image list of its IntelliSense list box
	/// (Field, DataField, Method, Property, in that order).
	/// </summary>
	internal enum ImageIndex
	{
		Field = 0,
		DataMember = 1,
		Method = 2,
		Property = 3,
		/// <summary>A keyword such as "this" is shown with the field icon.</summary>
		Keyword = Field
	}
}
