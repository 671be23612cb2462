using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.ComponentModel;
using IxvoTran.Licensing;
using IxvoTran.Common;

namespace IxvoTran.Scheduling.Wpf
{
[EditorBrowsable(EditorBrowsableState.Never)]
/// <summary>
/// Represents one row in a rowless Calendar view.
/// </summary>
public class ResourceRowCellPresenter : Control
{
	private static readonly Type type;
	static ResourceRowCellPresenter()
	{
		type = typeof(ResourceRowCellPresenter);

		CalendarProperty =
			DependencyProperty.Register("Calendar", typeof(Calendar), typeof(ResourceRowCellPresenter),null);

		HeaderWidthProperty =
			DependencyProperty.Register("HeaderWidth", typeof(double), typeof(ResourceRowCellPresenter), null);

		HeaderTextProperty =
			DependencyProperty.Register("HeaderText", typeof(string), typeof(ResourceRowCellPresenter), null);

		RowHeaderTemplateProperty =
			DependencyProperty.Register("RowHeaderTemplate", typeof(DataTemplate), typeof(ResourceRowCellPresenter), new PropertyMetadata((PropertyChangedCallback)null));

		ResourceProperty =
			DependencyProperty.Register("Resource", typeof(Resource), typeof(ResourceRowCellPresenter), new PropertyMetadata((PropertyChangedCallback)null));

		DefaultStyleKeyProperty.OverrideMetadata(
			typeof(ResourceRowCellPresenter),
			new FrameworkPropertyMetadata(typeof(ResourceRowCellPresenter)));
	}
	/// <summary>
	/// Initalizes a new instance of the ResourceRowCellPresenter class.
	/// </summary>
	internal ResourceRowCellPresenter(Calendar calendar, ResourceRow cell)
	{
		Calendar = calendar;
		Cell = cell;
		Resource = cell.Reference;

		childrenElements = new List<FrameworkElement>();
		laneLayout = new LaneLayout();
		visibleItems = new List<FrameworkElement>();
		hiddenItems = new List<FrameworkElement>();
		selectionBorders = new List<FrameworkElement>();

		if (calendar.ResourceViewSettings.RowHeaderTemplate != null)
			RowHeaderTemplate = calendar.ResourceViewSettings.RowHeaderTemplate;
	}

	internal void BindCell(ICalendarLayout referenceCell)
	{
		ResourceRow referenceSource = 
			referenceCell as ResourceRow;
		Cell = referenceSource;
		Resource = referenceSource.Reference;
		Tag = referenceSource;

		// When rows can be expanded, the expanders take the new row's expanded state. Otherwise
		// the row takes its state from whichever expander is in use for the current header
		// orientation.
		ResourceViewSettings settings = Calendar.ResourceViewSettings;
		if (settings.ViewStyle == ResourceViewStyle.Lanes && settings.ExpandableRows)
		{
			suspendSyncExpand = false;
			if (expanderH != null)
				expanderH.IsExpanded = referenceSource.Expanded;
			if (expanderV != null)
				expanderV.IsExpanded = referenceSource.Expanded;
			suspendSyncExpand = true;
		}
		else if (settings.GroupRowHeader)
			referenceSource.Expanded = expanderV.IsExpanded;
		else
			referenceSource.Expanded = expanderH.IsExpanded;

		referenceSource.Presenter = this;
		// Rebinding a recycled presenter to another row needs a full layout pass so the cells and
		// items match the new row.
		UpdateCells(LayoutChangeKind.UpdateLayout, null);
	}

	#region Visual tree

