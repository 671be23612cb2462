using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml.Shapes;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Contains information about the OnDrawHandles event.
	/// </summary>
	public class DrawHandlesEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the class with the specified node and shape.
		/// </summary>
		/// <param name="handles">A collection of handles to be drawn.</param>
		/// <param name="item">The selected item.</param>
		public DrawHandlesEventArgs (List<Shape> handles, IList<Point> positions, DiagramItem item)
		{
			// The lists are kept by reference, so handlers that change Handles change what the
			// control draws.
			this.item = item;
			this.handles = handles;
			this.positions = positions;
		}

		/// <summary>
		/// Gets the selected shape.
		/// </summary>
		/// <value>The selected shape.</value>
		public DiagramItem Item {
			get {
				return item;
			}
		}

		/// <summary>
		/// Gets or sets a list of the adjustment handles for this node or link.
		/// </summary>
		/// <value>The adjustment handles collection.</value>
		/// <remarks>
		/// Gets or sets a list of the adjustment handles for this node or link. For custom 
		/// aestetic preferences developers can modify this array of shape instances. Insert 
		/// new handle shapes in it and position them by modifying their RenderTransform, 
		/// because the control manipulates the handles position at any resize or scroll operation.
		/// </remarks>
		public List<Shape> Handles {
			get { return handles; }
		}

		/// <summary>
		/// Gets a list of the adjustment handles positions for this node or link.
		/// </summary>
		/// <value>The centers of the adjustment handles.</value>
		public IList<Point> Positions {
			get { return positions; }
		}

		private DiagramItem item;
		private List<Shape> handles;
		private IList<Point> positions;
	}
}
