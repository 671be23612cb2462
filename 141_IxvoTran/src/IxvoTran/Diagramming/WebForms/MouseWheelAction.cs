namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Specifies what the mouse wheel does in the view's client. Written from its callers (the
	/// view's converter and callback handler carry it; 064's MVC view zooms by default).
	/// </summary>
	public enum MouseWheelAction
	{
		/// <summary>
		/// The wheel scrolls the diagram.
		/// </summary>
		Scroll,

		/// <summary>
		/// The wheel zooms the diagram.
		/// </summary>
		Zoom
	}
}
