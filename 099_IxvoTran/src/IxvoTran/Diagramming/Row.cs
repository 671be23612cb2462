using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;
using System.Xml.Linq;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a row in a <see cref="TableNode"/>.
	/// </summary>
	public class Row
	{
		/// <summary>
		/// Creates a new instance of the Row class.
		/// </summary>
		/// <param name="tableNode">The table node containing the row.</param>
		public Row(TableNode tableNode)
		{
			// The row definition has to exist before Height is set, since Height is stored in it.
			this.RowDefinition = new RowDefinition();
			// New rows are 22 units high by default.
			this.Height = 22;
			this.table = tableNode;
		}

		#region Height
		/// <summary>
		/// Gets or sets a value indicating the height of the row.
		/// </summary>
		public double Height
		{
			get { return RowDefinition.Height.Value; }
			set { RowDefinition.Height = new GridLength(value); }
		}
		#endregion

		#region IncomingLinks
		/// <summary>
		/// Gets the links with target end located in the row.
		/// </summary>
		public DiagramLinkCollection IncomingLinks
		{
			get { return this.incomingLinks; }
		}
		#endregion

		#region OutgoingLinks
		/// <summary>
		/// Gets the links with source end located in the row.
		/// </summary>
		public DiagramLinkCollection OutgoingLinks
		{
			get { return this.outgoingLinks; }
		}
		#endregion

		#region RowDefinition
		internal RowDefinition RowDefinition
		{
			get { return this.rowDefinition; }
			set { this.rowDefinition = value; }
		}
		#endregion

		#region AnchorPattern
		/// <summary>
		/// Gets the anchor point pattern associated with this row.
		/// </summary>
		public AnchorPattern AnchorPattern
		{
			get { return this.anchorPattern; }
			set
			{
				// Clearing the pattern also removes its anchor visuals from the table.
				if (value == null)
				{
					this.anchorPattern = null;
					this.table.RemoveAnchorPointVisuals(anchorPointVisuals);
					return;
				}

				// The pattern is cloned so later edits to the caller's instance do not reach this
				// row.
				this.anchorPattern = value.Clone() as AnchorPattern;
				this.table.AddAnchorPointVisuals(anchorPattern, anchorPointVisuals, true);
			}
		}
		#endregion

		/// <summary>
		/// Saves the instance of the class as an <see cref="XElement"/>.
		/// </summary>
		/// <param name="xmlElement">An XLinq element that will hold the serialized data.</param>
		/// <param name="context">Serialization context.</param>
		protected internal void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			context.WriteAnchorPattern(anchorPattern, "AnchorPattern", xmlElement);
			context.WriteFloat(Height, "Height", xmlElement);
		}

		/// <summary>
		/// Initializes an instance of the class from an <see cref="XElement"/>.
		/// </summary>
		/// <param name="xmlElement">An XLinq element that holds the serialized data.</param>
		/// <param name="context">Serialization context.</param>
		protected internal void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			// The pattern is loaded before the height so its anchor visuals are rebuilt through
			// the setter.
			this.AnchorPattern = context.ReadAnchorPattern("AnchorPattern", xmlElement, false);
			this.Height = context.ReadFloat("Height", xmlElement);
		}

		internal void CopyFrom(Row sample)
		{
			var pattern = sample.AnchorPattern;
			this.AnchorPattern = pattern;

			this.Height = sample.Height;

			// The link collections get the same link objects, not copies, so both rows then list
			// those links.
			foreach (DiagramLink link in sample.incomingLinks)
				incomingLinks.Add(link);

			foreach (DiagramLink link in sample.outgoingLinks)
				outgoingLinks.Add(link);
		}

		internal Row Clone()
		{
			// A clone belongs to the same table as the original.
			var newRow = new Row(this.table);
			newRow.CopyFrom(this);

			return newRow;
		}

		internal List<Path> AnchorPointVisuals
		{
			get { return this.anchorPointVisuals; }
		}

		internal List<Path> RowBorderVisuals
		{
			get { return this.rowBorderVisuals; }
		}

		private TableNode table;
		private RowDefinition rowDefinition;
		private AnchorPattern anchorPattern;
		DiagramLinkCollection incomingLinks = new DiagramLinkCollection();
		DiagramLinkCollection outgoingLinks = new DiagramLinkCollection();
		List<Path> anchorPointVisuals = new List<Path>();
		List<Path> rowBorderVisuals = new List<Path>();
	}
}
