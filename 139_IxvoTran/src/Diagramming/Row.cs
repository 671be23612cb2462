namespace IxvoTran.Diagramming
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Shapes;
	using System.Xml;
	using System.Xml.Linq;

	using IxvoTran.Graphs;

	/// <summary>
	/// Represents a logical row in a TableNode.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <b>Row</b> objects do not derive from <see cref="DiagramItem"/>.
	/// Each row has a visual representation <color
	/// ff0000>only</color> if the actual table node is currently selected.
	/// </para>
	/// <para>
	/// The <b>Row</b> class is mostly used for configuring dynamic table rows.
	/// </para>
	/// <para>
	/// <ol type="bullet">
	/// <li><otherLink href="57F77inserting_rows_dynamically.htm">Inserting rows
	/// dynamically</otherLink></li>
	/// <li><otherLink href="625E7using_table_rows_for_linking.htm">Using table rows
	/// for linking</otherLink></li>
	/// </ol>
	/// </para>
	/// </remarks>
	/// <example>
	/// <para>The following example demonstrates using table rows
	/// as connection points:
	/// </para>
	/// <code language="C#">
	/// TableNode table = new TableNode(diagram);
	/// table.Bounds = new Rect(20, 20, 50, 100);
	/// table.GridRows = 3;
	/// table.RowAnchorPattern = AnchorPattern.Box9;
	///
	/// DiagramNode node = new DiagramNode(diagram);
	/// node.Bounds = new Rect(100, 20, 50, 50);
	///
	/// DiagramLink link = new DiagramLink(diagram, table.Rows[1], node);
	/// </code>
	/// </example>
	public class Row
	{
		private TableNode tableNode;
		private AnchorPattern anchorPattern;

		/// <summary>
		/// Represents the visual presentation of the bounding table row.
		/// </summary>
		private RowDefinition rowDefinition;

		/// <summary>
		/// Initializes a new instance of the <b>Row</b> class.
		/// </summary>
		/// <param name="tableNode">Table which the row belongs to.</param>
		public Row(TableNode tableNode)
		{
			// The RowDefinition must exist before Height is set, because Height reads and writes
			// it directly. New rows are 22 units high.
			this.RowDefinition = new RowDefinition();
			this.Height = 22;
			this.tableNode = tableNode;
		}

		/// <summary>
		/// Gets or sets the row height.
		/// </summary>
		public double Height
		{
			// Returns only the GridLength value and ignores its unit; the setter always stores a
			// pixel length.
			get { return rowDefinition.Height.Value;  }
			set { rowDefinition.Height = new GridLength(value); }
		}

		/// <summary>
		/// Gets the collection of incoming links.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DiagramLinkCollection IncomingLinks
		{
			get { return this.incomingLinks; }
		}

		/// <summary>
		/// Gets the collection of outgoing links for the table row.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DiagramLinkCollection OutgoingLinks
		{
			get { return this.outgoingLinks; }
		}

		/// <summary>
		/// Gets or sets the underlying visual RowDefinition object.
		/// </summary>
		internal RowDefinition RowDefinition
		{
			get { return rowDefinition; }
			set { rowDefinition = value; }
		}

		private DiagramLinkCollection incomingLinks = new DiagramLinkCollection();
		private DiagramLinkCollection outgoingLinks = new DiagramLinkCollection();

		/// <summary>
		/// Gets or sets the pattern which defines possible anchor points for this
		/// table row. Both links that start and end in the table row use this pattern.
		/// Can be set to null to remove the anchor points of the row.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AnchorPattern AnchorPattern
		{
			get { return anchorPattern; }
			set
			{
				// tableNode must already be set, since both branches call into it. Null clears the
				// pattern and removes its anchor visuals.
				if (value == null)
				{
					anchorPattern = null;
					tableNode.RemoveAnchorPointVisuals(anchorPointVisuals);
				}
				else
				{
					// The pattern is cloned, so later changes to the caller's instance do not
					// reach this row.
					this.anchorPattern = value.Clone() as AnchorPattern;
					this.tableNode.AddAnchorPointVisuals(anchorPattern, anchorPointVisuals, true);
				}
			}
		}

		/// <summary>
		/// Serializes row attributes to an Xml element.
		/// </summary>
		/// <param name="xmlElement">Xml element.</param>
		/// <param name="context">Serialization context.</param>
		protected internal void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			context.WriteAnchorPattern(this.anchorPattern, "AnchorPattern", xmlElement);
			context.WriteFloat(Height, "Height", xmlElement);
		}

		/// <summary>
		/// Restores row attributes from an Xml element.
		/// </summary>
		/// <param name="xmlElement">The Xml element to restore from.</param>
		/// <param name="context">Serialization context.</param>
		protected internal void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			// Goes through the property, so anchor visuals are rebuilt or removed to match what
			// was read.
			this.AnchorPattern = context.ReadAnchorPattern("AnchorPattern", xmlElement);
			Height = context.ReadFloat("Height", xmlElement);
		}

		/// <summary>
		/// Copies attributes and links from the specified row to the current one.
		/// </summary>
		/// <param name="from">Row to copy data from.</param>
		internal void Copy(Row from)
		{
			// Going through the property clones the pattern and creates anchor visuals for this
			// row.
			this.AnchorPattern = from.AnchorPattern;
			this.Height = from.Height;

			// need to copy row link points !
			foreach (DiagramLink link in from.incomingLinks)
				incomingLinks.Add(link);

			// As with the incoming links above, links are appended, not replaced: existing links
			// stay, the same DiagramLink objects end up in both rows, and copying twice adds them
			// twice.
			foreach (DiagramLink link in from.outgoingLinks)
				outgoingLinks.Add(link);
		}

		/// <summary>
		/// Creates a copy of the table row.
		/// </summary>
		/// <returns>Copy of the table row.</returns>
		internal Row Clone()
		{
			// The clone belongs to the same table and shares the source's links.
			Row result = new Row(this.tableNode);
			result.Copy(this);
			return result;
		}

		/// <summary>
		/// Gets the anchor point visuals.
		/// </summary>
		internal List<Path> AnchorPointVisuals
		{
			get { return anchorPointVisuals; }
		}

		/// <summary>
		/// Gets the visuals which indicate the row bounds.
		/// </summary>
		internal List<Path> RowAnchorPointVisuals
		{
			get { return rowAnchorPointVisuals; }
		}

		// visuals in the diagram space, not added to table so not affected by the sizing
		private List<Path> anchorPointVisuals = new List<Path>();
		private List<Path> rowAnchorPointVisuals = new List<Path>();
	}
}
