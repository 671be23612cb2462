using System.Drawing;

namespace IxvoTran.Diagramming
{
    #region DraggedItem.cs

	/// <summary>
	/// Provides information for a node/link object that is being dragged to the diagram bounds.
	/// </summary>
	public class DraggedItem
	{
		private bool autoConnect;
		private float autoConnectDistance;
		private DiagramItem item;
		private SizeF size;
		private string label;

		/// <summary>
		/// Initializes a new instance of the DraggedItem class.
		/// </summary>
		/// <param name="item">
		/// A node/link object to be dragged to the diagram.
		/// </param>
		/// <param name="size">
		/// Provides size information for the item.
		/// </param>
		public DraggedItem(DiagramItem item, SizeF size)
			: this(item, size, "")
		{
		}

		/// <summary>
		/// Initializes a new instance of the DraggedItem class.
		/// </summary>
		/// <param name="item">
		/// A node/link object to be dragged to the diagram.
		/// </param>
		/// <param name="size">
		/// Provides size information for the item.
		/// </param>
		/// <param name="label">
		/// If it is not an empty string and the item is a link, a label will be attached to the dragged link with this text. 
		/// </param>
		public DraggedItem(DiagramItem item, SizeF size, string label)
		{
			// Setting through the properties keeps the constructor and later changes on one path.
			Item = item;
			Size = size;
			// The two-argument constructor passes an empty string, which means no label is
			// attached.
			Label = label;
		}

		/// <summary>
		/// Gets or sets the node/link object that is represented with this icon.
		/// </summary>
		public DiagramItem Item
		{
			get { return item; }
			set { item = value; }
		}

		/// <summary>
		/// Gets or sets the size of the item.
		/// </summary>
		public SizeF Size
		{
			get { return size; }
			set { size = value; }
		}

		/// <summary>
		/// If it is not an empty string and the item is a link, a label will be attached to the dragged link with this text. 
		/// </summary>
		public string Label
		{
			get { return label; }
			set { label = value; }
		}

		/// <summary>
		/// Gets or sets a value determining if attached links should be connected to 
		/// nearby nodes.
		/// </summary>
		public bool AutoConnectLinks
		{
			// Off by default; when it is off, AutoConnectDistance is not needed.
			get { return autoConnect; }
			set { autoConnect = value; }
		}

		/// <summary>
		/// Gets or sets the distance that will be used when connecting links for auto-connection.
		/// </summary>
		public float AutoConnectDistance
		{
			get { return autoConnectDistance; }
			// Defaults to zero when left unset.
			set { autoConnectDistance = value; }
		}
	}

    #endregion

    #region DraggedShape.cs

	/// <summary>
	/// Provides information for a shape that is being dragged to the diagram bounds.
	/// </summary>
	public class DraggedShape
	{
		private string id;
		private SizeF size;

		/// <summary>
		/// Initializes a new instance of the <see cref="DraggedShape"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="size">The size.</param>
		public DraggedShape(string id, SizeF size)
		{
			// The id and size are fixed at construction; there are no setters.
			this.id = id;
			this.size = size;
		}

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <value>The id.</value>
		public string Id { get { return id; } }

		/// <summary>
		/// Gets the size.
		/// </summary>
		/// <value>The size.</value>
		public SizeF Size { get { return size; } }
	}

    #endregion
}
