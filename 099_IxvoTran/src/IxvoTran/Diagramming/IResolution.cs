namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Reports the resolution of a drawing surface that is neither a <see cref="System.Drawing.Graphics"/>
	/// nor an <see cref="IxvoTran.Drawing.IGraphics"/>, such as a diagram view.
	/// </summary>
	/// <remarks>
	/// Written from its callers: <see cref="MeasureUnit"/> takes the dots per inch of its
	/// conversion context from this interface, and the WinForms DiagramView implements it.
	/// </remarks>
	public interface IResolution
	{
		/// <summary>
		/// Gets the horizontal resolution in dots per inch.
		/// </summary>
		float DpiX { get; }

		/// <summary>
		/// Gets the vertical resolution in dots per inch.
		/// </summary>
		float DpiY { get; }
	}
}