	/// <summary>
	/// When overridden in a derived class, it is invoked 
	///  whenever application code or internal processes, 
	///  such as a rebuilding layout pass, call ApplyTemplate.
	/// </summary>
	public override void OnApplyTemplate()
	{
		base.OnApplyTemplate();

		ResourceViewSettings settings = Calendar.ResourceViewSettings;

		childrenGrid = GetTemplateChild("PART_ChildrenGrid") as Grid;
		if (childrenGrid != null)
			childrenGrid.Tag = Cell;

		scrollText = GetTemplateChild("PART_ScrollText")
					 as Grid;

		expanderH = GetTemplateChild("PART_ExpanderH") as ExpanderControl;
		expanderV = GetTemplateChild("PART_ExpanderV") as ExpanderControl;

		bool expanderVisibility =
			settings.ViewStyle == ResourceViewStyle.Lanes &&
			settings.ExpandableRows;

		if (expanderH != null)
		{
			expanderH.IsExpanded = cell.Expanded;
			// When rows cannot be expanded, the expander is hidden and forced open so lanes are
			// always shown.
			if (!expanderVisibility)
				expanderH.IsExpanded = true;
			expanderH.Expanded += new EventHandler(OnExpanderReversed);
			expanderH.Visibility = expanderVisibility ?
				Visibility.Visible : Visibility.Collapsed;
		}

		if (expanderV != null)
		{
			expanderV.IsExpanded = cell.Expanded;
			if (!expanderVisibility)
				expanderV.IsExpanded = true;
			expanderV.Expanded += new EventHandler(OnExpanderNormal);
			expanderV.Visibility = expanderVisibility ?
				Visibility.Visible : Visibility.Collapsed;
		}

		UpdateCells(LayoutChangeKind.UpdateLayout, null);
	}

	bool suspendSyncExpand = true;

	/// <summary>
	/// Invoked when the cell is expanding/contracting in normal view
	/// </summary>
	void OnExpanderReversed(object sender, EventArgs e)
	{
		if (cell != null)
			if (suspendSyncExpand)
			{
				cell.Expanded = expanderH.IsExpanded;

				// suspendSyncExpand is cleared while the other expander is set, so its Expanded
				// handler returns early instead of updating the cell again and calling
				// ApplyViewAction a second time.
				suspendSyncExpand = false;
				expanderV.IsExpanded = expanderH.IsExpanded;
				suspendSyncExpand = true;

				Calendar.ApplyViewAction(LayoutChangeKind.UpdateLanes, null);
			}
	}

	/// <summary>
	/// Invoked when the cell is expanding/contracting in reversed view
	/// </summary>
	void OnExpanderNormal(object sender, EventArgs e)
	{
		if (cell != null)
			if (suspendSyncExpand)
			{
				cell.Expanded = expanderV.IsExpanded;

				// Same guard as the horizontal handler: setting the twin expander must not
				// re-enter and trigger a second lane update.
				suspendSyncExpand = false;
				expanderH.IsExpanded = expanderV.IsExpanded;
				suspendSyncExpand = true;

				Calendar.ApplyViewAction(LayoutChangeKind.UpdateLanes, null);
			}
	}
	
	void OnAddVisibleCells(bool clear)
	{
		if (!clear)
		{
			cell.Arrange();
		}

		ResourceViewSettings settings = Calendar.ResourceViewSettings;

		double offset = settings.GroupRowHeader ? settings.RowHeaderSize : 0;

		double maxWidth = Math.Max(Calendar.ActualWidth - offset, 0);

		//Calculate how much cell children will fit in the given space
		int childrenCount = 0;
		// Counts how many date cells fit in the width left after the row header, so visibleCells
		// only grows while the cells already counted still fit. The check runs before the
		// increment, so one cell past the edge is still counted, giving a partly visible last
		// column. With CellSize 40 and maxWidth 100, cells 0..3 are counted (0, 40 and 80 fit, 120
		// breaks) and childrenCount is 4.
		for (int i = 0; i < cell.Children.Count; i++)
		{
			if (childrenCount * settings.CellSize > maxWidth)
				break;
			
			childrenCount++;
		}
		visibleCells = childrenCount;

		//Add columns if there are more cells than columns in the presenter
		if (childrenGrid.ColumnDefinitions.Count != childrenCount)
		{
			childrenGrid.ColumnDefinitions.Clear();
			for (int i = 0; i < childrenCount; i++)
			{
				childrenGrid.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = new GridLength(settings.CellSize),
				});
			}
		}
		else
		{
			for (int i = 0; i < childrenGrid.ColumnDefinitions.Count; i++)
				childrenGrid.ColumnDefinitions[i].Width = 
					new GridLength(settings.CellSize);
		}

