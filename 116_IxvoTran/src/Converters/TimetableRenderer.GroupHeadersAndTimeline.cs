/*
 * Three private rendering methods of TimetableRenderer write timetable HTML through an
 * HtmlTextWriter: a row of group header cells, a pager made of two button tables, and the content
 * block that puts a timeline cell beside the calendar cell. Each element queues its attributes and
 * styles first, and the next RenderBeginTag consumes them, so every Add call must come before its
 * tag and every begin tag needs a matching RenderEndTag. CSS class names and fixed attribute
 * values come from StringTable by numeric key. The methods read shared state (settings, dayCount,
 * dateCount, Calendar, DateFormat) and call GroupResourceAt, BuildDateHeader, RenderTimeline and
 * RenderCalendar.
 */
using System;
using System.Globalization;
using System.Web.UI;

namespace Converters
{
	/// <summary>
	/// Renders the timetable view.
	/// </summary>
	internal partial class TimetableRenderer : TimetableRendererBase
	{
		/// <summary>
		/// Writes the calendar header HTML markup.
		/// </summary>
		private void RenderGroupHeaders(HtmlTextWriter writer)
		{
			string header = null;

			// The reversed layout is used only when dayCount is positive and ReverseGrouping is
			// Enabled; in every other case control falls through to the default row, which is an
			// empty tr when dayCount is zero.
			if ((dayCount > 0))
			{
				if ((settings.ReverseGrouping == IxvoTran.Scheduling.State.Enabled))
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42897));
					writer.RenderBeginTag(HtmlTextWriterTag.Tr);

					for (int i = 0; (i < dayCount); i++)
					{
						// A null or empty header text falls back to a fixed StringTable string, so
						// no th is left without content.
						header = Calendar.GetHeaderText(GroupResourceAt(i));

						// Render date
						writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(26255));
						settings.MainHeaderStyle.AddAttributesToRender(writer, IxvoTran.Scheduling.BorderSide.All, true, true, true, true, true);

