namespace IxvoTran.Drawing
{
	/// <summary>
	/// Layout switches of a <see cref="StringFormat"/>. NoWrap and NoClip stand for a false
	/// <see cref="StringFormat.WrapText"/> and <see cref="StringFormat.ClipText"/>; the values are
	/// those that files saved by the GDI+ flavour hold.
	/// </summary>
	[System.Flags]
	public enum StringFormatFlags
	{
		NoWrap = 0x1000,
		NoClip = 0x4000
	}
}
