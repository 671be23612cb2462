#if UWP
using System;

// The view state of a diagram in the UWP flavour: the scroll position and zoom of the view that
// shows it, which 137's DiagramTabControl saves per page and restores when a page is selected
// again; written from those callers.
namespace IxvoTran.Diagramming
{
	public partial class Diagram
	{
		private double viewZoomFactor = 100;

		/// <summary>
		/// Gets or sets the horizontal scroll position of the view that shows the diagram.
		/// </summary>
		public double ScrollX { get; set; }

		/// <summary>
		/// Gets or sets the vertical scroll position of the view that shows the diagram.
		/// </summary>
		public double ScrollY { get; set; }

		/// <summary>
		/// Gets or sets the zoom of the view that shows the diagram, in percent.
		/// </summary>
		public double ZoomFactor
		{
			get { return viewZoomFactor; }
			set
			{
				if (viewZoomFactor == value)
					return;
				viewZoomFactor = value;
				ZoomFactorChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raised when <see cref="ZoomFactor"/> changes.
		/// </summary>
		public event EventHandler ZoomFactorChanged;
	}
}
#endif
