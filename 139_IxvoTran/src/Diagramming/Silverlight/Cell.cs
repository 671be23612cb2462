using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// A single cell in a <see cref="TableNode">table node</see>.
	/// </summary>

	public class Cell : Control, InplaceEditable
	{
		// the table node this cell belongs to
		private TableNode table;

		/// <summary>
		/// Initializes a new instance of the <see cref="Cell" /> class.
		/// </summary>
		/// <param name="table">The table node.</param>
		public Cell(TableNode table)
		{
			DefaultStyleKey = typeof(Cell);
			this.table = table;
		}

		/// <summary>
		/// Identifies the <see cref="Text"/> property.
		/// </summary>
		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register(
				"Text",
				typeof(string),
				typeof(Cell),
				new PropertyMetadata(""));

		/// <summary>
		/// Gets or sets the text in the cell.
		/// </summary>
		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TextAlignment"/> property.
		/// </summary>
		public static readonly DependencyProperty TextAlignmentProperty =
			DependencyProperty.Register(
				"TextAlignment",
				typeof(TextAlignment),
				typeof(Cell),
				new PropertyMetadata(TextAlignment.Left));

		/// <summary>
		/// Gets or sets the way text is aligned in the cell.
		/// </summary>
		public TextAlignment TextAlignment
		{
			get { return (TextAlignment)GetValue(TextAlignmentProperty); }
			set { SetValue(TextAlignmentProperty, value); }
		}

		/// <summary>
		/// Gets or sets the table node to which the cell belongs.
		/// </summary>
		/// <value>The <see cref="TableNode">table node</see>.</value>
		public TableNode Table
		{
			get { return table; }
			set { table = value; }
		}

		#region InplaceEditable Members

		string InplaceEditable.GetTextToEdit()
		{
			return Text;
		}

		void InplaceEditable.SetEditedText(string newText)
		{
			Text = newText;
		}

		Rect InplaceEditable.GetEditRect(Point mousePosition)
		{
			// The spanned rect is relative to the table, so the table's top-left corner is added
			// to get diagram coordinates, and the size comes from the cell's rendered size. A
			// table at (100, 50) and a cell at (10, 22) give an edit rect at (110, 72).
			Rect bounds = table.GetSpannedCellRect(this);
			return new Rect(table.Bounds.Left +
				bounds.X, bounds.Y + table.Bounds.Top,
				ActualWidth, ActualHeight);
		}

		DiagramItem InplaceEditable.GetDiagramItem()
		{
			return table;
		}

		#endregion

		#region Persistence

		/// <summary>
		/// Stores the cell to an XML element.
		/// </summary>
		/// <param name="xmlElement">The XML element.</param>
		/// <param name="context">The XML persist context.</param>
		protected internal void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			context.WriteString(Text, "Text", xmlElement);
			// Only a locally set alignment is written, so the default Left is left out of the XML.
			object textAlign = ReadLocalValue(TextAlignmentProperty);
			if (textAlign != DependencyProperty.UnsetValue)
				context.WriteEnum(textAlign, "TextAlignment", xmlElement);
		}

		/// <summary>
		/// Loads the state of the cell from an Xml element.
		/// </summary>
		/// <param name="xmlElement">The XML element to load the state from.</param>
		/// <param name="context">The XML persist context.</param>
		protected internal void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			Text = context.ReadString("Text", xmlElement);
			// A missing element keeps the default alignment instead of being read.
			var align = xmlElement.Element("TextAlignment");
			if (align != null)
				TextAlignment = (TextAlignment)context.ReadEnum("TextAlignment", xmlElement);
		}

		#endregion

		#region Implementation

		internal void Copy(Cell from)
		{
			Text = from.Text;
			// Mirrors the source's unset state, so a copy never gains a local alignment that the
			// source lacked.
			if (from.ReadLocalValue(TextAlignmentProperty) != DependencyProperty.UnsetValue)
				TextAlignment = from.TextAlignment;
			else
				ClearValue(TextAlignmentProperty);
		}

		internal Cell Clone()
		{
			Cell clone = new Cell(table);
			clone.Copy(this);
			// Copy does not carry grid placement, so the clone is put in the same row and column
			// here.
			Grid.SetRow(clone, Grid.GetRow(this));
			Grid.SetColumn(clone, Grid.GetColumn(this));
			return clone;
		}

		#endregion
	}
}
