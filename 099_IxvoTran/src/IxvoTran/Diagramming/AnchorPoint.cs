using System.Drawing;
using System.IO;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A point of a node's outline where links can attach: its position in percents of the node
	/// rectangle, and whether incoming and outgoing links may attach there. For a table, Column
	/// selects the column whose side the point lies on. Written from its callers (AnchorPattern,
	/// TableConnectionPoint, DiagramLoader, PersistContext).
	/// </summary>
	public class AnchorPoint : IPersists
	{
		private float x;
		private float y;
		private bool allowIncoming;
		private bool allowOutgoing;
		private int column;
		private object tag;
		private MarkStyle markStyle = MarkStyle.Cross;
		private Color color;

		/// <summary>
		/// Initializes a new point at (x, y) that accepts incoming and outgoing links.
		/// </summary>
		public AnchorPoint(float x, float y)
			: this(x, y, true, true)
		{
		}

		/// <summary>
		/// Initializes a new point at (x, y), in percents of the node rectangle.
		/// </summary>
		public AnchorPoint(float x, float y, bool allowIncoming, bool allowOutgoing)
		{
			this.x = x;
			this.y = y;
			this.allowIncoming = allowIncoming;
			this.allowOutgoing = allowOutgoing;
			this.column = -1;
		}

		/// <summary>
		/// Gets or sets the horizontal position, in percents of the node width.
		/// </summary>
		public float X
		{
			get { return x; }
			set { x = value; }
		}

		/// <summary>
		/// Gets or sets the vertical position, in percents of the node height.
		/// </summary>
		public float Y
		{
			get { return y; }
			set { y = value; }
		}

		public bool AllowIncoming
		{
			get { return allowIncoming; }
			set { allowIncoming = value; }
		}

		public bool AllowOutgoing
		{
			get { return allowOutgoing; }
			set { allowOutgoing = value; }
		}

		/// <summary>
		/// Gets or sets the table column the point belongs to, or -1.
		/// </summary>
		public int Column
		{
			get { return column; }
			set { column = value; }
		}

		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Gets or sets the mark drawn at the point (025's copy: a cross by default); the web
		/// views hand it to their client, which draws the marks.
		/// </summary>
		public MarkStyle MarkStyle
		{
			get { return markStyle; }
			set { markStyle = value; }
		}

		/// <summary>
		/// Gets or sets the color of the point's mark; an empty color draws it black.
		/// </summary>
		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		/// <summary>
		/// Returns the point's position in the specified node rectangle.
		/// </summary>
		public PointF GetPos(RectangleF nodeRect)
		{
			return new PointF(
				nodeRect.X + nodeRect.Width * x / 100,
				nodeRect.Y + nodeRect.Height * y / 100);
		}

		public AnchorPoint Clone()
		{
			return new AnchorPoint(x, y, allowIncoming, allowOutgoing) { column = column, tag = tag, markStyle = markStyle, color = color };
		}

		int IPersists.GetClassId()
		{
			return 36;
		}

		void IPersists.SaveTo(BinaryWriter writer, PersistContext context)
		{
			writer.Write(x);
			writer.Write(y);
			writer.Write(allowIncoming);
			writer.Write(allowOutgoing);
			writer.Write(column);
		}

		void IPersists.LoadFrom(BinaryReader reader, PersistContext context)
		{
			x = reader.ReadSingle();
			y = reader.ReadSingle();
			allowIncoming = reader.ReadBoolean();
			allowOutgoing = reader.ReadBoolean();
			column = reader.ReadInt32();
		}

		void IPersists.SetReference(int id, object target, PersistContext context)
		{
		}
	}
}
