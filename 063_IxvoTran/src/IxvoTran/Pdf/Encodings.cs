namespace IxvoTran.Pdf
{
	/// <summary>
	/// The Chinese encodings ChineseEncoder knows; each maps to one Windows code page in
	/// ChineseEncoder.ChineseEncToCodepage.
	/// </summary>
	public enum Encodings
	{
		Undefined,
		ChineseBig5,
		ChineseSimplified,
		ChineseSimplifiedGBK,
		UnicodeUTF16,
		UnicodeUCS2
	}
}
