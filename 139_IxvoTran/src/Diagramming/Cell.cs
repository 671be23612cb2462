namespace IxvoTran.Diagramming
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Data;
	using System.Windows.Documents;
	using System.Windows.Ink;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using System.Windows.Shapes;
	using System.Xml;
	using System.Xml.Linq;

	using IxvoTran.Graphs;
	using IxvoTran.Layout;
	using Stage = System.Windows.Shapes.Path;

	/// <summary>
	/// Represents a cell in a TableNode.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <b>Cell</b> objects do not derive from <see cref="DiagramItem"/>.
	/// </para>
	/// </remarks>
	/// <example>
	/// <para>The following example searches a table for all cells that
	/// reference a certain value, for example "not available", and then
	/// changes their Text property to "N/A". Note that this example uses
	/// the FindAll probing mechanism of the Diagram class.
	/// </para>
	/// <code language="C#">
	/// <para class="description">The FindExpression class controls the search:</para>
	/// private class FindExpression
	/// {
	///     public string SearchFor;
	///     public string HighlightColor;
	///     public List&lt;Selectable&gt; Results;
	///
	///     public bool Accept(object item)
	///     {
	///         Cell cell = item as Cell;
	///
	///         if (cell != null)
	///         {
	///             if (cell.Text == SearchFor)
	///             {
	///                 // change all readings to N/A
	///                 cell.Text = "N/A";
	///                 cell.Background = new SolidColorBrush(Colors.Red);
	///                 Results.Add(cell);
	///             }
	///         }
	///
	///         // search for all cells
	///         return false;
	///     }
	/// }
	///
	/// -----------------------------------------------
	/// <para class="description">
	/// and the probing function is invoked from user code like this:
	/// </para>
	/// FindExpression expr = new FindExpression();
	/// expr.SearchFor = "not&#160;available";
	///
	/// diagram.FindAll(expr.Accept);
	/// </code>
	/// </example>
	public class Cell : Control, InplaceEditable
	{
		#region Dependency properties

		/// <summary>Identifies the text dependency property.</summary>
		public readonly static DependencyProperty TextProperty =
			DependencyProperty.Register("Text", typeof(string), typeof(Cell),
				new PropertyMetadata(""));

		/// <summary>Identifies the text align dependency property.</summary>
		public readonly static DependencyProperty TextAlignmentProperty =
			DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(Cell),
				new PropertyMetadata(TextAlignment.Center));

		#endregion

		private TableNode table;

		/// <summary>
		/// Creates a new uninitialized instance of the <b>Cell</b> class.
		/// </summary>
		/// <param name="table">The table instance containing the cell.</param>
		public Cell(TableNode table)
		{
			// Silverlight looks up the default template by this key, so a Cell gets the Cell style
			// from the theme.
			this.DefaultStyleKey = typeof(Cell);
			this.table = table;

			// Text colour follows the table's CellTextBrush. The binding source is the table
			// passed here; assigning Table later does not rebind it, and a local Foreground on the
			// cell replaces the binding.
			SetBinding(Control.ForegroundProperty, new Binding()
			{
				Path = new PropertyPath("CellTextBrush"),
				Source = table
			});
		}

		/// <summary>
		/// Copies attributes from the specified cell to the current one.
		/// </summary>
		/// <param name="from">Cell to copy data from.</param>
		internal void Copy(Cell from)
		{
			this.Text = from.Text;
			// Copy the alignment only if it was set locally; otherwise clear it so this cell keeps
			// following the default (Center) instead of freezing the source's effective value.
			if (from.ReadLocalValue(TextAlignmentProperty) !=
				DependencyProperty.UnsetValue)
				this.TextAlignment = from.TextAlignment;
			else
				ClearValue(TextAlignmentProperty);
		}

		/// <summary>
		/// Creates a copy of the cell.
		/// </summary>
		/// <returns>Copy of the cell.</returns>
		internal Cell Clone()
		{
			// The clone shares the source's table; Row and Column are copied so it occupies the
			// same grid slot.
			Cell result = new Cell(this.table);
			result.Copy(this);
			result.SetValue(Grid.RowProperty,
				this.GetValue(Grid.RowProperty));
			result.SetValue(Grid.ColumnProperty,
				this.GetValue(Grid.ColumnProperty));
			return result;
		}

		/// <summary>
		/// Serializes cell attributes to Xml element.
		/// </summary>
		/// <param name="xmlElement">Xml element.</param>
		/// <param name="context">Serialization context.</param>
		protected internal void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			context.WriteString(this.Text, "Text", xmlElement);

			// Only a locally set alignment is written, so the default Center is never stored and
			// LoadFromXml leaves the default in place.
			object value = ReadLocalValue(TextAlignmentProperty);
			if (value != DependencyProperty.UnsetValue)
				context.WriteEnum(value, "TextAlignment", xmlElement);
		}

		/// <summary>
		/// Restores cell attributes from Xml element.
		/// </summary>
		/// <param name="xmlElement">The Xml element to restore from.</param>
		/// <param name="context">Serialization context.</param>
		protected internal void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			this.Text = context.ReadString("Text", xmlElement);

			// A missing TextAlignment element leaves the current alignment untouched, which is
			// Center on a fresh cell.
			XElement allignment = xmlElement.Element("TextAlignment");
			if (allignment != null)
				this.TextAlignment = (TextAlignment)context.ReadEnum(
					"TextAlignment", xmlElement);
		}

		#region InplaceEditable Members

		/// <summary>
		/// Gets the string which is used as a default value in a TextBox
		/// displayed when the cell is in edit mode.
		/// </summary>
		/// <returns>A string representing the text to edit.</returns>
		string InplaceEditable.GetTextToEdit()
		{
			return this.Text;
		}

		/// <summary>
		/// Defines the text for the cell after editing is complete.
		/// </summary>
		/// <param name="newText">The text entered in the in-place editor.</param>
		void InplaceEditable.SetEditedText(string newText)
		{
			this.Text = newText;
		}

		/// <summary>
		/// Gets the rectangle of the cell in diagram coordinates.
		/// </summary>
		/// <param name="mousePosition">The position where the user has double clicked.
		/// Passed to allow clever pick of the cell to edit in spanned cases.</param>
		/// <returns>A rectangle structure in diagram coordinates.</returns>
		Rect InplaceEditable.GetEditRect(Point mousePosition)
		{
			// GetSpannedCellRect gives a position relative to the table; adding the table's
			// top-left converts it to diagram coordinates. With the table at (20, 20) and a cell
			// offset of (0, 22), the edit rect starts at (20, 42). Its size is the rendered size,
			// and mousePosition is not used.
			Rect rect = table.GetSpannedCellRect(this);
			return new Rect(table.Bounds.Left + rect.Left, rect.Top + table.Bounds.Top,
				this.ActualWidth, this.ActualHeight);
		}

		/// <summary>
		/// Gets the diagram element to which the cell belongs.
		/// </summary>
		/// <returns>A reference to the table instance.</returns>
		DiagramItem InplaceEditable.GetDiagramItem()
		{
			return this.table;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the text displayed in the cell.
		/// </summary>
		[DesignerNonBrowsable, DesignerSerializationVisibility(
			DesignerSerializationVisibility.Hidden)]
		public string Text
		{
			get
			{
				return (string)GetValue(TextProperty);
			}
			set
			{
				SetValue(TextProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of the text displayed in the cell.
		/// </summary>
		public TextAlignment TextAlignment
		{
			get
			{
				return (TextAlignment)GetValue(TextAlignmentProperty);
			}
			set
			{
				SetValue(TextAlignmentProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the table node which is used to calculate the text
		/// color of the cell. If you want to customize the text color, change
		/// the <see cref="TableNode.CellTextBrush"/> property instead.
		/// </summary>
		public TableNode Table
		{
			get { return table; }
			// Only the field changes; the Foreground binding keeps the table it was created with.
			set { table = value; }
		}

		#endregion
	}
}
