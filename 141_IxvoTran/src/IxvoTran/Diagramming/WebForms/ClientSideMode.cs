namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Specifies how the diagram controls run in the browser; the converters write the client JSON
	/// of the mode that the view sets. The client scripts of every mode are absent.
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
		Default
	}
}
