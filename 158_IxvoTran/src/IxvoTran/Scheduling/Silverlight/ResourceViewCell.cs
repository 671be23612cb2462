/*
 * Acts as the root cell of the resource view. It computes the date range to show, builds one
 * ResourceRowCell per resource from Calendar.GetResources, and owns the ResourceViewCellPresenter
 * that draws them. Render must run before GetAllGridElements, GetContentGridChildren and
 * EnsureVisible, which use the presenter directly; Update does nothing until then. Item lookups
 * and deletions are delegated to the rows. Date and cell-count queries read only the first row,
 * since every row receives the same start and end dates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace IxvoTran.Scheduling.Silverlight
{
	internal class ResourceViewCell : Cell
	{
		public ResourceViewCell(Calendar calendar, ICell parent)
			: base(calendar, parent)
		{
			_columns = new List<ICell>();
		}

		/// <summary>
		/// Ignored until Render has created a presenter.
		/// </summary>
		internal void ResourceViewSettings_Changed(object sender, SettingsChangedEventArgs e)
		{
			if (presenter != null)
				presenter.OnResourceViewSettingsChanged();
		}

		/// <summary>
		/// Updates the presenter first, then reaches each row's cell through the presenter's child
		/// elements, so only rendered rows are updated.
		/// </summary>
		public override void Update(UpdateType type, object parameter)
		{
			if (presenter != null)
			{
				presenter.Update(type, parameter);
				foreach (ResourceRowCellPresenter child in presenter.ChildrenElements)
					child.Cell.Update(type, parameter);
			}
		}

		/// <summary>
		/// Each call creates a new presenter and replaces the previous one, so later Update and
		/// EnsureVisible calls go to the newest presenter.
		/// </summary>
		public override FrameworkElement Render()
		{
            presenter = new ResourceViewCellPresenter(Calendar, this);
			return presenter;
		}

		/// <summary>
		/// Walks the visual tree depth-first. It descends into a level's children only when none of
		/// them is a ScrollBar, so the search stops at the first level that holds one.
		/// </summary>
		private void AttachScrollEvents(DependencyObject parent)
		{
			int count = VisualTreeHelper.GetChildrenCount(parent);
			bool hasScrollBar = false;
			int i = 0;
			for (; i < count; i++) 
			{
				ScrollBar obj = VisualTreeHelper.GetChild(parent, i) as ScrollBar;
				if (obj != null)
				{
					hasScrollBar = true;
				}
			}
			if (!hasScrollBar) 
			{
				for (i = 0; i < count; i++) 
				{
					DependencyObject child = VisualTreeHelper.GetChild(parent, i);
					AttachScrollEvents(child);
				}
			}
		}

		/// <summary>
		/// The three timeline click handlers pass the clicked date and bounds straight to the
		/// matching Calendar raise method.
		/// </summary>
		private void OnTopTimelineClicked(object sender, DateEventArgs e)
		{
			Calendar.RaiseResourceViewTopTimelineClick(e.Date, e.Bounds);
		}

		private void OnMiddleTimelineClicked(object sender, DateEventArgs e)
		{
			Calendar.RaiseResourceViewMiddleTimelineClick(e.Date, e.Bounds);
		}

		private void OnBottomTimelineClicked(object sender, DateEventArgs e)
		{
			Calendar.RaiseResourceViewBottomTimelineClick(e.Date, e.Bounds);
		}

		public override void BuildChildren()
		{	
			TimelineSettings bottom =
				(TimelineSettings)Calendar.ResourceViewSettings.BottomTimelineSettings;
			
			startDate = Calendar.Date;
			// Aligns the start to the bottom timeline's unit grid. If the boundary found from
			// Calendar.Date lies after that date, the code steps back one bottom-timeline period
			// with GetPreviousDate.
			startDate = ResourceViewHelper.GetFirstDateAfter(startDate, bottom.Unit, bottom.UnitCount);
			if (startDate > Calendar.Date)
			{
				startDate = ResourceViewHelper.GetPreviousDate(startDate, bottom.Unit, bottom.UnitCount);
			}

			endDate = Calendar.EndDate;
			//set the endDate to the first date after the last used
			endDate = ResourceViewHelper.GetFirstDateAfter(endDate, bottom.Unit, bottom.UnitCount);

			System.Collections.ICollection desiredResources = Calendar.GetResources();
			// Clearing first keeps a rebuild from appending a second set of rows. A null resource
			// collection leaves the view with no rows.
			_columns.Clear();
			if (desiredResources != null)
			{
				foreach (Resource current in desiredResources)
					_columns.Add(new ResourceRowCell(
						this.Calendar, this, startDate, endDate, current, 0));
			}
		}

		public override List<FrameworkElement> GetAllGridElements()
		{
			// Valid only after Render has created the presenter.
			return new List<FrameworkElement> { presenter.ChildrenGrid };
		}

		public List<FrameworkElement> GetContentGridChildren()
		{
			return presenter.ChildrenElements;
		}

		/// <summary>
		/// Concatenates each row's elements for the item, in row order.
		/// </summary>
		public override List<FrameworkElement> GetAllItemElements(Item item)
		{
			List<FrameworkElement> all = new List<FrameworkElement>();
			for (int i = 0; i < _columns.Count; i++)
			{
				List<FrameworkElement> res = _columns[i].GetAllItemElements(item);
				foreach (FrameworkElement element in res)
					all.Add(element);
			}

			return all;
		}

		public override List<FrameworkElement> GetAllItemElementsInRoot()
		{
			List<FrameworkElement> all = new List<FrameworkElement>();
			for (int i = 0; i < _columns.Count; i++)
			{
				List<FrameworkElement> res = _columns[i].GetAllItemElementsInRoot();
				foreach (FrameworkElement element in res)
					all.Add(element);
			}

			return all;
		}

		/// <summary>
		/// Children is _columns, so the deletion is forwarded to each resource row.
		/// </summary>
		public override void DeleteItems(System.Collections.ICollection items)
		{
			foreach (ICell child in this.Children)
			{
				child.DeleteItems(items);
			}
		}

		/// <summary>
		/// All rows share startDate and endDate, so the first row answers for the whole view. With
		/// no rows the range is left open, from MinValue to MaxValue.
		/// </summary>
		public override DateTime GetFirstDate()
		{
			if (_columns == null || _columns.Count == 0)
				return DateTime.MinValue;

			return (_columns[0] as ResourceRowCell).GetFirstDate();
		}

		public override DateTime GetLastDate()
		{
			if (_columns == null || _columns.Count == 0)
				return DateTime.MaxValue;

			return (_columns[0] as ResourceRowCell).GetLastDate();
		}

		public override DateTime GetFirstVisibleDate()
		{
			if (_columns == null || _columns.Count == 0)
				return DateTime.MinValue;

			// Reads the first rendered child element of the first row, whose Tag holds its Cell,
			// so the rows must already be rendered.
			ResourceRowCell boh = _columns[0] as ResourceRowCell;
			List<FrameworkElement> elements = boh.Presenter.ChildrenElements;
			return (elements[0].Tag as Cell).GetFirstDate();
		}

		public override DateTime GetLastVisibleDate()
		{
			if (_columns == null || _columns.Count == 0)
				return DateTime.MaxValue;

			ResourceRowCell boh = _columns[0] as ResourceRowCell;
			List<FrameworkElement> elements = boh.Presenter.ChildrenElements;
			return (elements[elements.Count - 1].Tag as Cell).GetLastDate();
		}

		public override List<ICell> Children
		{
			get { return this._columns; }
		}

		public override void Accept(ICellVisitor visitor)
		{
			visitor.VisitResourceViewCell(this);
		}

		public override bool EnsureVisible(DateTime date, Resource param, Item item)
		{
			// With no item, scrolls to the bottom-timeline period after date; with an item,
			// scrolls to its end time. Returns true in both cases.
			if (item == null)
			{
				TimelineSettings bottom =
					(TimelineSettings)Calendar.ResourceViewSettings.BottomTimelineSettings;
				presenter.EnsureVisibleNow(ResourceViewHelper.GetNextDate(date, bottom.Unit, bottom.UnitCount), param);
			}
			else
			{
				presenter.EnsureVisibleNow(item.EndTime, param);
			}
			return true;
		}

		internal int VisibleCells
		{
			get
			{
				// Counts come from the first row, and are 0 when there are no rows or the first
				// row has no children list.
				if (Children != null && Children.Count > 0 && Children[0].Children != null)
					return (Children[0] as ResourceRowCell).VisibleCells;

				return 0;
			}
		}

		internal int TotalCells
		{
			get
			{
				if (Children != null && Children.Count > 0 && Children[0].Children != null)
					return (Children[0] as ResourceRowCell).Children.Count;

				return 0;
			}
		}

		internal int MaxLaneCount
		{
			get
			{
				if (this.Calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.General)
					return 0;

				// A row whose highest lane index is MaxLane uses MaxLane + 1 lanes, so rows with
				// MaxLane 0 and 2 give 1 + 3 = 4. The General view style always reports 0.
				int maxCounter = 0;
				if (Children != null && Children.Count > 0)
				{
					foreach (ResourceRowCell child in Children)
						maxCounter += (child.MaxLane + 1);
				}

				return maxCounter;
			}
		}

		internal ResourceViewCellPresenter Presenter
		{
			get { return presenter; }
			set { presenter = value; }
		}

		/// <summary>
		/// Holds one ResourceRowCell per resource, in GetResources order, and is exposed as
		/// Children.
		/// </summary>
		private List<ICell> _columns;
		/// <summary>
		/// Set in BuildChildren and passed unchanged to every row.
		/// </summary>
		private DateTime startDate, endDate;
		private ResourceViewCellPresenter presenter;
	}
}
