namespace IxvoTran.UI.WinForms
{
	// Joined from 171_IxvoTranSvgViewer/src/SizeMode.cs (the SvgViewer assembly's copy).
	/// <summary>
	/// Specifies the positioning of the svg content in the <see cref="SvgViewer"/> content area.
	/// </summary>
	public enum SizeMode
	{
		/// <summary>
		/// The content is rendered normally with no resizing.
		/// </summary>
		Normal,

		/// <summary>
		/// The content is stretched or squeezed to match the size of the control.
		/// </summary>
		Stretch,

		/// <summary>
		/// The control is resized to fit the contained SVG image.
		/// </summary>
		AutoSize,

		/// <summary>
		/// The svg content is placed at the center of the control's content area.
		/// </summary>
		Center,

		/// <summary>
		/// The image is enlarged or shrunk as needed but its original proportions are preserved.
		/// </summary>
		Zoom
	}
}
