/*
 * Emits a web calendar's timetable view in two forms: an HTML table layout written through an
 * HtmlTextWriter, and a JavaScript object literal of options and items for client script. Render
 * runs the base rendering, then ComputeLayout, then BuildDays (skipped in design mode), and writes
 * either the full outer layout or only the content depending on allowEdit. BuildClientMarkup reads
 * the same settings and the per-day columns to serialize header and regular items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WebForms;
using System.Globalization;
using System.Text;
using Calendar = IxvoTran.Scheduling.WebForms.Calendar;

namespace Converters
{
	internal partial class TimetableRenderer : TimetableRendererBase
	{
		/// <summary>
		/// Taken from Calendar.TimetableSettings in the constructor and read by both the markup and
		/// the HTML paths.
		/// </summary>
		private TimetableSettings settings;

		/// <summary>
		/// Only the first columnCount entries are read when items are collected, so the list must
		/// hold at least that many.
		/// </summary>
		private List<DayColumn> columns;

		private bool cellsAlignToHour;

		private bool hasItems;

		private bool hasHeaderItems;

		private double contentHeight;

		/// <summary>
		/// Decides whether Render wraps the timetable in the outer layout and whether the client
		/// options get a selectiondiv key.
		/// </summary>
		private bool allowEdit;

		private int cellCount;

		private int dateCount;

		private int dayCount;

		private int columnCount;

		private int currentIndex;

		public TimetableRenderer(Calendar calendar)
			: base(calendar, null)
		{
			// The check runs after the base constructor has already received the calendar; only
			// then are the date format and settings read through the Calendar property.
			if (calendar == null)
			{
				throw new Exception("The renderer was initilized with a null calendar.");
			}
			DateFormat = Calendar.CreateDateFormat();
			settings = Calendar.TimetableSettings;
		}

		/// <summary>
		/// Builds a parenthesized object literal, adding each option only when it differs from the
		/// value checked here. Items from every column are merged into two lists before
		/// serializing.
		/// </summary>
		internal override string BuildClientMarkup()
		{
			string json = string.Empty;
			StringBuilder jSBuilder = new StringBuilder("({ ");
			if (allowEdit)
			{
				jSBuilder.Append("selectiondiv: ");
				jSBuilder.Append("0");
				jSBuilder.Append(", ");
			}
			if (settings.ShowDayHeader == State.Enabled)
			{
				if (settings.ShowExpandButton == State.Enabled && !settings.HeaderExpanded)
				{
					jSBuilder.Append(StringTable.GetString(42310));
				}
			}
			if (!settings.HeaderCellStyle.Brush.Color.IsEmpty)
			{
				jSBuilder.Append("dayheadercolor: \"");
				jSBuilder.Append(ColorTranslator.ToHtml(settings.HeaderCellStyle.Brush.Color));
				jSBuilder.Append("\", ");
			}
			if (settings.ShowDayHeader == State.Disabled)
			{
				jSBuilder.Append("showdayheader: 1, ");
			}
			// With a 15 minute cell, for example, this appends "celltime: 900000, " in invariant
			// culture.
			if (settings.CellTime != TimeSpan.FromMinutes(30))
			{
				jSBuilder.Append("celltime: ");
				jSBuilder.Append(settings.CellTime.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));
				jSBuilder.Append(", ");
			}
			if (settings.StartTime != 0)
			{
				jSBuilder.Append("starttime: ");
				jSBuilder.Append(settings.StartTime);
				jSBuilder.Append(", ");
			}
			if (settings.RealEndTime != 1440)
			{
				jSBuilder.Append("endtime: ");
				jSBuilder.Append(settings.RealEndTime);
				jSBuilder.Append(", ");
			}
			if (Calendar.RealGroupType != GroupType.None)
			{
				if (settings.ReverseGrouping == State.Enabled)
				{
					jSBuilder.Append("reversedgr: 1, ");
				}
			}
			if (settings.MaxAllDayItems != 4)
			{
				jSBuilder.Append("maxalldayitems: " + settings.MaxAllDayItems.ToString() + ", ");
			}
			if (settings.Dates.Count > 0)
			{
				jSBuilder.Append("allbusydays: [");
				foreach (TimetableDate date in settings.Dates)
				{
					jSBuilder.Append(Calendar.FormatDate(date.Value));
					jSBuilder.Append(", ");
				}
				// This drops only the final character, the space of the last separator, so two
				// dates give "[d1, d2,]".
				jSBuilder.Remove(jSBuilder.Length - 1, 1);
				jSBuilder.Append("], ");
			}
			DayColumn column = null;
			List<HeaderItem> items = new List<HeaderItem>();
			List<HeaderItem> headerItems = new List<HeaderItem>();
			// Header items and regular items are both HeaderItem values but go to separate lists,
			// each merged with its column's Resource, and both lists accumulate across all
			// columns.
			for (int i = 0; i < columnCount; i++)
			{
				column = columns[i];
				if (column.HeaderItems != null)
				{
					if (column.HeaderItems.Count > 0)
					{
						foreach (HeaderItem item in column.HeaderItems)
						{
							MergeCell(item, headerItems, column.Resource);
						}
					}
				}
				if (column.Items != null)
				{
					if (column.Items.Count > 0)
					{
						foreach (HeaderItem item in column.Items)
						{
							MergeCell(item, items, column.Resource);
						}
					}
				}
			}
			if (headerItems.Count > 0)
			{
				json = SerializeItems(headerItems);
				if (!string.IsNullOrEmpty(json))
				{
					jSBuilder.Append("headeritems: ");
					jSBuilder.Append(json);
					jSBuilder.Append(", ");
				}
			}
			// When items is empty or serializes to an empty string, the separator left by the
			// previous entry stays in front of the closing " })".
			if (items.Count > 0)
			{
				json = SerializeItems(items);
				if (!string.IsNullOrEmpty(json))
				{
					jSBuilder.Append("items: ");
					jSBuilder.Append(json);
				}
			}
			jSBuilder.Append(" })");
			return jSBuilder.ToString();
		}

		/// <summary>
		/// base.Render writes first, so any base output comes before the timetable markup.
		/// </summary>
		public override void Render(HtmlTextWriter writer)
		{
			base.Render(writer);
			ComputeLayout();
			if (!Calendar.IsDesignMode)
			{
				BuildDays();
			}
			if (allowEdit)
			{
				RenderOuterLayout(writer);
			}
			else
			{
				RenderContent(writer);
			}
		}

		/// <summary>
		/// Pending attributes attach to the next opened tag, so each AddAttribute group must come
		/// right before its RenderBeginTag. The result is a div holding a one-row table: a
		/// workspace cell filled by RenderTimetable and a container cell filled by RenderPanel.
		/// </summary>
		private void RenderOuterLayout(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-calendar-box");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			if (Calendar.IsDesignMode)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduler");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			writer.AddAttribute(HtmlTextWriterAttribute.Valign, "top");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduler-workspace");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			RenderTimetable(writer);
			writer.RenderEndTag();
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			writer.AddAttribute(HtmlTextWriterAttribute.Valign, "top");
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduler-container");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			RenderPanel(writer);
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();
			// The four end tags close the second cell, the row, the table and the div, in that
			// order.
			writer.RenderEndTag();
		}

		/// <summary>
		/// In design mode a single overflow rule is written; otherwise horizontal and vertical
		/// overflow are set separately.
		/// </summary>
		private void RenderPanel(HtmlTextWriter writer)
		{
			if (Calendar.IsDesignMode)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
			}
			else
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "hidden");
				writer.AddStyleAttribute(HtmlTextWriterStyle.OverflowY, "hidden");
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduler-timetable-box");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			if (!Calendar.IsLicensed)
			{
				Calendar.RenderTrialNotice(writer);
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduler-timetable");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			// The timeline row is skipped only when a non-empty size of zero or less is set.
			if (settings.TimelineSize.IsEmpty || settings.TimelineSize.Value > 0 && !settings.TimelineSize.IsEmpty)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				// The cell tag is already open, so these style attributes and the height go to the
				// first tag RenderTimeline opens, not to the cell.
				settings.TimelineStyle.AddAttributesToRender(writer, BorderSide.None, true, true, true, true, true);
				settings.TimelineStyle.RenderBorderSide(writer, BorderSide.Top | BorderSide.Right | BorderSide.Bottom);
				if (settings.TimelineSize.Value > 0)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, settings.TimelineSize.ToString());
				}
				RenderTimeline(writer);
				writer.RenderEndTag();
				writer.RenderEndTag();
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			// These attributes apply to the nested table opened next, which holds the day grid.
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduler-row");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			RenderDayGrid(writer);
			// The five end tags close the nested table, cell, row, outer table and the box div.
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();
		}
	}
}
