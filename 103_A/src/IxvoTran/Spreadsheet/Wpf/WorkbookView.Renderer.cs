using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace IxvoTran.Spreadsheet.Wpf
{
	public partial class WorkbookView
	{
		/// <summary>
		/// Paints the outline bars of the workbook view (the painting itself is in WorkbookView.cs):
		/// its state, and the lines that join a group's button to the group's start. Written from
		/// the painting that uses them and from 037's GridView outline painting; no part holds it.
		/// </summary>
		private partial class Renderer
		{
			public Renderer(WorkbookView owner)
			{
				this.owner = owner;
			}

			/// <summary>
			/// Starts a painting of the outlines of a worksheet. The view does not split off frozen
			/// panes, so no freeze level applies.
			/// </summary>
			public void Prepare(Worksheet worksheet)
			{
				this.worksheet = worksheet;
				this.workbookColumnFreezeLevel = 0;
				this.workbookRowFreezeLevel = 0;
				this.outlines.Clear();
			}

			/// <summary>
			/// Joins a column group's start to its button (or to where the group ends when its
			/// button is clipped): a short tick at the start, then a line along the lane.
			/// </summary>
			private void DrawColumnOutlineSpacer(VisualOutline outline, double childLeft, double middle)
			{
				if (outline.StartCoordinate == childLeft)
					return;

				var line = new Polyline { Stroke = SystemColors.ControlDarkDarkBrush, StrokeThickness = 1 };
				if (!outline.IsClipped)
				{
					line.Points.Add(new Point(outline.StartCoordinate + 3, middle + 3));
					line.Points.Add(new Point(outline.StartCoordinate + 3, middle));
				}
				else
					line.Points.Add(new Point(outline.StartCoordinate, middle));
				line.Points.Add(new Point(childLeft, middle));
				this.owner.PART_ColumnOutlines.Children.Add(line);
			}

			/// <summary>
			/// Row counterpart of DrawColumnOutlineSpacer, with the axes swapped.
			/// </summary>
			private void DrawRowOutlineSpacer(VisualOutline outline, double middle, double childTop)
			{
				if (outline.StartCoordinate == childTop)
					return;

				var line = new Polyline { Stroke = SystemColors.ControlDarkDarkBrush, StrokeThickness = 1 };
				if (!outline.IsClipped)
				{
					line.Points.Add(new Point(middle + 3, outline.StartCoordinate + 3));
					line.Points.Add(new Point(middle, outline.StartCoordinate + 3));
				}
				else
					line.Points.Add(new Point(middle, outline.StartCoordinate));
				line.Points.Add(new Point(middle, childTop));
				this.owner.PART_RowOutlines.Children.Add(line);
			}

			private readonly WorkbookView owner;
			private Worksheet worksheet;
			private readonly List<VisualOutline> outlines = new List<VisualOutline>();
			// The cursor of the outline walk (a column or a row) and the outline level there.
			private int currentCol;
			private int level;
			// The lane of one outline level and the padding before the first lane.
			private readonly int btnSize = 13;
			private readonly int btnOffset = 2;
			// Where the boundaries past the painted columns (rows) are placed.
			private double outlineMaxCoordinate;
			private int workbookColumnFreezeLevel;
			private int workbookRowFreezeLevel;
		}
	}
}
