using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WebForms;

namespace Converters
{
	/// <summary>
	/// The part of an item that the timetable places in one of its columns: the cells it covers,
	/// its lane (left and width, or top and height in the horizontal layout) among the items
	/// it overlaps, and whether it goes on past the column (Arrows: 1 before, 2 after). All-day
	/// items become header items of the column; the parts of one item in adjacent columns are
	/// listed in <see cref="Parts"/> of the first.
	/// </summary>
	internal sealed class HeaderItem
	{
		internal int intLeft;

		internal HeaderItem()
		{
			Parts = new List<Pair>();
			IsVisible = true;
		}

		internal string Id { get; set; }

		internal Item Item { get; set; }

		/// <summary>Whether the item passes the calendar's grouping and filter in this column.</summary>
		internal bool ItemVisibleInCell { get; set; }

		internal bool IsVisible { get; set; }

		internal bool IsSelected { get; set; }

		internal DateTime ItemStart { get; set; }

		internal DateTime ItemEnd { get; set; }

		internal int ColumnIndex { get; set; }

		internal int CellIndex { get; set; }

		internal int CellsLength { get; set; }

		/// <summary>The cells the item covers after <see cref="CellIndex"/>.</summary>
		internal int CellsLengthInternal
		{
			get { return CellsLength - 1; }
		}

		internal bool IsPartial
		{
			get { return Arrows != 0; }
		}

		internal int Arrows { get; private set; }

		internal List<Pair> Parts { get; private set; }

		internal Unit Left { get; set; }

		internal Unit Width { get; set; }

		internal Unit Height { get; set; }

		/// <summary>
		/// Places a timed item in the cells of a column whose time range is given.
		/// </summary>
		internal void SetCalendarData(DateTime rangeStart, DateTime rangeEnd, TimetableSettings settings, bool allowEdit)
		{
			long cell = settings.CellTime.Ticks;
			DateTime start = ItemStart < rangeStart ? rangeStart : ItemStart;
			DateTime end = ItemEnd > rangeEnd ? rangeEnd : ItemEnd;
			CellIndex = (int)((start - rangeStart).Ticks / cell);
			int last = (int)((end - rangeStart).Ticks / cell);
			if ((end - rangeStart).Ticks % cell == 0 && end > start)
				last--;
			CellsLength = Math.Max(last, CellIndex) - CellIndex + 1;
			SetArrows(rangeStart, rangeEnd);
		}

		/// <summary>
		/// Places an all-day item in the header of a column that covers the given day.
		/// </summary>
		internal void SetRenderSchedulerData(DateTime rangeStart, DateTime rangeEnd)
		{
			CellsLength = 1;
			SetArrows(rangeStart, rangeEnd);
		}

		private void SetArrows(DateTime rangeStart, DateTime rangeEnd)
		{
			Arrows = (ItemStart < rangeStart ? 1 : 0) | (ItemEnd > rangeEnd ? 2 : 0);
		}

		/// <summary>
		/// Whether this is a part of the same item in the column next to the other part.
		/// </summary>
		internal bool IsAdjacent(HeaderItem other)
		{
			return other != this && other.Item != null && Item != null && other.Item.Id == Item.Id &&
				other.Item.OccurrenceIndex == Item.OccurrenceIndex && Math.Abs(other.ColumnIndex - ColumnIndex) == 1;
		}

		/// <summary>
		/// Renders the item as a header (all-day) item.
		/// </summary>
		internal void Render(HtmlTextWriter writer, IxvoTran.Scheduling.WebForms.Calendar calendar)
		{
			if (!IsVisible || !ItemVisibleInCell)
				return;
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100 * CellsLength).ToString());
			RenderItem(writer, calendar, "mf-item mf-header-item");
		}

		/// <summary>
		/// Renders a timed item in its first cell; it reaches over its other cells and takes its
		/// lane of the cell.
		/// </summary>
		internal void Render(HtmlTextWriter writer, IxvoTran.Scheduling.WebForms.Calendar calendar, bool allowEdit)
		{
			if (!IsVisible || !ItemVisibleInCell)
				return;
			string length = Unit.Percentage(100 * CellsLength).ToString();
			if (allowEdit)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, length);
				AddStyle(writer, HtmlTextWriterStyle.Top, Left);
				AddStyle(writer, HtmlTextWriterStyle.Height, Height);
			}
			else
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, length);
				AddStyle(writer, HtmlTextWriterStyle.Left, Left);
				AddStyle(writer, HtmlTextWriterStyle.Width, Width);
			}
			RenderItem(writer, calendar, "mf-item");
		}

		private static void AddStyle(HtmlTextWriter writer, HtmlTextWriterStyle key, Unit value)
		{
			if (!value.IsEmpty)
				writer.AddStyleAttribute(key, value.ToString());
		}

		private void RenderItem(HtmlTextWriter writer, IxvoTran.Scheduling.WebForms.Calendar calendar, string cssClass)
		{
			if (IsSelected)
				cssClass += " mf-item-selected";
			if (!string.IsNullOrEmpty(Item.CssClass))
				cssClass += " " + Item.CssClass;
			writer.AddAttribute(HtmlTextWriterAttribute.Id, Id);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
			if (calendar.ShowToolTips)
				writer.AddAttribute(HtmlTextWriterAttribute.Title, Item.HeaderText);
			if (Item.Style != null)
				Item.Style.RenderBorders(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.WriteEncodedText(Item.HeaderText ?? string.Empty);
			writer.RenderEndTag();
		}
	}
}
