namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies formats for saving to a string.
	/// </summary>
	public enum SaveToStringFormat
	{
		/// <summary>
		/// Numbering starts at 2, so default(SaveToStringFormat) is 0 and matches no member.
		/// </summary>
		Xml = 2,
		CompressedXml = 3,
		Json = 4
	}
}
