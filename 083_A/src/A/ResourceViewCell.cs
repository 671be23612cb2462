/*
 * Builds a time grid with one row cell per resource. HZ snaps a start and end date to blocks of
 * the bottom timeline's unit and creates a row for each resource the calendar returns. JZ creates
 * the presenter that drawing, refresh and date selection go through. Element lists are joined
 * across all rows, while date bounds, cell counts and scroll offsets come from the first row only.
 * HZ must run before the row queries give real values, and JZ must run before AX, IG and GX, which
 * use the presenter without a null check.
 */
namespace A
{
	using IxvoTran.Licensing;
	using IxvoTran.Scheduling;
	using IxvoTran.Scheduling.Wpf;
	using System;
	using System.CodeDom.Compiler;
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows;
	internal class ResourceViewCell : Cell
	{
		/// <summary>
		/// Row cells, one per resource, rebuilt by HZ; Children returns this same list instance, so
		/// callers see each rebuild.
		/// </summary>
		private List<ICell> rows;

		private DateTime startDate;

		private DateTime endDate;

		/// <summary>
		/// Set by JZ or the Presenter setter; UG and BX skip their work while it is still null.
		/// </summary>
		private ResourceViewCellPresenter presenter;

		public ResourceViewCell(Calendar calendar, ICell parent) : base(calendar, parent)
		{
			rows = new List<ICell>();
		}

		/// <summary>
		/// Passes the event on to presenter.K() only once a presenter exists; sender and arguments
		/// are not used.
		/// </summary>
		internal void UG(object sender, JVA e)
		{
			if (presenter != null)
			{
				presenter.K();
			}
		}

		/// <summary>
		/// Applies the value to this presenter first, then to the cell behind every child
		/// presenter; each child element must be a ResourceRowCellPresenter or the loop cast
		/// throws.
		/// </summary>
		public override void BX(IVA context, object value)
		{
			if (presenter != null)
			{
				presenter.ZA(context, value);
				foreach (ResourceRowCellPresenter resourceRowCellPresenter in presenter.ChildrenElements)
				{
					resourceRowCellPresenter.Cell.BX(context, value);
				}
			}
		}

		public override FrameworkElement JZ()
		{
			presenter = new ResourceViewCellPresenter(Calendar, this);
			return presenter;
		}

		/// <summary>
		/// Each forwarder passes every DateEventArgs field unchanged to the matching Calendar
		/// method.
		/// </summary>
		private void ForwardToLR(object sender, DateEventArgs e)
		{
			Calendar.LR(e.Date, e.Bounds, e.LeftButton, e.MiddleButton, e.RightButton, e.Clicks);
		}

		private void ForwardToQB(object sender, DateEventArgs e)
		{
			Calendar.QB(e.Date, e.Bounds, e.LeftButton, e.MiddleButton, e.RightButton, e.Clicks);
		}

		private void ForwardToZB(object sender, DateEventArgs e)
		{
			Calendar.ZB(e.Date, e.Bounds, e.LeftButton, e.MiddleButton, e.RightButton, e.Clicks);
		}

		public override void HZ()
		{
			TimelineSettings bottomTimelineSettings = Calendar.ResourceViewSettings.BottomTimelineSettings;
			startDate = Calendar.Date;
			startDate = ResourceViewHelper.I(startDate, bottomTimelineSettings.Unit, bottomTimelineSettings.UnitCount);
			if (startDate > Calendar.Date)
			{
				startDate = ResourceViewHelper.V(startDate, bottomTimelineSettings.Unit, bottomTimelineSettings.UnitCount);
			}
			endDate = Calendar.EndDate;
			// The end is only rounded up, so it is never earlier than Calendar.EndDate.
			endDate = ResourceViewHelper.I(endDate, bottomTimelineSettings.Unit, bottomTimelineSettings.UnitCount);
			ICollection collection = Calendar.FR();
			// Clearing first lets repeated calls rebuild the rows instead of appending; a null
			// resource collection leaves no rows.
			rows.Clear();
			if (collection != null)
			{
				foreach (Resource resource in collection)
				{
					rows.Add(new HDA(Calendar, this, startDate, endDate, resource, 0));
				}
			}
		}

		public override List<FrameworkElement> AX()
		{
			return new List<FrameworkElement>
			{
				presenter.ChildrenGrid
			};
		}

		public List<FrameworkElement> IG()
		{
			return presenter.ChildrenElements;
		}

		/// <summary>
		/// Results are joined in row order, so the first resource's elements come first.
		/// </summary>
		public override List<FrameworkElement> LZ(Item item)
		{
			List<FrameworkElement> list = new List<FrameworkElement>();
			for (int i = 0; i < rows.Count; i++)
			{
				List<FrameworkElement> rowElements = rows[i].LZ(item);
				foreach (FrameworkElement frameworkElement in rowElements)
				{
					list.Add(frameworkElement);
				}
			}
			return list;
		}

