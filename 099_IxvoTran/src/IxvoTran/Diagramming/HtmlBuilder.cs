using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Net;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Builds the HTML image map of a part of a diagram drawn as an image: an area element for
	/// each visible item (and, optionally, for each table cell and tree item) with the item's
	/// hyperlink and tooltip, and areas for the expand buttons and scroll arrows of tree view
	/// nodes. Written from its caller, the image-map mode of the WebForms view (141's
	/// DiagramWebAdapter), which builds one map per image tile.
	/// </summary>
	public class HtmlBuilder
	{
		private readonly Diagram diagram;
		private string linkTarget = "";
		private bool areasForTableCells;
		private bool areasForTreeViewItems;
		private string expandBtnHyperLink = "";
		private string scrollUpHyperLink = "";
		private string scrollDownHyperLink = "";
		private float scale = 100;

		/// <summary>
		/// Initializes a new builder for the specified diagram.
		/// </summary>
		public HtmlBuilder(Diagram diagram)
		{
			this.diagram = diagram;
		}

		/// <summary>
		/// Raised for each area element before it is added to the map; the handler may change
		/// the element's HTML through AreaTag.
		/// </summary>
		public event EventHandler<AreaEventArgs> CreatingArea;

		/// <summary>
		/// Gets or sets the window or frame the areas' hyperlinks open in.
		/// </summary>
		public string LinkTarget
		{
			get { return linkTarget; }
			set { linkTarget = value ?? ""; }
		}

		/// <summary>
		/// Gets or sets whether each cell of a table node gets an area of its own.
		/// </summary>
		public bool AreasForTableCells
		{
			get { return areasForTableCells; }
			set { areasForTableCells = value; }
		}

		/// <summary>
		/// Gets or sets whether each shown item of a tree view node gets an area of its own.
		/// </summary>
		public bool AreasForTreeViewItems
		{
			get { return areasForTreeViewItems; }
			set { areasForTreeViewItems = value; }
		}

		/// <summary>
		/// Gets or sets the hyperlink of the expand buttons; {0}, {1} and {2} stand for the
		/// node's z-index and the item's column and row.
		/// </summary>
		public string ExpandBtnHyperLink
		{
			get { return expandBtnHyperLink; }
			set { expandBtnHyperLink = value ?? ""; }
		}

		/// <summary>
		/// Gets or sets the hyperlink of the arrows that scroll a tree view node up, with the
		/// placeholders of ExpandBtnHyperLink.
		/// </summary>
		public string ScrollUpHyperLink
		{
			get { return scrollUpHyperLink; }
			set { scrollUpHyperLink = value ?? ""; }
		}

		/// <summary>
		/// Gets or sets the hyperlink of the arrows that scroll a tree view node down.
		/// </summary>
		public string ScrollDownHyperLink
		{
			get { return scrollDownHyperLink; }
			set { scrollDownHyperLink = value ?? ""; }
		}

		/// <summary>
		/// Gets or sets the zoom factor, in percents, the image is drawn at.
		/// </summary>
		public float Scale
		{
			get { return scale; }
			set { scale = value; }
		}

		/// <summary>
		/// Returns the map element named <paramref name="mapName"/> for the image of the diagram
		/// area <paramref name="docRect"/>, with area coordinates in pixels of that image.
		/// </summary>
		public string CreateImageMap(string mapName, RectangleF docRect)
		{
			float pixels = InternalUtils.ConvertUnits(1, diagram.MeasureUnit, MeasureUnit.Pixel) * scale / 100;
			StringBuilder map = new StringBuilder();
			map.AppendFormat("<map name=\"{0}\" id=\"{0}\">", WebUtility.HtmlEncode(mapName));

			// The topmost items come first: a browser takes the first area that holds the point.
			DiagramItem[] items = diagram.GetItemsInDrawingOrder();
			for (int i = items.Length - 1; i >= 0; i--)
			{
				DiagramItem item = items[i];
				if (!item.Visible || !item.GetBounds().IntersectsWith(docRect))
					continue;

				TableNode table = item as TableNode;
				if (table != null && areasForTableCells)
					for (int row = 0; row < table.RowCount; row++)
						for (int column = 0; column < table.ColumnCount; column++)
						{
							TableNode.Cell cell = table[column, row];
							AddArea(map, item, column, row, Rect(table.GetSpannedCellRect(row, column), docRect, pixels),
								cell.HyperLink, cell.ToolTip);
						}

				TreeViewNode tree = item as TreeViewNode;
				if (tree != null)
					AddTreeAreas(map, tree, docRect, pixels);

				DiagramNode node = item as DiagramNode;
				string coords = node != null ? Poly(node.GetOutline(), docRect, pixels) : null;
				if (coords != null)
					AddArea(map, item, -1, -1, "poly", coords, item.HyperLink, item.ToolTip);
				else
					AddArea(map, item, -1, -1, Rect(item.GetBounds(), docRect, pixels), item.HyperLink, item.ToolTip);
			}

			map.Append("</map>");
			return map.ToString();
		}

		private void AddTreeAreas(StringBuilder map, TreeViewNode tree, RectangleF docRect, float pixels)
		{
			RectangleF area = tree.GetItemsArea();
			foreach (KeyValuePair<TreeViewItem, int> entry in tree.GetShownItems())
			{
				TreeViewItem treeItem = entry.Key;
				RectangleF bounds = RectangleF.Intersect(tree.GetItemBounds(treeItem), area);
				if (bounds.IsEmpty)
					continue;
				int row = tree.GetAllItems().IndexOf(treeItem);
				if (treeItem.HasChildren)
					AddArea(map, tree, 0, row, Rect(tree.GetButtonRect(tree.GetItemBounds(treeItem)), docRect, pixels),
						string.Format(CultureInfo.InvariantCulture, expandBtnHyperLink, tree.ZIndex, 0, row), "");
				if (areasForTreeViewItems)
					AddArea(map, tree, 0, row, Rect(bounds, docRect, pixels), "", treeItem.ToolTip);
			}

			if (tree.GetScrollbarMaximum(false) <= 0)
				return;
			float width = Constants.GetScrollerWdt(tree.MeasureUnit);
			RectangleF up = new RectangleF(area.Right, area.Top, width, width);
			RectangleF down = new RectangleF(area.Right, area.Bottom - width, width, width);
			AddArea(map, tree, -1, -1, Rect(up, docRect, pixels),
				string.Format(CultureInfo.InvariantCulture, scrollUpHyperLink, tree.ZIndex, -1, -1), "");
			AddArea(map, tree, -1, -1, Rect(down, docRect, pixels),
				string.Format(CultureInfo.InvariantCulture, scrollDownHyperLink, tree.ZIndex, -1, -1), "");
		}

		private void AddArea(StringBuilder map, DiagramItem item, int column, int row, string coords, string hyperLink, string toolTip)
		{
			AddArea(map, item, column, row, "rect", coords, hyperLink, toolTip);
		}

		private void AddArea(StringBuilder map, DiagramItem item, int column, int row, string shape, string coords,
			string hyperLink, string toolTip)
		{
			if (coords == null || (string.IsNullOrEmpty(hyperLink) && string.IsNullOrEmpty(toolTip)))
				return;
			StringBuilder tag = new StringBuilder();
			tag.AppendFormat("<area shape=\"{0}\" coords=\"{1}\"", shape, coords);
			if (string.IsNullOrEmpty(hyperLink))
				tag.Append(" nohref=\"nohref\"");
			else
			{
				tag.AppendFormat(" href=\"{0}\"", WebUtility.HtmlEncode(hyperLink));
				if (linkTarget.Length > 0)
					tag.AppendFormat(" target=\"{0}\"", WebUtility.HtmlEncode(linkTarget));
			}
			if (!string.IsNullOrEmpty(toolTip))
				tag.AppendFormat(" title=\"{0}\" alt=\"{0}\"", WebUtility.HtmlEncode(toolTip));
			tag.Append(" />");

			AreaEventArgs e = new AreaEventArgs(tag.ToString(), item, column, row);
			if (CreatingArea != null)
				CreatingArea(this, e);
			map.Append(e.AreaTag);
		}

		/// <summary>
		/// The "left,top,right,bottom" pixel coordinates of a diagram rectangle in the image of
		/// docRect, or null when it lies outside the image.
		/// </summary>
		private static string Rect(RectangleF rect, RectangleF docRect, float pixels)
		{
			rect.Intersect(docRect);
			if (rect.Width <= 0 || rect.Height <= 0)
				return null;
			return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}",
				Pixel(rect.Left - docRect.X, pixels), Pixel(rect.Top - docRect.Y, pixels),
				Pixel(rect.Right - docRect.X, pixels), Pixel(rect.Bottom - docRect.Y, pixels));
		}

		/// <summary>
		/// The "x1,y1,x2,y2,..." pixel coordinates of a node's outline, or null when it has none.
		/// </summary>
		private static string Poly(PointF[] outline, RectangleF docRect, float pixels)
		{
			if (outline == null || outline.Length < 3)
				return null;
			StringBuilder coords = new StringBuilder();
			foreach (PointF point in outline)
			{
				if (coords.Length > 0)
					coords.Append(',');
				coords.Append(Pixel(point.X - docRect.X, pixels).ToString(CultureInfo.InvariantCulture));
				coords.Append(',');
				coords.Append(Pixel(point.Y - docRect.Y, pixels).ToString(CultureInfo.InvariantCulture));
			}
			return coords.ToString();
		}

		private static int Pixel(float value, float pixels)
		{
			return (int)Math.Round(value * pixels);
		}
	}
}
