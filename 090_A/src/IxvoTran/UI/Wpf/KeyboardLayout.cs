namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// The layout of a virtual keyboard. <see cref="AlternativeLayout"/> selects another layout of an
	/// input language that has several: with the Japanese layout, <see cref="Alternative.iME"/>
	/// makes the dictionary read typed romaji as kana.
	/// </summary>
	public class KeyboardLayout
	{
		/// <summary>
		/// The alternative layouts of an input language.
		/// </summary>
		public enum Alternative
		{
			None = 0,
			iME = 1
		}

		/// <summary>
		/// The alternative layout in use.
		/// </summary>
		public static Alternative AlternativeLayout = Alternative.None;
	}
}
