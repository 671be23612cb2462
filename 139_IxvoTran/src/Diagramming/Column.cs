namespace IxvoTran.Diagramming
{
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Xml;
	using System.Xml.Linq;
	
	/// <summary>
	/// Represents a logical column in a table. It has no visual appearance of its own.
	/// </summary>
	/// <example>
	/// <para>The following example iterates the columns and rows of a table node
	/// and sets properties for each of them:
	/// </para>
	/// <code language="C#">
	/// private void ConfigureTable(TableNode table)
	/// {
	/// 	table.GridRows = 3;
	/// 	table.GridColumns = 3;
	/// 	foreach (Row row in table.Rows)
	/// 		row.AnchorPattern = AnchorPattern.Box9;
	/// 	foreach (Column column in table.Columns)
	/// 		column.Width = 30;
	/// }
	/// </code>
	/// </example>
	public class Column
	{
		/// <summary>
		/// Initializes a new instance of the <b>Column</b> class.
		/// </summary>
		/// <param name="tableNode">Determines the table node to which this column belongs.</param>
		public Column(TableNode tableNode)
		{
			this.tableNode = tableNode;
			// The width field starts at 0 while a new ColumnDefinition defaults to a star width,
			// so until Width is assigned the reported width does not match the laid-out one.
			this.ColumnDefinition = new ColumnDefinition();
		}

		/// <summary>
		/// Represents the width of the table column.
		/// </summary>
		private double width;
		
		/// <summary>
		/// Gets or sets the width of the table column.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double Width
		{
			get
			{
				return width;
			}
			set
			{
				// Sets both the stored width and the visual column so they agree.
				this.width = value;
				this.ColumnDefinition.Width = new GridLength(value);
			}
		}

		/// <summary>
		/// Changes only the stored width; the ColumnDefinition, and so the drawn column, keeps its
		/// current width.
		/// </summary>
		internal void SetWidth(double newWidth)
		{
			this.width = newWidth;
		}

		/// <summary>
		/// The table node to which this column belongs.
		/// </summary>
		private TableNode tableNode;

		/// <summary>
		/// Represents the visual presentation of the bounding table column.
		/// </summary>
		private ColumnDefinition columnDefinition;

		/// <summary>
		/// Gets or sets the underlying visual ColumnDefinition object.
		/// </summary>
		internal ColumnDefinition ColumnDefinition
		{
			get { return columnDefinition; }
			set { columnDefinition = value; }
		}

		/// <summary>
		/// Serializes column attributes to an Xml element.
		/// </summary>
		/// <param name="xmlElement">Xml element.</param>
		/// <param name="context">Serialization context.</param>
		protected internal void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			// Saves the stored width, which after SetWidth may differ from the ColumnDefinition.
			context.WriteFloat(this.width, "Width", xmlElement);
		}

		/// <summary>
		/// Restores column attributes from an Xml element.
		/// </summary>
		/// <param name="xmlElement">The Xml element to restore from.</param>
		/// <param name="context">Serialization context.</param>
		protected internal void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			// Loads through the property, so the visual column is resized as well.
			Width = context.ReadFloat("Width", xmlElement);
		}

		/// <summary>
		/// Copies attributes from the specified column to the current one.
		/// </summary>
		/// <param name="from">Column to copy data from.</param>
		internal void Copy(Column from)
		{
			this.width = from.width;
			// The definition is cloned, not shared, because one ColumnDefinition cannot belong to
			// two grids.
			this.columnDefinition = Utilities.Clone(from.ColumnDefinition);
		}

		/// <summary>
		/// Creates a copy of the table column.
		/// </summary>
		/// <returns>Copy of the table column.</returns>
		internal Column Clone()
		{
			// The ColumnDefinition created by this constructor is replaced by the clone inside
			// Copy.
			Column result = new Column(this.tableNode);
			result.Copy(this);
			return result;
		}
	}
}
