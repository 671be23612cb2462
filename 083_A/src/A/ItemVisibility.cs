using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Xml;
using System.Linq;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;
using Calendar = IxvoTran.Scheduling.Wpf.Calendar;

namespace A
{
    internal class LayoutChangeEventArgs : EventArgs
    {
		public LayoutChangeEventArgs(LayoutChangeKind updateType) { this.updateType = updateType; }

		public LayoutChangeKind UpdateType
		{
			get { return updateType; }
		}
		private LayoutChangeKind updateType;
	}

}

/// <summary>
/// Which items and grid parts a view shows, and the item styles and paddings it applies.
/// </summary>
internal static class ItemVisibility
	{
		/// <summary>Applies the item style matching the presenter's selection state.</summary>
		/// <param name="calendar">The calendar.</param>
		/// <param name="presenter">The item presenter.</param>
		internal static void UpdateItemVisualState(Calendar calendar, ItemPresenter presenter)
		{
			CalendarStyle style;
			if (!presenter.Selected)
			{
				// A per-item style wins; the settings style is the fallback, with separate styles
				// for selected and unselected items.
				style = calendar.GetItemStyle(presenter.Item) ?? calendar.ItemSettings.CalendarStyle;
			}
			else
			{
				style = calendar.GetSelectedItemStyle(presenter.Item) ?? calendar.ItemSettings.SelectedItemStyle;
			}
			UpdateItemVisualState(style, presenter, calendar.ItemSettings);
		}

		/// <summary>Applies the specified style to an item presenter. Changes borders, background and effects.</summary>
		/// <param name="style">The style to apply.</param>
		/// <param name="element">The item presenter.</param>
		/// <param name="itemSettings">The item settings.</param>
		public static void UpdateItemVisualState(CalendarStyle style, FrameworkElement element, ItemSettings itemSettings)
		{
			// The cast is not checked, so element must be an ItemPresenter.
			ItemPresenter p = element as ItemPresenter;
			if (p.ItemStyle != style)
				p.ItemStyle = style;

			if (p.ItemType == ItemType.Simple)
			{
				// Thickness is a struct, so the sides are cleared on a copy and then assigned
				// back; sides whose Draw flag is off get zero width.
				Thickness bt = style.BorderThickness;
				if (!p.DrawLeftBorder) bt.Left = 0;
				if (!p.DrawTopBorder) bt.Top = 0;
				if (!p.DrawRightBorder) bt.Right = 0;
				if (!p.DrawBottomBorder) bt.Bottom = 0;
				p.BorderThickness = bt;
			}
			else
			{
				// Assigned only on change so the dependency property does not raise needless
				// change notifications.
				if (p.BorderThickness != style.BorderThickness)
				{
					p.BorderThickness = style.BorderThickness;
				}
			}
			if (p.Projection != null)
			{
				// Projection is used as a Border; its background follows the item's fill brush.
				if ((p.Projection as Border).Background != style.FillBrush)
					(p.Projection as Border).Background = style.FillBrush;
			}
			TextBlock itemText = p.Header as TextBlock;
			if (itemText != null)
			{
				itemText.Effect = itemSettings.ShowItemEffect ? style.ForegroundEffect : null;
			}
			p.Effect = itemSettings.ShowItemEffect ? style.Effect : null;
		}


		/// <summary>
		/// Adds the specified thickness to this instance.
		/// </summary>
		/// <param name="t1">This instance.</param>
		/// <param name="t2">The thickness to add.</param>
		/// <returns>The result of the adition.</returns>
		public static Thickness ApplyPadding(this Thickness t1, Thickness t2)
		{
			// Adds side by side, e.g. (1,2,3,4) plus (1,1,1,1) gives (2,3,4,5).
			return new Thickness(
				t1.Left + t2.Left, t1.Top + t2.Top,
				t1.Right + t2.Right, t1.Bottom + t2.Bottom
				);
		}

		public static CellSettings GetCellSettings(Calendar c)
		{
			// Only month, week-range and list views have cell settings; the other views return
			// null.
			if (c.CurrentView == CalendarView.MonthRange || c.CurrentView == CalendarView.SingleMonth)
				return c.MonthSettings.DaySettings;
			else if (c.CurrentView == CalendarView.WeekRange)
				return c.WeekRangeSettings.CellSettings;
			else if (c.CurrentView == CalendarView.List)
				return c.ListViewSettings.CellSettings;
			else
				return null;
		}

		/// <summary>Calculates item's padding within the cell, based on the current settings.</summary>
		/// <param name="calendar">The calendar whose cell settings are used.</param>
		/// <param name="includeItemPadding">if set to <c>true</c>, the item padding is added as well.</param>
		/// <returns>The padding.</returns>
		public static Thickness GetPadding(Calendar calendar, bool includeItemPadding)
		{
			CalendarStyle CRITDEC = null;
			CalendarStyle RRMHEADERSTYLE = null;
			int HEADERSIZE = 0;
			Thickness WRMTHICK = new Thickness();

			// Null settings mean item padding alone is the result.
			CellSettings CRITDEC2 = GetCellSettings(calendar);

			if (CRITDEC2 != null)
			{
				CRITDEC = CRITDEC2.CalendarStyle;
				RRMHEADERSTYLE = CRITDEC2.HeaderStyle;
				HEADERSIZE = CRITDEC2.HeaderSize;
				// Sums margin, content margin, optional item padding and border, e.g. margin 2,
				// content margin 1, item padding 3 and border 1 give 7 on each side.
				if (includeItemPadding)
					WRMTHICK = CRITDEC.Margin.ApplyPadding(CRITDEC.ContentMargin
						.ApplyPadding(calendar.ItemSettings.Padding).ApplyPadding(CRITDEC.BorderThickness));
				else
					WRMTHICK = CRITDEC.Margin.ApplyPadding(CRITDEC.ContentMargin.ApplyPadding(CRITDEC.BorderThickness));

				// The header's size plus its margins along the header's axis is added only on the
				// side where the header sits; other positions add nothing.
				if (CRITDEC2.HeaderPosition == Position.Top)
					WRMTHICK.Top += RRMHEADERSTYLE.Margin.Top + RRMHEADERSTYLE.Margin.Bottom + HEADERSIZE;
				else if (CRITDEC2.HeaderPosition == Position.Left)
					WRMTHICK.Left += RRMHEADERSTYLE.Margin.Left + RRMHEADERSTYLE.Margin.Right + HEADERSIZE;
				else if (CRITDEC2.HeaderPosition == Position.Right)
					WRMTHICK.Right += RRMHEADERSTYLE.Margin.Left + RRMHEADERSTYLE.Margin.Right + HEADERSIZE;
				else if (CRITDEC2.HeaderPosition == Position.Bottom)
					WRMTHICK.Bottom += RRMHEADERSTYLE.Margin.Top + RRMHEADERSTYLE.Margin.Bottom + HEADERSIZE;
			}
			else
			{
				WRMTHICK = calendar.ItemSettings.Padding;
			}

			return WRMTHICK;
		}

		public static bool W(CalendarView view, Calendar calendar, Resource resource)
		{
			// W and IsGridVisible apply the same rule; W tests a given view while IsGridVisible
			// uses the calendar's current view.
			GroupType groupType = calendar.RealGroupType;

			// Month and week-range views and ungrouped calendars show every resource.
			if (view == CalendarView.SingleMonth ||
				view == CalendarView.MonthRange ||
				view == CalendarView.WeekRange ||
				groupType == GroupType.None)
				return true;

			// When grouping, a resource is shown only if it equals the current selection of its
			// own kind or the selected Resource.
			if (groupType == GroupType.GroupByContacts || groupType == GroupType.GroupByLocations ||
				groupType == GroupType.GroupByResources || groupType == GroupType.GroupByTasks)
			{
				if (resource is Contact)
				{
					if (resource == calendar.Selection.Contact)
						return true;
				}
				if (resource is Location)
				{
					if (resource == calendar.Selection.Location)
						return true;
				}
				if (resource is Task)
				{
					if (resource == calendar.Selection.Task)
						return true;
				}
				if (resource != null && resource == calendar.Selection.Resource)
					return true;
			}
			else if (groupType == GroupType.FilterByContacts || groupType == GroupType.FilterByLocations ||
				groupType == GroupType.FilterByResources || groupType == GroupType.FilterByTasks)
			{
				return true;
			}
			return false;
		}

		public static bool IsGridVisible(Calendar calendar, Resource resource)
		{
			if (calendar.CurrentView == CalendarView.SingleMonth || calendar.CurrentView == CalendarView.MonthRange || 
				calendar.CurrentView == CalendarView.WeekRange || calendar.RealGroupType == GroupType.None)
				return true;

			if (calendar.RealGroupType == GroupType.GroupByContacts || calendar.RealGroupType == GroupType.GroupByLocations ||
				calendar.RealGroupType == GroupType.GroupByResources || calendar.RealGroupType == GroupType.GroupByTasks)
			{
				if (resource is Contact)
				{
					if (resource == calendar.Selection.Contact)
						return true;
				}
				if (resource is Location)
				{
					if (resource == calendar.Selection.Location)
						return true;
				}
				if (resource is Task)
				{
					if (resource == calendar.Selection.Task)
						return true;
				}
				if (resource != null && resource == calendar.Selection.Resource)
					return true;
			}
			else if (calendar.RealGroupType == GroupType.FilterByContacts || calendar.RealGroupType == GroupType.FilterByLocations ||
				calendar.RealGroupType == GroupType.FilterByResources || calendar.RealGroupType == GroupType.FilterByTasks)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Determines whether the specified item should be shown taking in mind the specified calendar view
		/// the group type and the resource.
		/// </summary>
		/// <param name="calendar">The calendar.</param>
		/// <param name="view">The view.</param>
		/// <param name="grouped"><c>true</c> to match the item against the resource of the group;
		/// <c>false</c> to apply the resource filters; <c>null</c> for neither.</param>
		/// <param name="groupType">The group type.</param>
		/// <param name="item">The item.</param>
		/// <param name="resource">The resource.</param>
		/// <returns>
		///   <c>true</c> if the item should be shown; otherwise, <c>false</c>.
		/// </returns>
		public static bool ConnectedItem(Calendar calendar, CalendarView view, Boolean? grouped, GroupType groupType, Item item, Resource resource)
		{
			bool result = false;
			// Hidden items, or all items hidden through the settings, are rejected before any
			// other test.
			if (!item.Visible || !calendar.ItemSettings.ItemsVisible)
				return false;
			// Month and week-range views ignore grouped and the resource and apply only the filter
			// group types.
			if (view == CalendarView.SingleMonth ||
				view == CalendarView.MonthRange ||
				view == CalendarView.WeekRange)
			{
				if (groupType == GroupType.FilterByContacts)
				{
					foreach (Contact contact in item.Contacts)
					{
						// One matching contact or resource is enough for the item to pass.
						if (calendar.ItemContacts.Contains(contact))
							result = true;
					}
				}
				else if (groupType == GroupType.FilterByLocations)
				{
					if (calendar.ItemLocations.Contains(item.Location))
						result = true;
				}
				else if (groupType == GroupType.FilterByTasks)
				{
					if (calendar.ItemTasks.Contains(item.Task))
						result = true;
				}
				else if (groupType == GroupType.FilterByResources)
				{
					foreach (Resource itemResource in item.Resources)
					{
						if (calendar.ItemResources.Contains(itemResource))
							result = true;
					}
				}
				else
				{
					result = true;
				}
			}
			else if (grouped == true)
			{
				if (groupType == GroupType.GroupByContacts && item.Contacts.Contains(resource as Contact))
					result = true;
				else if (groupType == GroupType.GroupByLocations && item.Location == resource as Location)
					result = true;
				else if (groupType == GroupType.GroupByTasks && item.Task == resource as Task)
					result = true;
				else if (groupType == GroupType.GroupByResources && item.Resources.Contains(resource))
					result = true;
				else if (groupType == GroupType.None && view != CalendarView.ResourceView)
					result = true;
			}
			else if (grouped == false)
			{
				if (groupType == GroupType.FilterByContacts)
				{
					foreach (Contact contact in item.Contacts)
					{
						if (calendar.ItemContacts.Contains(contact))
							result = true;
					}
				}
				else if (groupType == GroupType.FilterByLocations)
				{
					if (calendar.ItemLocations.Contains(item.Location))
						result = true;
				}
				else if (groupType == GroupType.FilterByTasks)
				{
					if (calendar.ItemTasks.Contains(item.Task))
						result = true;
				}
				else if (groupType == GroupType.FilterByResources)
				{
					foreach (Resource itemResource in item.Resources)
					{
						if (calendar.ItemResources.Contains(itemResource))
							result = true;
					}
				}
			}
			else
			{
				if (view != CalendarView.ResourceView)
					result = true;
			}

			// A true result from IsHiddenItem hides the item whatever the tests above decided.
			if (calendar.IsHiddenItem(item)) return false;
			return result;
		}

		/// <summary>
		/// Initalizes a grid element. Defines the number of columns and rows.
		/// </summary>
		/// <param name="grid">The grid to initialize.</param>
		/// <param name="columns">The grid's column count.</param>
		/// <param name="rows">The grid's row count.</param>
		/// <returns>The initialized grid.</returns>
		public static Grid U(Grid grid, int columns, int rows)
		{
			// Definitions are appended, so calling this on a grid that already has some adds to
			// its count.
			for (int i = 0; i < columns; i++)
			{
				ColumnDefinition col = new ColumnDefinition();
				grid.ColumnDefinitions.Add(col);
			}

			for (int i = 0; i < rows; i++)
			{
				RowDefinition row = new RowDefinition();
				grid.RowDefinitions.Add(row);
			}
			return grid;
		}

		/// <summary>
		/// Sets the content of the parent element to the specified add element.
		/// </summary>
		/// <param name="parent">The element which content to change.</param>
		/// <param name="add">The content to add.</param>
		internal static void SetContent(UIElement parent, UIElement add)
		{
			// Border and ContentPresenter have their single child replaced; a Grid gets the
			// element appended; other parents are left unchanged.
			if (parent is Border)
			{
				Border border = parent as Border;
				border.Child = add;
			}
			else if (parent is ContentPresenter)
			{
				ContentPresenter cont = parent as ContentPresenter;
				cont.Content = add;
			}
			else if (parent is Grid)
			{
				Grid grid = parent as Grid;
				int index = grid.Children.Add(add);
			}
		}

		/// <summary>
		/// Adds or removes the headerToAddOrRemove from the cellParent.
		/// </summary>
		/// <param name="cellParent">The cell parent.</param>
		/// <param name="headerParent">The header parent.</param>
		/// <param name="headerToAddOrRemove">The header to add or remove.</param>
		/// <param name="add">if set to <c>true</c> [add].</param>
		internal static void O(UIElement cellParent, UIElement headerParent, UIElement headerToAddOrRemove, bool add)
		{
			// A non-grid parent holds one child, so adding puts the header wrapper in place and
			// removing puts the bare header back.
			if (!(cellParent is Grid))
			{
				if (add)
				{
					SetContent(cellParent, headerParent);
				}
				else
				{
					SetContent(cellParent, headerToAddOrRemove);
				}

			}
			else
			{
				if (add)
				{
					// The wrapper takes the header's grid row, column and spans so it occupies the
					// same cells.
					ControlExtensions.SetGridColumn(headerParent, ControlExtensions.GetGridColumn(headerToAddOrRemove));
					ControlExtensions.SetGridColumnSpan(headerParent, ControlExtensions.GetGridColumnSpan(headerToAddOrRemove));
					ControlExtensions.SetGridRow(headerParent, ControlExtensions.GetGridRow(headerToAddOrRemove));
					ControlExtensions.SetGridRowSpan(headerParent, ControlExtensions.GetGridRowSpan(headerToAddOrRemove));
					SetContent(cellParent, headerParent);
				}
				else
				{
					// For a grid only the wrapper is removed; the header is not put back.
					IJ(cellParent, headerParent);
				}
			}
		}

		/// <summary>
		/// Removes the specified element from the cell parent
		/// </summary>
		/// <param name="cellParent">The cell parent.</param>
		/// <param name="headerToRemove">The header to remove.</param>
		internal static void IJ(UIElement cellParent, UIElement headerToRemove)
		{
			Grid grid = cellParent as Grid;
			if (grid != null)
				grid.Children.Remove(headerToRemove);
		}

        public static System.Xml.XmlElement JJ(XmlNode node, string xpath)
        {
            // Returns null when there is no match or the first match is not an element.
            return node.SelectSingleNode(xpath) as XmlElement;
        }
        public static IEnumerable<XmlNode> FJ(XmlNode node, string xpath)
        {
            return node.SelectNodes(xpath).Cast<XmlNode>();
        }
    }
