namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A diagram that is a page of a document: a diagram with a title. Written from its caller
	/// (the diagram's class registry).
	/// </summary>
	public class DiagramPage : Diagram
	{
		/// <summary>Initializes a new instance of the DiagramPage class.</summary>
		public DiagramPage()
		{
		}

		/// <summary>Initializes a new page with a title.</summary>
		public DiagramPage(string title)
		{
			Title = title;
		}

		/// <summary>Gets or sets the title of the page.</summary>
		public string Title { get; set; }
	}
}
