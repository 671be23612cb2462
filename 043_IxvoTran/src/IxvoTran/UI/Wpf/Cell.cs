/*
 * Cell is an abstract WPF control that lays out date items in a template grid named "MyGrid" and
 * keeps selection, hover and focus as DateCollections. Mouse and keyboard input that lands on
 * Default CellItems edits those collections. Each collection change removes the overlay CellItems
 * of the matching kind and rebuilds them, copying grid position from the Default item and stacking
 * them by z-index. Derived cells supply date normalization, arrow-key movement and reactions to
 * property changes through virtual hooks. Listeners learn of selection changes, clicks and scroll
 * requests through three internal events. Overlay refreshes do nothing until the template supplies
 * the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents one cell in a <see cref="Calendar"/> control
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class Cell : Control
    {
        /// <summary>
        /// Raised after a mouse release on a day item and after keyboard selection changes,
        /// carrying the date involved.
        /// </summary>
        internal event EventHandler<DateEventArgs> DateSelectionChanged;
        /// <summary>
        /// Raised only on a mouse release over a Default item whose press started in this cell,
        /// right after DateSelectionChanged.
        /// </summary>
        internal event EventHandler<DateEventArgs> DateClicked;
        /// <summary>
        /// Raised when Alt is held with Left or Right, asking listeners to scroll.
        /// </summary>
        internal event EventHandler<DirectionEventArgs> Scrolled;

        #region DependencyProperties

        /// <summary>
        /// Most display properties share ElementPropertyChanged, so any change reaches the derived
        /// cell's ApplyPropertyChange hook.
        /// </summary>
        public static readonly DependencyProperty ShowTodayProperty = 
            DependencyProperty.Register("ShowToday", typeof(bool),
                typeof(Cell), new PropertyMetadata(true, ElementPropertyChanged));

        /// <summary>
        /// Holidays have no change callback, so replacing this collection rebuilds no overlays
        /// here.
        /// </summary>
        public static readonly DependencyProperty HolidaysDateSelectionProperty =
            DependencyProperty.Register("HolidaysDateSelection", typeof(DateCollection),
            typeof(Cell), new PropertyMetadata(null));

        /// <summary>
        /// This and the next two collection properties rebuild their overlays when the whole
        /// collection is replaced; edits inside a collection arrive through the CollectionChanged
        /// handlers instead.
        /// </summary>
        public static readonly DependencyProperty FocusDateSelectionProperty =
          DependencyProperty.Register("FocusDateSelection", typeof(DateCollection),
              typeof(Cell), new PropertyMetadata(null, (d, e) => {(d as Cell).RefreshFocusItems();}));

        public static readonly DependencyProperty HoverDateSelectionProperty =
          DependencyProperty.Register("HoverDateSelection", typeof(DateCollection),
              typeof(Cell), new PropertyMetadata(null, (d, e) => {(d as Cell).RefreshHoverItems();}));

        public static readonly DependencyProperty DateSelectionProperty =
            DependencyProperty.Register("DateSelection", typeof(DateCollection),
                typeof(Cell), new PropertyMetadata(null, (d, e) => (d as Cell).RefreshSelectionItems()));

        /// <summary>
        /// Date changes pass through DateUpdated, which skips the hook when the change stays within
        /// the cell's granularity.
        /// </summary>
        public static readonly DependencyProperty DateProperty =
            DependencyProperty.Register("Date", typeof(DateTime),
                typeof(Cell), new PropertyMetadata((d, e) => Cell.DateUpdated(d, e)));

        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(SelectionMode),
                typeof(Cell), new PropertyMetadata(SelectionMode.Single, ElementPropertyChanged));

        /// <summary>
        /// No default is given, so SelectionOnTop starts false and overlays sit beneath the day
        /// items.
        /// </summary>
        public static readonly DependencyProperty SelectionOnTopProperty =
            DependencyProperty.Register("SelectionOnTop", typeof(bool),
                typeof(Cell), new PropertyMetadata(ElementPropertyChanged));

        public static readonly DependencyProperty CurrentViewProperty =
            DependencyProperty.Register("CurrentView", typeof(CalendarView),
                typeof(Cell), new PropertyMetadata(ElementPropertyChanged));

        public static readonly DependencyProperty DefaultItemTemplateProperty =
          DependencyProperty.Register("DefaultItemTemplate", typeof(DataTemplate),
              typeof(Cell), new PropertyMetadata(ElementPropertyChanged));

        public static readonly DependencyProperty PaddingItemTemplateProperty =
          DependencyProperty.Register("PaddingItemTemplate", typeof(DataTemplate),
              typeof(Cell), new PropertyMetadata(ElementPropertyChanged));

        public static readonly DependencyProperty TodayItemTemplateProperty =
          DependencyProperty.Register("TodayItemTemplate", typeof(DataTemplate),
              typeof(Cell), new PropertyMetadata(ElementPropertyChanged));

        public static readonly DependencyProperty WeekendItemTemplateProperty =
          DependencyProperty.Register("WeekendItemTemplate", typeof(DataTemplate),
              typeof(Cell), new PropertyMetadata(ElementPropertyChanged));

        public static readonly DependencyProperty HolidayItemTemplateProperty =
          DependencyProperty.Register("HolidayItemTemplate", typeof(DataTemplate),
              typeof(Cell), new PropertyMetadata(ElementPropertyChanged));

        public static readonly DependencyProperty SelectionItemTemplateProperty =
          DependencyProperty.Register("SelectionItemTemplate", typeof(DataTemplate),
              typeof(Cell), new PropertyMetadata(ElementPropertyChanged));

        public static readonly DependencyProperty HoverItemTemplateProperty =
          DependencyProperty.Register("HoverItemTemplate", typeof(DataTemplate),
              typeof(Cell), new PropertyMetadata(ElementPropertyChanged));

        public static readonly DependencyProperty FocusItemTemplateProperty =
          DependencyProperty.Register("FocusItemTemplate", typeof(DataTemplate),
              typeof(Cell), new PropertyMetadata(ElementPropertyChanged));

        public static readonly DependencyProperty DateFormatProperty =
            DependencyProperty.Register("DateFormat", typeof(String),
                typeof(Cell), new PropertyMetadata(ElementPropertyChanged));

        public static readonly DependencyProperty ShowPaddingDaysProperty =
        DependencyProperty.Register("ShowPaddingDays", typeof(Boolean),
            typeof(Cell), new PropertyMetadata(false, ElementPropertyChanged));


        #endregion

        
        #region PrivateFields

        

        /// <summary>
        /// Set by a press on a Default item and cleared on release over this cell or on re-entry
        /// with the button up; mouse moves extend the selection only while it is set.
        /// </summary>
        private bool _isMouseDown = false;
        /// <summary>
        /// Anchor for range selection: the date last clicked without Shift, or MinValue before any
        /// click. Drag and Shift+click ranges run from here to the current item.
        /// </summary>
        private DateTime _mouseDownDate = DateTime.MinValue;
        private Grid _mainGrid = null;
        private List<DateTime> _dates = null;
        /// <summary>
        /// Item the pointer last entered during a drag, so moving within the same item does not
        /// redo the range.
        /// </summary>
        private CellItem _lastEnteredItem = null;


        #endregion


        #region Initialization

        static Cell()
        {
            // Points the default style key at Cell, so the theme style keyed to this type supplies
            // the template and its MyGrid part.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(Cell),
                new FrameworkPropertyMetadata(typeof(Cell)));


        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Cell" /> class.
        /// </summary>
        protected Cell()
        {
            this.SnapsToDevicePixels = true;
            this.Focusable = false;
            this.IsTabStop = false;

            // initialize the SelectedDates collection
            DateSelection = new DateCollection();
            // Each instance gets its own collections because the property defaults are null; a
            // default object in metadata would be shared by every cell. These assignments fire the
            // refresh callbacks, which return early since no grid exists yet.
            HoverDateSelection = new DateCollection();
            FocusDateSelection = new DateCollection();
            HolidaysDateSelection = new DateCollection();
            

        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application 
        /// code or internal processes (such as a rebuilding layout pass) call 
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // If the template lacks the "MyGrid" part, MainGrid stays null and overlay refreshes
            // return without effect.
            MainGrid = GetTemplateChild("MyGrid") as Grid;

            // Attach the SelectedDates collection changed event
            DateSelection.CollectionChanged += new EventHandler<EventArgs>(SelectedDatesChanged);
            // Like the selection handler just above, these attach to the collection instances held
            // at this moment, so in-place edits such as Add or Clear rebuild the matching
            // overlays.
            HoverDateSelection.CollectionChanged += new EventHandler<EventArgs>(HoveredDatesChanged);
            FocusDateSelection.CollectionChanged += new EventHandler<EventArgs>(FocusedDatesChanged);
        }

        /// <summary>
        /// Each of these three handlers rebuilds the overlays for its own collection whenever its
        /// contents change.
        /// </summary>
        private void FocusedDatesChanged(object sender, EventArgs e)
        {
            RefreshFocusItems();
        }

        private void HoveredDatesChanged(object sender, EventArgs e)
        {
            RefreshHoverItems();
        }

        private void SelectedDatesChanged(object sender, EventArgs e)
        {
            RefreshSelectionItems();
        }


        #endregion


        #region Methods

        // Get the culture info from the current UI element's language.
        // If the language is not set the CurrentCulture (from the 
        // settings and OS configuration) is returned.        
        protected System.Globalization.CultureInfo LanguageCulture
        {
            get
            {
                // A new CultureInfo is built from the element's Language tag on every read;
                // CreateItem reads it once per overlay.
                return new System.Globalization.CultureInfo(this.Language.IetfLanguageTag);
            }
        }

        /// <summary>
        /// Builds an overlay for one date by copying the source item's date, grid row and column,
        /// formatting the date with DateFormat in LanguageCulture, and choosing template and
        /// z-index by kind. A kind other than Selection, Hover or Focus gets no template and keeps
        /// z-index 0.
        /// </summary>
        private CellItem CreateItem(CellItem copyFrom, CellItemKind copyInType)
        {
            CellItem item = new CellItem();
            item.Content = (copyFrom.ItemDate).ToString(DateFormat, LanguageCulture.DateTimeFormat);
            item.ItemDate = copyFrom.ItemDate;
            item.CellItemType = copyInType;
            // Overlays skip hit testing so the mouse reaches the Default item beneath, the only
            // kind the mouse handlers act on.
            item.IsHitTestVisible = false;
            item.Focusable = false;
            Grid.SetColumn(item, Grid.GetColumn(copyFrom));
            Grid.SetRow(item, Grid.GetRow(copyFrom));

            // With SelectionOnTop the stack is focus 3, selection 2, hover 1, all above day items
            // at the unset z-index 0; otherwise focus -1, selection -2, hover -3, all below.
            // Either way focus covers selection, which covers hover.
            if (copyInType == CellItemKind.Selection)
            {
                item.ContentTemplate = SelectionItemTemplate;
                if (SelectionOnTop)
                    Canvas.SetZIndex(item, 2);
                else Canvas.SetZIndex(item, -2);
            }

            else if (copyInType == CellItemKind.Hover)
            {
                item.ContentTemplate = HoverItemTemplate;
                if (SelectionOnTop)
                    Canvas.SetZIndex(item, 1);
                else Canvas.SetZIndex(item, -3);
            }

            else if (copyInType == CellItemKind.Focus)
            {
                item.ContentTemplate = FocusItemTemplate;
                if (SelectionOnTop)
                    Canvas.SetZIndex(item, 3);
                else Canvas.SetZIndex(item, -1);
            }

            return item;
        }

        /// <summary>
        /// The purpose of this method is to find any parent element of the 
        /// specified type.
        /// </summary>
        /// <typeparam name="T">The type of the element.</typeparam>
        /// <param name="depObj">The dependency object.</param>
        /// <returns></returns>
        private static T FindAnchestor<T>(DependencyObject depObj)
            where T : DependencyObject
        {
            // The start element itself is never tested: the loop steps to the parent before the
            // first type check. A null start, or reaching the root without a match, yields null.
            if (depObj == null)
                return null;

            DependencyObject target = depObj;

            do
            {
                target = VisualTreeHelper.GetParent(target);
                if (target is T)
                    return target as T;

            } while (target != null);

            return null;
        }

        private bool isCtrlPressed()
        {
            // True when Shift is among the current modifiers; the handlers use it to extend a
            // range from an anchor date.
            return (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
        }

        private bool isAltPressed()
        {
            // True when Control is held; the handlers use it to toggle or remove dates, or to keep
            // the existing selection.
            return (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
        }

        private bool isSpacePressed()
        {
            // True when Alt is held; the keyboard handler uses it to request scrolling instead of
            // moving focus.
            return (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt;
        }

        /// <summary>
        /// Invoked before <see cref="E:System.Windows.UIElement.MouseLeftButtonDown"/> 
        /// is raised by the element. Enables additional behavior.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            
            // find the target item
            DependencyObject target = FindAnchestor<CellItem>(e.OriginalSource as UIElement);
            
            // The original source is cast to UIElement, so a source that is not one yields no
            // target; presses on items that are not Default leave _isMouseDown unset.
            if (target != null)
            {
                // procede only if a selectable item was clicked
                if (target is CellItem &&
                    (target as CellItem).CellItemType == CellItemKind.Default)
                {
                    CellItem item = target as CellItem;
                    this._isMouseDown = true;

                if (SelectionMode == SelectionMode.Single)
                {
                    // Single mode clears the selection and moves the anchor, then adds the clicked
                    // date unless Control is held.
                    _mouseDownDate = item.ItemDate;
                    DateSelection.Clear();

                    if (isAltPressed())
                        DateSelection.Remove(item.ItemDate);
                    else DateSelection.Add(item.ItemDate);
                }

                else if (SelectionMode == SelectionMode.Multiple || SelectionMode == SelectionMode.Jagged)
                {
                    // Shift+click selects every Default item from the anchor to the clicked date,
                    // replacing the selection unless Control is held. The anchor stays put, so
                    // with the anchor on the 5th, Shift+click on the 9th gives 5 to 9 and a
                    // further Shift+click on the 2nd gives 2 to 5.
                    if (isCtrlPressed())
                    {
                        if (!isAltPressed())
                            DateSelection.Clear();
                        DateSelection.AddRange(GetItemsToSelectFromStartToEndDate(item.ItemDate, _mouseDownDate));
                        //_mouseDownDate always remains as was first selected
                     }

                    else
                    {
                        // single-date manner
                        _mouseDownDate = item.ItemDate;
                        
                        // Jagged mode with Control toggles just the clicked date; every other
                        // plain click goes through AddSingle.
                        if (this.SelectionMode == SelectionMode.Jagged && isAltPressed())
                        {
                            // remove the selection if an already selected item was pressed
                            if (DateSelection.Contains(item.ItemDate))
                                DateSelection.Remove(item.ItemDate);

                            // or add it to the list
                            else DateSelection.Add(item.ItemDate);
                        }
                        else DateSelection.AddSingle(item.ItemDate);            
                    }
                }

                    // Focus follows every accepted press, whatever the mode.
                    FocusDateSelection.AddSingle(item.ItemDate);
                }
            }
        }

        /// <summary>
        /// Invoked before <see cref="E:System.Windows.UIElement.MouseMove"/> 
        /// is raised by the element. Enables additional behavior.
        /// </summary>
        /// <param name="e">Event data for the event.</param>

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // find the target item
            DependencyObject target = FindAnchestor<CellItem>(e.OriginalSource as UIElement);
            
            if (target != null)
            {
                // procede only if a selectable item was clicked
                if (target is CellItem &&
                    (target as CellItem).CellItemType == CellItemKind.Default)
                {
                    CellItem item = target as CellItem;

                        // The selection is recomputed only during a drag, and only once per item
                        // entered.
                        if (this._isMouseDown && this._lastEnteredItem != item)
                        {
                            this._lastEnteredItem = item;

                            // Without Shift or Control, and always in Single mode, the drag
                            // rebuilds the selection from scratch; with either modifier the range
                            // is merged into or removed from the existing one.
                            if (!(isCtrlPressed() || isAltPressed()) || SelectionMode == SelectionMode.Single)
                                DateSelection.Clear();

							List<DateTime> itemsToSelect = new List<DateTime>();

							if (SelectionMode == SelectionMode.Single)
							{
								itemsToSelect.Add(item.ItemDate);
							}
							else
							{
								// The range runs from the anchor to the current item in either
								// direction: anchor on the 10th, dragging back to the 7th gives 7,
								// 8, 9 and 10.
								itemsToSelect = GetItemsToSelectFromStartToEndDate(item.ItemDate, _mouseDownDate);
							}

							// A Control-drag removes the range rather than adding it.
							if (isAltPressed())
								DateSelection.RemoveRange(itemsToSelect);
							else
								DateSelection.AddRange(itemsToSelect);

							// Focus tracks the item under the pointer while dragging.
							FocusDateSelection.AddSingle(item.ItemDate);
						}
                        // Hover follows the pointer on every move over a Default item, with the
                        // button up or down.
                        HoverDateSelection.AddSingle(item.ItemDate);
                }
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // find the target item
            DependencyObject target = FindAnchestor<CellItem>(e.OriginalSource as UIElement);

            // if the mouse was down in the cell and now the item is a 
            // selectable cell then raise the DateClicked event
            if (_isMouseDown)
            {
                // Both events fire only if the press began on a Default item here and the release
                // also lands on one; the date sent is the release item's, not the anchor.
                if (target != null)
                {
                    // procede only if a selectable item was clicked
                    if (target is CellItem &&
                        (target as CellItem).CellItemType == CellItemKind.Default)
                    {
                        CellItem item = target as CellItem;
                        OnDateSelectionChanged(new DateEventArgs(item.ItemDate));
                        OnDateClicked(new DateEventArgs(item.ItemDate));
                    }
                }
            }
            // Cleared unconditionally so any release ends the drag.
            _isMouseDown = false;
        }

        internal void KeyProcessing(KeyEventArgs e)
        {
            // The key is marked handled up front, and only the Alt+F4 path hands it back. Nothing
            // happens unless a focused date exists; element 0 of FocusDateSelection serves as the
            // focused date.
            e.Handled = true;

            if (FocusDateSelection.Count > 0)
            {

                // check for the space button
                if (e.Key == Key.Space)
                {
                    // Control+Space toggles the focused date: remove it if selected, otherwise add
                    // it, or replace the selection with it in Single mode.
                    if (isAltPressed())
                    {
                        if (DateSelection.Contains(FocusDateSelection[0]))
                            DateSelection.Remove(FocusDateSelection[0]);

                        else if (SelectionMode != SelectionMode.Single)
                            DateSelection.Add(FocusDateSelection[0]);

                        else
                            DateSelection.AddSingle(FocusDateSelection[0]);
                    }
                    else
                    {
                        // Plain Space selects the focused date through AddSingle.
                        DateSelection.AddSingle(FocusDateSelection[0]);
                    }
                    OnDateSelectionChanged(new DateEventArgs(FocusDateSelection[0]));

                    // Returning here keeps Space from also being treated as navigation.
                    return;
                    
                }

                // check for forbidden keys/key combinations then listen
                bool moveDay = (e.Key == Key.Left || e.Key == Key.Up || e.Key == Key.Right || e.Key == Key.Down);
                bool moveMonth = (e.Key == Key.F4);

                // different processing if the ALT modifier key is pressed
                if (e.Key == Key.System)
                {
                    // While Alt is held WPF reports Key.System and puts the real key in SystemKey,
                    // so both flags are recomputed from it.
                    moveDay = (e.SystemKey == Key.Left || e.SystemKey == Key.Up
                        || e.SystemKey == Key.Right || e.SystemKey == Key.Down);
                    moveMonth = (e.SystemKey == Key.F4);
                }


                if (moveDay)
                {
                    // major scrolling if the alt key is pressed
                    if (isSpacePressed())
                    {
                        // Alt+Left and Alt+Right raise Scrolled; Alt+Up and Alt+Down change
                        // nothing.
                        if (e.SystemKey == Key.Left)
                            OnScrolled(new DirectionEventArgs(NavigationDirection.Left));

                        if (e.SystemKey == Key.Right)
                            OnScrolled(new DirectionEventArgs(NavigationDirection.Right));
                    }
                    else
                    {
                        // Arrow moves start from the focused date, and MoveDate decides how far
                        // each direction goes for this kind of cell.
                        DateTime item = FocusDateSelection[0];

                        if (e.Key == Key.Left)
                            item = MoveDate(NavigationDirection.Left, item);

                        if (e.Key == Key.Up)
                            item = MoveDate(NavigationDirection.Up, item);

                        if (e.Key == Key.Right)
                            item = MoveDate(NavigationDirection.Right, item);

                        if (e.Key == Key.Down)
                            item = MoveDate(NavigationDirection.Down, item);

                        // Shift+arrow adds the dates between the old focus and the new one,
                        // pivoting on the previous focus rather than the mouse anchor. Focus on
                        // the 8th, Shift+Right to the 9th adds 8 and 9 to the existing selection.
                        if (isCtrlPressed() && SelectionMode != SelectionMode.Single)
                        {
                            DateSelection.AddRange(GetItemsToSelectFromStartToEndDate(item, FocusDateSelection[0]));
                            OnDateSelectionChanged(new DateEventArgs(item));
                        }
                        else if (!isAltPressed())
                        {
                            // A plain arrow moves the selection along with focus; Control+arrow
                            // skips this branch and moves focus only.
                            DateSelection.AddSingle(item);
                            OnDateSelectionChanged(new DateEventArgs(item));
                        }

                        // Focus moves on every non-Alt arrow, including Control-only ones.
                        FocusDateSelection.AddSingle(item);
                    }
                }// if MOVE DAY
                else if (moveMonth && isSpacePressed())
                {
                    if (e.SystemKey == Key.Left)
                        OnScrolled(new DirectionEventArgs(NavigationDirection.Left));

                    if (e.SystemKey == Key.Right)
                        OnScrolled(new DirectionEventArgs(NavigationDirection.Right));                    
                    // The event is left unhandled so the Alt+F4 press keeps routing to other
                    // handlers.
                    e.Handled = false;
                }
            }
        }

        /// <summary>
        /// Collects Default items whose dates fall inside the inclusive span between the two
        /// arguments, given in either order, in grid child order. The foreach cast means every
        /// MainGrid child must be a CellItem.
        /// </summary>
        private List<DateTime> GetItemsToSelectFromStartToEndDate(DateTime endDate, DateTime startDate)
        {
            List<DateTime> datesToSelect = new List<DateTime>();

            var start = startDate < endDate ? startDate : endDate;
            var end = startDate < endDate ? endDate : startDate;

            foreach (CellItem item in MainGrid.Children)
            {

                // Overlays repeat the dates of Default items, so only Default items are counted to
                // avoid duplicates.
                if (item.CellItemType == CellItemKind.Default)
                {
                    DateTime currentDate = item.ItemDate;

                    if (currentDate >= start && currentDate <= end)
                        datesToSelect.Add(item.ItemDate);
                }
            }

            return datesToSelect;
        }
        
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // A release outside the cell never reaches OnMouseLeftButtonUp, so entering with the
            // button up ends any stale drag.
            if (e.LeftButton == MouseButtonState.Released)
                this._isMouseDown = false;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            // Clearing hover fires its CollectionChanged, which removes the hover overlay.
            HoverDateSelection.Clear();
        }

        #endregion

        #region PublicProperties

        /// <summary>
        /// Null until OnApplyTemplate finds the MyGrid part.
        /// </summary>
        internal Grid MainGrid { get { return _mainGrid; } set { _mainGrid = value; } }

        internal List<DateTime> Dates { get { return _dates; } set { _dates = value; } }

        #endregion
        /// <summary>
        /// Each refresh first removes existing overlays of its kind, then adds one per matching
        /// date; skipping the removal would stack duplicate overlays on every change.
        /// </summary>
        internal void RefreshSelectionItems()
        {
            this.UpdateSelectedDates(CellItemKind.Selection);
            this.UpdateHighlightDates(DateSelection, CellItemKind.Selection);
        }

		internal void RefreshHoverItems()
        {
            UpdateSelectedDates(CellItemKind.Hover);
            UpdateHighlightDates(HoverDateSelection, CellItemKind.Hover);
        }

        internal void RefreshFocusItems()
        {
            UpdateSelectedDates(CellItemKind.Focus);
            UpdateHighlightDates(FocusDateSelection, CellItemKind.Focus);
        }

        private void UpdateSelectedDates(CellItemKind type)
        {
            if (MainGrid == null)
                return;

            // Walks backward so removing a child does not shift the indexes still to be visited.
            for (int i = MainGrid.Children.Count - 1; i >= 0; i--)
            {
                if ((MainGrid.Children[i] is CellItem)
                    && (MainGrid.Children[i] as CellItem).CellItemType == type)
                    MainGrid.Children.Remove(MainGrid.Children[i]);
            }
        }

        /// <summary>
        /// For each date, NormalizeDate converts it to the form Default items hold, and the first
        /// Default item with exactly that date gets an overlay; dates with no visible item are
        /// skipped.
        /// </summary>
        private void UpdateHighlightDates(DateCollection dates, CellItemKind copyInType)
        {
            if (MainGrid == null)
                return;
            List<CellItem> itemsToAdd = new List<CellItem>();

            foreach (DateTime date in dates)
            {
                foreach (CellItem item in MainGrid.Children)
                    if (item.CellItemType == CellItemKind.Default)
                    {
                        if (NormalizeDate(date) == item.ItemDate)
                        {
                            itemsToAdd.Add(CreateItem(item, copyInType));
                            break;
                        }
                }
            }

            // New items are gathered first and added only after enumeration, because adding to
            // Children inside the foreach over it would throw.
            foreach (CellItem i in itemsToAdd)
                    MainGrid.Children.Add(i);
            }

        /// <summary>
        /// Inheritor must override this method.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        internal virtual DateTime NormalizeDate(DateTime date)
        {
            // Unchanged by default, so without an override a date must equal an item's date
            // exactly, time included, to get an overlay.
            return date;
        }

        /// <summary>
        /// Inheritor must override this method.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        internal virtual DateTime MoveDate(NavigationDirection direction, DateTime date)
        {
            // Returns the date unchanged, so arrow keys leave focus in place until a derived cell
            // overrides this.
            return date;
        }

        /// <summary>
        /// Gets or sets if the current date will be shown as a today cell
        /// </summary>
        public bool ShowToday
        {
            get { return (bool)GetValue(ShowTodayProperty); }
            set { SetValue(ShowTodayProperty, value); }
        }

	    /// <summary>
	    /// Gets or sets the holiday dates of the calendar.
	    /// </summary>
	    public DateCollection HolidaysDateSelection
	    {
		    get { return (DateCollection)GetValue(HolidaysDateSelectionProperty); }
		    set { SetValue(HolidaysDateSelectionProperty, value); }
	    }

        /// <summary>
        /// Gets or sets the focused dates of the calendar.
        /// </summary>
        public DateCollection FocusDateSelection
        {
            get { return (DateCollection)GetValue(FocusDateSelectionProperty); }
            set { SetValue(FocusDateSelectionProperty, value); }
        }

        public DateCollection HoverDateSelection
        {
            get { return (DateCollection)GetValue(HoverDateSelectionProperty); }
            set { SetValue(HoverDateSelectionProperty, value); }
        }


        
        /// <summary>
        /// Gets or sets which dates will be selected (marked) in the calendar.
        /// Only one date can be added to the calendar if selection mode is Single
        /// </summary>
        public DateCollection DateSelection
        {
            get { return (DateCollection)GetValue(DateSelectionProperty); }
            set { SetValue(DateSelectionProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets the DateTime value of the cell.
        /// </summary>
        public DateTime Date
        {
            get { return (DateTime)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the calendar selection mode
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets if the selection will be covered by all other elements.
        /// By default it is below the days.
        /// </summary>
        public bool SelectionOnTop
        {
            get { return (bool)GetValue(SelectionOnTopProperty); }
            set { SetValue(SelectionOnTopProperty, value); }
        }

        /// <summary>
        /// Gets or sets the currently visible view in the container (calendar) control.
        /// </summary>
        public CalendarView CurrentView
        {
            get { return (CalendarView)GetValue(CurrentViewProperty); }
            set { SetValue(CurrentViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default item template.
        /// </summary>
        public DataTemplate DefaultItemTemplate
        {
            get { return (DataTemplate)GetValue(DefaultItemTemplateProperty); }
            set { SetValue(DefaultItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the padding item template.
        /// </summary>
        public DataTemplate PaddingItemTemplate
        {
            get { return (DataTemplate)GetValue(PaddingItemTemplateProperty); }
            set { SetValue(PaddingItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the today item template.
        /// </summary>
        public DataTemplate TodayItemTemplate
        {
            get { return (DataTemplate)GetValue(TodayItemTemplateProperty); }
            set { SetValue(TodayItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Weekend item template.
        /// </summary>
        public DataTemplate WeekendItemTemplate
        {
            get { return (DataTemplate)GetValue(WeekendItemTemplateProperty); }
            set { SetValue(WeekendItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Holiday item template.
        /// </summary>
        public DataTemplate HolidayItemTemplate
        {
            get { return (DataTemplate)GetValue(HolidayItemTemplateProperty); }
            set { SetValue(HolidayItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selection item template.
        /// </summary>
        public DataTemplate SelectionItemTemplate
        {
            get { return (DataTemplate)GetValue(SelectionItemTemplateProperty); }
            set { SetValue(SelectionItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Hover item template.
        /// </summary>
        public DataTemplate HoverItemTemplate
        {
            get { return (DataTemplate)GetValue(HoverItemTemplateProperty); }
            set { SetValue(HoverItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Focus item template.
        /// </summary>
        public DataTemplate FocusItemTemplate
        {
            get { return (DataTemplate)GetValue(FocusItemTemplateProperty); }
            set { SetValue(FocusItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the date format of each date item.
        /// </summary>
        public string DateFormat
        {
            get { return (string)GetValue(DateFormatProperty); }
            set { SetValue(DateFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets if the padding days will be shown in standard calendar view control.
        /// </summary>
        public bool ShowPaddingDays
        {
            get { return (bool)GetValue(ShowPaddingDaysProperty); }
            set { SetValue(ShowPaddingDaysProperty, value); }
        }

        #region StaticMethods

        /// <summary>
        /// Date property is being changed so overall view needs to be updated too.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void DateUpdated(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A TimeCell skips the hook while the day is unchanged, a MonthCell while the month is
            // unchanged, and a YearCell while the year is unchanged. A MonthCell moved from the
            // 5th to the 20th of one month does nothing; moving into the next month refreshes. Any
            // other cell type always refreshes.
            Cell item = d as Cell;

            DateTime oldValue = (DateTime)e.OldValue;
            DateTime newValue = (DateTime)e.NewValue;

            // don't update the content if the Day is actually the same

            if (item is TimeCell &&
                (oldValue.Year == newValue.Year &&
                oldValue.Month == newValue.Month &&
                oldValue.Day == newValue.Day))
            {
                return;
            }

            if (item is MonthCell &&
                (oldValue.Year == newValue.Year &&
                oldValue.Month == newValue.Month))
            {
                return;
            }

            if (item is YearCell &&
                 oldValue.Year == newValue.Year)
            {
                return;
            }
            
            item.ApplyPropertyChange(e);
        }

        /// <summary>
        /// A simple hook method for derived elements.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void ElementPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Cell).ApplyPropertyChange(e);
        }

        /// <summary>
        /// Empty here; it receives every change routed through ElementPropertyChanged and
        /// DateUpdated.
        /// </summary>
        internal virtual void ApplyPropertyChange(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Raise the event if anyone wants to listen
        /// </summary>
        /// <param name="e"></param>
        private void OnDateSelectionChanged(DateEventArgs e)
        {
            if (DateSelectionChanged != null)
                DateSelectionChanged(this, e);
        }

        /// <summary>
        /// Raise the event if anyone wants to listen
        /// </summary>
        /// <param name="e"></param>
        private void OnDateClicked(DateEventArgs e)
        {
            if (DateClicked != null)
                DateClicked(this, e);
        }

        /// <summary>
        /// Scrolled, like the other two events, is raised only when a handler is attached.
        /// </summary>
        private void OnScrolled(DirectionEventArgs e)
        {
            if (Scrolled != null)
                Scrolled(this, e);
        }
        #endregion
    }
}
