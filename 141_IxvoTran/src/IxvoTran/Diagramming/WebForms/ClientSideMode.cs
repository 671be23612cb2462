namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Specifies how the diagram controls run in the browser; the converters write the client JSON
	/// of the mode that the view sets, and the view renders through the adapter of its mode
	/// (DiagramWebAdapter for ImageMap, DiagramCallbackHandler for the others). The client
	/// scripts of every mode are absent.
	/// </summary>
	public enum ClientSideMode
	{
		/// <summary>
		/// The client draws the diagram on a canvas from the items' full JSON.
		/// </summary>
		Canvas,

		/// <summary>
		/// The client refers to the server's items by their index.
		/// </summary>
		Default,

		/// <summary>
		/// The node list draws its nodes on a canvas.
		/// </summary>
		Canvas2D,

		/// <summary>
		/// The client draws the diagram as SVG.
		/// </summary>
		SVG,

		/// <summary>
		/// The client draws the items as HTML elements.
		/// </summary>
		DOM,

		/// <summary>
		/// The interactivity extender's client (placeholders over a server image).
		/// </summary>
		Fast,

		/// <summary>
		/// The client sends each change back in a callback.
		/// </summary>
		Callbacks,

		/// <summary>
		/// The server draws the diagram; the client only posts back.
		/// </summary>
		Server,

		/// <summary>
		/// The client shows raster images of the nodes.
		/// </summary>
		Raster,

		/// <summary>
		/// The server draws the diagram as image tiles with an HTML image map.
		/// </summary>
		ImageMap,

		/// <summary>
		/// The client is a browser plug-in control.
		/// </summary>
		Control,

		/// <summary>
		/// The client of the MVC views.
		/// </summary>
		MVC,

		/// <summary>
		/// The client is a stateless user control that keeps only scroll positions and items.
		/// </summary>
		ASCXStateless
	}
}
