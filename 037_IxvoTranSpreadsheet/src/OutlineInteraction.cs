/*
 * Handles left mouse clicks in the outline area of a grid header, for rows or for columns as
 * chosen at construction. A click is tested first against the numbered level buttons, and a hit
 * calls the view's row or column outline toggle with that level. It is then tested against each
 * visible outline's button. A hit flips IsCollapsed on the row or column at that outline's End
 * inside a tracked change and raises the matching expanded or collapsed event.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace IxvoTran.Spreadsheet
{
	class OutlineInteraction : Interaction
	{
		private bool isRow;

		protected internal OutlineInteraction(GridView view, bool isRow)
			: base(view)
		{
			this.isRow = isRow;
		}

		protected internal override void OnMouseDown(Point pt, MouseButtons button)
		{
			base.OnMouseDown(pt, button);

			if (button != MouseButtons.Left)
				return;

			if (isRow)
			{
				int level = View.MaxRowOutlineLevel;
				if (level > 0)
				{
					int visualHeaderHeight = View.GroupColumnHeaderHeight;
					int visualHeaderWidth = View.GroupRowHeaderWidth;
					int totalHeaderHeight = View.EffectiveColumnHeaderHeight;
					int visualLaneSize = View.OutlineLaneSize;

					// Rectangle that contains all outlines button
					Rectangle totalOutlineRect = new Rectangle(
						0,
						visualHeaderHeight,
						visualHeaderWidth,
						totalHeaderHeight - visualHeaderHeight);
					// Row level buttons sit one lane apart horizontally, 2 pixels in, centred
					// vertically; with a lane size of 16, level 3 starts at x = 0 + 2*16 + 2 = 34.
					for (int i = 1; i <= level; i++)
					{
						// Rectangle containing the button for the current outline level
						Rectangle levelBtn = new Rectangle(
							totalOutlineRect.X + (i - 1) * visualLaneSize + 2,
							totalOutlineRect.Y + totalOutlineRect.Height / 2 - visualLaneSize / 2,
							visualLaneSize,
							visualLaneSize);
						if (levelBtn.Contains(pt))
						{
							View.ToggleRowOutline(i);
							break;
						}
					}
				}
			}
			else
			{
				int level = View.MaxColumnOutlineLevel;
				if (level > 0)
				{
					int visualHeaderWidth = View.GroupRowHeaderWidth;
					int visualHeaderHeight = View.GroupColumnHeaderHeight;
					int totalHeaderWidth = View.EffectiveRowHeaderWidth;
					int visualLaneSize = View.OutlineLaneSize;

					// Rectangle that contains all outlines button
					Rectangle totalOutlineRect = new Rectangle(
						visualHeaderWidth,
						0,
						totalHeaderWidth - visualHeaderWidth,
						visualHeaderHeight);
					// Column level buttons stack vertically instead, centred across the area to
					// the right of the row group header.
					for (int i = 1; i <= level; i++)
					{
						// Rectangle containing the button for the current outline level
						Rectangle levelBtn = new Rectangle(
							totalOutlineRect.X + totalOutlineRect.Width / 2 - visualLaneSize / 2,
							totalOutlineRect.Y + (i - 1) * visualLaneSize + 2,
							visualLaneSize,
							visualLaneSize);
						if (levelBtn.Contains(pt))
						{
							View.ToggleColumnOutline(i);
							break;
						}
					}
				}
			}

			// This loop runs even after a level button matched, and toggles each outline whose
			// button contains the point.
			foreach (GridView.VisibleOutline outline in View.VisibleOutlines)
			{
				if (outline.ButtonRect.Contains(pt))
				{
					if (isRow)
					{
						bool wasCollapsed = Worksheet.Rows[outline.End].IsCollapsed;
						// The change is made inside a TrackChanges scope, which is disposed before
						// the event reports the outline's End index.
						using (TrackChangesCommand cmd = Worksheet.TrackChanges())
						{
							Worksheet.Rows[outline.End].IsCollapsed = !wasCollapsed;
						}
						if (wasCollapsed)
							View.RaiseRowGroupExpanded(outline.End);
						else
							View.RaiseRowGroupCollapsed(outline.End);
					}
					else
					{
						bool wasCollapsed = Worksheet.Columns[outline.End].IsCollapsed;
						using (TrackChangesCommand cmd = Worksheet.TrackChanges())
						{
							Worksheet.Columns[outline.End].IsCollapsed = !wasCollapsed;
						}
						if (wasCollapsed)
							View.RaiseColumnGroupExpanded(outline.End);
						else
							View.RaiseColumnGroupCollapsed(outline.End);
					}
				}
			}
		}
	}
}
