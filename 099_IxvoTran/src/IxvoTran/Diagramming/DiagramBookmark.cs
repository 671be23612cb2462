using System.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A named place in a diagram that a view can scroll to. Written from its callers (the
	/// diagram's bookmark collection, which CopyTo copies).
	/// </summary>
	public class DiagramBookmark
	{
		private string title;
		private RectangleF bounds;

		/// <summary>
		/// Initializes a new bookmark of an area of the diagram.
		/// </summary>
		public DiagramBookmark(string title, RectangleF bounds)
		{
			this.title = title ?? "";
			this.bounds = bounds;
		}

		/// <summary>
		/// Gets or sets the name of the bookmark.
		/// </summary>
		public string Title
		{
			get { return title; }
			set { title = value ?? ""; }
		}

		/// <summary>
		/// Gets or sets the area the bookmark marks.
		/// </summary>
		public RectangleF Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}
	}
}
