using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// A single column in a <see cref="TableNode">table node</see>.
	/// </summary>
	public class Column
	{
		// the width of the column
		private double width;

		// reference to the table node to which this column belongs
		private TableNode tableNode;

		/// <summary>
		/// Initializes a new instance of the <see cref="Column" /> class.
		/// </summary>
		/// <param name="tableNode">The table node.</param>
		public Column(TableNode tableNode)
		{
			this.tableNode = tableNode;
			// Width is not set here, so the field stays 0 and the definition keeps its own
			// default.
			ColumnDefinition = new ColumnDefinition();
		}

		/// <summary>
		/// Gets the width of the column.
		/// </summary>
		/// <value>Column width.</value>
		public double Width
		{
			get { return width; }
			set
			{
				width = value;
				ColumnDefinition.Width = new GridLength(value);
			}
		}

		/// <summary>
		/// Unlike Width, this leaves ColumnDefinition untouched, so the field and the grid width
		/// can differ after this call.
		/// </summary>
		internal void SetWidth(double newWidth)
		{
			width = newWidth;
		}

		private ColumnDefinition columnDefinition;

		internal ColumnDefinition ColumnDefinition
		{
			get { return columnDefinition; }
			set { columnDefinition = value; }
		}

		#region Persistence

		/// <summary>
		/// Stores the column to an XML element.
		/// </summary>
		/// <param name="xmlElement">The XML element.</param>
		/// <param name="context">The XML persist context.</param>
		protected internal void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			// Saves the field, which may differ from the grid width after SetWidth.
			context.WriteFloat(width, "Width", xmlElement);
		}

		/// <summary>
		/// Loads the state of the column from an Xml element.
		/// </summary>
		/// <param name="xmlElement">The XML element to load the column state from.</param>
		/// <param name="context">The XML persist context.</param>
		protected internal void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			Width = context.ReadFloat("Width", xmlElement);
		}
		#endregion

		#region Implementation

		internal void Copy(Column from)
		{
			width = from.width;
			// The definition is cloned, so the copy never shares the source's object.
			ColumnDefinition = Utilities.Clone(from.ColumnDefinition);
		}

		internal Column Clone()
		{
			Column clone = new Column(tableNode);
			clone.Copy(this);
			return clone;
		}

		#endregion
	}
}
