/*
 * Lays out a calendar view as a row of WeekRangeCell children: one per calendar resource, or a
 * single cell with no resource when Calendar.Resources() returns null. Date queries go to the
 * children. Start-side values come from the first child and end-side values from the last. With no
 * children, they fall back to MinValue, MaxValue or the base class. Each child is a column, and
 * ScrollPosition.X with VisibleColumnCount picks the visible ones. OverrideVisibleRange stores row
 * and column limits and passes the row limit to each existing child, while BuildChildren reads the
 * stored limits for the cells it creates.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using IxvoTran.Scheduling.Silverlight;

namespace App.MultiCalendarCells
{
	
	class MultiCalendarCell : ScheduleViewBase
	{
		public MultiCalendarCell(Calendar calendar, IViewElement parent, DateTime date)
			: base(calendar, parent)
		{ 
			// Only the date part is kept, so any time of day passed in is dropped.
			this.date = date.Date;
			this.columns = -1;
			// Runs while columns and rows are both still -1, so the children built here receive -1
			// as their limits.
			BuildChildren();
		}

		string MultiViewTitle()
		{			
			WeekRangeSettings wrangeSettings = Calendar.WeekRangeSettings;
			System.Globalization.DateTimeFormatInfo fullFormat = Calendar.FullDateFormat();

			DateTime firstDate = GetFirstVisibleDate();
			DateTime lastDate = GetLastVisibleDate();

			string title="";

			// Equal first and last visible dates give one formatted date instead of two joined by
			// TitleSeparator.
			if( firstDate != lastDate )
			{
				title=firstDate.ToString(wrangeSettings.TitleFormat,fullFormat).Trim() + 
					  wrangeSettings.TitleSeparator + 
					  lastDate.ToString(wrangeSettings.TitleFormat,fullFormat).Trim();
			}
			else
			{
				title=firstDate.ToString(wrangeSettings.TitleFormat,fullFormat).Trim();
			}
		
			return title;
		}

		public override bool IsVisible(IViewElement child)
		{
			int childIndex = children.IndexOf(child);
			
			// Child indexes count columns despite the variable names: with ScrollPosition.X = 2
			// and VisibleColumnCount = 3, children 2 to 4 are visible.
			int firstRow=(int)ScrollPosition.X;
			int lastRow=(int)(ScrollPosition.X+VisibleColumnCount-1);

			return (childIndex >= firstRow && childIndex<=lastRow);
		}

		public override void Accept(ICellVisitor visitor)
		{
			visitor.VisitMultiCalendarCell(this);
		}

		public override FrameworkElement Render()
		{ 
			
			return base.Render(); 
		}

		public override void BuildChildren()
		{
			WeekRangeSettings weekSettings = Calendar.WeekRangeSettings;

			children = new List<IViewElement>();
		
			System.Collections.ICollection resources = Calendar.Resources();

			// With no resources, the single resource-less cell gets the stored column limit,
			// whereas the resource cells below get the stored row limit instead.
			if(resources==null)
			{
				IViewElement cell = new WeekRangeCell(Calendar, this, date, null);
				children.Add(cell);
				cell.OverrideVisibleRange(-1, columns);
				return;
			}

			foreach(IxvoTran.Scheduling.Resource resource in resources)
			{
				IViewElement cell = new WeekRangeCell(Calendar, this, date, resource);
				children.Add(cell);
				cell.OverrideVisibleRange(rows, -1);
			}
		}

		public override DateTime GetFirstDate()
		{
			if(children == null || children.Count == 0)
			{
				return DateTime.MinValue;
			}

			return children[0].GetFirstDate();
		}

		public override DateTime GetFirstEndDate()
		{
			if( children == null || children.Count == 0)
			{
				return base.GetFirstEndDate();
			}

			return children[0].GetFirstEndDate();
		}

		public override DateTime GetLastStartDate()
		{
			if( children == null || children.Count == 0)
			{
				return base.GetLastStartDate();
			}

			return children[children.Count-1].GetLastStartDate();
		}

		public override DateTime GetLastDate()
		{			
			if(children == null || children.Count == 0)
			{
				return DateTime.MaxValue;
			}

			return children[children.Count-1].GetLastDate();			
		}

		public override bool Contains(DateTime date)
		{
			if(children == null || children.Count == 0)
			{
				return false;
			}

			return children[0].Contains(date);			
		}

		public override DateTime GetFirstVisibleDate()
		{
			if(children == null || children.Count == 0)
			{
				return DateTime.MinValue;
			}

			return children[0].GetFirstVisibleDate();			
		}

		public override DateTime GetLastVisibleDate()
		{
			if(children == null || children.Count == 0)
			{
				return DateTime.MaxValue;
			}

			return children[children.Count-1].GetLastVisibleDate();			
		}

		public override void OverrideVisibleRange(int rows, int columns)
		{
			base.OverrideVisibleRange(rows, columns);

			this.columns = columns;
			this.rows = rows;

			foreach(IViewElement child in children)
			{
				// Children receive only the row limit and get -1 for columns, while this cell
				// keeps the column limit for choosing which children are visible.
				child.OverrideVisibleRange(rows,-1);			
			}
		}


		public override List<IViewElement> Children
		{
			get{ return children; }
		}

		public override int RowCount
		{
			get
			{ 					
				if( children == null || children.Count == 0)
				{
					return 0;
				}

				return children[0].RowCount;
			}
		}

		public override int ColumnCount
		{
			get
			{ 					
				if( children == null)
				{
					return	0;
				}
       			
				// One column per child cell, so a calendar with three resources reports three
				// columns.
				return children.Count;
			}
		}


		public override int VisibleRowCount
		{
			get
			{    		
				if(children.Count>0) 					 
				{
					return children[0].VisibleRowCount;
				}

				return 0;
			}
		}

		public override int VisibleColumnCount
		{
			get
			{		
				// -1 means no override is set, so the calendar's default visible day count is
				// used.
				if(columns!=-1)
				{
					return columns;
				}

				return Calendar.DefaultVisibleDayCount();
			}
		}

		List<IViewElement> children = new List<IViewElement>();
		int columns;
		int rows = -1;
		DateTime date;
	}

}
