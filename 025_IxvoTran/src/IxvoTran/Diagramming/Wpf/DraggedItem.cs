namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents an item dragged over, or dropped onto the diagram.
	/// </summary>
	/// <remarks>
	/// Objects of this type are passed to the 
	/// <see cref="Diagram.DragEnter"/> and <see cref="Diagram.DragLeave"/> events, 
	/// </remarks>
	/// <related topic="{767453ad-3bd9-4668-9054-ad6aef292801}">Diagram Items</related>
	/// <related topic="{47f5215f-d7ee-43d4-b765-535a73fa5b91}">Manipulating Nodes</related>
	/// <related topic="{c6e28c7f-c6af-4ab6-bc46-ee26bab0b71c}">Manipulating Links</related>
	public class DraggedItem
	{
		/// <summary>
		/// Holds either a node or a link; the property does no type check, so callers must test
		/// which kind it is.
		/// </summary>
		private DiagramItem item;
		#region Public Properties

		/// <summary>
		/// Gets or sets the dragged item.
		/// </summary>
		/// <remarks>
		/// <para>
		///This value can be either a <see cref="DiagramNode"/> or <see cref="DiagramLink"/>.
		/// </para>
		/// </remarks>
		public DiagramItem Item
		{
			get { return item;}
			set { item = value;}
		}

		/// <summary>
		/// Size of the dragged item, stored as given; the property applies no range check.
		/// </summary>
		private System.Windows.Size size;

		/// <summary>
		/// Gets or sets the size of the dragged item.
		/// </summary>
		public System.Windows.Size Size
		{
			get { return size; }
			set { size = value; }
		}


		/// <summary>
		/// Defaults to false, so a dropped item is not attached to nearby nodes unless this is set.
		/// </summary>
		private bool autoConnect;

		/// <summary>
		/// Determines whether the dragged item's connection points will 
		/// be auto-attached to nearby nodes, when the item is dropped. 
		/// Default value is <i>false</i>.
		/// </summary>
		public bool AutoConnectLinks
		{
			get { return autoConnect; }
			set { autoConnect = value; }
		}

		/// <summary>
		/// Only meaningful when AutoConnectLinks is true; distance limit for attaching a dragged
		/// link end to a node.
		/// </summary>
		private double autoConnectRange;

		/// <summary>
		/// Gets or sets the maximal distance between the dragged link 
		/// connection point and another node, used when automatically 
		/// connecting links.
		/// </summary>
		public double AutoConnectDistance
		{
			get { return autoConnectRange; }
			set { autoConnectRange = value; }
		}
		#endregion
	}
}