						if (Calendar.ShowToolTips)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Title, settings.Dates[i].Value.ToString(DateFormat.LongDatePattern, DateFormat));
						}

						if ((dayCount > 0))
						{
							// Each group header spans dateCount columns, so with dateCount 3 and
							// dayCount 2 this row has 2 cells covering the 6 date columns below
							// them.
							writer.AddAttribute(HtmlTextWriterAttribute.Colspan, dateCount.ToString());
						}

						// A height is written only for a positive MainHeaderSize value; zero or a
						// negative value leaves the height to CSS.
						if ((settings.MainHeaderSize.Value > 0))
						{
							writer.AddStyleAttribute(HtmlTextWriterStyle.Height, settings.MainHeaderSize.ToString(CultureInfo.InvariantCulture));
						}

						// Borders are queued last but still before RenderBeginTag, so they land on
						// the th together with the class and colspan.
						settings.MainHeaderStyle.RenderBorders(writer);

						writer.RenderBeginTag(HtmlTextWriterTag.Th);

						if (!string.IsNullOrEmpty(header))
						{
							writer.Write(header);
						}
						else
						{
							writer.Write(StringTable.GetString(31540));
						}

						writer.RenderEndTag();
					}

					writer.RenderEndTag();

					// The return keeps the default row from also being written after the reversed
					// row.
					return;
				}
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42859));
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);

			// In the default layout the dates form the outer loop and the groups the inner loop,
			// so each date repeats the whole group list: with dateCount 3 and dayCount 2, this
			// writes 6 cells ordered date0/group0, date0/group1, date1/group0 and so on.
			for (int j = 0; (j < dateCount); j++)
			{
				for (int i = 0; (i < dayCount); i++)
				{
					header = Calendar.GetHeaderText(GroupResourceAt(i));

					// Render date
					writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(26255));
					settings.GroupHeaderStyle.RenderBorders(writer);

					if (Calendar.ShowToolTips)
					{
						// Every group cell under one date gets the same tooltip, that date
						// formatted with DateFormat's long date pattern and DateFormat as the
						// format provider.
						writer.AddAttribute(HtmlTextWriterAttribute.Title, settings.Dates[j].Value.ToString(DateFormat.LongDatePattern, DateFormat));
					}

					if ((settings.GroupHeaderSize.Value > 0))
					{
						// The invariant culture keeps the CSS height value independent of the
						// server culture.
						writer.AddStyleAttribute(HtmlTextWriterStyle.Height, settings.GroupHeaderSize.ToString(CultureInfo.InvariantCulture));
					}

					writer.RenderBeginTag(HtmlTextWriterTag.Th);

					if (!string.IsNullOrEmpty(header))
					{
						writer.Write(header);
					}
					else
					{
						writer.Write(StringTable.GetString(31540));
					}

					writer.RenderEndTag();
				}
			}

			writer.RenderEndTag();
		}

		/// <summary>
		/// Writes the calendar pager HTML markup.
		/// </summary>
		private void RenderNavigationButtons(HtmlTextWriter writer)
		{
			// Page navigation control
			writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(43110));
			// The wrapper div holds two button tables, the next button first and then the previous
			// one, and it is closed only after both are written.
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			// Next button
			writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(32985));

			// A nonzero ButtonStyle.Offset becomes the table cellspacing; at zero a fixed
			// StringTable value is used instead.
			if ((settings.ButtonStyle.Offset != 0))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, settings.ButtonStyle.Offset.ToString());
			}
			else
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, StringTable.GetString(43131));
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, StringTable.GetString(12302));

			if (Calendar.ShowToolTips)
			{
				// BuildDateHeader(true) supplies the tooltip for the next button, and
				// BuildDateHeader(false) is used for the previous button below.
				writer.AddAttribute(HtmlTextWriterAttribute.Title, BuildDateHeader(true));
			}

			settings.ButtonStyle.Margins.AddMarginStyle(writer);

			// Height and width are written only when ButtonStyle.Size sets them, so an empty size
			// leaves the table to size itself.
			if (!settings.ButtonStyle.Size.Height.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, settings.ButtonStyle.Size.Height.ToString(CultureInfo.InvariantCulture));
			}

			if (!settings.ButtonStyle.Size.Width.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, settings.ButtonStyle.Size.Width.ToString(CultureInfo.InvariantCulture));
			}

			// The button markup is a table holding one row and one cell, and the cell holds an
			// empty span that carries only a class.
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);

				// Next button: background
				writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(25092));

				// Border and brush attributes are queued just before the td, so they style the
				// cell rather than the table.
				settings.ButtonStyle.RenderBorders(writer);
				settings.ButtonStyle.Brush.AddAttributesToRender(writer);
				writer.RenderBeginTag(HtmlTextWriterTag.Td);

				// Next button: image
				writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(33064));

				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.RenderEndTag();

				writer.RenderEndTag();

				writer.RenderEndTag();
			}
			// This closes the next button's table; the previous button repeats the same steps with
			// only its class and tooltip changed.
			writer.RenderEndTag();

			// Previous button
			writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(33073));

			if ((settings.ButtonStyle.Offset != 0))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, settings.ButtonStyle.Offset.ToString());
			}
			else
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, StringTable.GetString(43131));
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, StringTable.GetString(12302));

			if (Calendar.ShowToolTips)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Title, BuildDateHeader(false));
			}

			settings.ButtonStyle.Margins.AddMarginStyle(writer);

			if (!settings.ButtonStyle.Size.Height.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, settings.ButtonStyle.Size.Height.ToString(CultureInfo.InvariantCulture));
			}

			if (!settings.ButtonStyle.Size.Width.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, settings.ButtonStyle.Size.Width.ToString(CultureInfo.InvariantCulture));
			}

			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);

				// Previous button: background
				writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(25092));

				settings.ButtonStyle.RenderBorders(writer);
				settings.ButtonStyle.Brush.AddAttributesToRender(writer);
				writer.RenderBeginTag(HtmlTextWriterTag.Td);

				// Previous button: image
				writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(33064));

				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.RenderEndTag();

				writer.RenderEndTag();

				writer.RenderEndTag();
			}
			writer.RenderEndTag();

			writer.RenderEndTag();
		}

		/// <summary>
		/// Writes the calendar contents HTML markup.
		/// </summary>
		private void RenderTimelineTable(HtmlTextWriter writer)
		{
			// Contents
			writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42599));

			// Only in design mode does the outer content div get an overflow style.
			if (Calendar.IsDesignMode)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, StringTable.GetString(22880));
			}

			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Position, StringTable.GetString(31146));
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, StringTable.GetString(31137));
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(43134));
					// Cellspacing and cellpadding both use the same StringTable value.
					writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, StringTable.GetString(12302));
					writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, StringTable.GetString(12302));
					writer.RenderBeginTag(HtmlTextWriterTag.Table);
					{
						writer.RenderBeginTag(HtmlTextWriterTag.Tr);

						// Timeline cell
						if (settings.TimelineSize.IsEmpty || settings.TimelineSize.Value > 0 && !settings.TimelineSize.IsEmpty)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(43171));
							writer.AddAttribute(HtmlTextWriterAttribute.Valign, StringTable.GetString(5622));

							// BorderSide.None applies the style without borders, and the next line
							// adds only the left, right and bottom borders, so the timeline cell
							// has no top border.
							settings.TimelineStyle.AddAttributesToRender(writer, IxvoTran.Scheduling.BorderSide.None, true, true, true, true, true);
							settings.TimelineStyle.RenderBorderSide(writer, IxvoTran.Scheduling.BorderSide.Left | IxvoTran.Scheduling.BorderSide.Right | IxvoTran.Scheduling.BorderSide.Bottom);

							// A width is set only for a positive size; an empty TimelineSize keeps
							// the cell but leaves its width unset.
							if ((settings.TimelineSize.Value > 0))
							{
								writer.AddStyleAttribute(HtmlTextWriterStyle.Width, settings.TimelineSize.ToString());
							}

							writer.RenderBeginTag(HtmlTextWriterTag.Td);
							{
								RenderTimeline(writer);
							}
							writer.RenderEndTag();
						}

						// Calendar cell
						writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(9450));
						writer.AddAttribute(HtmlTextWriterAttribute.Valign, StringTable.GetString(5622));

						writer.RenderBeginTag(HtmlTextWriterTag.Td);
						{
							RenderCalendar(writer);
						}
						writer.RenderEndTag();

						// Add filler cell so that the calendar can be selected at design time
						if (Calendar.IsDesignMode)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(43188));
							writer.RenderBeginTag(HtmlTextWriterTag.Td);
							// This width is queued after the td has opened, so it applies to the
							// inner div, which gives the filler cell its width.
							writer.AddStyleAttribute(HtmlTextWriterStyle.Width, StringTable.GetString(43215));
							writer.RenderBeginTag(HtmlTextWriterTag.Div);
							writer.RenderEndTag();

							writer.RenderEndTag();
						}

						// The closing tags run in reverse order of opening: the row here, then the
						// table, the inner div and the outer content div.
						writer.RenderEndTag();
					}
					writer.RenderEndTag();
				}
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}
	}
}
