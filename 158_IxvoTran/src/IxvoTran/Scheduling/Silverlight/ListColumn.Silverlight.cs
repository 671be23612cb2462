/*
 * ListColumnCellPresenter is a Silverlight control that arranges the child cells of a ListCell2 in
 * its template grid, one row or column per visible child, and keeps them in step with scrolling
 * and item changes. AttachCell and OnApplyTemplate both lead into UpdatePresentation, which does
 * nothing until the template grid and the cell both exist and the calendar's initializationDepth
 * is zero. Child CellPresenters are reused by reattaching them to other children, so scrolling
 * changes which child each one shows instead of creating new elements. Item placement, selection
 * and lanes go to an ItemLayouter, filtered by checkItemUpdateConditions. RecurrenceItemComparer
 * treats recurring items as equal when they share a master and occurrence index.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Scheduling;
using App.MultiCalendarCells;


namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Represents the visual presenter for a single resource view.
	/// </summary>
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	public class ListColumnCellPresenter : Control
	{
		static readonly Type ThisType = typeof(ListColumnCellPresenter);
		/// <summary>
		/// Registered with null metadata, so there is no default value or change callback; the
		/// private setter is used only by the constructor.
		/// </summary>
		public static readonly DependencyProperty CalendarProperty = DependencyProperty.Register("Calendar", typeof(Calendar), ThisType, null);

		// Properties.
		public Calendar Calendar
		{
			get { return (Calendar)GetValue(CalendarProperty); }
			private set { SetValue(CalendarProperty, value); }
		}

		/// <summary>
		/// Gets or sets the cell associated with this presenter.
		/// </summary>
		internal ListCell2 Cell
		{
			get { return m_Cell; }
			set { m_Cell = value; }
		}

		// Fields.
		private ListCell2 m_Cell;
		private Grid m_ChildrenGrid;
		private List<FrameworkElement> m_ChildrenElements = new List<FrameworkElement>();
		private List<FrameworkElement> m_ItemCollection = new List<FrameworkElement>();
		private List<FrameworkElement> m_HiddenItemCollection = new List<FrameworkElement>();
		private ItemLayouter m_ItemProcessor = new ItemLayouter();
		/// <summary>
		/// Separate last-applied offsets for horizontal and vertical scrolling; -1 never equals a
		/// clamped offset, which is at least 0, so the first scroll update reattaches.
		/// </summary>
		private int m_CurrentScrollValue = -1;
		private int m_ScrollValue = -1;

		// Constructors.
		internal ListColumnCellPresenter(Calendar calendar, ListCell2 cell)
		{
			this.DefaultStyleKey = ThisType;
			this.Calendar = calendar;
			this.Cell = cell;
		}

		// Methods.
		internal void AttachCell(IViewElement owner)
		{
			// items and presenters destruction.
			foreach (ItemPresenter item in m_ItemCollection)
				item.Item = null;

			// Hidden presenters are detached as well, and both lists are cleared before the new
			// cell is taken, so no presenter keeps an item from the previous cell.
			foreach (ItemPresenter item in m_HiddenItemCollection)
				item.Item = null;

			m_ItemCollection.Clear();
			m_HiddenItemCollection.Clear();

			ListCell2 cell = owner as ListCell2;

			Cell = cell;

			this.Tag = cell;

			// The cell is linked back to this presenter before the rebuild runs.
			Cell.Presenter = this;

			UpdatePresentation(UpdateType.UpdateAll, null);
		}
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			m_ChildrenGrid = GetTemplateChild("ChildrenGrid") as Grid;

			UpdatePresentation(UpdateType.UpdateAll, null);
		}
		/// <summary>
		/// Updates ui representation.
		/// </summary>
		internal void UpdatePresentation(UpdateType mode, object item)
		{
			// Called from both OnApplyTemplate and AttachCell, so whichever of them runs last with
			// both parts ready does the full build.
			if (ChildrenGrid == null || m_Cell == null)
				return;

			if (Calendar.initializationDepth != 0)
				return;

			ListViewSettings settings = this.Calendar.ListViewSettings;

			if (mode == UpdateType.UpdateAll)
			{
				// Build cells.
				m_Cell.BuildChildren();

				// Example: VisibleCells 5 and NumberOfCells 3 give 3 elements, which is 3 columns
				// and 1 row when horizontal.
				int numberOfVisibleCells = Math.Min(settings.VisibleCells, settings.NumberOfCells);
				int colCount = (settings.Orientation == Orientation.Horizontal) ? numberOfVisibleCells : 1;
				int rowCount = (settings.Orientation == Orientation.Horizontal) ? 1 : numberOfVisibleCells;

				int numberOfElements = numberOfVisibleCells;

				// Column and row definitions are rebuilt only when their count changes.
				if (ChildrenGrid.ColumnDefinitions.Count != colCount)
				{
					ChildrenGrid.ColumnDefinitions.Clear();
					for (int i = 0; i < colCount; i++)
						ChildrenGrid.ColumnDefinitions.Add(new ColumnDefinition());
				}

				if (ChildrenGrid.RowDefinitions.Count != rowCount)
				{
					ChildrenGrid.RowDefinitions.Clear();
					for (int k = 0; k < rowCount; k++)
						ChildrenGrid.RowDefinitions.Add(new RowDefinition());
				}

				// When growing, existing presenters are reattached to the child at the same index
				// if needed and the rest are rendered from the children. This needs
				// m_Cell.Children to hold at least numberOfElements entries.
				if (numberOfElements > m_ChildrenElements.Count)
				{
					for (int i = 0; i < numberOfElements; i++)
					{
						CellPresenter cellPresenter = null;

						if (i < m_ChildrenElements.Count)
						{
							cellPresenter = m_ChildrenElements[i] as CellPresenter;
							if (cellPresenter.Cell != m_Cell.Children[i])
								cellPresenter.AttachCell(m_Cell.Children[i]);
						}
						else
						{
							// create a new one.
							cellPresenter = m_Cell.Children[i].Render() as CellPresenter;

							cellPresenter.Tag = m_Cell.Children[i];

							ChildrenGrid.Children.Add(cellPresenter);
							m_ChildrenElements.Add(cellPresenter);
						}
					}
				}
				else if (numberOfElements <= m_ChildrenElements.Count)
				{
					// remove the elements that are no longer needed.
					for (int i = (m_ChildrenElements.Count - 1); i >= 0; i--)
					{
						if (i < numberOfElements)
						{
							CellPresenter cellPresenter = m_ChildrenElements[i] as CellPresenter;
							if (cellPresenter.Cell != m_Cell.Children[i])
								cellPresenter.AttachCell(m_Cell.Children[i]);
						}
						else
						{
							bool res = ChildrenGrid.Children.Remove(m_ChildrenElements[i]);
							bool deleted = m_ChildrenElements.Remove(m_ChildrenElements[i]);
						}
					}

				}

				// Places every presenter by its index, so a change of orientation moves all of
				// them into a single row or column.
				for (int i = 0; i < m_ChildrenElements.Count; i++)
				{
					FrameworkElement c = m_ChildrenElements[i];

					if (settings.Orientation == Orientation.Horizontal)
					{
						ElementExtensions.SetGridRow(c, 0);
						ElementExtensions.SetGridColumn(c, i);
					}
					else
					{
						ElementExtensions.SetGridRow(c, i);
						ElementExtensions.SetGridColumn(c, 0);
					}
				}

				UpdateLayout();
			}

			if (mode == UpdateType.UpdateAll || mode == UpdateType.ScrollView)
			{
				// The offset comes from ResourceHeader when horizontal and from CellScrollBar when
				// vertical.
				int cellValue = (settings.Orientation == Orientation.Horizontal) ? (int)Calendar.ResourceHeader.Value : (int)Calendar.CellScrollBar.Value;
				// Clamped so the visible window stays inside the cells: NumberOfCells 10,
				// VisibleCells 4 and a scroll of 8 give min(8, 6) = 6; when there are fewer cells
				// than visible slots the result is 0.
				cellValue = Math.Max(Math.Min(cellValue, (settings.NumberOfCells - settings.VisibleCells)), 0);
				bool updateCells = false;

				// Presenters are reattached only when the offset for the current orientation
				// changed or on a full rebuild.
				if ((settings.Orientation == Orientation.Horizontal && m_CurrentScrollValue != cellValue) ||
					(settings.Orientation == Orientation.Horizontal && mode == UpdateType.UpdateAll))
				{
					updateCells = true;
					m_CurrentScrollValue = cellValue;
				}
				else if ((settings.Orientation == Orientation.Vertical && m_ScrollValue != cellValue) ||
					(settings.Orientation == Orientation.Vertical && mode == UpdateType.UpdateAll))
				{
					updateCells = true;
					m_ScrollValue = cellValue;
				}

				if (updateCells)
				{
					int i = 0;
					while (i < m_ChildrenElements.Count)
					{
						CellPresenter cellPresenter = m_ChildrenElements[i] as CellPresenter;
						// Presenter i shows child i + offset; with offset 6 and 4 presenters,
						// children 6 to 9 are shown. The clamp keeps the index below
						// NumberOfCells.
						if (cellPresenter.Cell != m_Cell.Children[(i + cellValue)])
							cellPresenter.AttachCell(m_Cell.Children[(i + cellValue)]);

						i++;
					}
				}
			}

			if (mode == UpdateType.RebuildItems ||
				mode == UpdateType.UpdateItems ||
				mode == UpdateType.ScrollView ||
				mode == UpdateType.UpdateAll)
			{
				if (this.Calendar.ItemSettings.ItemsVisible)
				{
					// With items visible the layouter positions them; otherwise every item
					// presenter is removed from the grid.
					if (checkItemUpdateConditions(item, mode))
						m_ItemProcessor.UpdateItemPosition(this.Calendar, m_Cell, item, false, mode);
				}
				else
				{
					// cleanup element presenters.
					m_ItemProcessor.RemoveItemElements(m_ItemCollection, ChildrenGrid, this.Calendar);
				}
			}

			if (mode == UpdateType.UpdateItemSelection)
			{
				if (checkItemUpdateConditions(item, mode))
					m_ItemProcessor.UpdateItemSelection(this.Calendar, ref m_ItemCollection);
			}

			if (mode == UpdateType.UpdateItemPosition)
			{
				if (checkItemUpdateConditions(item, mode))
				{
					// Update Item positions & lanes.
					m_ItemProcessor.UpdateItemLanes(this.Calendar, m_ItemCollection, ChildrenGrid, item, 0, ChildrenGrid.RowDefinitions.Count - 1, mode);
				}
			}
		}
		/// <summary>
		/// Returns false if the item does not have any presenter.
		/// Simply does not pass it to the lane processing.
		/// </summary>
		private bool checkItemUpdateConditions(object tag, UpdateType mode)
		{
			// A null item means no specific item, so the update always runs.
			if (tag == null)
				return true;

			// the passed item collection.
			ItemCollection items1 = new ItemCollection();
			// Only an Item or an Item[] adds entries; any other tag leaves the collection empty
			// and the method returns false.
			if (tag is Item)
				items1.Add(tag as Item);
			else if (tag is Item[])
			{
				Item[] arr = tag as Item[];

				foreach (Item item in arr)
					items1.Add(item);
			}

			CalendarView view = Calendar.CurrentView;
			bool? groupFlag = Calendar.GroupFlag;
			GroupType groupType = Calendar.CurrentGroupType;
			foreach (Item item in items1)
			{
				// True as soon as any passed item is visible for this cell's resource.
				if (ItemHelper.IsItemVisibleFast(Calendar, view, groupFlag, groupType, item, this.m_Cell.GetResource()))
					return true;
			}

			// updated items & visible presenters.
			foreach (FrameworkElement element in m_ItemCollection)
			{
				Item i = (element as ItemPresenter).Item;

				if (items1.Contains(i))
					return true;
			}
			return false;
		}

		// Helpers.
		internal Grid ChildrenGrid
		{
			get { return m_ChildrenGrid; }
		}
		internal List<FrameworkElement> ChildrenElements
		{
			get { return m_ChildrenElements; }
		}
		internal List<FrameworkElement> ItemCollection
		{
			get { return m_ItemCollection; }
		}
		internal List<FrameworkElement> HiddenItemCollection
		{
			get { return m_HiddenItemCollection; }
		}
		internal ItemLayouter ItemProcessor
		{
			get { return m_ItemProcessor; }
		}
	}
}

namespace App.MultiCalendarCells
{
	/// <summary>
	/// Compares recurring items by the corresponding master.
	/// </summary>
	class RecurrenceItemComparer : IEqualityComparer<Item>
	{
		// Fields
		bool exceptionsAreDifferent;

		// Constructors
		public RecurrenceItemComparer()
			: this(true)
		{ }
		public RecurrenceItemComparer(bool exceptionsAreDifferent)
		{
			this.exceptionsAreDifferent = exceptionsAreDifferent;
		}

		// IEqualityComparer Implementation

		public bool Equals(Item a, Item b)
		{
			// A non-recurring a falls back to a.Equals(b); a recurring a against a non-recurring b
			// is never equal.
			if (a.RecurrenceState == RecurrenceState.None)
				return a.Equals(b);
			else if (b.RecurrenceState == RecurrenceState.None)
				return false;
			// When on, which is the default, an occurrence and an exception never compare equal
			// even with the same master and index.
			if (exceptionsAreDifferent)
			{
				if (a.RecurrenceState == RecurrenceState.Occurrence && b.RecurrenceState == RecurrenceState.Exception ||
					a.RecurrenceState == RecurrenceState.Exception && b.RecurrenceState == RecurrenceState.Occurrence)
					return false;
			}

			if (a.Recurrence.Master != b.Recurrence.Master)
				return false;

			return a.OccurrenceIndex == b.OccurrenceIndex;
		}

		/// <summary>
		/// Hashes by master so that items this comparer calls equal hash alike; null hashes to 0.
		/// </summary>
		public int GetHashCode(Item a)
		{
			if (a == null)
				return 0;
			else if (a.RecurrenceState == RecurrenceState.None || a.Recurrence.Master == null)
				return a.GetHashCode();
			else
				return a.Recurrence.Master.GetHashCode();
		}
	}
}
