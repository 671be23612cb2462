namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// Specifies where TextLayout breaks the lines of a text that is wider than its layout
	/// space. Written from its caller, TextLayout.
	/// </summary>
	public enum TextWrapping
	{
		/// <summary>
		/// Lines break only at new line characters.
		/// </summary>
		None,

		/// <summary>
		/// Lines break between words; a word wider than the space breaks between characters.
		/// </summary>
		Word,

		/// <summary>
		/// Lines break between any two characters.
		/// </summary>
		Character
	}
}