		//Adjust height of the children grid
		if (settings.ViewStyle == ResourceViewStyle.Lanes)
		{
			// An expanded row is tall enough for every lane (MaxLane 2 and LaneSize 20 give 60). A
			// collapsed row keeps one lane only when the header is grouped, and otherwise shrinks
			// to zero height.
			if (cell.Expanded)
				childrenGrid.Height = (laneLayout.MaxLane + 1) * settings.LaneSize;
			else if (settings.GroupRowHeader) // collapsed, but to be show in reversed mode
				childrenGrid.Height = settings.LaneSize;
			else
				childrenGrid.Height = 0;
		}
		else
			childrenGrid.Height = Double.NaN;
	
		//Update cell widths for new column count and render dates if LayoutMode set to Dates
		if (childrenCount > childrenElements.Count)
		{
			for (int i = 0; i < childrenCount; i++)
			{
				CellPresenter childElement = null;

				//reuse existing element
				if (i < childrenElements.Count)
				{
					childElement = childrenElements[i] as CellPresenter;

					//redraw
					if (childElement.Cell != cell.Children[i])
					{
						childElement.SetCell(cell.Children[i]);
					}
				}
				else
				{
					//append a cell
					childElement = cell.Children[i].ContentElement() as CellPresenter;
					childElement.Tag = cell.Children[i];
					childrenGrid.Children.Add(childElement);
					childrenElements.Add(childElement);
				}

				ControlExtensions.SetElementZIndex(childrenElements[i], -2);
				ControlExtensions.SetGridColumn(childrenElements[i], i);
				// Spans every row so the date cell sits behind the item presenters, which are
				// placed at higher z-order.
				ControlExtensions.SetGridRowSpan(childrenElements[i], Int32.MaxValue);
			}

		}
		else if (childrenCount <= childrenElements.Count)
		{
			//reuse existing elements
			for (int i = childrenElements.Count - 1; i >= 0; i--)
			{
				if (i < childrenCount)
				{
					CellPresenter childElement = childrenElements[i]
												 as CellPresenter;

					//redraw
					if (childElement.Cell != cell.Children[i])
					{
						childElement.SetCell(cell.Children[i]);
					}

					ControlExtensions.SetElementZIndex(childrenElements[i], -2);
					ControlExtensions.SetGridColumn(childrenElements[i], i);
					ControlExtensions.SetGridRowSpan(childrenElements[i], Int32.MaxValue);
				}
				else
				{
					childrenGrid.Children.Remove(childrenElements[i]);
					// Removes the element from the grid and from the list together, so
					// childrenElements stays in step with the grid's children.
					childrenElements.Remove(childrenElements[i]);
				}
			}
		}

		childrenGrid.Tag = cell;
		
		//Update expander
		HeaderWidth = Calendar.ActualWidth;

