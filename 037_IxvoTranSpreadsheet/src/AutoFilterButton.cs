/*
 * Draws the drop-down button on one column of a worksheet's auto filter range. On each press it
 * builds a context menu for that column: sort commands, a clear command, a number, text or date
 * criteria submenu, and a checkable tree of the column's distinct values with OK and Cancel.
 * Pressing reads the column's current Filter, splits its string criteria into relation codes and
 * operands kept in fields, scans the column's cells to classify and collect values, and shows the
 * menu below the button. Menu handlers write new criteria, an operator and the On flag back to
 * that Filter, then apply them through DoApplyFilter or ClearFilter. _SplitCriteria and
 * _JoinCriteria convert between stored strings such as "=*abc*" and the relation codes the dialogs
 * use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Button control bound to one field of the worksheet's auto filter; its look reflects whether
	/// its menu is open and whether that field's filter is on.
	/// </summary>
	class AutoFilterButton : Control
	{
		/// <summary>
		/// The styles make the control paint all of itself in OnPaint, double-buffered and without
		/// a background erase, and repaint on every resize so the centred arrow follows the new
		/// size.
		/// </summary>
		public AutoFilterButton(Worksheet worksheet, int field)
		{
			sheet = worksheet;
			fieldIndex = field;

			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		Worksheet sheet;
		/// <summary>
		/// Zero-based offset of this button's column within the auto filter range; it indexes
		/// Filters directly and, added to Range.Left, addresses sheet columns.
		/// </summary>
		int fieldIndex;
		/// <summary>
		/// True while the menu is open; toggled by OnMouseDown, cleared by OnMenuClosing, and it
		/// selects the blue pressed look in OnPaint.
		/// </summary>
		bool pressed;
		/// <summary>
		/// Values collected from the column on the last press, one entry per listed cell; sorted
		/// before the tree is built from it.
		/// </summary>
		List<AutoFilterValue> list;
		/// <summary>
		/// Relation code such as "eq", "gt" or "cnt" parsed from Criteria1 on the last press, or
		/// null when Criteria1 is empty, unparseable, a value array or a dynamic type; r_cr holds
		/// the same for Criteria2.
		/// </summary>
		string l_cr;
		string r_cr;
		/// <summary>
		/// Operand text split off Criteria1 on the last press, paired with l_cr, while r_v pairs
		/// with r_cr; ApplyCustomFilter uses all four to pre-fill its dialog.
		/// </summary>
		string l_v;
		string r_v;
		/// <summary>
		/// Menu shown by the last press, kept so the next press and Dispose can dispose it.
		/// </summary>
		ContextMenuStrip activeMenu;

		protected override void Dispose(bool disposing)
		{
			// Disposes the last built menu together with the control, but only on an explicit
			// dispose.
			if (disposing && activeMenu != null)
			{
				activeMenu.Dispose();
				activeMenu = null;
			}
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Whether this column's filter is on decides the icon: a plain centred arrow, or a
			// smaller arrow moved right plus a second shape.
			bool applied = sheet.AutoFilter.Filters[fieldIndex].On;

			// Shrinking by one pixel keeps the DrawRectangle outline, which covers Width + 1 by
			// Height + 1 pixels, inside the client area.
			Rectangle rect = ClientRectangle;
			rect.Width -= 1;
			rect.Height -= 1;

			// Width-0 pens draw one device pixel wide. Because the control is Opaque, the fill
			// below has to cover the whole area on every paint.
			Pen border1 = new Pen(Color.DarkGray, 0);
			Pen border2 = new Pen(Color.FromArgb(255, 45, 135, 255), 0);

			System.Drawing.Brush fillBrush1 = new SolidBrush(Color.LightGray);
			System.Drawing.Brush fillBrush2 = new LinearGradientBrush(ClientRectangle, Color.FromArgb(190, 222, 255), Color.FromArgb(152, 202, 255), 90);
			
			if (pressed)
			{
				e.Graphics.FillRectangle(fillBrush2, rect);
				e.Graphics.DrawRectangle(border2, rect);
			}
			else
			{
				e.Graphics.FillRectangle(fillBrush1, rect);
				e.Graphics.DrawRectangle(border1, rect);
			}

			// Brushes and pens are created per paint and disposed here; the arrows use the stock
			// black brush, which is not disposed.
			fillBrush2.Dispose();
			fillBrush1.Dispose();
			border2.Dispose();
			border1.Dispose();

			// Arrow half-width starts at 5. It is limited to leave 2 pixels on either side in a
			// small control, cut by 2 when the filter is on, and never goes below 1. For a 16 by
			// 16 control the shrunk rect is 15 by 15, so min(5, 11, 11) = 5, or 3 with a filter
			// applied.
			float size = 5;
			size = Math.Min(Math.Min(size, rect.Width - 4), Math.Min(size, rect.Height - 4));
			if (applied)
				size -= 2;

			if (size < 1)
				size = 1;

			// Reset to the full client area for centring; the arrow is twice size wide and size
			// tall.
			rect = ClientRectangle;

			RectangleF arrowRect;
			// For 16 by 16 with no filter, size 5 gives X = 8 - 5 = 3 and Y = 8 - 2.5 = 5.5, which
			// rounds to 6, so the arrow spans x 3 to 13. With a filter, the arrow's top-left
			// corner sits at the centre, placing it in the lower right quarter.
			if (applied)
				arrowRect = new RectangleF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2, size * 2, size);
			else
				arrowRect = new RectangleF(rect.X + rect.Width / 2 - size, rect.Y + rect.Height / 2 - size / 2, size * 2, size);

			// Snaps the arrow's corner to whole pixels so its edges land on pixel boundaries.
			arrowRect.X = (float)Math.Round(arrowRect.X);
			arrowRect.Y = (float)Math.Round(arrowRect.Y);

			// Downward triangle built from both top corners and the bottom midpoint.
			e.Graphics.FillPolygon(Brushes.Black, new PointF[] {
				new PointF(arrowRect.Left, arrowRect.Top),
				new PointF(arrowRect.Right, arrowRect.Top),
				new PointF(arrowRect.Left + arrowRect.Width / 2, arrowRect.Bottom)
			});

			// With the filter on, a second downward triangle is drawn near the top-left corner,
			// with a 2-pixel-wide bar of height size hanging from its tip.
			if (applied)
			{
				// The offset from the corner is size / 2; with size 3 it is 1.5, which Math.Round
				// turns into 2.
				RectangleF fillRect = new RectangleF(rect.X + size / 2, rect.Y + size / 2, size * 2, size);

				fillRect.X = (float)Math.Round(fillRect.X);
				fillRect.Y = (float)Math.Round(fillRect.Y);

				e.Graphics.FillPolygon(Brushes.Black, new PointF[] {
					new PointF(fillRect.Left, fillRect.Top),
					new PointF(fillRect.Right, fillRect.Top),
					new PointF(fillRect.Left + fillRect.Width / 2, fillRect.Bottom)
				});

				e.Graphics.FillRectangle(Brushes.Black, fillRect.Left + fillRect.Width / 2 - 1, fillRect.Bottom, 2, size);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// Each press toggles pressed. Only a press that turns it on rebuilds and shows the
			// menu, and it reads the filter state fresh, so the menu always reflects the current
			// criteria.
			pressed = !pressed;
			Invalidate();

			if (pressed)
			{
				Filter filter = sheet.AutoFilter.Filters[fieldIndex];

				// Cleared first so values from an earlier press never carry into this menu when
				// the current criteria can't be split.
				l_cr = null;
				r_cr = null;
				l_v = null;
				r_v = null;

				// Value lists (arrays) and dynamic types carry no relation text; any other
				// Criteria1 and Criteria2 are cast to strings such as ">=10".
				if (!(filter.Criteria1 is Array || filter.Criteria1 is DynamicFilterType))
				{
					string[] crValue1 = _SplitCriteria((string)filter.Criteria1);
					string[] crValue2 = _SplitCriteria((string)filter.Criteria2);

					// _SplitCriteria returns null for empty or unrecognised text, which leaves
					// that pair null.
					if (crValue1 != null)
					{
						l_cr = crValue1[0];
						l_v = crValue1[1];
					}

					if (crValue2 != null)
					{
						r_cr = crValue2[0];
						r_v = crValue2[1];
					}
				}

				// The previous press's menu is disposed before it is replaced, so only one menu is
				// held at a time.
				if (activeMenu != null)
					activeMenu.Dispose();
				ContextMenuStrip menu = new ContextMenuStrip();
				activeMenu = menu;
				menu.Width = 150;

				Localization loc = sheet.Workbook.Localization;

				// The sort items reorder the whole data range of the auto filter by this column.
				ToolStripMenuItem asc = new ToolStripMenuItem(loc["Autofilter:SortAscending"]);
				asc.Click += SortAscending;
				menu.Items.Add(asc);

				ToolStripMenuItem desc = new ToolStripMenuItem(loc["Autofilter:SortDescending"]);
				desc.Click += SortDescending;
				menu.Items.Add(desc);

				menu.Items.Add(new ToolStripSeparator());

				// Placeholder caption. It is replaced below by the number, text or date filter
				// caption, and one of those three always applies.
				ToolStripMenuItem filterItem = new ToolStripMenuItem(loc["Autofilter:FilterByColor"]);
				menu.Items.Add(filterItem);

				ToolStripMenuItem clearFilter = new ToolStripMenuItem(loc["Autofilter:ClearFilter"]);
				// Clear is only enabled while the filter is on.
				clearFilter.Enabled = filter.On;
				clearFilter.Click += ClearFilter;
				menu.Items.Add(clearFilter);

				list = new List<AutoFilterValue>();

				// Counts of date, number, text and empty cells decide which criteria submenu is
				// built.
				int numberCount = 0;
				int dateCount = 0;
				int textCount = 0;
				int emptyCount = 0;

				// The actual range's Top row is the header, so data rows start at Top + 1.
				CellRange range2 = sheet.AutoFilter.GetActualRange();

				// Every active filter is prepared over its own column's data rows before Match is
				// called in the hidden-row check below.
				for (int index = 0; index < sheet.AutoFilter.FilterList.Count; index++)
				{
					Filter f = sheet.AutoFilter.FilterList[index];
					if (f.On)
						f.Prepare(sheet.CellStorage.GetRange(sheet.AutoFilter.Range.Left + index, range2.Top + 1, sheet.AutoFilter.Range.Left + index, range2.Bottom));
				}

				// Enumerates stored cells of this column only. Rows with no stored cell are not
				// visited, and the empty-entry check after the loop makes up for them.
				IEnumerable<CellStorage> sortedStorage = sheet.CellStorage.GetRange(sheet.AutoFilter.Range.Left + fieldIndex, range2.Top + 1, sheet.AutoFilter.Range.Left + fieldIndex, range2.Bottom);
				foreach (CellStorage storage in sortedStorage)
				{
					int row = storage.Row;

					// A hidden row is still listed unless another column's active filter rejects
					// it. Values hidden only by this column's own filter therefore stay
					// selectable, and visible rows are always listed.
					if (sheet.Rows.IsHidden(row))
					{
						bool hide = false;
						for (int filterIndex = 0; filterIndex < sheet.AutoFilter.FilterList.Count; filterIndex++)
						{
							if (filterIndex != fieldIndex)
							{
								Filter f = sheet.AutoFilter.FilterList[filterIndex];
								if (f.On && !f.Match(sheet.Cells[sheet.AutoFilter.Range.Left + filterIndex, row]))
								{
									hide = true;
									break;
								}
							}
						}
						if (hide)
							continue;
					}

					Cell cell = sheet.Cells[storage.Column, storage.Row];
					object raw = cell.Value;

					// Type codes: 0 date, 1 number (double, bool or TimeSpan), 2 any other
					// non-null value, 3 empty.
					int type = 0;
					
					if (raw is DateTime)
					{
						dateCount++;
						type = 0;
					}
					else if (raw is double || raw is bool || raw is TimeSpan)
					{
						numberCount++;
						type = 1;
					}
					else if (raw != null)
					{
						textCount++;
						type = 2;
					}
					else
					{
						emptyCount++;
						type = 3;
					}

					// Numbers are turned into doubles so they compare with each other: true
					// becomes 1, false becomes 0, and a TimeSpan of 12 hours becomes 0.5 days.
					if (raw is bool)
						raw = (bool)raw ? 1d : 0d;

					if (raw is TimeSpan)
						raw = ((TimeSpan)raw).TotalDays;

					// The display text is kept with the raw value for the tree captions.
					list.Add(new AutoFilterValue(raw, cell.GetDisplayValue(), type, loc));
				}

				// If the column has fewer stored cells than Bottom - Top data rows and none of
				// them was empty, some rows have no cell at all, so one empty entry stands in for
				// them. With the header at row 0, Bottom 10 and 8 stored cells, 8 < 10 adds it.
				if (sortedStorage.Count() < range2.Bottom - range2.Top && emptyCount == 0)
				{
					list.Add(new AutoFilterValue(null, "", 3, loc));
					emptyCount++;
				}

				// Exactly one of the three is true. Ties favour text over number and date, and
				// number over date; date wins only with a strict lead. With 3 numbers, 3 dates and
				// no text the number menu is built; with all counts at 0 the text menu is.
				bool isNumberFilter = numberCount >= dateCount && numberCount > textCount;
				bool isTextFilter = textCount >= numberCount && textCount >= dateCount;
				bool isDateFilter = dateCount > numberCount && dateCount > textCount;

				if (isNumberFilter)
				{
					// Each item's Tag is the relation code handed to ApplyCustomFilter. An item is
					// checked, along with filterItem, when the parsed Criteria1 uses its code and
					// there is no second criterion.
					filterItem.Text = loc["Autofilter::NumberFilter"];
					ToolStripMenuItem eq = new ToolStripMenuItem(loc["CustomAutofilter:Equals"] + "...");
					eq.Tag = "eq";
                    if (l_cr == "eq" && r_cr == null)
					{
						eq.Checked = true;
						filterItem.Checked = true;
					}
					eq.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(eq);

					ToolStripMenuItem neq = new ToolStripMenuItem(loc["CustomAutofilter:DoesNotEqual"] + "...");
					neq.Tag = "uneq";
					if (l_cr == "uneq" && r_cr == null)
					{
						neq.Checked = true;
						filterItem.Checked = true;
					}
					neq.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(neq);

					ToolStripMenuItem gt = new ToolStripMenuItem(loc["CustomAutofilter:GreaterThan"] + "...");
					gt.Tag = "gt";
					if (l_cr == "gt" && r_cr == null)
					{
						gt.Checked = true;
						filterItem.Checked = true;
					}
					gt.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(gt);

					ToolStripMenuItem ge = new ToolStripMenuItem(loc["CustomAutofilter:GreaterThanOrEqual"] + "...");
					ge.Tag = "gte";
					if (l_cr == "gte" && r_cr == null)
					{
						ge.Checked = true;
						filterItem.Checked = true;
					}
					ge.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(ge);

					ToolStripMenuItem lt = new ToolStripMenuItem(loc["CustomAutofilter:LessThan"] + "...");
					lt.Tag = "lt";
					if (l_cr == "lt" && r_cr == null)
					{
						lt.Checked = true;
						filterItem.Checked = true;
					}
					lt.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(lt);

					ToolStripMenuItem le = new ToolStripMenuItem(loc["CustomAutofilter:LessThanOrEqual"] + "...");
					le.Tag = "lte";
					if (l_cr == "lte" && r_cr == null)
					{
						le.Checked = true;
						filterItem.Checked = true;
					}
					le.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(le);

					ToolStripMenuItem is_btwn = new ToolStripMenuItem(loc["CustomAutofilter:Between"] + "...");
					// Between has no Tag, so ApplyCustomFilter starts it with "=" in both
					// relations. It shows as checked for a ">=" and "<=" pair joined with And.
					if (l_cr == "gte" && r_cr == "lte" && filter.Operator == AutoFilterOperator.And)
					{
						is_btwn.Checked = true;
						filterItem.Checked = true;
					}
					is_btwn.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(is_btwn);

					filterItem.DropDownItems.Add(new ToolStripSeparator());

					// The top and bottom items carry the tags t10, t10p, b10 and b10p, which
					// ApplyTop10Filter maps to form settings. They are checked from the filter's
					// operator, not from criteria text.
					ToolStripMenuItem top10 = new ToolStripMenuItem(loc["FilterForm:DynamicTop10"] + "...");
					top10.Tag = "t10";
					if (filter.Operator == AutoFilterOperator.Top10Items)
					{
						top10.Checked = true;
						filterItem.Checked = true;
					}
					top10.Click += ApplyTop10Filter;
					filterItem.DropDownItems.Add(top10);

					ToolStripMenuItem top10Percent = new ToolStripMenuItem(loc["FilterForm:DynamicTop10Percent"] + "...");
					top10Percent.Tag = "t10p";
					if (filter.Operator == AutoFilterOperator.Top10Percent)
					{
						top10Percent.Checked = true;
						filterItem.Checked = true;
					}
					top10Percent.Click += ApplyTop10Filter;
					filterItem.DropDownItems.Add(top10Percent);

					// Above and below average call their own handlers, which set a dynamic filter
					// directly without a dialog.
					ToolStripMenuItem above = new ToolStripMenuItem(loc["FilterForm:Dynamic:AboveAverage"]);
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.AboveAverage)
					{
						above.Checked = true;
						filterItem.Checked = true;
					}
					above.Click += SetAboveAverage;
					filterItem.DropDownItems.Add(above);

					filterItem.DropDownItems.Add(new ToolStripSeparator());
					
					ToolStripMenuItem bottom10 = new ToolStripMenuItem(loc["FilterForm:DynamicBottom10"] + "...");
					bottom10.Tag = "b10";
					if (filter.Operator == AutoFilterOperator.Bottom10Items)
					{
						bottom10.Checked = true;
						filterItem.Checked = true;
					}
					bottom10.Click += ApplyTop10Filter;
					filterItem.DropDownItems.Add(bottom10);

					ToolStripMenuItem bottom10Percent = new ToolStripMenuItem(loc["FilterForm:DynamicBottom10Percent"] + "...");
					bottom10Percent.Tag = "b10p";
					if (filter.Operator == AutoFilterOperator.Bottom10Percent)
					{
						bottom10Percent.Checked = true;
						filterItem.Checked = true;
					}
					bottom10Percent.Click += ApplyTop10Filter;
					filterItem.DropDownItems.Add(bottom10Percent);

					ToolStripMenuItem below = new ToolStripMenuItem(loc["FilterForm:Dynamic:BelowAverage"]);
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.BelowAverage)
					{
						below.Checked = true;
						filterItem.Checked = true;
					}
					below.Click += SetBelowAverage;
					filterItem.DropDownItems.Add(below);

					filterItem.DropDownItems.Add(new ToolStripSeparator());

					// Custom filter is checked only as a fallback, when no specific item matched
					// but Criteria1 still holds non-array criteria.
					ToolStripMenuItem custom = new ToolStripMenuItem(loc["Autofilter:CustomFilter"] + "...");
					custom.Tag = "eq";
					if (!(filterItem.Checked) && filter.Criteria1 != null && !(filter.Criteria1 is Array))
					{
						custom.Checked = true;
						filterItem.Checked = true;
					}
					custom.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(custom);
				}

				if (isTextFilter)
				{
					// Text menu: same pattern as the number menu, adding begins-with, ends-with,
					// contains and not-contains codes.
					filterItem.Text = loc["Autofilter::TextFilter"];
					ToolStripMenuItem eq = new ToolStripMenuItem(loc["CustomAutofilter:Equals"] + "...");
					eq.Tag = "eq";
					if (l_cr == "eq" && r_cr == null)
					{
						eq.Checked = true;
						filterItem.Checked = true;
					}
					eq.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(eq);

					ToolStripMenuItem neq = new ToolStripMenuItem(loc["CustomAutofilter:DoesNotEqual"] + "...");
					neq.Tag = "uneq";
					if (l_cr == "uneq" && r_cr == null)
					{
						neq.Checked = true;
						filterItem.Checked = true;
					}
					neq.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(neq);

					ToolStripMenuItem beginsWith = new ToolStripMenuItem(loc["CustomAutofilter:BeginsWith"] + "...");
					beginsWith.Tag = "bgw";
					if (l_cr == "bgw" && r_cr == null)
					{
						beginsWith.Checked = true;
						filterItem.Checked = true;
					}
					beginsWith.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(beginsWith);

					ToolStripMenuItem endsWith = new ToolStripMenuItem(loc["CustomAutofilter:EndsWith"] + "...");
					endsWith.Tag = "edw";
					if (l_cr == "edw" && r_cr == null)
					{
						endsWith.Checked = true;
						filterItem.Checked = true;
					}
					endsWith.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(endsWith);

					ToolStripMenuItem containsText = new ToolStripMenuItem(loc["CustomAutofilter:Contains"] + "...");
					// _JoinCriteria turns this relation code into a wildcard contains pattern.
					containsText.Tag = "cnt";
					if (l_cr == "cnt" && r_cr == null)
					{
						containsText.Checked = true;
						filterItem.Checked = true;
					}
					containsText.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(containsText);

					ToolStripMenuItem notContaintsText = new ToolStripMenuItem(loc["CustomAutofilter:NotContain"] + "...");
					notContaintsText.Tag = "ncnt";
					if (l_cr == "ncnt" && r_cr == null)
					{
						notContaintsText.Checked = true;
						filterItem.Checked = true;
					}
					notContaintsText.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(notContaintsText);

					filterItem.DropDownItems.Add(new ToolStripSeparator());

					ToolStripMenuItem custom = new ToolStripMenuItem(loc["Autofilter:CustomFilter"] + "...");
					custom.Tag = "eq";
					if (!(filterItem.Checked) && filter.Criteria1 != null && !(filter.Criteria1 is Array))
					{
						custom.Checked = true;
						filterItem.Checked = true;
					}
					custom.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(custom);
				}

				if (isDateFilter)
				{
					// Date menu: comparison items as in the number menu, then period items whose
					// integer Tags SetMonthFilter turns into DynamicFilterType values.
					filterItem.Text = loc["Autofilter:DateFilter"];
					ToolStripMenuItem eq = new ToolStripMenuItem(loc["CustomAutofilter:Equals"] + "...");
					eq.Tag = "eq";
					if (l_cr == "eq" && r_cr == null)
					{
						eq.Checked = true;
						filterItem.Checked = true;
					}
					eq.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(eq);

					ToolStripMenuItem gt = new ToolStripMenuItem(loc["CustomAutofilter:GreaterThan"] + "...");
					gt.Tag = "gt";
					if (l_cr == "gt" && r_cr == null)
					{
						gt.Checked = true;
						filterItem.Checked = true;
					}
					gt.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(gt);

					ToolStripMenuItem lt = new ToolStripMenuItem(loc["CustomAutofilter:LessThan"] + "...");
					lt.Tag = "lt";
					if (l_cr == "lt" && r_cr == null)
					{
						lt.Checked = true;
						filterItem.Checked = true;
					}
					lt.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(lt);

					ToolStripMenuItem is_btwn = new ToolStripMenuItem(loc["CustomAutofilter:Between"] + "...");
					if (l_cr == "gte" && r_cr == "lte" && filter.Operator == AutoFilterOperator.And)
					{
						is_btwn.Checked = true;
						filterItem.Checked = true;
					}
					is_btwn.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(is_btwn);

					filterItem.DropDownItems.Add(new ToolStripSeparator());

					// Submenu for months (Tags 1-12) and quarters (Tags 21-24); a match checks the
					// item, this submenu and filterItem.
					ToolStripMenuItem months = new ToolStripMenuItem(loc["FilterForm:DynamicAllDatesInThePeriod"]);
					ToolStripMenuItem jan = new ToolStripMenuItem(loc["FilterForm:Dynamic:January"]);
					jan.Tag = 1;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInJanuary)
					{
						jan.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					jan.Click += SetMonthFilter;
					months.DropDownItems.Add(jan);

					ToolStripMenuItem feb = new ToolStripMenuItem(loc["FilterForm:Dynamic:February"]);
					feb.Tag = 2;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInFebruary)
					{
						feb.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					feb.Click += SetMonthFilter;
					months.DropDownItems.Add(feb);

					ToolStripMenuItem mar = new ToolStripMenuItem(loc["FilterForm:Dynamic:March"]);
					mar.Tag = 3;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInMarch)
					{
						mar.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					mar.Click += SetMonthFilter;
					months.DropDownItems.Add(mar);

					ToolStripMenuItem apr = new ToolStripMenuItem(loc["FilterForm:Dynamic:April"]);
					apr.Tag = 4;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInApril)
					{
						apr.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					apr.Click += SetMonthFilter;
					months.DropDownItems.Add(apr);

					ToolStripMenuItem may = new ToolStripMenuItem(loc["FilterForm:Dynamic:May"]);
					may.Tag = 5;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInMay)
					{
						may.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					may.Click += SetMonthFilter;
					months.DropDownItems.Add(may);

					ToolStripMenuItem jun = new ToolStripMenuItem(loc["FilterForm:Dynamic:June"]);
					jun.Tag = 6;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInJune)
					{
						jun.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					jun.Click += SetMonthFilter;
					months.DropDownItems.Add(jun);

					ToolStripMenuItem jul = new ToolStripMenuItem(loc["FilterForm:Dynamic:July"]);
					jul.Tag = 7;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInJuly)
					{
						jul.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					jul.Click += SetMonthFilter;
					months.DropDownItems.Add(jul);

					ToolStripMenuItem aug = new ToolStripMenuItem(loc["FilterForm:Dynamic:August"]);
					aug.Tag = 8;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInAugust)
					{
						aug.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					aug.Click += SetMonthFilter;
					months.DropDownItems.Add(aug);

					ToolStripMenuItem sep = new ToolStripMenuItem(loc["FilterForm:Dynamic:September"]);
					sep.Tag = 9;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInSeptember)
					{
						sep.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					sep.Click += SetMonthFilter;
					months.DropDownItems.Add(sep);

					ToolStripMenuItem oct = new ToolStripMenuItem(loc["FilterForm:Dynamic:October"]);
					oct.Tag = 10;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInOctober)
					{
						oct.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					oct.Click += SetMonthFilter;
					months.DropDownItems.Add(oct);

					ToolStripMenuItem nov = new ToolStripMenuItem(loc["FilterForm:Dynamic:November"]);
					nov.Tag = 11;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInNovember)
					{
						nov.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					nov.Click += SetMonthFilter;
					months.DropDownItems.Add(nov);

					ToolStripMenuItem dec = new ToolStripMenuItem(loc["FilterForm:Dynamic:December"]);
					dec.Tag = 12;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInDecember)
					{
						dec.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					dec.Click += SetMonthFilter;
					months.DropDownItems.Add(dec);

					months.DropDownItems.Add(new ToolStripSeparator());

					ToolStripMenuItem qtr1 = new ToolStripMenuItem(loc["FilterForm:Quarter1"]);
					qtr1.Tag = 21;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInQuarter1)
					{
						qtr1.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					qtr1.Click += SetMonthFilter;
					months.DropDownItems.Add(qtr1);

					ToolStripMenuItem qtr2 = new ToolStripMenuItem(loc["FilterForm:Quarter2"]);
					qtr2.Tag = 22;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInQuarter2)
					{
						qtr2.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					qtr2.Click += SetMonthFilter;
					months.DropDownItems.Add(qtr2);

					ToolStripMenuItem qtr3 = new ToolStripMenuItem(loc["FilterForm:Quarter3"]);
					qtr3.Tag = 23;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInQuarter3)
					{
						qtr3.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					qtr3.Click += SetMonthFilter;
					months.DropDownItems.Add(qtr3);

					ToolStripMenuItem qtr4 = new ToolStripMenuItem(loc["FilterForm:Quarter4"]);
					qtr4.Tag = 24;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.DatesInQuarter4)
					{
						qtr4.Checked = true;
						months.Checked = true;
						filterItem.Checked = true;
					}
					qtr4.Click += SetMonthFilter;
					months.DropDownItems.Add(qtr4);

					filterItem.DropDownItems.Add(months);

					filterItem.DropDownItems.Add(new ToolStripSeparator());

					// Tags 31-33, 41-43, 51-53, 61-63 and 71-74 list each relative period as next,
					// this and last, plus year to date. This is the order SetMonthFilter's offsets
					// count in.
					ToolStripMenuItem tmrw = new ToolStripMenuItem(loc["FilterForm:Dynamic:Tomorrow"]);
					tmrw.Tag = 31;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.Tomorrow)
					{
						tmrw.Checked = true;
						filterItem.Checked = true;
					}
					tmrw.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(tmrw);

					ToolStripMenuItem today = new ToolStripMenuItem(loc["FilterForm:Dynamic:Today"]);
					today.Tag = 32;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.Today)
					{
						today.Checked = true;
						filterItem.Checked = true;
					}
					today.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(today);

					ToolStripMenuItem yst = new ToolStripMenuItem(loc["FilterForm:Dynamic:Yesterday"]);
					yst.Tag = 33;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.Yesterday)
					{
						yst.Checked = true;
						filterItem.Checked = true;
					}
					yst.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(yst);

					filterItem.DropDownItems.Add(new ToolStripSeparator());

					ToolStripMenuItem nxtwk = new ToolStripMenuItem(loc["FilterForm:Dynamic:NextWeek"]);
					nxtwk.Tag = 41;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.NextWeek)
					{
						nxtwk.Checked = true;
						filterItem.Checked = true;
					}
					nxtwk.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(nxtwk);

					ToolStripMenuItem thswk = new ToolStripMenuItem(loc["FilterForm:Dynamic:ThisWeek"]);
					thswk.Tag = 42;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.ThisWeek)
					{
						thswk.Checked = true;
						filterItem.Checked = true;
					}
					thswk.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(thswk);

					ToolStripMenuItem lstwk = new ToolStripMenuItem(loc["FilterForm:Dynamic:LastWeek"]);
					lstwk.Tag = 43;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.LastWeek)
					{
						lstwk.Checked = true;
						filterItem.Checked = true;
					}
					lstwk.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(lstwk);

					filterItem.DropDownItems.Add(new ToolStripSeparator());

					ToolStripMenuItem nxtmth = new ToolStripMenuItem(loc["FilterForm:Dynamic:NextMonth"]);
					nxtmth.Tag = 51;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.NextMonth)
					{
						nxtmth.Checked = true;
						filterItem.Checked = true;
					}
					nxtmth.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(nxtmth);

					ToolStripMenuItem thsmth = new ToolStripMenuItem(loc["FilterForm:Dynamic:ThisMonth"]);
					thsmth.Tag = 52;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.ThisMonth)
					{
						thsmth.Checked = true;
						filterItem.Checked = true;
					}
					thsmth.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(thsmth);

					ToolStripMenuItem lstmth = new ToolStripMenuItem(loc["FilterForm:Dynamic:LastMonth"]);
					lstmth.Tag = 53;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.LastMonth)
					{
						lstmth.Checked = true;
						filterItem.Checked = true;
					}
					lstmth.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(lstmth);

					filterItem.DropDownItems.Add(new ToolStripSeparator());

					ToolStripMenuItem nxtqtr = new ToolStripMenuItem(loc["FilterForm:Dynamic:NextQuarter"]);
					nxtqtr.Tag = 61;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.NextQuarter)
					{
						nxtqtr.Checked = true;
						filterItem.Checked = true;
					}
					nxtqtr.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(nxtqtr);

					ToolStripMenuItem thsqtr = new ToolStripMenuItem(loc["FilterForm:Dynamic:ThisQuarter"]);
					thsqtr.Tag = 62;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.ThisQuarter)
					{
						thsqtr.Checked = true;
						filterItem.Checked = true;
					}
					thsqtr.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(thsqtr);

					ToolStripMenuItem lstqtr = new ToolStripMenuItem(loc["FilterForm:Dynamic:LastQuarter"]);
					lstqtr.Tag = 63;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.LastQuarter)
					{
						lstqtr.Checked = true;
						filterItem.Checked = true;
					}
					lstqtr.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(lstqtr);

					filterItem.DropDownItems.Add(new ToolStripSeparator());

					ToolStripMenuItem nxtyr = new ToolStripMenuItem(loc["FilterForm:Dynamic:NextYear"]);
					nxtyr.Tag = 71;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.NextYear)
					{
						nxtyr.Checked = true;
						filterItem.Checked = true;
					}
					nxtyr.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(nxtyr);

					ToolStripMenuItem thsyr = new ToolStripMenuItem(loc["FilterForm:Dynamic:ThisYear"]);
					thsyr.Tag = 72;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.ThisYear)
					{
						thsyr.Checked = true;
						filterItem.Checked = true;
					}
					thsyr.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(thsyr);

					ToolStripMenuItem lstyr = new ToolStripMenuItem(loc["FilterForm:Dynamic:LastYear"]);
					lstyr.Tag = 73;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.LastYear)
					{
						lstyr.Checked = true;
						filterItem.Checked = true;
					}
					lstyr.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(lstyr);

					ToolStripMenuItem ytd = new ToolStripMenuItem(loc["FilterForm:Dynamic:YearToDate"]);
					ytd.Tag = 74;
					if (filter.Criteria1 is DynamicFilterType && (DynamicFilterType)filter.Criteria1 == DynamicFilterType.YearToDate)
					{
						ytd.Checked = true;
						filterItem.Checked = true;
					}
					ytd.Click += SetMonthFilter;
					filterItem.DropDownItems.Add(ytd);

					filterItem.DropDownItems.Add(new ToolStripSeparator());

					ToolStripMenuItem custom = new ToolStripMenuItem(loc["Autofilter:CustomFilter"] + "...");
					custom.Tag = "eq";
					if (!(filterItem.Checked) && filter.Criteria1 != null && !(filter.Criteria1 is Array))
					{
						custom.Checked = true;
						filterItem.Checked = true;
					}
					custom.Click += ApplyCustomFilter;
					filterItem.DropDownItems.Add(custom);
				}

				// The value tree has a root "(All)" node, date values nested by year, month and
				// day, and every other distinct value directly under the root. AfterCheck is
				// hooked before any checks are set, so restored checks propagate.
				AutoFilterTreeView tree = new AutoFilterTreeView();
				tree.AfterCheck += OnTreeNodeChecked;
				tree.CheckBoxes = true;

				TreeNode root = new TreeNode("(" + loc["Misc:All"] + ")");
				tree.Nodes.Add(root);

				// Sorting by AutoFilterValue's ordering puts equal values next to each other, so
				// comparing with the previous entry is enough to skip duplicates.
				list.Sort();

				AutoFilterValue last = null;
				Dictionary<int, TreeNode> years = new Dictionary<int, TreeNode>();

				for (int i = 0; i < list.Count; i++)
				{
					AutoFilterValue v = list[i];
					if (!v.Equals(last))
					{
						if (v.Type == 0)
						{
							DateTime date = (DateTime)v.Value;
							TreeNode year = null;
							TreeNode month = null;
							TreeNode day = null;

							// Year and month nodes keep a dictionary in Tag, keyed by month or day
							// number, to find existing children; only day nodes hold an
							// AutoFilterValue. A later date on a day that already has a node adds
							// nothing, so that leaf carries the first value seen.
							if (!years.TryGetValue(date.Year, out year))
							{
								year = new TreeNode(date.Year.ToString());
								year.Tag = new Dictionary<int, TreeNode>();
								root.Nodes.Add(year);
								year.Expand();
								years[date.Year] = year;
							}

							Dictionary<int, TreeNode> months = year.Tag as Dictionary<int, TreeNode>;
							if (!months.TryGetValue(date.Month, out month))
							{
								// Month names come from the sheet's locale through the "MMMM"
								// format.
								month = new TreeNode(date.ToString("MMMM", sheet.Locale));
								month.Tag = new Dictionary<int, TreeNode>();
								year.Nodes.Add(month);
								month.Expand();
								months[date.Month] = month;
							}

							Dictionary<int, TreeNode> days = month.Tag as Dictionary<int, TreeNode>;
							if (!days.TryGetValue(date.Day, out day))
							{
								day = new TreeNode(date.Day.ToString());
								day.Tag = list[i];
								month.Nodes.Add(day);
								day.Expand();
								days[date.Day] = day;
							}
						}
						else
						{
							// Empty values get a localised "(Empty)" caption instead of their
							// blank display text.
							if (v.Type != 3)
							{
								TreeNode node = new TreeNode(list[i].DisplayValue);
								node.Tag = list[i];
								root.Nodes.Add(node);
							}
							else
							{
								TreeNode node = new TreeNode("(" + loc["Misc:Empty"] + ")");
								node.Tag = list[i];
								root.Nodes.Add(node);
							}
						}
						last = v;
					}
				}

				// Restores the current selection. For a value list, each leaf whose tag is in the
				// array is checked, and the AfterCheck handler rolls those checks up to the
				// parents. For an active filter of another kind nothing is checked. With the
				// filter off, the root is checked, which checks every node.
				if (filter.On)
				{
					if (filter.Criteria1 is Array)
					{
						HashSet<AutoFilterValue> set = new HashSet<AutoFilterValue>(((Array)filter.Criteria1).OfType<AutoFilterValue>());
						List<TreeNode> nodes = new List<TreeNode>();
						Traverse(root, nodes);
						foreach (TreeNode node in nodes)
						{
							if (set.Contains(node.Tag as AutoFilterValue))
								node.Checked = true;
						}
					}
					else
						root.Checked = false;
				}
				else
					root.Checked = true;
				root.Expand();

				menu.Items.Add(new ToolStripSeparator());
				// The tree is placed in the menu between separators, with a 150 by 200 size passed
				// to its host.
				menu.Items.Add(new FixedSizeToolStripControlHost(tree, new Size(150, 200)));
				menu.Items.Add(new ToolStripSeparator());
				OkCancelControl okcancel = new OkCancelControl();
				// OK closes the menu first. A checked root means every value is selected, so the
				// filter is reset and cleared. Otherwise the checked leaves become a FilterValues
				// list; only leaves are collected, so year and month nodes never enter it.
				okcancel.OkClicked += delegate 
				{ 
					menu.Close(); 
					sheet.BeginAutoFilterChange();
					if (root.Checked)
					{
						filter.Criteria1 = null;
						filter.Criteria2 = null;
						filter.Operator = AutoFilterOperator.And;
						filter.On = false;
						sheet.AutoFilter.ClearFilter(filter);
					}
					else
					{
						List<TreeNode> nodes = new List<TreeNode>();
						Traverse(root, nodes);
						List<AutoFilterValue> values = new List<AutoFilterValue>();
						foreach (TreeNode node in  nodes)
						{
							if (node.Checked)
								values.Add((AutoFilterValue)node.Tag);
						}

						// The array of AutoFilterValues is what the next press matches against
						// tree tags to restore the checks.
						filter.Criteria1 = values.ToArray();
						filter.Criteria2 = null;
						filter.Operator = AutoFilterOperator.FilterValues;
						filter.On = true;
						sheet.AutoFilter.DoApplyFilter();
					}
					sheet.EndAutoFilterChange();
				};
				okcancel.CancelClicked += delegate { menu.Close(); };
				okcancel.BackColor = ProfessionalColors.ToolStripDropDownBackground;
				menu.Items.Add(new FixedSizeToolStripControlHost(okcancel));

				// Any close of the menu resets the pressed look.
				menu.Closing += new ToolStripDropDownClosingEventHandler(OnMenuClosing);
				
				// Shown at the button's bottom-left corner.
				menu.Show(this, new Point(0, Height));
			}
		}

		/// <summary>
		/// Set while OnTreeNodeChecked changes other nodes' checks, so the AfterCheck events those
		/// changes raise are ignored.
		/// </summary>
		bool updatingChecks;

		/// <summary>
		/// Collects leaf nodes depth-first into r. A node without children, such as a root with no
		/// values, is itself the result.
		/// </summary>
		void Traverse(TreeNode node, List<TreeNode> r)
		{
			if (node.Nodes.Count == 0)
			{
				r.Add(node);
				return;
			}

			foreach (TreeNode n in node.Nodes)
			{
				Traverse(n, r);
			}
		}

		/// <summary>
		/// A user check or uncheck cascades down to all descendants and then up to the ancestors.
		/// Without the guard, each programmatic change would re-enter this handler.
		/// </summary>
		void OnTreeNodeChecked(object sender, TreeViewEventArgs e)
		{
			if (updatingChecks)
				return;

			updatingChecks = true;

			if (e.Node.Checked)
			{
				SetChildrenChecked(e.Node, true);
				TryCheckParent(e.Node);
			}
			else
			{
				SetChildrenChecked(e.Node, false);
				TryUncheckParent(e.Node);
			}

			updatingChecks = false;
		}

		/// <summary>
		/// Checks the parent when every sibling is checked, then repeats upward. For example,
		/// checking the last unchecked day of a month checks the month; if every month of that year
		/// is then checked, the year is checked too, and so on up to the root.
		/// </summary>
		void TryCheckParent(TreeNode node)
		{
			TreeNode parent = node.Parent;
			if (parent == null)
				return;

			bool childrenChecked = true;
			foreach (TreeNode child in parent.Nodes)
			{
				if (!child.Checked)
				{
					childrenChecked = false;
					break;
				}
			}

			if (childrenChecked)
			{
				parent.Checked = true;
				TryCheckParent(parent);
			}
		}

		/// <summary>
		/// Unchecks the parent when any child is unchecked, then repeats upward. It is called right
		/// after a node was unchecked, so that node alone qualifies and every ancestor up to the
		/// root ends up unchecked.
		/// </summary>
		void TryUncheckParent(TreeNode node)
		{
			TreeNode parent = node.Parent;
			if (parent == null)
				return;

			bool unchecked_ = false;
			foreach (TreeNode child in parent.Nodes)
			{
				if (!child.Checked)
				{
					unchecked_ = true;
					break;
				}
			}

			if (unchecked_)
			{
				parent.Checked = false;
				TryUncheckParent(parent);
			}
		}

		/// <summary>
		/// Sets the check state on every descendant, recursing through all levels.
		/// </summary>
		void SetChildrenChecked(TreeNode node, bool check)
		{
			foreach (TreeNode child in node.Nodes)
			{
				child.Checked = check;
				SetChildrenChecked(child, check);
			}
		}

		/// <summary>
		/// Sorts the data rows of the auto filter's actual range (every column, header row
		/// excluded) ascending, keyed by this column's absolute sheet column index.
		/// </summary>
		void SortAscending(object sender, EventArgs e)
		{
			CellRange range = sheet.AutoFilter.GetActualRange();
			int left = range.Left + fieldIndex;
			CellRange dataRange = sheet.CellRanges[range.Left, range.Top + 1, range.Right, range.Bottom];
			SortOptions options = new SortOptions();
			options.Keys.Add(new SortKey(left) { Order = SortOrder.Ascending });
			dataRange.Sort(options);
		}

		/// <summary>
		/// Same as SortAscending but in descending order.
		/// </summary>
		void SortDescending(object sender, EventArgs e)
		{
			CellRange range = sheet.AutoFilter.GetActualRange();
			int left = range.Left + fieldIndex;
			CellRange dataRange = sheet.CellRanges[range.Left, range.Top + 1, range.Right, range.Bottom];
			SortOptions options = new SortOptions();
			options.Keys.Add(new SortKey(left) { Order = SortOrder.Descending });
			dataRange.Sort(options);
		}

		/// <summary>
		/// Resets this column's filter to off, with no criteria and the And operator, then lets the
		/// auto filter clear it, all inside one change bracket.
		/// </summary>
		void ClearFilter(object sender, EventArgs e)
		{
			sheet.BeginAutoFilterChange();
			Filter f = sheet.AutoFilter.Filters[fieldIndex];
			f.Criteria1 = null;
			f.Criteria2 = null;
			f.Operator = AutoFilterOperator.And;
			f.On = false;
			sheet.AutoFilter.ClearFilter(f);
			sheet.EndAutoFilterChange();
		}

		/// <summary>
		/// Opens the custom filter dialog titled with the header cell's display text, with the
		/// clicked item's relation code preselected. Only when the clicked item was checked,
		/// meaning it matches the current criteria, are the parsed relations, operands and And/Or
		/// junction loaded. On OK, the two relation and operand pairs are joined back into criteria
		/// strings and the filter is applied.
		/// </summary>
		void ApplyCustomFilter(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			CustomFilterForm form = new CustomFilterForm(sheet.Workbook);
			Filter current = sheet.AutoFilter.Filters[fieldIndex];
			Cell fieldCell = sheet.Cells[sheet.AutoFilter.Range.Left + fieldIndex, sheet.AutoFilter.Range.Top];
			form.SetField(fieldCell.GetDisplayValue());
			if (item.Tag == null)
			{
				form.Relation1 = "=";
				form.Relation2 = "=";
			}
			else
				form.Relation1 = (string)item.Tag;

			if (item.Checked)
			{
				if (l_v != null)
					form.Value1 = l_v;

				if (r_v != null)
					form.Value2 = r_v;

				if (l_cr != null)
					form.Relation1 = l_cr;

				if (r_cr != null)
					form.Relation2 = r_cr;

				// Any operator other than Or loads as an And junction.
				form.IsAndJunction = !(current.Operator == AutoFilterOperator.Or);
			}

			if (form.ShowDialog(this) == DialogResult.OK)
			{
				sheet.BeginAutoFilterChange();
				if (form.IsAndJunction)
				{
					current.Operator = AutoFilterOperator.And;
				}
				else
				{
					current.Operator = AutoFilterOperator.Or;
				}
				current.Criteria1 = _JoinCriteria(form.Relation1, form.Value1);
				// An empty second relation gives a null Criteria2, which leaves a single
				// condition.
				current.Criteria2 = _JoinCriteria(form.Relation2, form.Value2);
				current.On = true;
				sheet.AutoFilter.DoApplyFilter();
				sheet.EndAutoFilterChange();
			}
		}

		/// <summary>
		/// Opens the top/bottom dialog for this column. The tag picks top or bottom and items or
		/// percent. The previous count is pre-filled only when the item was checked and Criteria1
		/// parses as an integer. On OK, the operator comes from the two flags.
		/// </summary>
		void ApplyTop10Filter(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			TopBottomFilterForm form = new TopBottomFilterForm(sheet.Workbook);
			Filter current = sheet.AutoFilter.Filters[fieldIndex];
			Cell fieldCell = sheet.Cells[sheet.AutoFilter.Range.Left + fieldIndex, sheet.AutoFilter.Range.Top];
			form.SetField(fieldCell.GetDisplayValue());

			int value;
			if (item.Checked && current.Criteria1 is string && int.TryParse((string)current.Criteria1, out value))
				form.Value = value;

			string tag = (string)item.Tag;
			switch (tag)
			{
				case "t10":
					form.IsTop = true;
					form.IsItems = true;
					break;
				case "t10p":
					form.IsTop = true;
					form.IsItems = false;
					break;
				case "b10":
					form.IsTop = false;
					form.IsItems = true;
					break;
				case "b10p":
					form.IsTop = false;
					form.IsItems = false;
					break;
			}

			if (form.ShowDialog() == DialogResult.OK)
			{
				sheet.BeginAutoFilterChange();
				if (form.IsTop)
				{
					if (form.IsItems)
						current.Operator = AutoFilterOperator.Top10Items;
					else
						current.Operator = AutoFilterOperator.Top10Percent;
				}
				else
				{
					if (form.IsItems)
						current.Operator = AutoFilterOperator.Bottom10Items;
					else
						current.Operator = AutoFilterOperator.Bottom10Percent;
				}
				// The count is stored as text, which is why the pre-fill above parses it with
				// int.TryParse.
				current.Criteria1 = form.Value.ToString();
				current.On = true;
				sheet.AutoFilter.DoApplyFilter();
				sheet.EndAutoFilterChange();
			}
		}
		/// <summary>
		/// Parses a stored criterion into a relation code and an operand. The order of checks
		/// matters: "&lt;&gt;" comes before "&lt;", and "&gt;=" and "&lt;=" before "&gt;" and
		/// "&lt;", or "&gt;=5" would parse as gt with operand "=5". Examples: "=*abc*" gives
		/// cnt/abc, "=abc*" bgw/abc, "=*abc" edw/abc, "&gt;= 10" gte/10. Returns null for null,
		/// empty or text with no leading operator.
		/// </summary>
		string[] _SplitCriteria(string value)
		{
			if (String.IsNullOrEmpty(value))
				return null;

			value = value.Trim();

			if (value.StartsWith("="))
			{
				string val = value.Substring(1).Trim();

				bool hasOpSign = val.StartsWith("*");
				bool hasEcSign = val.EndsWith("*");

				if (hasOpSign || hasEcSign)
				{
					// Length > 1 keeps a lone "*", which both starts and ends with the sign, from
					// reaching Substring(1, -1). "=*" falls through to edw with an empty operand.
					if (hasOpSign && hasEcSign && val.Length > 1)
						return new string[] { "cnt", val.Substring(1, val.Length - 2) };

					else if (hasOpSign)
						return new string[] { "edw", val.Substring(1) };

					return new string[] { "bgw", val.Substring(0, val.Length - 1) };
				}

				return new string[] { "eq", val };
			}
			else if (value.StartsWith("<>"))
			{
				string val = value.Substring(2).Trim();

				bool hasOpSign = val.StartsWith("*");
				bool hasEcSign = val.EndsWith("*");

				// Inside this block one of the three returns always fires, so uneq is reached only
				// when the operand has no leading or trailing '*'.
				if (hasOpSign || hasEcSign)
				{
					if (hasOpSign && hasEcSign && val.Length > 1)
						return new string[] { "ncnt", val.Substring(1, val.Length - 2) };

					else if (hasOpSign)
						return new string[] { "nedw", val.Substring(1) };

					else if (hasEcSign)
						return new string[] { "nbgw", val.Substring(0, val.Length - 1) };
				}

				return new string[] { "uneq", val };
			}
			else if (value.StartsWith(">="))
				return new string[] { "gte", value.Substring(2).Trim() };

			else if (value.StartsWith(">"))
				return new string[] { "gt", value.Substring(1).Trim() };

			else if (value.StartsWith("<="))
				return new string[] { "lte", value.Substring(2).Trim() };

			else if (value.StartsWith("<"))
				return new string[] { "lt", value.Substring(1).Trim() };

			return null;
		}

		/// <summary>
		/// Inverse of _SplitCriteria: ("cnt", "abc") gives "=*abc*" and ("gte", "10") gives
		/// "&gt;=10". A null or empty relation returns null. An unknown code is prefixed verbatim,
		/// so ("=", "5") gives "=5".
		/// </summary>
		string _JoinCriteria(string criteria, string value)
		{
			if (string.IsNullOrEmpty(criteria))
				return null;

			switch (criteria)
			{
				case "eq":
					return "=" + value;
				case "uneq":
					return "<>" + value;
				case "gt":
					return ">" + value;
				case "gte":
					return ">=" + value;
				case "lt":
					return "<" + value;
				case "lte":
					return "<=" + value;
				case "cnt":
					return "=*" + value + "*";
				case "edw":
					return "=*" + value;
				case "bgw":
					return "=" + value + "*";
				case "ncnt":
					return "<>*" + value + "*";
				case "nedw":
					return "<>*" + value;
				case "nbgw":
					return "<>" + value + "*";
				default:
					return criteria + value;
			}
		}

		/// <summary>
		/// Sets a dynamic above-average filter directly, replacing any criteria, without a dialog.
		/// </summary>
		void SetAboveAverage(object sender, EventArgs e)
		{
			sheet.BeginAutoFilterChange();
			Filter current = sheet.AutoFilter.Filters[fieldIndex];
			current.Criteria1 = DynamicFilterType.AboveAverage;
			current.Criteria2 = null;
			current.Operator = AutoFilterOperator.FilterDynamic;
			current.On = true;
			sheet.AutoFilter.DoApplyFilter();
			sheet.EndAutoFilterChange();
		}

		/// <summary>
		/// Sets a dynamic below-average filter directly, replacing any criteria, without a dialog.
		/// </summary>
		void SetBelowAverage(object sender, EventArgs e)
		{
			sheet.BeginAutoFilterChange();
			Filter current = sheet.AutoFilter.Filters[fieldIndex];
			current.Criteria1 = DynamicFilterType.BelowAverage;
			current.Criteria2 = null;
			current.Operator = AutoFilterOperator.FilterDynamic;
			current.On = true;
			sheet.AutoFilter.DoApplyFilter();
			sheet.EndAutoFilterChange();
		}

		/// <summary>
		/// Turns the clicked item's integer Tag into a DynamicFilterType by casting an offset: each
		/// tag range starts at a fixed enum number and counts up in menu order. March (Tag 3)
		/// becomes 2 + 2 = 4, and Quarter 2 (Tag 22) becomes 14 + 1 = 15. The casts depend on
		/// DynamicFilterType's numbering matching these offsets, and so do the checked-state
		/// comparisons in OnMouseDown.
		/// </summary>
		void SetMonthFilter(object sender, EventArgs e)
		{
			int id = (int)((ToolStripMenuItem)sender).Tag;

			// months 1-12
			if (id >= 1 && id <= 12)
			{
				Filter current = sheet.AutoFilter.Filters[fieldIndex];
				current.Criteria1 = (DynamicFilterType)(2 + (id - 1));
				current.Criteria2 = null;
				current.Operator = AutoFilterOperator.FilterDynamic;
				current.On = true;
				sheet.AutoFilter.DoApplyFilter();
				return;
			}

			// quarters - 21-24
			if (id >= 21 && id <= 24)
			{
				Filter current = sheet.AutoFilter.Filters[fieldIndex];
				current.Criteria1 = (DynamicFilterType)(14 + (id - 21));
				current.Criteria2 = null;
				current.Operator = AutoFilterOperator.FilterDynamic;
				current.On = true;
				sheet.AutoFilter.DoApplyFilter();
				return;
			}

			// tomorrow, today, yesterday 31-33
			if (id >= 31 && id <= 33)
			{
				Filter current = sheet.AutoFilter.Filters[fieldIndex];
				// Tag 32 (today) becomes 18 + 1 = 19.
				current.Criteria1 = (DynamicFilterType)(18 + (id - 31));
				current.Criteria2 = null;
				current.Operator = AutoFilterOperator.FilterDynamic;
				current.On = true;
				sheet.AutoFilter.DoApplyFilter();
				return;
			}

			// next week, current week, last week 41-43
			if (id >= 41 && id <= 43)
			{
				Filter current = sheet.AutoFilter.Filters[fieldIndex];
				current.Criteria1 = (DynamicFilterType)(21 + (id - 41));
				current.Criteria2 = null;
				current.Operator = AutoFilterOperator.FilterDynamic;
				current.On = true;
				sheet.AutoFilter.DoApplyFilter();
				return;
			}

			// next month etc...
			if (id >= 51 && id <= 53)
			{
				Filter current = sheet.AutoFilter.Filters[fieldIndex];
				current.Criteria1 = (DynamicFilterType)(24 + (id - 51));
				current.Criteria2 = null;
				current.Operator = AutoFilterOperator.FilterDynamic;
				current.On = true;
				sheet.AutoFilter.DoApplyFilter();
				return;
			}

			// next quarter etc...
			if (id >= 61 && id <= 63)
			{
				Filter current = sheet.AutoFilter.Filters[fieldIndex];
				current.Criteria1 = (DynamicFilterType)(27 + (id - 61));
				current.Criteria2 = null;
				current.Operator = AutoFilterOperator.FilterDynamic;
				current.On = true;
				sheet.AutoFilter.DoApplyFilter();
				return;
			}

			// next year etc...
			if (id >= 71 && id <= 74)
			{
				Filter current = sheet.AutoFilter.Filters[fieldIndex];
				// This range has four entries, the fourth being year to date: Tag 74 becomes 30 +
				// 3 = 33.
				current.Criteria1 = (DynamicFilterType)(30 + (id - 71));
				current.Criteria2 = null;
				current.Operator = AutoFilterOperator.FilterDynamic;
				current.On = true;
				sheet.AutoFilter.DoApplyFilter();
				return;
			}
		}

		/// <summary>
		/// Clears the pressed state whenever the menu closes, whether through OK, Cancel or a click
		/// elsewhere.
		/// </summary>
		void OnMenuClosing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			pressed = false;
			Invalidate();
		}
	}
}
