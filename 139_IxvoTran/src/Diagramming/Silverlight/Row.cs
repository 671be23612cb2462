using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Xml.Linq;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// A single row in a <see cref="TableNode">table node</see>.
	/// </summary>
	public class Row
	{
		// the table node this row belongs to
		private TableNode tableNode;

		// the anchor pattern for this row
		private AnchorPattern anchorPattern;

		// anchor points visuals of this row
		private List<Path> anchorPointVisuals = new List<Path>();

		// anchor points visuals of this row
		private List<Path> rowAnchorPointVisuals = new List<Path>();

		/// <summary>
		/// Initializes a new instance of the <see cref="Row" /> class.
		/// </summary>
		/// <param name="tableNode">The table node.</param>
		public Row(TableNode tableNode)
		{
			// The definition must exist before Height is set, because Height writes into it.
			RowDefinition = new RowDefinition();
			Height = 22;
			this.tableNode = tableNode;
		}

		/// <summary>
		/// The height of the row.
		/// </summary>
		public double Height
		{
			// The setter always stores a pixel GridLength, so Value is the height in pixels.
			get { return RowDefinition.Height.Value; }
			set { RowDefinition.Height = new GridLength(value); }
		}

		private DiagramLinkCollection incomingLinks = new DiagramLinkCollection();

		/// <summary>
		/// A collection of links attached to anchor points on the table border of the row.
		/// </summary>
		public DiagramLinkCollection IncomingLinks
		{
			get { return incomingLinks; }
		}

		private DiagramLinkCollection outgoingLinks = new DiagramLinkCollection();

		/// <summary>
		/// A collection of links attached to anchor points on the table border of the row.
		/// </summary>
		public DiagramLinkCollection OutgoingLinks
		{
			get { return outgoingLinks; }
		}

		private RowDefinition rowDefinition;

		internal RowDefinition RowDefinition
		{
			get { return rowDefinition; }
			set { rowDefinition = value; }
		}

		/// <summary>
		/// Gets or sets the anchor pattern related with the row.
		/// </summary>
		/// <value>The <see cref="AnchorPattern">anchor pattern</see>.</value>
		public AnchorPattern AnchorPattern
		{
			get { return anchorPattern; }
			set
			{
				// Clearing the pattern also removes this row's anchor visuals from the table node.
				if (value == null)
				{
					anchorPattern = null;
					tableNode.RemoveAnchorPointVisuals(anchorPointVisuals);
				}
				else
				{
					// The row keeps its own clone, so later changes to the passed pattern do not
					// reach it.
					anchorPattern = value.Clone() as AnchorPattern;
					tableNode.AddAnchorPointVisuals(
						anchorPattern,
						anchorPointVisuals,
						true);
				}
			}
		}

		#region Persistence

		/// <summary>
		/// Stores the row to an XML element.
		/// </summary>
		/// <param name="xmlElement">The XML element.</param>
		/// <param name="context">The XML persist context.</param>
		protected internal void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			context.WriteAnchorPattern(anchorPattern, "AnchorPattern", xmlElement);
			context.WriteFloat(Height, "Height", xmlElement);
		}

		/// <summary>
		/// Loads the state of the row from an Xml element.
		/// </summary>
		/// <param name="xmlElement">The XML element to load the row state from.</param>
		/// <param name="context">The XML persist context.</param>
		protected internal void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			// Goes through the property setter, so visuals are rebuilt, or removed when null is
			// read.
			AnchorPattern = context.ReadAnchorPattern("AnchorPattern", xmlElement);
			Height = context.ReadFloat("Height", xmlElement);
		}

		#endregion

		#region Implementation

		internal void Copy(Row from)
		{
			AnchorPattern = from.AnchorPattern;
			Height = from.Height;

			// Links are added by reference, so both rows list the same link objects. Entries
			// already in this row are kept.
			foreach (DiagramLink link in from.incomingLinks)
				incomingLinks.Add(link);
			foreach (DiagramLink link in from.outgoingLinks)
				outgoingLinks.Add(link);
		}

		internal Row Clone()
		{
			// The clone belongs to the same table node as this row.
			Row clone = new Row(tableNode);
			clone.Copy(this);
			return clone;
		}

		internal List<Path> AnchorPointVisuals
		{
			get { return anchorPointVisuals; }
		}

		internal List<Path> RowAnchorPointVisuals
		{
			get { return rowAnchorPointVisuals; }
		}

		#endregion
	}
}
