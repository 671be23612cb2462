using System.Windows;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Base class for virtual nodes and links.
	/// </summary>
	internal abstract class VirtualItem
	{
		/// <summary>
		/// Gets bounding rectangle of this item, expand to include any visual
		/// artifacts.
		/// </summary>
		/// <returns>The item bounds.</returns>
		public abstract Rect GetBounds();

		/// <summary>
		/// Object from the data source this item was created for; it is carried into
		/// VirtualNodeEventArgs and VirtualLinkEventArgs when events are raised.
		/// </summary>
		public object DataItem { get; set; }

		public bool Selected { get; set; }
	}

	/// <summary>
	/// Represents a node whose visual appearance is provided by the diagram.
	/// </summary>
	internal class VirtualNode : VirtualItem
	{
		/// <summary>
		/// References the actual node, used to compute visual appearance and
		/// hit-test the item.
		/// </summary>
		public DiagramNode ActualNode;

		/// <summary>
		/// Gets or sets the item bounds.
		/// </summary>
		public Rect Bounds { get; set; }

		/// <summary>
		/// Returns the stored Bounds unchanged, so any expansion for visual artifacts must already
		/// be in Bounds.
		/// </summary>
		public override Rect GetBounds()
		{
			return Bounds;
		}
	}


	/// <summary>
	/// Represents a link whose visual appearance is provided by the diagram.
	/// </summary>
	internal class VirtualLink : VirtualItem
	{
		/// <summary>
		/// References the actual link, used to compute visual appearance and 
		/// adjustment handles positions.
		/// </summary>
		public DiagramLink ActualLink;

		/// <summary>
		/// Gets or sets the origin node.
		/// </summary>
		public VirtualNode Origin { get; set; }

		/// <summary>
		/// Gets or sets the destination node.
		/// </summary>
		public VirtualNode Destination { get; set; }

		public override Rect GetBounds()
		{
			// The rectangle spans the two node centers, so a link whose centers share an X or Y
			// gives a zero-width or zero-height rectangle.
			return new Rect(
				Utilities.Center(Origin.Bounds),
				Utilities.Center(Destination.Bounds));
		}
	}
}
