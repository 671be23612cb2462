namespace IxvoTran.Drawing
{
	/// <summary>
	/// The family of a <see cref="Font"/> of the MAUI.Graphics flavour, known by its name.
	/// </summary>
	public class FontFamily
	{
		public FontFamily(string name)
		{
			Name = name;
		}

		public string Name { get; }

		/// <summary>
		/// The sans-serif family that fonts of this flavour use when none is given.
		/// </summary>
		public static FontFamily GenericSansSerif
		{
			get { return new FontFamily(Font.Default.Name); }
		}
	}
}
