using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Represents the main (and only) control of the Calendar Component for .NET.
	/// </summary>
	public partial class Calendar : Control, ISupportInitialize
	{
		/// <summary>
		/// The grouping the views actually use, which can differ from GroupType. A non-null
		/// CustomGroupType overrides GroupType entirely. Grouping is then by resources only when
		/// the typed list built from Resources for that type has at least one entry, and None
		/// otherwise. Without a custom type, a grouping whose collection is empty falls back to
		/// None, so GroupByContacts with no contacts renders ungrouped. Any other GroupType value
		/// is returned unchanged.
		/// </summary>
		internal GroupType RealGroupType
		{
			get
			{
				if (contactType != null) 
				{
					if (ScheduleHelpers.ToTypedList<Resource>(resources, contactType).Count > 0) 
					{
						return GroupType.GroupByResources;
					}
					return GroupType.None;
				} 
				else 
				{
					switch (groupType) 
					{
						case GroupType.GroupByContacts: 
						{
							if (contacts.Count == 0) return GroupType.None;
							break;
						}
						case GroupType.GroupByResources: 
						{
							if (resources.Count == 0) return GroupType.None;
							break;
						}
						case GroupType.GroupByLocations: 
						{
							if (locations.Count == 0) return GroupType.None;
							break;
						}
						case GroupType.GroupByTasks: 
						{
							if (tasks.Count == 0) return GroupType.None;
							break;
						}
					}
					return groupType;
				}
			}
		}

		#region Properties

		/// <summary>
		/// Gets or sets the date currently displayed in the calendar.
		/// </summary>
		[Description("The date currently displayed in the calendar.")]
		public DateTime Date
		{
			get { return currentDate; }
			set
			{
				// Assigning the current date returns before RebuildView, so repeated assignments
				// do not rebuild the view.
				if (currentDate == value)
					return;

				DateTime old = currentDate;
				currentDate = value;

				// A single timetable date follows Date only while it still equals the previous
				// Date. If Dates is {A} and Date moves from A to B, Dates becomes {B}. If Dates is
				// {C} or holds several dates, it is left untouched, so a separately chosen
				// timetable date is never overwritten.
				if (timetableSettings.Dates.Count == 1)
				{
					if (timetableSettings.Dates[0] == old)
					{
						timetableSettings.Dates[0] = value;
					}
				}

				RebuildView();
			}
		}

		/// <summary>
		/// Gets or sets the last date displayed in the calendar.
		/// </summary>
		[Description("The last date displayed in the calendar.")]
		public DateTime EndDate
		{
			get { return endDate; }
			set
			{
				if (endDate == value)
					return;

				endDate = value;
				RebuildView();
			}
		}

		/// <summary>
		/// Gets the current selection in the calendar.
		/// </summary>
		[Category("Appearance")]
		[Description("The current selection in the calendar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Selection Selection
		{
			get { return selection; }
		}

		/// <summary>
		/// Serialization of the selection is decided by the Selection object itself. The designer
		/// finds ShouldSerialize and Reset methods by their names, so these private members must
		/// keep the property's name.
		/// </summary>
		private bool ShouldSerializeSelection()
		{
			return selection.ShouldSerialize();
		}

		private void ResetSelection()
		{
			selection.ResetProperties();
		}

		/// <summary>
		/// Gets the item selection collection.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ItemSelection ItemSelection
		{
			get { return itemSelection; }
		}

		/// <summary>
		/// Gets a collection containing date styles.
		/// </summary>
		[Category("Styles")]
		[Description("Collection with the currently defined day formats.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DateStyleCollection DayStyles
		{
			get { return dateStyles; }
		}

		/// <summary>
		/// The style collections are written only when non-empty, and resetting clears them.
		/// </summary>
		private bool ShouldSerializeDayStyles()
		{
			return dateStyles.Count > 0;
		}

		private void ResetDayStyles()
		{
			dateStyles.Clear();
		}

		/// <summary>
		/// Gets a style collection for the whole month.
		/// </summary>
		[Category("Styles")]
		[Description("Collection with the currently defined month formats.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DateStyleCollection MonthStyles
		{
			get { return headerDateStyles; }
		}

		private bool ShouldSerializeMonthStyles()
		{
			return headerDateStyles.Count > 0;
		}

		private void ResetMonthStyles()
		{
			headerDateStyles.Clear();
		}

		/// <summary>
		/// Gets a style collection for the days of the week.
		/// </summary>
		[Category("Styles")]
		[Description("Collection with the currently defined formats for days of the week.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayOfWeekStyleCollection DayOfWeekStyles
		{
			get { return dayOfWeekStyles; }
		}

		private bool ShouldSerializeDayOfWeekStyles()
		{
			return dayOfWeekStyles.Count > 0;
		}

		private void ResetDayOfWeekStyles()
		{
			dayOfWeekStyles.Clear();
		}

		/// <summary>
		/// Specifies whether tooltips are displayed when the mouse
		/// hovers over an object of interest.
		/// </summary>
		[Category("Appearance")]
		[Description("Specifies if tooltips are displayed when the mouse hovers over an object of interest."),
			DefaultValue(false)]
		public bool ShowToolTips
		{
			get { return showToolTips; }
			set
			{
				if (showToolTips == value)
					return;

				showToolTips = value;

				// In design mode the value is stored, but the tooltip component is left as it is.
				if (!IsDesignMode)
					toolTip.Active = showToolTips;
			}
		}

		/// <summary>
		/// Specifies whether users are allowed to edit items interactively.
		/// </summary>
		[Category("Behavior")]
		[Description("Specifies whether users are allowed to edit items interactively."),
			DefaultValue(true)]
		public bool AllowInplaceEdit
		{
			get { return allowInplaceEdit; }
			set 
			{
				if (allowInplaceEdit == value)
					return;

				allowInplaceEdit = value;
			}
		}

		/// <summary>
		/// Specifies whether users are allowed to create items interactively.
		/// </summary>
		[Category("Behavior")]
		[Description("Specifies whether users are allowed to create items interactively."),
			DefaultValue(true)]
		public bool AllowInplaceCreate
		{
			get { return allowDrag; }
			set 
			{
				if (allowDrag == value)
					return;

				allowDrag = value;
			}
		}

		/// <summary>
		/// Specifies whether the control scrolls automatically its contents
		/// when users drag items near the edge of the client rectangle.
		/// </summary>
		[Category("Behavior")]
		[Description("Specifies whether the control scrolls automatically its contents when users drag items near the edge of the client rectangle."),
			DefaultValue(true)]
		public bool AllowAutoScroll
		{
			get { return allowAutoScroll; }
			set 
			{
				if (allowAutoScroll == value)
					return;

				allowAutoScroll = value;
			}
		}

		/// <summary>
		/// Gets or sets the default cursor of the calendar.
		/// </summary>
		[Category("Cursors")]
		[Description("The cursor that is displayed when the mouse pointer is over the calendar.")]
		public Cursor Cursor
		{
			get 
			{
				// A null field reads as Cursors.Default. ShouldSerializeCursor tests the field,
				// not the property, so the fallback is never persisted, and ResetCursor returns to
				// it by storing null.
				if (cursor == null)
					return Cursors.Default;

				return cursor;
			}

			set
			{
				if (cursor == value)
					return;

				cursor = value;
			}
		}

		private bool ShouldSerializeCursor()
		{
			return cursor != null;
		}

		private void ResetCursor()
		{
			Cursor = null;
		}

		/// <summary>
		/// Gets or sets the cursor displayed when the user hovers an
		/// item that is not visible in its parent's visual bounds.
		/// </summary>
		[Category("Cursors")]
		[Description("The cursor that is displayed when the mouse pointer is over a hidden item.")]
		public Cursor HiddenItemsCursor
		{
			get { return handCursor; }
			set 
			{ 
				// Null is rejected before the equality short-cut, so it always throws even when
				// nothing would change. Unlike Cursor, the item and resize cursor properties have
				// no null fallback.
				if (value == null)
					throw new ArgumentNullException(StringResources.GetString(20261),
						MessageFormatter.Format(StringResources.GetString(20179), new object[] { StringResources.GetString(20245) }));

				if (handCursor == value)
					return;

				handCursor = value; 
			}
		}

		/// <summary>
		/// Persisted only when it differs from Cursors.Hand, which ResetHiddenItemsCursor restores.
		/// Each cursor property below pairs its ShouldSerialize test and its Reset method with the
		/// same default cursor.
		/// </summary>
		private bool ShouldSerializeHiddenItemsCursor()
		{
			return handCursor != Cursors.Hand;
		}

		private void ResetHiddenItemsCursor()
		{
			HiddenItemsCursor = Cursors.Hand;
		}

		/// <summary>
		/// Gets or sets the cursor displayed when the user
		/// hovers the item's move area.
		/// </summary>
		[Category("Cursors")]
		[Description("The cursor that is displayed when the mouse is over the move area of an item.")]
		public Cursor ItemMoveCursor
		{
			get { return itemMoveCursor; }
			set 
			{
				if (value == null)
					throw new ArgumentNullException(StringResources.GetString(20217),
						MessageFormatter.Format(StringResources.GetString(20195), new object[] { StringResources.GetString(20160) }));

				if (itemMoveCursor == value)
					return;

				itemMoveCursor = value; 
			}
		}

		private bool ShouldSerializeItemMoveCursor()
		{
			return itemMoveCursor != Cursors.SizeAll;
		}

		private void ResetItemMoveCursor()
		{
			ItemMoveCursor = Cursors.SizeAll;
		}

		/// <summary>
		/// Gets or sets the cursor displayed when the user
		/// hovers the item's horizontal resize area.
		/// </summary>
		[Category("Cursors")]
		[Description("The cursor that is displayed when the mouse is over the horizontal resize area of an item.")]
		public Cursor ItemHResizeCursor
		{
			get { return horizontalResizeCursor; }
			set 
			{
				if (value == null)
					throw new ArgumentNullException(StringResources.GetString(20080),
						MessageFormatter.Format(StringResources.GetString(20090), new object[] { StringResources.GetString(20142) }));

				if (horizontalResizeCursor == value)
					return;

				horizontalResizeCursor = value; 
			}
		}

		private bool ShouldSerializeItemHResizeCursor()
		{
			return horizontalResizeCursor != Cursors.SizeWE;
		}

		private void ResetItemHResizeCursor()
		{
			ItemHResizeCursor = Cursors.SizeWE;
		}

		/// <summary>
		/// Gets or sets the cursor displayed when the user
		/// hovers the item's vertical resize area.
		/// </summary>
		[Category("Cursors")]
		[Description("The cursor that is displayed when the mouse is over the vertical resize area of an item.")]
		public Cursor ItemVResizeCursor
		{
			get { return itemVResizeCursor; }
			set 
			{
				if (value == null)
					throw new ArgumentNullException(StringResources.GetString(19977),
						MessageFormatter.Format(StringResources.GetString(20000), new object[] { StringResources.GetString(19988) }));

				if (itemVResizeCursor == value)
					return;

				itemVResizeCursor = value; 
			}
		}

		private bool ShouldSerializeItemVResizeCursor()
		{
			return itemVResizeCursor != Cursors.SizeNS;
		}

		private void ResetItemVResizeCursor()
		{
			ItemVResizeCursor = Cursors.SizeNS;
		}

		/// <summary>
		/// Gets or sets the cursor displayed when the user
		/// is dragging an item.
		/// </summary>
		[Category("Cursors")]
		[Description("The cursor displayed when an item is being dragged.")]
		public Cursor ItemDragCursor
		{
			get { return arrowCursor; }
			set 
			{
				if (value == null)
					throw new ArgumentNullException(StringResources.GetString(18882),
						MessageFormatter.Format(StringResources.GetString(18892), new object[] { StringResources.GetString(18897) }));

				if (arrowCursor == value)
					return;

				arrowCursor = value; 
			}
		}

		private bool ShouldSerializeItemDragCursor()
		{
			return arrowCursor != Cursors.Arrow;
		}

		private void ResetItemDragCursor()
		{
			ItemDragCursor = Cursors.Arrow;
		}

		/// <summary>
		/// Gets or sets the cursor displayed when the user
		/// is dragging an item to a location that does not
		/// accept items.
		/// </summary>
		[Category("Cursors")]
		[Description("The cursor that is displayed when an item is dragged over a location that cannot contain items.")]
		public Cursor ItemNoDragCursor
		{
			get { return itemNoDragCursor; }
			set 
			{
				if (value == null)
					throw new ArgumentNullException(StringResources.GetString(18921),
						MessageFormatter.Format(StringResources.GetString(18835), new object[] { StringResources.GetString(18941) }));

				if (itemNoDragCursor == value)
					return;

				itemNoDragCursor = value; 
			}
		}

		private bool ShouldSerializeItemNoDragCursor()
		{
			return itemNoDragCursor != Cursors.No;
		}

		private void ResetItemNoDragCursor()
		{
			ItemNoDragCursor = Cursors.No;
		}

		/// <summary>
		/// Gets or sets the cursor displayed when the user
		/// is resizing a column.
		/// </summary>
		[Category("Cursors")]
		[Description("The cursor that is displayed when a column can be resized or is being resized in a vertical Timetable view.")]
		public Cursor ColumnResizeCursorV
		{
			get { return columnResizeCursorV; }
			set 
			{
				if (value == null)
					throw new ArgumentNullException(StringResources.GetString(18803),
						MessageFormatter.Format(StringResources.GetString(18813), new object[] { StringResources.GetString(18820) }));

				if (columnResizeCursorV == value)
					return;

				columnResizeCursorV = value; 
			}
		}

		private bool ShouldSerializeColumnResizeCursorV()
		{
			return columnResizeCursorV != Cursors.VSplit;
		}

		private void ResetColumnResizeCursorV()
		{
			ColumnResizeCursorV = Cursors.VSplit;
		}

		/// <summary>
		/// Gets or sets the cursor displayed when the user
		/// is resizing a column.
		/// </summary>
		[Category("Cursors")]
		[Description("The cursor that is displayed when a column can be resized or is being resized in a horizontal Timetable view.")]
		public Cursor ColumnResizeCursorH
		{
			get { return columnResizeCursorH; }
			set 
			{
				if (value == null)
					throw new ArgumentNullException(StringResources.GetString(18703),
						MessageFormatter.Format(StringResources.GetString(18697), new object[] { StringResources.GetString(18798) }));

				if (columnResizeCursorH == value)
					return;

				columnResizeCursorH = value; 
			}
		}

		private bool ShouldSerializeColumnResizeCursorH()
		{
			return columnResizeCursorH != Cursors.HSplit;
		}

		private void ResetColumnResizeCursorH()
		{
			ColumnResizeCursorH = Cursors.HSplit;
		}

		/// <summary>
		/// Gets or sets the cursor displayed when the user
		/// is resizing a row.
		/// </summary>
		[Category("Cursors")]
		[Description("The cursor that is displayed when a row header can be resized or is being resized in a Resource view.")]
		public Cursor RowHeaderResizeCursor
		{
			get { return columnResizeCursor; }
			set 
			{
				if (value == null)
					throw new ArgumentNullException(StringResources.GetString(18577),
						MessageFormatter.Format(StringResources.GetString(30132), new object[] { StringResources.GetString(18746) }));

				if (columnResizeCursor == value)
					return;

				columnResizeCursor = value; 
			}
		}

		private bool ShouldSerializeRowHeaderResizeCursor()
		{
			// Uses the same default as ColumnResizeCursorV but has its own setting, so changing
			// one cursor leaves the other as it was.
			return columnResizeCursor != Cursors.VSplit;
		}

		private void ResetRowHeaderResizeCursor()
		{
			RowHeaderResizeCursor = Cursors.VSplit;
		}

		/// <summary>
		/// Gets or sets the System.Globalization.DateTimeFormatInfo that defines the culturally
		/// appropriate format of displaying dates and times.
		/// </summary>
		/// <remarks>
		/// You can also set the property to DateTimeFormatInfo of the current culture. 
		/// E.g. <code>control.DateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat</code>.
		/// </remarks>
		[Browsable(false)]
		[Description("The DateTimeFormatInfo object that specifies how to format and display all dates within the calendar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTimeFormatInfo DateTimeFormat
		{
			get { return dateTimeFormatInfo; }
			set 
			{
				if (dateTimeFormatInfo == value)
					return;

				dateTimeFormatInfo = value;

				// A new format triggers a layout refresh of all cell types. SystemCalendar and
				// TextRendering refresh only appearance.
				RefreshView(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		/// <summary>
		/// Gets or sets the System.Globalization.Calendar used to interpret the dates displayed in the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Globalization.Calendar SystemCalendar
		{
			get { return calendarOverride; }
			set 
			{
				if (calendarOverride == value)
					return;

				calendarOverride = value;

				// Refreshes appearance for all cell types, without the layout pass that
				// DateTimeFormat triggers.
				RefreshView(UpdateType.Appearance, CellTypeFlags.All);
			}
		}
		#endregion

		#region Timetable Settings

		/// <summary>
		/// Gets or sets the type of the item participating in the
		/// item-based operations after load/creation.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type InteractiveItemType
		{
			get { return interactiveItemType; }
			set
			{
				// Null is accepted. Any other type must be Item or derive from it, so
				// typeof(string) throws ArgumentException. Validation runs before the equality
				// check, so an invalid type throws even when it matches the stored value.
				if (value != null)
				{
					Type minType = typeof(Item);
					if (!value.IsSubclassOf(minType) && !(value.Equals(minType)))
						throw new ArgumentException(MessageFormatter.Format(StringResources.GetString(28993),
							new object[] { value.ToString(), StringResources.GetString(29091), minType.ToString() }));
				}

				if (interactiveItemType == value)
					return;

				interactiveItemType = value;
			}
		}

		/// <summary>
		/// Specifies what elements of the calendar can be custom drawn.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If you want to customly draw a certain calendar view or its
		/// item, you also need to set an appropriate drawing flag here.
		/// </para>
		/// </remarks>
		[Description("Specifies which UI elements of the calendar should be custom drawn."),
			DefaultValue(typeof(CustomDrawElements), "None")]
		public CustomDrawElements CustomDraw
		{
			get { return customDraw; }
			set
			{
				if (customDraw == value)
					return;

				customDraw = value;
				// Repaints only. No layout or view refresh is requested.
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the offset of the buttons, displayed in the views' header, in pixels.
		/// </summary>
		/// <remarks>
		/// <p>
		/// Header buttons in various views are used to navigate between (sub)months
		/// of the active view. Use this property to adjust the size of the blank 
		/// area around the button.
		/// </p>
		/// <p>
		/// To adjust the visual size of the buttons in all views of the component,
		/// set the <see cref="ButtonSize"/> property.
		/// </p>
		/// </remarks>
		[Description("The offset of the buttons, displayed in the views' headers."),
			DefaultValue(4)]
		public int ButtonOffset
		{
			get { return buttonOffset; }
			set
			{
				// Values below 1 are rejected, so the smallest offset is 1 and the default is 4.
				if (value < 1)
					ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(31324),
						MessageFormatter.Format(StringResources.GetString(31306), new object[] { value, StringResources.GetString(28834), 0 }));

				if (buttonOffset == value)
					return;

				buttonOffset = value;
				// Only the scroll bars are refreshed after the offset changes, not the whole view.
				RefreshScrollBars();
			}
		}

		/// <summary>
		/// Gets or sets the size of the navigation buttons in all views.
		/// </summary>
		/// <remarks>
		/// <p>
		/// Use this property to adjust the size of the buttons, 
		/// displayed in the views' headers.
		/// </p>
		/// </remarks>
		[Description("The size of the navigation buttons, displayed in the views' headers."),
			DefaultValue(0)]
		public int ButtonSize
		{
			get { return buttonSize; }
			set
			{
				// Zero is allowed and is the default. Only negative sizes are rejected.
				if (value < 0)
					ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(31287),
						MessageFormatter.Format(StringResources.GetString(31288), new object[] { value, StringResources.GetString(31253), 0 }));

				if (buttonSize == value)
					return;

				buttonSize = value;
				RefreshScrollBars();
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets the theme applied to the calendar UI.
		/// </summary>
		[Category("Appearance")]
		[Description("The theme applied to the calendar control UI elements.")]
		public ThemeType Theme
		{
			get 
			{
				// Compares against the predefined theme instances. Any other Theme object reads
				// back as Custom.
				if (theme == IxvoTran.Scheduling.WinForms.Theme.Standard)
					return ThemeType.Standard;
				else if (theme == IxvoTran.Scheduling.WinForms.Theme.Windows2003)
					return ThemeType.Windows2003;
				else if (theme == IxvoTran.Scheduling.WinForms.Theme.Lila)
					return ThemeType.Lila;
				else if (theme == IxvoTran.Scheduling.WinForms.Theme.Silver)
					return ThemeType.Silver;
				else if (theme == IxvoTran.Scheduling.WinForms.Theme.Vista)
					return ThemeType.Vista;
				else if (theme == IxvoTran.Scheduling.WinForms.Theme.Light)
					return ThemeType.Light;
				else if (theme == IxvoTran.Scheduling.WinForms.Theme.Dark)
					return ThemeType.Dark;
				else if (theme == IxvoTran.Scheduling.WinForms.Theme.Black)
					return ThemeType.Black;
				else 
					return ThemeType.Custom;
			}

			set
			{
				// Custom names no instance that could be applied, so assigning it throws. A custom
				// theme has to be set through CustomTheme.
				if (value == ThemeType.Custom)
					throw new ArgumentException(StringResources.GetString(31272), StringResources.GetString(25970));

				switch (value)
				{
					case ThemeType.Standard:
						ApplyTheme(IxvoTran.Scheduling.WinForms.Theme.Standard, false);
						break;
					case ThemeType.Windows2003:
						ApplyTheme(IxvoTran.Scheduling.WinForms.Theme.Windows2003, false);
						break;
					case ThemeType.Lila:
						ApplyTheme(IxvoTran.Scheduling.WinForms.Theme.Lila, false);
						break;
					case ThemeType.Silver:
						ApplyTheme(IxvoTran.Scheduling.WinForms.Theme.Silver, false);
						break;
					case ThemeType.Vista:
						ApplyTheme(IxvoTran.Scheduling.WinForms.Theme.Vista, false);
						break;
					case ThemeType.Light:
						ApplyTheme(IxvoTran.Scheduling.WinForms.Theme.Light, false);
						break;
					case ThemeType.Dark:
						ApplyTheme(IxvoTran.Scheduling.WinForms.Theme.Dark, false);
						break;
					case ThemeType.Black:
						ApplyTheme(IxvoTran.Scheduling.WinForms.Theme.Black, false);
						break;
				}
			}
		}

		/// <summary>
		/// Neither Standard, which is the default, nor Custom is written here. A custom theme is
		/// persisted by CustomTheme, and ShouldSerializeCustomTheme is true only when Theme is
		/// Custom, so at most one of the two properties serializes.
		/// </summary>
		private bool ShouldSerializeTheme()
		{
			return Theme != ThemeType.Standard && Theme != ThemeType.Custom;
		}

		private void ResetTheme()
		{
			Theme = ThemeType.Standard;
		}

		/// <summary>
		/// Gets or sets the custom theme applied to the control.
		/// </summary>
		[Category("Appearance")]
		[Description("The custom theme applied to the control.")]
		public Theme CustomTheme
		{
			get 
			{ 
				// Returns null whenever a predefined theme is active, even if that theme was
				// assigned through this property.
				if (Theme == ThemeType.Custom)
					return theme;
				return null;
			}

			set
			{
				if (theme == value)
					return;

				// Null means a return to the Standard theme. The substitution happens after the
				// equality check, so assigning null while Standard is active still calls
				// ApplyTheme.
				if (value == null)
					value = IxvoTran.Scheduling.WinForms.Theme.Standard;

				ApplyTheme(value);
			}
		}

		private bool ShouldSerializeCustomTheme()
		{
			return CustomTheme != null;
		}

		private void ResetCustomTheme()
		{
			CustomTheme = null;
		}

		/// <summary>
		/// The first weekend day in the calendar.
		/// </summary>
		[Description("The first weekend day in the calendar."),
			DefaultValue(typeof(DayOfWeek), "Saturday")]
		public DayOfWeek FirstWeekendDay
		{
			get { return firstWeekendDay; }
			set
			{
				if (firstWeekendDay == value)
					return;

				firstWeekendDay = value;
				// Changing the weekend start refreshes the layout of all cell types.
				RefreshView(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		/// <summary>
		/// Specifies whether the in-place editing of an item is
		/// delayed a second or two when the item is clicked.
		/// </summary>
		/// <remarks>
		/// <p>
		/// This feature is intended to prevent the starting of in-place editing when
		/// the user doesn't really need to edit an item but just to select it.
		/// For some applications, it is better to set <see cref="DelayInplaceEdit"/>
		/// to false, thus allowing users to start in-place editing immediatelly
		/// after selecting the item.
		/// </p>
		/// </remarks>
		[Category("Behavior"),
			Description("Specifies whether the in-place editing of an item is delayed a second or two when the item is clicked."),
			DefaultValue(true)]
		public bool DelayInplaceEdit
		{
			get { return delayInplaceEdit; }
			set { delayInplaceEdit = value; }
		}

		/// <summary>
		/// Gets a collection containing the contacts declared for a given calendar.
		/// </summary>
		[Category("Data")]
		[Description("The contacts whose schedule to display in the control when GroupType is set to GroupByContacts.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ContactCollection Contacts
		{
			get { return contacts; }
		}

		/// <summary>
		/// The data collections follow the same rule: written only when they hold entries, and
		/// cleared on reset.
		/// </summary>
		private bool ShouldSerializeContacts()
		{
			return contacts.Count > 0;
		}

		private void ResetContacts()
		{
			contacts.Clear();
		}

		/// <summary>
		/// Gets a collection containing the resources declared for a given calendar.
		/// </summary>
		[Category("Data")]
		[Description("The resources whose schedule to display in the control when GroupType is set to GroupByResources.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ResourceCollection Resources
		{
			get { return resources; }
		}

		private bool ShouldSerializeResources()
		{
			return resources.Count > 0;
		}

		private void ResetResources()
		{
			resources.Clear();
		}

		/// <summary>
		/// Gets a collection containing the locations declared for a given calendar.
		/// </summary>
		[Category("Data")]
		[Description("The locations whose schedule to display in the control when GroupType is set to GroupByLocations.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LocationCollection Locations
		{
			get { return locations; }
		}

		private bool ShouldSerializeLocations()
		{
			return locations.Count > 0;
		}

		private void ResetLocations()
		{
			locations.Clear();
		}

		/// <summary>
		/// Gets a collection containing the tasks declared for a given calendar.
		/// </summary>
		[Category("Data")]
		[Description("The tasks whose schedule to display in the control when GroupType is set to GroupByTasks.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TaskCollection Tasks
		{
			get { return tasks; }
		}

		private bool ShouldSerializeTasks()
		{
			return tasks.Count > 0;
		}

		private void ResetTasks()
		{
			tasks.Clear();
		}

		/// <summary>
		/// Specifies a grouping criteria for the Timetable, WeekRange, List 
		/// and Resource views.
		/// </summary>
		[Description("Specifies a grouping criteria for the Timetable, WeekRange, List and Resource views."),
			DefaultValue(typeof(GroupType), "None")]
		public GroupType GroupType
		{
			get { return groupType; }
			set 
			{ 
				if (groupType == value)
					return;

				groupType = value;
				// The grouped items cache is cleared before the layout refresh, so the refresh
				// does not start from groups cached for the previous setting.
				ClearGroupedItemsCache();
				RefreshView(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		/// <summary>
		/// Gets or sets the class type from which the control should take resources to use when grouping.
		/// </summary>
		/// <remarks>
		/// <p>
		/// Use this property if you want your class to derive from the built-in resource class.
		/// If you set this property to 'null' the control uses the default resources.
		/// </p>
		/// <example>
		/// <p>
		/// The following example sets the resource group type to a type called 'CustomResource'
		/// that is a class derived from Resource and has some additional properties added.
		/// </p>
		/// <code>
		/// CustomResource cr = new CustomResource("LoadingRes");
		///	calendar1.CustomGroupType = typeof(CustomResource);
		///	calendar1.GroupType = GroupType.GroupByResources;
		///	calendar1.Resources.Clear();
		///	calendar1.Resources.Add(cr);
		/// </code>
		/// </example>
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type CustomGroupType
		{
			get { return contactType; }
			set
			{
				if (contactType == value)
					return;

				// A non-null type here takes precedence over GroupType when RealGroupType resolves
				// the grouping.
				contactType = value;
				ClearGroupedItemsCache();
				RefreshView(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		/// <summary>
		/// Specifies the secondary grouping criteria for the Resource view.
		/// </summary>
		[Description("Specifies the secondary grouping criteria for the Resource view."),
			DefaultValue(typeof(GroupType), "None")]
		public GroupType SecondaryGroupType
		{
			get { return secondaryGroupType; }
			set 
			{ 
				if (secondaryGroupType == value)
					return;

				// Values for which IsFilterGroupType is true are ignored silently, not rejected.
				// The previous value stays and no refresh happens.
				if (IsFilterGroupType(value))
					return;

				secondaryGroupType = value;
				ClearGroupedItemsCache();
				RefreshView(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		/// <summary>
		/// Gets or sets the class type from which the control should take resources to use as second level when grouping.
		/// </summary>
		/// <remarks>
		/// <p>
		/// Use this property if you want your class to derive from the built-in resource class.
		/// If you set this property to 'null' the control uses the default resources.
		/// </p>
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type CustomSecondaryGroupType
		{
			get { return customSecondaryGroupType; }
			set
			{
				if (customSecondaryGroupType == value)
					return;

				customSecondaryGroupType = value;
				ClearGroupedItemsCache();
				RefreshView(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		/// <summary>
		/// Specifies the tertiary grouping criteria for the Resource view.
		/// </summary>
		[Description("Specifies the tertiary grouping criteria for the Resource view."),
			DefaultValue(typeof(GroupType), "None")]
		internal GroupType TertiaryGroupType
		{
			get { return tertiaryGroupType; }
			set 
			{ 
				if (tertiaryGroupType == value)
					return;

				// Same silent rejection as SecondaryGroupType. The caller gets no exception and
				// the old value stays.
				if (IsFilterGroupType(value))
					return;

				tertiaryGroupType = value;
				ClearGroupedItemsCache();
				RefreshView(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		/// <summary>
		/// Gets or sets the class type from which the control should take resources to use as last level when grouping.
		/// </summary>
		/// <remarks>
		/// <p>
		/// Use this property if you want your class to derive from the built-in resource class.
		/// If you set this property to 'null' the control uses the default resources.
		/// </p>
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal Type CustomTertiaryGroupType
		{
			get { return customTertiaryGroupType; }
			set
			{
				if (customTertiaryGroupType == value)
					return;

				customTertiaryGroupType = value;
				ClearGroupedItemsCache();
				RefreshView(UpdateType.Layout, CellTypeFlags.All);
			}
		}
	
		/// <summary>
		/// Specifies how to format and display contact names in the timetable header.
		/// </summary>
		[Description("Specifies how to format and display contact names in the timetable header."),
			DefaultValue("F M L")]
		public string ContactNameFormat
		{
			get { return contactNameFormat; }
			set
			{
				if (value == null)
					throw new ArgumentNullException(StringResources.GetString(25662),
						MessageFormatter.Format(StringResources.GetString(25640), new object[] { StringResources.GetString(25878) }));

				if (contactNameFormat == value)
					return;

				contactNameFormat = value;
				// Null is rejected before the equality check. A new format only repaints the
				// control.
				Invalidate();
			}
		}

		/// <summary>
		/// Specifies whether the user can initiate a drag operation within the control.
		/// </summary>
		[Category("Behavior")]
		[Description("Specifies whether the user can initiate a drag operation within the control."),
			DefaultValue(true)]
		public bool AllowDrag
		{
			get { return allowDrag2; }
			set 
			{
				if (allowDrag2 == value)
					return;

				allowDrag2 = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the modifier key (Control, Alt or Shift) that begins a drag-and-drop 
		/// operation when the user starts dragging an item.
		/// </summary>
		[Description("The modifier key (Control, Alt or Shift) that begins a drag-and-drop operation when the user starts dragging an item."),
			DefaultValue(typeof(Keys), "Control"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Keys ItemDragKey
		{
			// Hidden from designer serialization, so a value chosen in the designer is not
			// written. The same holds for ItemChangeResourceKey, ItemCloneKey and
			// RescheduleRecurrenceKey, and all four have to be set in code.
			get { return copyShortcut; }
			set
			{
				if (copyShortcut == value)
					return;

				copyShortcut = value;
			}
		}

		/// <summary>
		/// Gets or sets the modifier key (Control, Alt or Shift) which when pressed allows
		/// users to drag items between diferrent contacts, locations and tasks in a grouped view.
		/// </summary>
		[Description("The modifier key (Control, Alt or Shift) which when pressed allows users to drag items between diferrent contacts, locations and tasks in a grouped view."),
			DefaultValue(typeof(Keys), "None"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Keys ItemChangeResourceKey
		{
			get { return deleteShortcut; }
			set
			{
				if (deleteShortcut == value)
					return;

				deleteShortcut = value;
			}
		}

		/// <summary>
		/// Gets or sets the modifier key (Control, Alt or Shift) which when pressed allows
		/// users to interactively clone items.
		/// </summary>
		[Description("The modifier key (Control, Alt or Shift) which when pressed allows users to interactively clone items."),
			DefaultValue(typeof(Keys), "Shift"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Keys ItemCloneKey
		{
			get { return itemCloneKey; }
			set
			{
				if (itemCloneKey == value)
					return;

				itemCloneKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the modifier key (Control, Alt or Shift), which when pressed allows
		/// users to interactively reschedule recurrent items.
		/// </summary>
		[Description("The modifier key (Control, Alt or Shift), which when pressed allows users to interactively reschedule recurrent items."),
			DefaultValue(typeof(Keys), "None"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Keys RescheduleRecurrenceKey
		{
			get { return redoShortcut; }
			set
			{
				if (redoShortcut == value)
					return;

				redoShortcut = value;
			}
		}

		/// <summary>
		/// Gets or sets the localization info object that controls the text in
		/// various calendar views.
		/// </summary>
		[Category("Appearance"),
			Description("Settings used to customize various UI controls within the calendar."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
			TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)), 
			NotifyParentProperty(true)]
		public LocalizationInfo LocalizationInfo
		{
			get 
			{
				// Created on first read and recreated on the next read after null is assigned, so
				// the getter never returns null.
				if (localization == null)
					localization = new LocalizationInfo();

				return localization;
			}
			set
			{
				localization = value;
			}
		}

		/// <summary>
		/// Reads through the property, so asking whether to serialize also creates the default
		/// object when none exists.
		/// </summary>
		private bool ShouldSerializeLocalizationInfo()
		{
			return LocalizationInfo.ShouldSerialize();
		}

		/// <summary>
		/// Gets or sets the format of item tooltips.
		/// </summary>
		[Description("The format of item tooltips."),
			DefaultValue("%s[d] %s[t] - %e[d] %e[t]\n%h\n%d")]
		public string ItemTooltipFormat
		{
			get { return captionFormat; }
			set
			{
				if (captionFormat == value)
					return;

				captionFormat = value;
			}
		}

		/// <summary>
		/// The minimal length allowed for interactively created items, specified in minutes.
		/// </summary>
		[Description("The minimal length allowed for interactively created items, specified in minutes."),
			DefaultValue(0)]
		public int MinItemLength
		{
			// A value in minutes, so 30 means half an hour. It is stored as given, with no range
			// check here.
			get { return minItemLength; }
			set
			{
				if (minItemLength == value)
					return;

				minItemLength = value;
			}
		}

		/// <summary>
		/// The text rendering mode.
		/// </summary>
		[Description("The text rendering mode."),
			DefaultValue(typeof(TextRenderingHint), "SystemDefault")]
		public TextRenderingHint TextRendering
		{
			get { return textRendering; }
			set
			{
				if (textRendering == value)
					return;

				textRendering = value;
				// The hint only changes how text is drawn, so an appearance refresh of all cell
				// types is requested, without a layout pass.
				RefreshView(UpdateType.Appearance, CellTypeFlags.All);
			}
		}
	}
}
