/*
 * Presents one schedule column as a templated control that fills the template's PART_ChildrenGrid
 * with one child cell presenter per child of the column. Children go one per row in horizontal
 * orientation and one per column otherwise. Selection, item placement, item styling and collision
 * work are passed to an ItemLayouter along with the presenter's element lists. Refresh is the
 * single entry point and does nothing until both the template grid and AllDayHolder are set and
 * the calendar's initializationDepth is zero. OnApplyTemplate and AssignCell both call it with
 * UpdateAll. AssignCell rebinds a pooled presenter to another column, detaching its timed items
 * and the old column's back-reference first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Scheduling;
using App.MultiCalendarCells;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Visually represents an element of a <see cref="Timetable"/>.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ScheduleColumnPresenter: Control
	{
		/// <summary>
		/// Cached type used as DefaultStyleKey, so the control's default style is looked up by this
		/// class.
		/// </summary>
		private static readonly Type ThisType;

		/// <summary>
		/// Identifies the <see cref="Calendar"/> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty CalendarProperty;

		/// <summary>
		/// Identifies the <see cref="ChildrenGridWidth"/> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty ChildrenGridWidthProperty;

		/// <summary>
		/// Identifies the <see cref="ChildrenGridHeight"/> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty ChildrenGridHeightProperty;

		/// <summary>
		/// Identifies the <see cref="ChildrenGridVerticalAlignment"/> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty ChildrenGridVerticalAlignmentProperty;

		/// <summary>
		/// Identifies the <see cref="ChildrenGridHorizontalAlignment"/> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty ChildrenGridHorizontalAlignmentProperty;

		/// <summary>
		/// Identifies the <see cref="Date"/> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty DateProperty;

		static ScheduleColumnPresenter()
		{
			ThisType = typeof(ScheduleColumnPresenter);
			CalendarProperty = System.Windows.DependencyProperty.Register("Calendar", typeof(Calendar), typeof(ScheduleColumnPresenter), null);
			ChildrenGridWidthProperty = System.Windows.DependencyProperty.Register("ChildrenGridWidth", typeof(double), typeof(ScheduleColumnPresenter), null);
			ChildrenGridHeightProperty = System.Windows.DependencyProperty.Register("ChildrenGridHeight", typeof(double), typeof(ScheduleColumnPresenter), null);
			ChildrenGridVerticalAlignmentProperty = System.Windows.DependencyProperty.Register("ChildrenGridVerticalAlignment", typeof(System.Windows.VerticalAlignment), typeof(ScheduleColumnPresenter), null);
			ChildrenGridHorizontalAlignmentProperty = System.Windows.DependencyProperty.Register("ChildrenGridHorizontalAlignment", typeof(System.Windows.HorizontalAlignment), typeof(ScheduleColumnPresenter), null);
			// The Date default, new DateTime(), equals DateTime.MinValue; the other properties
			// pass no metadata.
			DateProperty = System.Windows.DependencyProperty.Register("Date", typeof(DateTime), typeof(ScheduleColumnPresenter), new PropertyMetadata((System.DateTime) new System.DateTime()));
		}

		/// <summary>
		/// Backing field of Cell; assign through the Cell property so Date is kept in step with the
		/// column's first date.
		/// </summary>
		private ScheduleColumn cell;
		private System.Windows.Controls.Grid childrenGrid;
		private ItemLayouter layouter;
		/// <summary>
		/// CellPresenters for the column's children, kept in the same order as cell.Children so
		/// that an index is both the child index and the grid row or column it occupies.
		/// </summary>
		private System.Collections.Generic.List<System.Windows.FrameworkElement> childrenElements;
		private System.Collections.Generic.List<System.Windows.FrameworkElement> itemCollection;
		private System.Collections.Generic.List<System.Windows.FrameworkElement> hiddenItemCollection;
		private System.Collections.Generic.List<System.Windows.FrameworkElement> projectionCollection;
		private System.Collections.Generic.List<System.Windows.FrameworkElement> hiddenProjectionCollection;
		private System.Collections.Generic.List<System.Windows.FrameworkElement> allDayItemCollection;
		private System.Collections.Generic.List<System.Windows.FrameworkElement> allDayHiddenItemCollection;
		/// <summary>
		/// Selection visuals, owned here but created and updated by layouter.UpdateSelection.
		/// </summary>
		private System.Collections.Generic.List<System.Windows.FrameworkElement> selectionElements;
		private System.Windows.Controls.Grid allDayHolder;

		/// <summary>
		/// Calendar is set before Cell, and cell must be non-null because the Cell setter reads its
		/// first date. The template is not applied yet, so childrenGrid is null and any Refresh
		/// before OnApplyTemplate returns early.
		/// </summary>
		internal ScheduleColumnPresenter(Calendar calendar, ScheduleColumn cell)
		{
			this.DefaultStyleKey = ThisType;
			this.Calendar = calendar;
			this.Cell = cell;
			this.childrenElements = new List<FrameworkElement>();
			this.selectionElements = new List<FrameworkElement>();
			this.layouter = new ItemLayouter();
			this.itemCollection = new List<FrameworkElement>();
			this.hiddenItemCollection = new List<FrameworkElement>();
			this.allDayItemCollection = new List<FrameworkElement>();
			this.allDayHiddenItemCollection = new List<FrameworkElement>();
			this.projectionCollection = new List<FrameworkElement>();
			this.hiddenProjectionCollection = new List<FrameworkElement>();
		}

		/// <summary>
		/// The element must be a ScheduleColumn; otherwise ctimecell is null and the Presenter
		/// assignment below fails. Existing timed item presenters have their Item cleared before
		/// their lists are emptied, so they no longer reference items of the previous column.
		/// </summary>
		internal void AssignCell(IViewElement element)
		{
			foreach(ItemPresenter celement in this.ItemCollection)
				celement.Item = null;

			foreach(ItemPresenter celement1 in this.HiddenItemCollection)
				celement1.Item = null;	

			this.ItemCollection.Clear();
			this.HiddenItemCollection.Clear();

			ScheduleColumn ctimecell = element as ScheduleColumn;

			// The outgoing column's back-reference is cleared before switching, so only the new
			// column points at this presenter; setting Cell also updates Date.
			Cell.Presenter = null;
			this.Cell = ctimecell;
			this.Tag = ctimecell;
			ctimecell.Presenter = this;

			Refresh(UpdateType.UpdateAll, null);
		}

		/// <summary>
		/// Sizes the children grid along the stacking axis only and leaves the other axis automatic
		/// (NaN). Example: horizontal, 4 children, CellSize 20 gives ChildrenGridHeight 80 with the
		/// grid stretched horizontally. If Children is null, the previous size is kept.
		/// </summary>
		internal void UpdateChildrenGridLayout()
		{
			if (this.Calendar.TimetableSettings.Orientation == Orientation.Horizontal)
			{
				this.ChildrenGridWidth = double.NaN;

				if (this.cell.Children != null)
					this.ChildrenGridHeight = this.cell.Children.Count * this.Calendar.TimetableSettings.CellSize;

				this.ChildrenGridVerticalAlignment = System.Windows.VerticalAlignment.Top;
				this.ChildrenGridHorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
			}
			else
			{
				if (this.cell.Children != null)
					this.ChildrenGridWidth = this.cell.Children.Count * this.Calendar.TimetableSettings.CellSize;

				this.ChildrenGridHeight = double.NaN;
				this.ChildrenGridVerticalAlignment = System.Windows.VerticalAlignment.Stretch;
				this.ChildrenGridHorizontalAlignment = System.Windows.HorizontalAlignment.Left;
			}
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application
		/// code or internal processes (such as a rebuilding layout pass) call 
		/// <see cref="System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the
		/// method is called just before a UI element displays in an application.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// GetTemplateChild yields null when the part is missing or is not a Grid, in which
			// case Refresh keeps returning early.
			this.childrenGrid = this.GetTemplateChild("PART_ChildrenGrid") as Grid;
			Refresh(UpdateType.UpdateAll, null);
		}

		/// <summary>
		/// Each update type is tested separately, so UpdateAll also runs the selection and
		/// item-position steps, while UpdateItemStyles, UpdateItemSelection and UpdateItemPosition
		/// run only for their exact value.
		/// </summary>
		internal void Refresh(UpdateType updateType, Object parameter)
		{
			TimetableSettings ctimetablesettings = this.Calendar.TimetableSettings;

			if(this.ChildrenGrid == null || this.AllDayHolder == null)
				return;

			// A nonzero initializationDepth means the calendar is still being set up; refreshing
			// is skipped rather than done on partial state.
			if (this.Calendar.initializationDepth != 0)
				return;

			if (updateType == UpdateType.UpdateAll)
			{
				// Children are rebuilt before the grid is sized, because UpdateChildrenGridLayout
				// and the definition counts below depend on cell.Children.Count.
				this.cell.BuildChildren();
				this.UpdateChildrenGridLayout();

				if (ctimetablesettings.Orientation == Orientation.Horizontal)
				{
					// Definitions are only cleared and recreated when the count differs, so an
					// unchanged column keeps its existing grid structure.
					if (this.ChildrenGrid.ColumnDefinitions.Count != 1)
					{
						this.ChildrenGrid.ColumnDefinitions.Clear();
						this.ChildrenGrid.ColumnDefinitions.Add(new ColumnDefinition());
					}

					if (this.ChildrenGrid.RowDefinitions.Count != this.cell.Children.Count)
					{
						this.ChildrenGrid.RowDefinitions.Clear();

						for(int idefinition0 = 0; idefinition0 < this.cell.Children.Count; ++idefinition0)
							this.ChildrenGrid.RowDefinitions.Add(new RowDefinition());
					}
				}
				else
				{
					if (this.ChildrenGrid.ColumnDefinitions.Count != this.cell.Children.Count)
					{
						this.ChildrenGrid.ColumnDefinitions.Clear();

						for(int idefinition1 = 0; idefinition1 < this.cell.Children.Count; ++idefinition1)
							this.ChildrenGrid.ColumnDefinitions.Add(new ColumnDefinition());
					}

					if (this.ChildrenGrid.RowDefinitions.Count != 1)
					{
						this.ChildrenGrid.RowDefinitions.Clear();
						this.ChildrenGrid.RowDefinitions.Add(new RowDefinition());
					}
				}

				CellPresenter ccellpresenter = null;

				// Existing presenters are reused by index and only the surplus is rendered.
				// Example: 3 presenters and 5 children reassign indices 0–2 and render, tag and
				// add new presenters for 3 and 4.
				if (this.cell.Children.Count >= this.ChildrenElements.Count)
				{
					for(int idefinition2 = 0; idefinition2 < this.cell.Children.Count; ++idefinition2)
					{
						if (idefinition2 < this.ChildrenElements.Count)
						{
							ccellpresenter = this.ChildrenElements[idefinition2] as CellPresenter;
							ccellpresenter.AssignCell(this.cell.Children[idefinition2]);
						}
						else
						{
							ccellpresenter = this.cell.Children[idefinition2].Render() as CellPresenter;
							ccellpresenter.Tag = this.cell.Children[idefinition2];	
							this.ChildrenGrid.Children.Add(ccellpresenter);	
							this.ChildrenElements.Add(ccellpresenter);
						}
					}
				}
				else
				{
					// With fewer children than presenters, the loop walks backwards so removals do
					// not shift entries not yet visited. Example: 5 presenters and 3 children
					// remove indices 4 and 3, then reassign 2, 1 and 0.
					for(int idefinition3 = this.ChildrenElements.Count - 1; idefinition3 >= 0; --idefinition3)
					{
						ccellpresenter = this.ChildrenElements[idefinition3] as CellPresenter;

						if (idefinition3 < this.cell.Children.Count)
						{
							ccellpresenter.AssignCell(this.cell.Children[idefinition3]);
						}
						else
						{
							bool flag = this.ChildrenElements.Remove(ccellpresenter);
							bool flag1 = this.ChildrenGrid.Children.Remove(ccellpresenter);
						}
					}
				}

				// Places each cell at its index along the stacking axis; a span of int.MaxValue
				// lets it cover the whole cross axis whatever the definition count.
				for(int idefinition4 = 0; idefinition4 < this.ChildrenElements.Count; ++idefinition4)
				{
					CellPresenter ccellpresenter2 = this.ChildrenElements[idefinition4] as CellPresenter;

					if (ctimetablesettings.Orientation == Orientation.Horizontal)
					{
						ElementExtensions.SetGridRow(ccellpresenter2, idefinition4);
						ElementExtensions.SetGridColumn(ccellpresenter2, 0);
						ElementExtensions.SetGridRowSpan(ccellpresenter2, 1);
						ElementExtensions.SetGridColumnSpan(ccellpresenter2, int.MaxValue);
					}
					else
					{
						ElementExtensions.SetGridRow(ccellpresenter2, 0);
						ElementExtensions.SetGridColumn(ccellpresenter2, idefinition4);
						ElementExtensions.SetGridRowSpan(ccellpresenter2, int.MaxValue);
						ElementExtensions.SetGridColumnSpan(ccellpresenter2, 1);
					}

					ccellpresenter2.UpdateCellLayout();

					// Z-index −2 draws cell backgrounds beneath sibling elements in ChildrenGrid
					// that have a higher z-index.
					ElementExtensions.SetZIndex(ccellpresenter2, -2);
				}

				// Forces a synchronous layout pass, so cells added or moved above are measured
				// before the selection and item steps that follow.
				this.UpdateLayout();
			}

			if (updateType == UpdateType.UpdateSelection || updateType == UpdateType.UpdateAll)
				layouter.UpdateSelection(this.Calendar, selectionElements, this.ChildrenGrid, this.ChildrenElements);

			if (updateType == UpdateType.UpdateItemStyles)
			{
				foreach(System.Windows.FrameworkElement cframeworkelement in this.ItemCollection)
					ItemHelper.ApplyItemStyle(this.Calendar, cframeworkelement as ItemPresenter);
			}

			if (updateType == UpdateType.RebuildItems || updateType == UpdateType.UpdateItems || updateType == UpdateType.UpdateAll)
			{
				// When items are turned off in ItemSettings, the timed and all-day item elements
				// are removed from their grids instead of being positioned.
				if (this.Calendar.ItemSettings.ItemsVisible)
				{
					// The timed and all-day sets are checked separately, so a change that concerns
					// only one of them updates only that set.
					if (ShouldUpdate(parameter, this.ItemCollection))
						layouter.UpdateItemPosition(this.Calendar, this.cell, parameter, false, updateType);

					if (ShouldUpdate(parameter, this.AllDayItemCollection))
						layouter.UpdateItemPosition(this.Calendar, this.cell, parameter, true, updateType);
				}
				else
				{
					layouter.RemoveItemElements(this.ItemCollection, this.ChildrenGrid, this.Calendar);
					layouter.RemoveItemElements(this.AllDayItemCollection, this.AllDayHolder, Calendar);
				}
			}

			if (updateType == UpdateType.UpdateItemSelection)
			{
				if (ShouldUpdate(parameter, this.ItemCollection))
					this.layouter.UpdateItemSelection(this.Calendar, ref this.itemCollection);

				if (ShouldUpdate(parameter, this.AllDayItemCollection))
					this.layouter.UpdateItemSelection(this.Calendar, ref this.allDayItemCollection);
			}

			// Timed items are resolved as collisions within ChildrenGrid, while all-day items are
			// spread over lanes 0 to the holder's row count.
			if (updateType == UpdateType.UpdateItemPosition)
			{
				if (ShouldUpdate(parameter, this.ItemCollection))
					layouter.UpdateItemCollisions(this.Calendar, this.ItemCollection, this.ChildrenGrid, parameter, updateType);

				if (ShouldUpdate(parameter, this.AllDayItemCollection))
					layouter.UpdateItemLanes(this.Calendar, this.AllDayItemCollection, this.AllDayHolder, parameter, 0, this.AllDayHolder.RowDefinitions.Count, updateType);
			}
		}

		/// <summary>
		/// Decides whether a change touches this column. A null parameter means everything, so the
		/// result is true. An Item or Item[] is gathered into a set, which gives true if any of its
		/// items is visible in this column's resource or is already shown by one of the elements
		/// (so it can be moved or removed). Any other parameter type leaves the set empty and gives
		/// false. Example: an item for another resource that is not displayed here returns false.
		/// </summary>
		private bool ShouldUpdate(object parameter, List<System.Windows.FrameworkElement> elements)
		{
			if (parameter == null)
				return true;

			ItemCollection citems = new ItemCollection();

			if (parameter is Item)
				citems.Add(parameter as Item);
			else if (parameter is Item[])
			{
				Item[] anitem = parameter as Item[];

				foreach(Item citem in anitem)
					citems.Add(citem);
			}

			// View, holiday and grouping state are read once from the calendar's cached values
			// instead of once per item.
			CalendarView ccalendarview = Calendar.CurrentView;
			bool? nshowholidays = Calendar.cachedShowHolidays;
			GroupType cgrouptype = Calendar.cachedGroupType;

			foreach(Item citem1 in citems)
			{
				if (ItemHelper.IsItemVisibleFast(Calendar, ccalendarview, nshowholidays, cgrouptype, citem1, this.cell.GetResource()))
					return true;
			}

			foreach(System.Windows.FrameworkElement cframeworkelement in elements)
			{
				// Every element in the list is expected to be an ItemPresenter.
				Item citem2 = (cframeworkelement as ItemPresenter).Item;

				if (citems.Contains(citem2))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Gets the <see cref="Calendar"/> to which this presenter belongs.
		/// </summary>
		public Calendar Calendar
		{
			get {  return (Calendar) this.GetValue(CalendarProperty); }
			private set {  this.SetValue(CalendarProperty, value); }
		}

		/// <summary>
		/// Gets or sets the width of the column grid.
		/// </summary>
		public double ChildrenGridWidth
		{
			get {  return (double) this.GetValue(ChildrenGridWidthProperty); }
			private set {  this.SetValue(ChildrenGridWidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the height of the columns grid.
		/// </summary>
		public double ChildrenGridHeight
		{
			get {  return (double) this.GetValue(ChildrenGridHeightProperty); }
			private set {  this.SetValue(ChildrenGridHeightProperty, value); }
		}

		/// <summary>
		/// Gets the vertical alignment of the children grid.
		/// </summary>
		public System.Windows.VerticalAlignment ChildrenGridVerticalAlignment
		{
			get {  return (System.Windows.VerticalAlignment) this.GetValue(ChildrenGridVerticalAlignmentProperty); }
			private set {  this.SetValue(ChildrenGridVerticalAlignmentProperty, value); }
		}

		/// <summary>
		/// Gets the horizontal alignment of the children grid.
		/// </summary>
		public System.Windows.HorizontalAlignment ChildrenGridHorizontalAlignment
		{
			get {  return (System.Windows.HorizontalAlignment) this.GetValue(ChildrenGridHorizontalAlignmentProperty); }
			private set {  this.SetValue(ChildrenGridHorizontalAlignmentProperty, value); }
		}

		/// <summary>
		/// Gets or sets the date.
		/// </summary>
		public DateTime Date
		{
			get {  return (DateTime) this.GetValue(DateProperty); }
			set {  this.SetValue(DateProperty, value); }
		}

		/// <summary>
		/// Gets the column represented by this presenter.
		/// </summary>
		internal ScheduleColumn Cell
		{
			get {  return cell; }
			// Requires a non-null column, since Date is taken from its first date on every
			// assignment.
			set
			{
				cell = value;
				this.Date = Cell.GetFirstDate();
			}
		}

		/// <summary>
		/// Gets the <see cref="Panel"/> that holds the child elements of the timetable.
		/// </summary>
		internal Grid ChildrenGrid
		{
			get {  return childrenGrid; }
		}

		/// <summary>
		/// Gets the collection of <see cref="FrameworkElement"/> used to represent the child cells as part of the <see cref="Panel"/>.
		/// </summary>
		internal List<System.Windows.FrameworkElement> ChildrenElements
		{
			get {  return childrenElements; }
		}

		internal List<System.Windows.FrameworkElement> ItemCollection
		{
			get { return itemCollection; }
		}

		internal List<System.Windows.FrameworkElement> HiddenItemCollection
		{
			get { return hiddenItemCollection; }
		}

		internal List<System.Windows.FrameworkElement> AllDayItemCollection
		{
			get { return this.allDayItemCollection; }
		}

		internal List<System.Windows.FrameworkElement> AllDayHiddenItemCollection
		{
			get { return this.allDayHiddenItemCollection; }
		}

		internal List<System.Windows.FrameworkElement> ProjectionCollection
		{
			get { return projectionCollection; }
		}

		internal List<System.Windows.FrameworkElement> HiddenProjectionCollection
		{
			get { return hiddenProjectionCollection; }
		}

		/// <summary>
		/// Not found in the template; it is supplied from outside, and Refresh waits until it is
		/// set. The setter needs a non-null grid and tags it with a fixed marker string.
		/// </summary>
		internal Grid AllDayHolder
		{
			get
			{
				return this.allDayHolder;
			}
			set
			{
				this.allDayHolder = value;
				this.allDayHolder.Tag = "Alldayholders";
			}
		}
	}
}
