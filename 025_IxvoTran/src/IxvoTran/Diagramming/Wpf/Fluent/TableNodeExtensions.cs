namespace IxvoTran.Diagramming.Wpf.Fluent
{
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// Provides extension methods for the table node.
	/// </summary>
	public static class TableNodeExtensions
	{
		/// <summary>
		/// Gets or sets the number of columns in every row.
		/// </summary>
		public static T ColumnCount<T>(this T tableNode, int value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			// The count is passed through unchanged. Any resizing of the existing rows happens
			// inside the property.
			tableNode.ColumnCount = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the number of the rows.
		/// </summary>
		public static T RowCount<T>(this T tableNode, int value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.RowCount = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the shape of the node.
		/// </summary>
		public static T Shape<T>(this T tableNode, IxvoTran.Diagramming.Wpf.SimpleShape value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			// The generic T keeps the table type. ContainerNode's Shape helper is non-generic and
			// returns ContainerNode.
			tableNode.Shape = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the appearance of cells' frames.
		/// </summary>
		public static T CellFrameStyle<T>(this T tableNode, IxvoTran.Diagramming.Wpf.CellFrameStyle value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.CellFrameStyle = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the way table rows are connected with other diagram nodes.
		/// </summary>
		public static T ConnectionStyle<T>(this T tableNode, IxvoTran.Diagramming.Wpf.TableConnectionStyle value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.ConnectionStyle = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the custom drawing mode of the node.
		/// </summary>
		public static IxvoTran.Diagramming.Wpf.TableNode CustomDraw(this IxvoTran.Diagramming.Wpf.TableNode tableNode, IxvoTran.Diagramming.Wpf.CustomDraw value)
		{
			// This helper is not generic and returns TableNode, so a type derived from TableNode
			// loses its own members in the rest of the chain.
			tableNode.CustomDraw = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the custom drawing mode of the table cells.
		/// </summary>
		public static T CellCustomDraw<T>(this T tableNode, IxvoTran.Diagramming.Wpf.CustomDraw value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.CellCustomDraw = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the width of the table columns.
		/// </summary>
		public static T ColumnWidth<T>(this T tableNode, double value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.ColumnWidth = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the height of the table rows.
		/// </summary>
		public static T RowHeight<T>(this T tableNode, double value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.RowHeight = value;
			return tableNode;
		}

		/// <summary>
		///  Gets or sets the row to which the table is scrolled.
		/// </summary>
		public static T CurrentScrollRow<T>(this T tableNode, int value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			// This is an int row index with no range check in the helper.
			tableNode.CurrentScrollRow = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the anchor pattern used for the table rows.
		/// </summary>
		public static T RowAnchorPattern<T>(this T tableNode, IxvoTran.Diagramming.Wpf.AnchorPattern value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.RowAnchorPattern = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the image that is drawn inside the node.
		/// </summary>
		public static T Image<T>(this T tableNode, System.Windows.Media.ImageSource value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.Image = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the alignment of the image.
		/// </summary>
		public static T ImageAlign<T>(this T tableNode, IxvoTran.Diagramming.Wpf.ImageAlign value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.ImageAlign = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the brush that defines the background of the node caption.
		/// </summary>
		public static T CaptionBackBrush<T>(this T tableNode, System.Windows.Media.Brush value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.CaptionBackBrush = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the brush that defines the background of the node caption.
		/// </summary>
		public static T CaptionBackBrush<T>(this T tableNode, System.Windows.Media.Color color) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			// A new brush is made on each call, so tables do not share one brush object.
			tableNode.CaptionBackBrush = new System.Windows.Media.SolidColorBrush(color);
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the brush that defines the background of the node caption.
		/// </summary>
		public static T CaptionBackBrush<T>(this T tableNode, System.Windows.Media.Color color1, System.Windows.Media.Color color2, float angle) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			// The float angle widens to double and is read in degrees, as in the other gradient
			// overloads.
			tableNode.CaptionBackBrush = new System.Windows.Media.LinearGradientBrush(color1, color2, angle);
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the text label of the node caption.
		/// </summary>
		public static T Caption<T>(this T tableNode, string value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.Caption = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the brush that is used to draw the node caption text.
		/// </summary>
		public static T CaptionBrush<T>(this T tableNode, System.Windows.Media.Brush value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.CaptionBrush = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the brush that is used to draw the node caption text.
		/// </summary>
		public static T CaptionBrush<T>(this T tableNode, System.Windows.Media.Color color) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.CaptionBrush = new System.Windows.Media.SolidColorBrush(color);
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the brush that is used to draw the node caption text.
		/// </summary>
		public static T CaptionBrush<T>(this T tableNode, System.Windows.Media.Color color1, System.Windows.Media.Color color2, float angle) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			// The angle is in degrees. For example, 90 runs color1 at the top to color2 at the
			// bottom.
			tableNode.CaptionBrush = new System.Windows.Media.LinearGradientBrush(color1, color2, angle);
			return tableNode;
		}

		/// <summary>
		/// A reference to a StringFormat object that determines text style
		/// for the node's caption.
		/// </summary>
		public static T CaptionFormat<T>(this T tableNode, IxvoTran.Diagramming.Wpf.StringFormat value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.CaptionFormat = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the node caption height.
		/// </summary>
		public static T CaptionHeight<T>(this T tableNode, double value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.CaptionHeight = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the styled tags will be parsed when drawing table cells with text content.
		/// </summary>
		public static T EnableStyledText<T>(this T tableNode, bool value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.EnableStyledText = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets a value indicating whether it is possible to scroll the contents of the node.
		/// </summary>
		public static T Scrollable<T>(this T tableNode, bool value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.Scrollable = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the width of a column can be changed by interactive resizing.
		/// </summary>
		public static T AllowResizeColumns<T>(this T tableNode, bool value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.AllowResizeColumns = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the height of a row can be changed by interactive resizing.
		/// </summary>
		public static T AllowResizeRows<T>(this T tableNode, bool value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.AllowResizeRows = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets a value indicating whether header rows of the table should stay in view while scrolling.
		/// </summary>
		public static T OffsetHeaderRows<T>(this T tableNode, bool value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			tableNode.OffsetHeaderRows = value;
			return tableNode;
		}

		/// <summary>
		/// Gets or sets the index of the highlighted row.
		/// </summary>
		public static T HighlightedRow<T>(this T tableNode, int value) where T : IxvoTran.Diagramming.Wpf.TableNode
		{
			// The index is passed through unchanged, so any value meaning "no row" is up to the
			// HighlightedRow property.
			tableNode.HighlightedRow = value;
			return tableNode;
		}
	}
}
