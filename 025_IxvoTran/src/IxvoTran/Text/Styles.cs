using System;

namespace IxvoTran.Text
{
	/// <summary>
	/// Specifies text styles.
	/// </summary>
	[Flags]
	public enum Styles
	{
		/// <summary>
		/// Regular is 0, so HasFlag(Regular) is always true; test for no style with == Regular.
		/// </summary>
		Regular = 0,
		Bold = 1,
		Italic = 2,
		Underline = 4,
		Sup = 8,
		Sub = 16,
		Color = 32
	}
}
