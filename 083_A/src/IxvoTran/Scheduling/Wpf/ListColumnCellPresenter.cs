/*
 * Presents one list-view column as a WPF control whose template grid holds one CellPresenter per
 * visible cell, laid out in a single row or a single column depending on
 * ListViewSettings.Orientation. ListColumnCell creates the presenter and forwards layout
 * notifications to it. UpdateCells rebuilds the grid on a date-range change, rebinds the visible
 * presenters to the child cells starting at the scroll offset, and hands item presenters to a
 * LaneLayout. Nothing is built until both the template grid and the cell are set, so BindCell and
 * OnApplyTemplate each request a full DateRange update and whichever runs last does the work.
 */
namespace IxvoTran.Scheduling.Wpf
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Linq;

	/// <summary>
	/// Represents the visual representation of a column's cell in the <see cref="Calendar"/> when the <b>ListView</b> is active.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ListColumnCellPresenter : Control
	{
		static Type sType = typeof(ListColumnCellPresenter);

		/// <summary>
		/// Identifies the <see cref="Calendar"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CalendarProperty =
			DependencyProperty.Register("Calendar", typeof(Calendar), typeof(ListColumnCellPresenter), null);

      static ListColumnCellPresenter()
      {
         // Points the default style key at this type, so the theme style for
         // ListColumnCellPresenter supplies the template that OnApplyTemplate searches for
         // PART_ChildrenGrid.
         FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
             typeof(ListColumnCellPresenter), new FrameworkPropertyMetadata(typeof(ListColumnCellPresenter)));
      }

      /// <summary>
      /// Last clamped scroll offset applied in horizontal orientation; -1 means none has been
      /// applied yet, so the first comparison in UpdateCells always differs.
      /// </summary>
      private int mDateOffset = -1;
      /// <summary>
      /// Last clamped scroll offset applied in vertical orientation, tracked apart from the
      /// horizontal one and starting at -1 for the same reason.
      /// </summary>
      private int mOffset = -1;

		/// <summary>
		/// The item lists start empty and the grid stays null until OnApplyTemplate runs, so
		/// UpdateCells does nothing before then.
		/// </summary>
		internal ListColumnCellPresenter(Calendar calendar, ListColumnCell cell)
		{
			Calendar = calendar;
         mCell = cell;
			mChildrenElements = new List<FrameworkElement>();
         mItemProcessor = new LaneLayout();
         mItemCollection = new List<FrameworkElement>();
         mHiddenItemCollection = new List<FrameworkElement>();
		}

		/// <summary>
		/// Rebinds this presenter to another cell, links the cell back to it and records the cell
		/// in Tag, then requests a full rebuild.
		/// </summary>
		internal void BindCell(ICalendarLayout cell)
		{
			var listCell = cell as ListColumnCell;
			mCell = listCell;

			Tag = listCell;
			mCell.Presenter = this;

			UpdateCells(LayoutChangeKind.DateRange, null);
		}
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			
			// If the template has no grid of that name, the field stays null and every later
			// UpdateCells call returns at once.
			mChildrenGrid = GetTemplateChild("PART_ChildrenGrid") as Grid;
         UpdateCells(LayoutChangeKind.DateRange, null);
		}

		/// <summary>
		/// Updates the visual representation of a cell.
		/// </summary>
		/// <param name="a">Type of calendar update.</param>
		/// <param name="data">The items affected by the update, or null.</param>
		internal void UpdateCells(LayoutChangeKind a, object data)
		{
			if (mChildrenGrid == null || mCell == null)
				return;

			// While the calendar's blockCount is nonzero, the update is dropped here without doing
			// any work.
			if (Calendar.blockCount != 0)
				return;

            ListViewSettings lvs = Calendar.ListViewSettings;

            // recreate column children
			if (a == LayoutChangeKind.DateRange)
			{
				// Arrange creates new child cell objects from Calendar.Date, so every presenter
				// has to be rebound to them afterwards.
				mCell.Arrange();

				// Only as many presenters as can be visible are kept; for example, VisibleCells 7
				// with NumberOfCells 5 gives 5.
				int vsCells = Math.Min(lvs.VisibleCells, lvs.NumberOfCells);

				int columnCount = lvs.Orientation == Orientation.Horizontal ? vsCells : 1;
				int rowCount = lvs.Orientation == Orientation.Horizontal ? 1 : vsCells;

				int cellCount = vsCells;

				// Row and column definitions are rebuilt only when their count changes, so an
				// unchanged layout keeps its existing definitions.
				if (mChildrenGrid.ColumnDefinitions.Count != columnCount)
				{
					mChildrenGrid.ColumnDefinitions.Clear();

					for (int i = 0; i < columnCount; i++)
						mChildrenGrid.ColumnDefinitions.Add(new ColumnDefinition());

				}

				if (mChildrenGrid.RowDefinitions.Count != rowCount)
				{
					mChildrenGrid.RowDefinitions.Clear();

					for (int i = 0; i < rowCount; i++)
						mChildrenGrid.RowDefinitions.Add(new RowDefinition());
				}

				// When growing, existing presenters are rebound to the child at the same index and
				// the missing ones come from each child's ContentElement, which is cast to
				// CellPresenter.
				if (cellCount > mChildrenElements.Count)
				{
					for (int i = 0; i < cellCount; i++)
					{
						CellPresenter cp = null;
						if (i < mChildrenElements.Count)
						{
							cp = mChildrenElements[i] as CellPresenter;
							if (cp.Cell != mCell.Children[i])
								cp.SetCell(mCell.Children[i]);
						}
						else
						{
							cp = mCell.Children[i].ContentElement() as CellPresenter;
							cp.Tag = mCell.Children[i];

							mChildrenGrid.Children.Add(cp);
							mChildrenElements.Add(cp);
						}
					}
				}
				else if (cellCount <= mChildrenElements.Count)
				{
					// When shrinking or equal, walking backwards lets surplus presenters be
					// removed from the end without shifting the indexes still to be visited.
					for (int i = mChildrenElements.Count - 1; i >= 0; i--)
					{
						if (i < cellCount)
						{
							CellPresenter cp = mChildrenElements[i] as CellPresenter;
							if (cp.Cell != mCell.Children[i])
								cp.SetCell(mCell.Children[i]);
						}
						else
						{
							mChildrenGrid.Children.Remove(mChildrenElements[i]);
							mChildrenElements.Remove(mChildrenElements[i]);
						}
					}
				}

				for (int i = 0; i < mChildrenElements.Count; i++)
				{
					FrameworkElement child = mChildrenElements[i];

					if (lvs.Orientation == Orientation.Horizontal)
					{
						ControlExtensions.SetGridRow(child, 0);
						ControlExtensions.SetGridColumn(child, i);
					}
					else
					{
						ControlExtensions.SetGridRow(child, i);
						ControlExtensions.SetGridColumn(child, 0);
					}
				}
            // Runs a synchronous layout pass, so the regenerated grid children are measured and
            // arranged before the offset and item steps below.
            this.UpdateLayout();
			}

         if (a == LayoutChangeKind.HScroll ||
            a == LayoutChangeKind.DateRange)
         {
            // The scroll bar along the list axis gives the index of the first visible cell.
            int newOffset = lvs.Orientation == Orientation.Horizontal ? (int)Calendar.GetHScrollBar.Value : (int)Calendar.GetVScrollBar.Value;

            // The offset is clamped so a full page of cells stays in range; for example,
            // NumberOfCells 30, VisibleCells 7 and a scroll value of 28 give min(28, 23) = 23, and
            // a negative result becomes 0.
            newOffset = Math.Max(Math.Min(newOffset, lvs.NumberOfCells - lvs.VisibleCells), 0);

            bool update = false;
            // A DateRange change always forces rebinding because Arrange produced new child
            // objects, even when the offset has not moved.
            if (lvs.Orientation == Orientation.Horizontal && mDateOffset != newOffset ||
               lvs.Orientation == Orientation.Horizontal && a == LayoutChangeKind.DateRange)
            {
               update = true;
               mDateOffset = newOffset;
            }
            else if (lvs.Orientation == Orientation.Vertical && mOffset != newOffset ||
               lvs.Orientation == Orientation.Vertical && a == LayoutChangeKind.DateRange)
            {
               update = true;
               mOffset = newOffset;
            }

            if (update) 
            {
               for (int i = 0; i < mChildrenElements.Count; i++)
               {
                  var cp = mChildrenElements[i] as CellPresenter;
                  // Presenter i shows child i + offset; with the clamp above, the highest index is
                  // VisibleCells - 1 + 23 = 29 in the earlier example, the last child.
                  if (cp.Cell != mCell.Children[i + newOffset])
                     cp.SetCell(mCell.Children[i + newOffset]);
               }
            }         
         }

         if (a == LayoutChangeKind.InvalidateItems ||
            a == LayoutChangeKind.MoveItem ||
            a == LayoutChangeKind.HScroll ||
            a == LayoutChangeKind.DateRange)
         {
            // When items are hidden, all item presenters are removed; otherwise they are laid out
            // again only if CheckItemElements finds the change relevant to this column.
            if (Calendar.ItemSettings.ItemsVisible)
            {
               if (CheckItemElements(data, a))
                  mItemProcessor.ArrangeItemPresenters(Calendar, mCell, data, false, a);
            }
            else
            {
               mItemProcessor.RemoveItemPresenters(mItemCollection, mChildrenGrid, Calendar);
            }
         }
			
         if (a == LayoutChangeKind.ItemSelectorSize &&
            CheckItemElements(data, a))
         {
				// The item list is passed by reference, so LaneLayout may replace mItemCollection
				// with another list.
				mItemProcessor.RefreshItemSelection(Calendar, ref mItemCollection);
         }

         if (a == LayoutChangeKind.RemoveItem &&
            CheckItemElements(data, a)) 
         {
            // Removed items are repositioned across all grid rows, from 0 to the last row index.
            mItemProcessor.PositionItemPresenters(Calendar, mItemCollection, mChildrenGrid, data, 0, mChildrenGrid.RowDefinitions.Count - 1, a);
         }
		}


      /// <summary>
      /// Decides whether an item change concerns this column: null data means refresh everything,
      /// and otherwise an Item or Item[] is checked against this column's resource and against the
      /// presenters already shown.
      /// </summary>
      private bool CheckItemElements(object data, LayoutChangeKind ut)
      {
         if (data == null)
            return true;

         // Data of any other type leaves the collection empty, so both loops below find nothing
         // and the method returns false.
         IxvoTran.Scheduling.ItemCollection items = new IxvoTran.Scheduling.ItemCollection();
         if (data is Item)
            items.Add(data as Item);
         else if (data is Item[])
            foreach (Item item in data as Item[])
               items.Add(item);

			var view = Calendar.CurrentView;
			var group = Calendar.GroupTypeBehavior;
			var rg = Calendar.RealGroupType;

         foreach (Item item in items)
         {
            if (ItemVisibility.ConnectedItem(Calendar, view, group, rg, item, mCell.GetResource()))
               return true;
         }

         // An item that is already shown here also counts, even when it no longer connects to this
         // column, so its presenter can still be updated or removed.
         foreach (FrameworkElement fe in mItemCollection)
         {
            Item item = (fe as ItemPresenter).Item;
            if (items.Contains(item))
               return true;
         }

         return false;
      }

		/// <summary>
		/// Gets the Calendar.
		/// </summary>
		public Calendar Calendar
		{
			get
			{
				return (Calendar)GetValue(CalendarProperty);
			}
			private set
			{
				SetValue(CalendarProperty, value);
			}
		}

		ListColumnCell mCell;
		/// <summary>
		/// Gets or sets the cell.
		/// </summary>
		/// <value>The cell.</value>
		internal ListColumnCell Cell
		{
         get { return mCell; }
         set { mCell = value; }
		}

		Grid mChildrenGrid;
		internal Grid ChildrenGrid
		{
         get { return mChildrenGrid; }
		}

		List<FrameworkElement> mChildrenElements;
		internal List<FrameworkElement> ChildrenElements
		{
         get{ return mChildrenElements; }
		}

		List<FrameworkElement> mItemCollection;
		internal List<FrameworkElement> ItemCollection 
		{
         get { return mItemCollection; }
		} 

		List<FrameworkElement> mHiddenItemCollection;
		internal List<FrameworkElement> HiddenItemCollection
		{
         get { return mHiddenItemCollection; }
		}

		LaneLayout mItemProcessor;
		internal LaneLayout ItemProcessor 
		{
         get { return mItemProcessor; }
		}
		
	}
}