		if (cell.Reference is Contact)
			HeaderText = (cell.Reference as Contact).FirstName;
		else
			HeaderText = cell.Reference.Name;
	}

	internal void UpdateCells(LayoutChangeKind action, object arg)
	{
		// Before the template is applied, or before a cell is bound, there is nothing to draw, so
		// the call does nothing.
		if (ChildrenGrid == null || cell == null)
			return;

		// No updates run while the calendar has a non-zero blockCount, so batched changes do not
		// each rebuild the row.
		if (Calendar.blockCount != 0)
			return;

		ResourceViewSettings resourceViewSettings = 
			Calendar.ResourceViewSettings;

		if (action == LayoutChangeKind.UpdateLayout || action == LayoutChangeKind.UpdateAll)
		{
			// Only UpdateAll passes clear, which skips re-arranging the row's children before the
			// cells are measured.
			bool clear = action == LayoutChangeKind.UpdateAll;
			OnAddVisibleCells(clear);
			UpdateLayout();
		}

		if (action == LayoutChangeKind.UpdateLayout ||
			action == LayoutChangeKind.UpdateAll || action == LayoutChangeKind.UpdateScroll)
		{
			int xpos = (int)Calendar.GetHScrollBar.Value;
			// Clamps the scroll offset so the window of presenters never runs past the last child.
			// With 30 children and 8 presenters, the offset stays within 0..22, and a negative
			// result when presenters outnumber children is raised back to 0.
			xpos = Math.Max(Math.Min(xpos, cell.Children.Count - childrenElements.Count), 0);

			for (int i = 0; i < childrenElements.Count; i++)
			{
				CellPresenter childElement = childrenElements[i] as CellPresenter;

				if (i + xpos < cell.Children.Count && childElement.Cell != cell.Children[i + xpos])
				{
					childElement.SetCell(cell.Children[i + xpos]);
					ControlExtensions.SetElementZIndex(childElement, -2);
				}
			}
		} 

		if (action == LayoutChangeKind.UpdateOptions ||
			action == LayoutChangeKind.UpdateScroll ||
			action == LayoutChangeKind.UpdateLayout)
		{
			laneLayout.UpdateSelectionBorders(
				Calendar, selectionBorders,
				childrenGrid, childrenElements);
		}

		if (action == LayoutChangeKind.UpdateItems ||
			action == LayoutChangeKind.UpdateVisuals ||
			action == LayoutChangeKind.UpdateScroll ||
			action == LayoutChangeKind.UpdateLayout)
		{
			if (Calendar.ItemSettings.ItemsVisible)
			{
				//display items
				if (IsItemAffected(arg, action))
				{
					laneLayout.ArrangeItemPresenters(Calendar, cell, arg, false, action);
				}
			}
			else
			{
				//fading out existing appointments
				laneLayout.RemoveItemPresenters(visibleItems, childrenGrid, Calendar);
			}
		}
		
		if (action == LayoutChangeKind.UpdateSelection &&
			IsItemAffected(arg, action))
		{
			laneLayout.RefreshItemSelection(Calendar, ref visibleItems);
		}

		if (action == LayoutChangeKind.UpdateLanes && IsItemAffected(arg, action))
		{
			//arrange lanes
			laneLayout.ArrangeResourceLanes(Calendar, visibleItems, childrenGrid, arg, action);
		}
	}

	/// <summary>
	/// Checks whether the update notificaton affects cells
	/// in this cell presenter.
	/// </summary>
	bool IsItemAffected(object arg, LayoutChangeKind change)
	{
		// A null argument means a general change, so every row is treated as affected.
		if (arg == null)
			return true;

		ItemCollection items = new ItemCollection();
		if (arg is Item)
			items.Add(arg as Item);
		else if (arg is Item[])
		{
			foreach (Item item in arg as Item[])
				items.Add(item);
		}

		CalendarView view = Calendar.CurrentView;
		bool? groupTypeBehavior = Calendar.GroupTypeBehavior;
		GroupType groupType = Calendar.RealGroupType;

		foreach (Item item in items)
		{
			if (ItemVisibility.ConnectedItem(Calendar, view, 
				groupTypeBehavior, groupType, item,
				cell.GetResource()))
				return true;
		}
		
		// An item may have moved out of this row, so it still counts if one of its presenters is
		// currently shown here.
		foreach (FrameworkElement element in visibleItems)
		{
			Item itemOfChild = (element as ItemPresenter).Item;
			if (items.Contains(itemOfChild))
				return true;
		}

		return false;
	}

	/// <summary>
	/// Identifies the Calendar dependency property.
	/// </summary>
	public static readonly DependencyProperty CalendarProperty;

	/// <summary>
	/// Identifies the HeaderWidth dependency property.
	/// </summary>
	public static readonly DependencyProperty HeaderWidthProperty;

	/// <summary>
	/// Identifies the HeaderText dependency property.
	/// </summary>
	public static readonly DependencyProperty HeaderTextProperty;

	/// <summary>
	/// Identifies the RowHeaderTemplate dependency property.
	/// </summary>
	public static readonly DependencyProperty RowHeaderTemplateProperty;

	/// <summary>
	/// Identifies the Resource dependency property.
	/// </summary>
	public static readonly DependencyProperty ResourceProperty;

	/// <summary>
	/// Gets or sets the Calendar that the cell presenter
	/// belongs to.
	/// </summary>
	public Calendar Calendar
	{
		get { return (Calendar)GetValue(CalendarProperty); }
		private set { SetValue(CalendarProperty, value); }
	}

	/// <summary>
	/// Gets the total width of all expanders in the current
	/// cell presenter.
	/// </summary>
	public double HeaderWidth
	{
		get { return (double)GetValue(HeaderWidthProperty); }
		private set { SetValue(HeaderWidthProperty, value); }
	}

	/// <summary>
	/// Gets the text which is being displayed by the
	/// expander elements.
	/// </summary>
	public string HeaderText
	{
		get { return (string)GetValue(HeaderTextProperty); }
		private set { SetValue(HeaderTextProperty, value); }
	}

	/// <summary>
	/// Gets or sets the template being used for rendering the children of the cell
	/// </summary>
	public DataTemplate RowHeaderTemplate
	{
		get { return (DataTemplate)GetValue(RowHeaderTemplateProperty); }
		set { SetValue(RowHeaderTemplateProperty, value); }
	}

	/// <summary>
	/// Gets or sts the resource that the cell belongs to.
	/// </summary>
	public Resource Resource
	{
		get { return (Resource)GetValue(ResourceProperty); }
		set { SetValue(ResourceProperty, value); }
	}

	ResourceRow cell;
	internal ResourceRow Cell
	{
		get { return cell; }
		set { cell = value; }
	}

	Grid childrenGrid;
	internal Grid ChildrenGrid
	{
		get { return childrenGrid; }
	}

	List<FrameworkElement> childrenElements;
	internal List<FrameworkElement> ChildrenElements
	{
		get { return childrenElements; }
	}

	List<FrameworkElement> visibleItems;
	/// <summary>
	/// Holds the elements visible within the grid
	/// </summary>
	internal List<FrameworkElement> ItemCollection
	{
		get { return visibleItems; }
	}

	List<FrameworkElement> hiddenItems;
	/// <summary>
	/// Holds the elements scrolled outside the grid
	/// </summary>
	internal List<FrameworkElement> HiddenItemCollection
	{
		get { return hiddenItems; }
	}

	List<FrameworkElement> selectionBorders;
	internal LaneLayout laneLayout;

	int visibleCells;
	internal int VisibleCells
	{
		get { return visibleCells; }
	}

	Grid scrollText;

	ExpanderControl expanderH;
	internal ExpanderControl HorizontalExpander
	{
		get { return expanderH; }
	}

	ExpanderControl expanderV;
	internal ExpanderControl VerticalExpander
	{
		get { return expanderV; }
	}
	#endregion
}

[EditorBrowsable(EditorBrowsableState.Never)]
/// <summary>
/// Implements the row-related behavior of the current proposed view.
/// </summary>
public class ResourceRowHeightConverter : IValueConverter
{
	/// <summary>
	/// Converts a value of the ResourceViewStyle enumeration into an automatic or star length.
	/// </summary>
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// Lanes rows size to their content, while other styles share the height in proportion.
		return ((ResourceViewStyle)value == ResourceViewStyle.Lanes) ?
			GridLength.Auto : new GridLength(2, GridUnitType.Star);
	}

	/// <summary>
	/// Does not supports converting back from an automatic or star length to a value of the ResourceViewStyle enumeration.
	/// </summary>
	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
}