		public override List<FrameworkElement> QX()
		{
			List<FrameworkElement> list = new List<FrameworkElement>();
			for (int i = 0; i < rows.Count; i++)
			{
				List<FrameworkElement> rowElements = rows[i].QX();
				foreach (FrameworkElement frameworkElement in rowElements)
				{
					list.Add(frameworkElement);
				}
			}
			return list;
		}

		public override void XX(ICollection items)
		{
			foreach (ICell cna in Children)
			{
				cna.XX(items);
			}
		}

		/// <summary>
		/// With no rows, the MinValue and MaxValue pair from YZ and NZ acts as an unbounded range.
		/// </summary>
		public override DateTime YZ()
		{
			if (rows == null || rows.Count == 0)
			{
				return DateTime.MinValue;
			}
			return (rows[0] as HDA).YZ();
		}

		public override DateTime NZ()
		{
			if (rows == null || rows.Count == 0)
			{
				return DateTime.MaxValue;
			}
			return (rows[0] as HDA).NZ();
		}

		public override DateTime EZ()
		{
			if (rows == null || rows.Count == 0)
			{
				return DateTime.MinValue;
			}
			// This reads the first row's presenter elements and assumes the list holds at least
			// one element whose Tag is an Cell.
			List<FrameworkElement> childrenElements = (rows[0] as HDA).Presenter.ChildrenElements;
			return (childrenElements[0].Tag as Cell).YZ();
		}

		/// <summary>
		/// Works like EZ but reads the end of the last element's cell, so the list must also hold
		/// at least one element whose Tag is a Cell.
		/// </summary>
		public override DateTime WZ()
		{
			if (rows == null || rows.Count == 0)
			{
				return DateTime.MaxValue;
			}
			List<FrameworkElement> childrenElements = (rows[0] as HDA).Presenter.ChildrenElements;
			return (childrenElements[childrenElements.Count - 1].Tag as Cell).NZ();
		}

		public override List<ICell> Children
		{
			get
			{
				return rows;
			}
		}

		public override void PZ(PTA visitor)
		{
			visitor.ZA(this);
		}

		/// <summary>
		/// Without an item the target is one bottom-timeline block after date, so 10:00 with
		/// 15-minute blocks gives 10:15; with an item it is the item's EndTime.
		/// </summary>
		public override bool GX(DateTime date, Resource resource, Item item)
		{
			if (item == null)
			{
				TimelineSettings bottomTimelineSettings = Calendar.ResourceViewSettings.BottomTimelineSettings;
				presenter.GA(ResourceViewHelper.W(date, bottomTimelineSettings.Unit, bottomTimelineSettings.UnitCount), resource);
			}
			else
			{
				presenter.GA(item.EndTime, resource);
			}
			return true;
		}

		/// <summary>
		/// Converts date into a whole cell index counted from YZ: with 30-minute cells starting
		/// 08:00, 09:40 is 100 minutes, 3.33 cells, so X becomes 3; Math.Round on a double rounds
		/// halves to even, so 2.5 gives 2, and Y is kept.
		/// </summary>
		public override bool OX(DateTime date)
		{
			ResourceViewSettings resourceViewSettings = Calendar.ResourceViewSettings;
			DateTime dateTime = YZ();
			long ticks = ResourceViewHelper.P(resourceViewSettings.BottomTimelineSettings.Unit, resourceViewSettings.BottomTimelineSettings.UnitCount).Ticks;
			long elapsedTicks = date.Ticks - dateTime.Ticks;
			float cellOffset = (float)Math.Round((double)((float)elapsedTicks / (float)ticks));
			ScrollPosition = new Point((int)cellOffset, ScrollPosition.Y);
			return true;
		}

		/// <summary>
		/// Read from the first row only; 0 when there are no rows or the first row has null
		/// Children.
		/// </summary>
		internal int VisibleCells
		{
			get
			{
				if (Children != null)
				{
					if (Children.Count > 0)
					{
						if (Children[0].Children != null)
						{
							return (Children[0] as HDA).VisibleCells;
						}
					}
				}
				return 0;
			}
		}

		internal int TotalCells
		{
			get
			{
				if (Children != null)
				{
					if (Children.Count > 0)
					{
						if (Children[0].Children != null)
						{
							return (Children[0] as HDA).Children.Count;
						}
					}
				}
				return 0;
			}
		}

		/// <summary>
		/// Grouped style reports 0; otherwise each row adds its MaxLane plus one, so rows with
		/// MaxLane 0, 2 and 1 give 6.
		/// </summary>
		internal int MaxLaneCount
		{
			get
			{
				if (Calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.Grouped)
				{
					return 0;
				}
				int laneCount = 0;
				if (Children != null)
				{
					if (Children.Count > 0)
					{
						foreach (HDA hda in Children)
						{
							laneCount += hda.MaxLane + 1;
						}
					}
				}
				return laneCount;
			}
		}

		/// <summary>
		/// The setter replaces the presenter JZ created, and later calls to BX, AX, IG and GX use
		/// the new one.
		/// </summary>
		internal ResourceViewCellPresenter Presenter
		{
			get
			{
				return presenter;
			}
			set
			{
				presenter = value;
			}
		}
	}
}
