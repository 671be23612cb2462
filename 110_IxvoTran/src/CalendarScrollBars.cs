/*
 * Adds scrolling and header navigation to a Calendar control. It owns two sets of scroll bars and
 * four navigation buttons: a standard WinForms set and a flat, custom-drawn set, of which only the
 * set matching the calendar's ControlAppearance is shown. RefreshScrollers works out from the root
 * element's row and column counts whether each bar is needed and what its range is.
 * UpdateNavigationButtons sizes and places the buttons inside the header rectangle, offset by
 * GetViewportBounds. The standard bars hold the Value that counts: paths that move a bar copy it
 * to the flat twins, push it into calendar.Root.ScrollPosition and repaint, while button clicks
 * change the calendar's dates instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using Orientation = IxvoTran.Scheduling.WinForms.Orientation;

		// Manages the HorizontalScroller, VerticalScroller, ScrollLabel, ScrollPanel, CalendarButtons.

    internal sealed class CalendarScrollBars : IDisposable
    {

        #region nt
				// Fires when the scroller is changed.
        private EventHandler ScrollEvent;

				// fires when any scroll bars are changed.
        private ScrollEventHandler HScrollEvent;
        /// <summary>
        /// Like HScrollEvent, raised only from OnScroll, so only for a scroll reported by a bar
        /// itself, and before the new value is applied; the calendar, not the bar, is passed as
        /// sender.
        /// </summary>
        private ScrollEventHandler VScrollEvent;

				// The associated control.
        private Calendar calendar;

				// the scroll panel that contains the scrollbars.
				// it prevents calculation problems when toggling scroll bars
        private Panel scrollPanel;

				// the behavior is a bit unusual in the case when both scroll bars are visible.
				// this label covers the non sccrollable area produce by the scroll bars.
        private Label scrollLabel;
				
        /// <summary>
        /// Standard vertical bar; VScrollPos and UpdateHScrollPos read its Value whichever
        /// appearance is shown.
        /// </summary>
        private VScrollBar vScroller;
        /// <summary>
        /// The need computed by RefreshScrollers from row counts; IsVScrollerVisible lets
        /// vScrollBarVisible override it.
        /// </summary>
        private bool vScrollerVisible;

        private HScrollBar hScroller;
        /// <summary>
        /// The need computed by RefreshScrollers from column counts; IsHScrollerVisible lets
        /// hScrollBarVisible override it.
        /// </summary>
        private bool hScrollerVisible;

				// flat scroll bars
        private IxvoTran.UI.WinForms.VScrollBar vScrollerFlat;
        /// <summary>
        /// Flat twins of the standard bars; this class only ever assigns their Value and range from
        /// the standard bars and never reads their Value back.
        /// </summary>
        private IxvoTran.UI.WinForms.HScrollBar hScrollerFlat;

				// Navigation control calendar buttons
        private Button leftButton;
        /// <summary>
        /// The four button flags record what UpdateNavigationButtons decided; ApplyAppearance and
        /// the visibility branches apply them to whichever button set is active.
        /// </summary>
        private bool leftButtonVisible;
        private Button fastLeftButton;
        private bool fastLeftButtonVisible;
        private Button rightButton;
        private bool rightButtonVisible;
        private Button fastRightButton;
        private bool fastRightButtonVisible;

				// Flat control calendar buttons
        private IxvoTran.UI.WinForms.Button leftButtonFlat;
        private IxvoTran.UI.WinForms.Button fastLeftButtonFlat;
        private IxvoTran.UI.WinForms.Button rightButtonFlat;
        private IxvoTran.UI.WinForms.Button fastRightButtonFlat;

        /// <summary>
        /// User override of bar visibility: Enabled forces a bar shown, Disabled forces it hidden,
        /// and any other value, including the initial Unspecified, leaves it to the computed flag.
        /// </summary>
        private State hScrollBarVisible;
        private State vScrollBarVisible;

        /// <summary>
        /// Kept apart from the bars so RefreshScrollers can reapply the step after it resets each
        /// range.
        /// </summary>
        private int hScrollerSmallChange;
        private int vScrollerSmallChange;

				// initialize the class
        public CalendarScrollBars( Calendar aCalendar )
        {
            // Every control starts hidden; visibility and placement come later from
            // RefreshScrollers, UpdateNavigationButtons and ApplyAppearance.
            this.calendar = aCalendar;

					System.Drawing.Rectangle bounds = calendar.Bounds;

            vScroller = new VScrollBar();
            vScroller.Cursor = Cursors.Arrow;
            vScroller.Dock = DockStyle.Right;
            vScroller.Visible = vScrollerVisible = false; 
						// Both the standard and the flat bars send their Scroll events to the one
						// OnScroll handler, which tells them apart by sender.
						vScroller.Scroll += new ScrollEventHandler(OnScroll); 
						vScrollBarVisible = State.Unspecified;

						vScrollerSmallChange = 1;

						calendar.Controls.Add(vScroller);

            vScrollerFlat = new IxvoTran.UI.WinForms.VScrollBar();
            vScrollerFlat.Cursor = vScroller.Cursor;
            vScrollerFlat.Dock = vScroller.Dock;
            // The flat bar starts with the standard bar's cursor, docking, visibility and size, so
            // switching appearance does not change the layout.
            vScrollerFlat.Visible = vScroller.Visible;
            vScrollerFlat.Size = vScroller.Size;
						vScrollerFlat.Scroll +=new ScrollEventHandler(OnScroll);
						vScrollerFlat.Draw +=new EventHandler<IxvoTran.UI.WinForms.ScrollBarDrawEventArgs>(OnDrawVScroll);
            calendar.Controls.Add(vScrollerFlat);

            hScroller = new HScrollBar();
            hScroller.Cursor = Cursors.Arrow;
            // Fill docking lets the horizontal bar take whatever width the scroll panel leaves
            // beside the corner label, which is docked right.
            hScroller.Dock = DockStyle.Fill;
            hScroller.Visible = hScrollerVisible = false;
						hScroller.Scroll += new ScrollEventHandler(OnScroll);
						hScrollBarVisible = State.Unspecified;

						hScrollerSmallChange = 1;

            // The flat horizontal bar is added to the scroll panel below, not to the calendar, so
            // it docks inside the panel like its standard twin.
            hScrollerFlat = new IxvoTran.UI.WinForms.HScrollBar();
            hScrollerFlat.Cursor = hScroller.Cursor;
            hScrollerFlat.Dock = hScroller.Dock;
            hScrollerFlat.Visible = hScroller.Visible;
            hScrollerFlat.Size = hScroller.Size;
						hScrollerFlat.Scroll +=new ScrollEventHandler(OnScroll);
						hScrollerFlat.Draw +=new EventHandler<IxvoTran.UI.WinForms.ScrollBarDrawEventArgs>(OnDrawHScroll);

            scrollLabel = new Label();
            scrollLabel.Cursor = Cursors.Arrow;
            scrollLabel.Dock = DockStyle.Right;
            // Sized to the square where the two bars would meet: the vertical bar's width by the
            // horizontal bar's height.
            scrollLabel.Size = new System.Drawing.Size(vScroller.Width, hScroller.Height);
            scrollLabel.Visible = false;

            scrollPanel = new Panel();
            scrollPanel.Cursor = Cursors.Arrow;
            scrollPanel.Dock = DockStyle.Bottom;
              // Only the height matters here; the panel's width comes from its bottom docking and
              // later from LayoutScrollBars.
              scrollPanel.Size = new System.Drawing.Size(scrollPanel.Width, hScroller.Height);
            scrollPanel.Controls.Add(hScroller);
            scrollPanel.Controls.Add(hScrollerFlat);
            scrollPanel.Controls.Add(scrollLabel);
            calendar.Controls.Add(scrollPanel);

            leftButton = new Button();
            // Left-hand buttons are anchored top-left at the origin; right-hand ones are anchored
            // top-right, so all four keep their corner when the calendar is resized.
            leftButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            leftButton.Visible = leftButtonVisible = false;
            leftButton.Size = new System.Drawing.Size(20, 20);
            leftButton.Location = new System.Drawing.Point(0, 0);
            leftButton.Click += new EventHandler(OnLeftButtonClick);
            calendar.Controls.Add(leftButton);

            leftButtonFlat = new IxvoTran.UI.WinForms.Button();
            leftButtonFlat.Anchor = leftButton.Anchor;
            leftButtonFlat.Visible = leftButton.Visible;
            leftButtonFlat.Size = leftButton.Size;
            leftButtonFlat.Location = leftButton.Location;
            leftButtonFlat.ShowFocus = false;
            // Flat buttons hide the focus cue and have their face painted by OnDrawButton through
            // the Draw event.
            leftButtonFlat.CustomDraw = IxvoTran.UI.WinForms.CustomDraw.FillBackground;
            leftButtonFlat.Click +=new EventHandler(OnLeftButtonClick);
            
						leftButtonFlat.Draw +=new EventHandler< IxvoTran.UI.WinForms.ButtonDrawEventArgs >( OnDrawButton );
            calendar.Controls.Add(leftButtonFlat);

            fastLeftButton = new Button();
            fastLeftButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            fastLeftButton.Visible = fastLeftButtonVisible = false;
            fastLeftButton.Size = new System.Drawing.Size(20, 20);
            fastLeftButton.Location = new System.Drawing.Point(0, 0);
            fastLeftButton.Click += new EventHandler(OnFastLeftButtonClick);
            calendar.Controls.Add(fastLeftButton);

            fastLeftButtonFlat = new IxvoTran.UI.WinForms.Button();
            fastLeftButtonFlat.Anchor = fastLeftButton.Anchor;
            fastLeftButtonFlat.Visible = fastLeftButton.Visible;
            fastLeftButtonFlat.Size = fastLeftButton.Size;
            fastLeftButtonFlat.Location = fastLeftButton.Location;
            fastLeftButtonFlat.ShowFocus = false;
            fastLeftButtonFlat.CustomDraw = IxvoTran.UI.WinForms.CustomDraw.FillBackground;
            fastLeftButtonFlat.Click +=new EventHandler(OnFastLeftButtonClick);
						fastLeftButtonFlat.Draw +=new EventHandler< IxvoTran.UI.WinForms.ButtonDrawEventArgs >( OnDrawButton );
            calendar.Controls.Add(fastLeftButtonFlat);           

            rightButton = new Button();
            rightButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            rightButton.Visible = rightButtonVisible = false;
            rightButton.Size = new System.Drawing.Size(20, 20);
            // Right-hand buttons start near the right edge: the fast one 20 pixels in, the normal
            // one 42, one 20-pixel button plus 2 pixels further; UpdateNavigationButtons replaces
            // these positions whenever it enables the buttons.
            rightButton.Location = new System.Drawing.Point(calendar.Size.Width - 42, 0);
            rightButton.Click +=new EventHandler(OnRightButtonClick);
            calendar.Controls.Add(rightButton);

            rightButtonFlat = new IxvoTran.UI.WinForms.Button();
            rightButtonFlat.Anchor = rightButton.Anchor;
            rightButtonFlat.Visible = rightButton.Visible;
            rightButtonFlat.Size = rightButton.Size;
            rightButtonFlat.Location = rightButton.Location;
            rightButtonFlat.ShowFocus = false;
            rightButtonFlat.CustomDraw = IxvoTran.UI.WinForms.CustomDraw.FillBackground;
            rightButtonFlat.Click +=new EventHandler(OnRightButtonClick);
						rightButtonFlat.Draw +=new EventHandler< IxvoTran.UI.WinForms.ButtonDrawEventArgs >( OnDrawButton );
            calendar.Controls.Add(rightButtonFlat);           

            fastRightButton = new Button();
            fastRightButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            fastRightButton.Visible = fastRightButtonVisible = false;
            fastRightButton.Size = new System.Drawing.Size(20, 20);
            fastRightButton.Location = new System.Drawing.Point(calendar.Size.Width - 20, 0);
            fastRightButton.Click +=new EventHandler(OnFastRightButtonClick);
            calendar.Controls.Add(fastRightButton);

            fastRightButtonFlat = new IxvoTran.UI.WinForms.Button();
            fastRightButtonFlat.Anchor = fastRightButton.Anchor;
            fastRightButtonFlat.Visible = fastRightButton.Visible;
            fastRightButtonFlat.Size = fastRightButton.Size;
            fastRightButtonFlat.Location = fastRightButton.Location;
            fastRightButtonFlat.ShowFocus = false;
            fastRightButtonFlat.CustomDraw = IxvoTran.UI.WinForms.CustomDraw.FillBackground;
            fastRightButtonFlat.Click +=new EventHandler(OnFastRightButtonClick);
						fastRightButtonFlat.Draw +=new EventHandler< IxvoTran.UI.WinForms.ButtonDrawEventArgs >( OnDrawButton );
            calendar.Controls.Add(fastRightButtonFlat);
        }

        public void Dispose()
        {
        }

    #endregion
    
    #region private_methods

				// shows either the standard or the flat buttons and scroll bars, depending on the appearance
        public void ApplyAppearance()
        {
            // Exactly one member of each standard/flat pair can end up visible: the active one
            // takes the stored flag and its twin is forced hidden. Call this after
            // ControlAppearance changes, because the other methods only touch the set that is
            // active when they run.
            if (calendar.ControlAppearance == ControlAppearance.Custom)
            {
							leftButton.Visible = IsLeftButtonVisible;
							rightButton.Visible = IsRightButtonVisible;
	            fastLeftButton.Visible = IsFastLeftButtonVisible;
	            fastRightButton.Visible = IsFastRightButtonVisible;

							leftButtonFlat.Visible = false;
							rightButtonFlat.Visible = false;
							fastLeftButtonFlat.Visible = false;
	            fastRightButtonFlat.Visible = false;

	            hScroller.Visible = IsHScrollerVisible;
	            vScroller.Visible = IsVScrollerVisible;

	            hScrollerFlat.Visible = false;
	            vScrollerFlat.Visible = false;
						}
					else
					{
						leftButtonFlat.Visible = IsLeftButtonVisible;
						rightButtonFlat.Visible = IsRightButtonVisible;
	            fastLeftButtonFlat.Visible = IsFastLeftButtonVisible;
	            fastRightButtonFlat.Visible = IsFastRightButtonVisible;
		        
						leftButton.Visible = false;
						rightButton.Visible = false;
	            fastLeftButton.Visible = false;
	            fastRightButton.Visible = false;

	            hScrollerFlat.Visible = IsHScrollerVisible;
	            vScrollerFlat.Visible = IsVScrollerVisible;

	            hScroller.Visible = false;
	            vScroller.Visible = false;
					}
        }

				// updates the docking
        public void SetDock( DockStyle dock ) 
        {
					// The corner label is docked inside the scroll panel, so moving it with the
					// vertical bars keeps it under the vertical bar on the same side.
					vScroller.Dock = dock;
					vScrollerFlat.Dock = dock;
					scrollLabel.Dock = dock;
        }

				// set bounds between the scrollbars, scrollbody, and the body.
        public void LayoutScrollBars()
        {
            // Places the controls from the client rectangle. Example: client 300x200, both bars 17
            // thick and the vertical one visible: the panel sits at (0,183) and is 300x17, the
            // horizontal bar is 283 wide, and the vertical bar sits at x 283 and is 183 tall while
            // the panel is shown. These figures read the standard bars' sizes and visibility.
            System.Drawing.Rectangle r = calendar.ClientRectangle;

            scrollPanel.Location = new System.Drawing.Point(0, r.Bottom - hScroller.Height);
            scrollPanel.Size = new System.Drawing.Size(r.Width, hScroller.Height);
            hScroller.Size = new System.Drawing.Size(r.Width - (vScroller.Visible ? vScroller.Width : 0), hScroller.Height);

            vScroller.Location = new System.Drawing.Point(r.Right - vScroller.Width, 0);
            vScroller.Size = new System.Drawing.Size(vScroller.Width, r.Height - (scrollPanel.Visible ? scrollPanel.Height : 0) );
        }

				// updates the visibility and the ranges of the scroll bars; returns true if their visibility changed
        public bool RefreshScrollers()
        {
            // The previous computed flags are kept so that the return value can report whether the
            // need for either bar changed.
            bool prev_v_state = vScrollerVisible;
            bool prev_h_state = hScrollerVisible;

            CalendarView view = calendar.CurrentView;
            ViewElement calRoot = calendar.Root;

            ListViewSettings listSettings = calendar.ListViewSettings;
            ItemSettings itemSettings = calendar.ItemSettings;
            
						int visibleColumns = calRoot.VisibleColumnCount;
            int columns = calRoot.ColumnCount;
            int visibleRows = calRoot.VisibleRowCount;
            int rows = calRoot.RowCount;

            // A single month never scrolls: both needs are cleared and neither range is touched.
            if (view == CalendarView.SingleMonth)
            {
                vScrollerVisible = false;
                scrollLabel.Visible = IsVScrollerVisible;
                hScrollerVisible = false;
                scrollPanel.Visible = IsHScrollerVisible;

                if (calendar.ControlAppearance == ControlAppearance.Custom)
                {
	                vScroller.Visible = IsVScrollerVisible;
  	              hScroller.Visible = IsHScrollerVisible;
	              }
	              else
	              {
    	            vScrollerFlat.Visible = IsVScrollerVisible;
      	          hScrollerFlat.Visible = IsHScrollerVisible;
								}
            }
            else
            {
							// the virtual list view calculates its visible and total rows manually
                if (calendar.IsVirtualListView)
                {
                    // The count starts at one, so a list whose header size is zero keeps a single
                    // visible lane.
                    int curVisibleRows = 1;
                    if (listSettings.CellSettings.HeaderSize > 0)
                    {
						            // obtain the itemsize, substract the header size and calculate... 
                        if (listSettings.Orientation == Orientation.Vertical)
                        {
                            // Vertical orientation: the cell height, less a top or bottom header
                            // and the item paddings, is the room for lanes; the cell is looked up
                            // by the horizontal bar's value.
                            System.Drawing.Rectangle bounds = calendar.GetElementBounds(CalendarElement.Cell, hScroller.Value);
                            if (listSettings.CellSettings.HeaderPosition == Position.Top ||
                                listSettings.CellSettings.HeaderPosition == Position.Bottom)
                            {
                                bounds.Y += listSettings.CellSettings.HeaderSize;
                                bounds.Height -= listSettings.CellSettings.HeaderSize;
                            }
                            
                            // move down by padding.
                            int top = itemSettings.RealPaddingTop;
                            int bottom = itemSettings.RealPaddingBottom;

                            bounds.Y += top;
                            bounds.Height -= (top + bottom);
                            
                            // The first item takes Size and each further one Size plus Spacing,
                            // and a lane is counted only while the remaining room stays positive.
                            // Example: height 100, Size 20, Spacing 5: 80 is left, then 55, 30 and
                            // 5 give lanes 2, 3 and 4, and the next step to -20 stops the count at
                            // 4.
                            int height = bounds.Height;
                            height -= itemSettings.Size;
                            while (height > 0)
                            {
                                height -= (itemSettings.Size + itemSettings.Spacing);
                                if (height<=0)
                                {
                                    break;
                                }
                                curVisibleRows++;
                            }
                        }
                        else
                        {
                            // Horizontal orientation mirrors this along the width, using the cell
                            // at the vertical bar's value, a left or right header, and Padding
                            // taken from both sides.
                            System.Drawing.Rectangle bounds = calendar.GetElementBounds(CalendarElement.Cell, vScroller.Value);
                            if (listSettings.CellSettings.HeaderPosition == Position.Left ||
                                listSettings.CellSettings.HeaderPosition == Position.Right)
                            {
                                bounds.X += listSettings.CellSettings.HeaderSize;
                                bounds.Width -= listSettings.CellSettings.HeaderSize;
                            }
                            
                            //move by padding.
                            int padding = itemSettings.Padding;
                            bounds.X += padding;
                            bounds.Width -= (2*padding);

                            int width = bounds.Width;
                            width -= itemSettings.Size;
                            while (width > 0)
                            {
                                width -= (itemSettings.Size + itemSettings.Spacing);
                                if (width <= 0)
                                {
                                    break;
                                }
                                curVisibleRows++;
                            }
                        }
                    }
         
                    // The total lane count comes from the settings; zero falls back to one lane
                    // per day from the first to the last date inclusive, so equal dates give 1.
                    int curRows = listSettings.TotalLaneCount;
                    if (curRows == 0)
                    {
                        DateTime first = calendar.GetFirstDate();
                        DateTime last = calendar.GetLastDate();
                        curRows = calendar.TotalDays(first, last) + 1;
                    }
                    
                    // In vertical orientation the lanes become rows and drive the vertical bar;
                    // otherwise they become columns and drive the horizontal bar.
                    if (listSettings.Orientation == Orientation.Vertical)
                    {
                        visibleRows = curVisibleRows;
                        rows = curRows;
                    }
                    else
                    {
                        visibleColumns = curVisibleRows;
                        columns = curRows;
                    }                    
                }


                // A bar is needed only when there are more items than fit; equal counts hide it.
                vScrollerVisible = visibleRows < rows? true : false;
                // The corner label follows the vertical need and the panel follows the horizontal
                // one, so the corner square and the bottom strip appear together with their bars.
                scrollLabel.Visible = IsVScrollerVisible;
                hScrollerVisible = visibleColumns < columns ? true : false;
                scrollPanel.Visible = IsHScrollerVisible;
                
                if (calendar.ControlAppearance == ControlAppearance.Custom)
                {
	                vScroller.Visible = IsVScrollerVisible;
  	              hScroller.Visible = IsHScrollerVisible;
	              }
	              else
	              {
    	            vScrollerFlat.Visible = IsVScrollerVisible;
      	          hScrollerFlat.Visible = IsHScrollerVisible;
								}
                
                // Ranges run from 0 to count-1 with LargeChange equal to the visible count, so the
                // highest value a user can reach is Maximum-LargeChange+1, which is count minus
                // visible. The old value is kept if it still fits; otherwise it is pulled back to
                // that last page. Example: 30 rows with 10 visible give Maximum 29 and a last top
                // of 20, so an old value of 25 becomes 20.
                int oldValue = vScroller.Value;
                vScroller.Minimum = 0;
                vScroller.Maximum = Math.Max(0, rows - 1);
                vScroller.LargeChange = visibleRows;
                vScroller.SmallChange = vScrollerSmallChange;
                // The flat bar's range is copied only after the standard one is set, so both
                // always carry the same bounds.
                vScrollerFlat.Minimum = vScroller.Minimum;
                vScrollerFlat.Maximum = vScroller.Maximum;
                vScrollerFlat.LargeChange = vScroller.LargeChange;
                vScrollerFlat.SmallChange = vScroller.SmallChange;
                if (oldValue <= vScroller.Maximum - vScroller.LargeChange + 1)
                {
                    vScroller.Value = Math.Min(vScroller.Maximum, oldValue);
                    vScrollerFlat.Value = vScroller.Value;
                }
                else
                {
                    vScroller.Value = Math.Min(vScroller.Maximum,
                        vScroller.Maximum - vScroller.LargeChange + 1);
                    vScrollerFlat.Value = vScroller.Value;

                    // Only when the value had to be pulled back is the root's scroll position
                    // rewritten here.
                    this.UpdateHScrollPos();
                }
                
                oldValue = hScroller.Value;
                hScroller.Minimum = 0;
                hScroller.Maximum = Math.Max(0, columns - 1);
                hScroller.LargeChange = visibleColumns;
                hScroller.SmallChange = hScrollerSmallChange;
                hScrollerFlat.Minimum = hScroller.Minimum;
                hScrollerFlat.Maximum = hScroller.Maximum;
                hScrollerFlat.LargeChange = hScroller.LargeChange;
                hScrollerFlat.SmallChange = hScroller.SmallChange;
                if (oldValue <= hScroller.Maximum - hScroller.LargeChange + 1)
                {
                    hScroller.Value = Math.Min(hScroller.Maximum, oldValue);
                    hScrollerFlat.Value = hScroller.Value;
                }
                else
                {
                    hScroller.Value = Math.Min(hScroller.Maximum,
                        hScroller.Maximum - hScroller.LargeChange + 1);
                    hScrollerFlat.Value = hScroller.Value;

                    this.UpdateHScrollPos();
                }                    
						}

					// True when either computed need differs from before; the State overrides are
					// not part of the comparison.
					bool result = ( prev_v_state == vScrollerVisible && 
													prev_h_state == hScrollerVisible ) ? false : true;
					

					// Layout runs on every path, including a single month.
					LayoutScrollBars();
					return result;
        }

				// update the height. fine adjusting
        public void ApplyStyleSizes()
        {
            // Sizes come from the calendar's control style; the corner label is resized last
            // because it reads the bars' new width and height. Positions are not recomputed here.
            hScroller.Height = calendar.ControlStyle.HScrollBarHeight;
            vScroller.Width = calendar.ControlStyle.VScrollBarWidth;

            hScrollerFlat.Height = calendar.ControlStyle.HScrollBarHeight;
            vScrollerFlat.Width = calendar.ControlStyle.VScrollBarWidth;

            scrollPanel.Height = calendar.ControlStyle.HScrollBarHeight;
            scrollLabel.Size = new System.Drawing.Size(vScroller.Width, hScroller.Height);
        }
        
				// update the buttons visibility and their size, based on the app style
        public void UpdateNavigationButtons()
        {
            // Works out which button pairs the current view wants, then sizes and places them in
            // the header, and finally assigns their images.
            CalendarView headerView = calendar.CurrentView;
            MonthSettings monthSettings = calendar.MonthSettings;
            MonthRangeSettings settingsMonthRange = calendar.MonthRangeSettings;
						TimetableSettings timetableSettings = calendar.TimetableSettings;
						ListViewSettings listSettings = calendar.ListViewSettings;
            
						bool leftRightButtons = false;
						bool fastLeftRightButtons = false;

            if (headerView == CalendarView.SingleMonth)
            {
                // Month buttons are a flag in the header style and also need a non-linear cell
                // layout; year buttons become the fast pair.
                if ((((int)monthSettings.HeaderStyle) & (int)MonthHeaderStyles.MonthButtons) > 0 && 
									monthSettings.CellLayout != MonthCellLayout.Linear)
                {
                    leftRightButtons = true;
                }
                if ((((int)monthSettings.HeaderStyle) & (int)MonthHeaderStyles.YearButtons) > 0)
                {
                    fastLeftRightButtons = true;
                }
            }
            else if (headerView == CalendarView.MonthRange)
            {
                // A month range can only show the fast pair; a timetable or list only the normal
                // pair, and only when its navigation setting is Enabled. Any other view shows
                // none.
                if ((settingsMonthRange.HeaderStyle & MonthRangeHeaderStyles.Buttons) > 0)
                {
                    fastLeftRightButtons = true;
                }
            }
						else if (headerView == CalendarView.Timetable)
						{
							if (timetableSettings.ShowNavigationButtons == State.Enabled)
							{
								leftRightButtons = true;
							}
						}
						else if ( headerView == CalendarView.List )
						{
							if ( listSettings.ShowNavigationButtons == State.Enabled )
							{
								leftRightButtons = true;
							}
						}

            int offset = calendar.ButtonOffset;

            // The root's header bounds are shifted by the viewport origin into calendar client
            // coordinates; in right-to-left mode with a vertical bar shown, that origin moves
            // right by the bar's width.
            System.Drawing.Rectangle headerRect = calendar.Root.HeaderBounds;
            System.Drawing.Rectangle viewRect = GetViewportBounds();
            headerRect.Offset(viewRect.X, viewRect.Y); 

						if ( fastLeftRightButtons )
						{
							// set fast left
							int size = calendar.ButtonSize;
							// ButtonSize 0 means fill the header; any size is capped at the header
							// height less the offset on both sides. Example: header 24 high,
							// offset 2: the limit is 20, so 0 and 30 both give 20 and 16 stays 16.
							if ( size == 0 )
							{
								size = headerRect.Height - offset * 2;
							}
							if ( size > headerRect.Height - offset * 2 )
							{
								size = headerRect.Height - offset * 2;
							}

							fastLeftButton.Size = new Size( size, size );
							fastLeftButton.Location = new Point( headerRect.Left + offset, headerRect.Top + offset );
							
							fastLeftButtonFlat.Size = fastLeftButton.Size;
							fastLeftButtonFlat.Location = fastLeftButton.Location;

							// set fast right
							fastRightButton.Size = new Size( size, size );
							fastRightButton.Location = new Point( headerRect.Right - size - offset, 
								 headerRect.Top + offset );

							fastRightButtonFlat.Size = fastRightButton.Size;
							fastRightButtonFlat.Location = fastRightButton.Location;

                            // exclude the fast buttons from the header area
							headerRect.X += fastLeftButton.Width;
							// The header is narrowed by both fast buttons so the normal pair,
							// placed next, sits between them; this is why the fast pair is laid
							// out first. Example: header from x 0 to 200, buttons 20 wide, offset
							// 2: fast left at 2 and fast right at 178, then the header spans 20 to
							// 180 and the left button lands at 22.
							headerRect.Width -= fastLeftButton.Width + fastRightButton.Width;

							fastLeftButtonVisible = true;
							fastRightButtonVisible = true;
						}
						else
						{
							fastLeftButtonVisible = false;
							fastRightButtonVisible = false;
						}

            if (calendar.ControlAppearance == ControlAppearance.Custom)
            {
                fastLeftButton.Visible = IsFastLeftButtonVisible;
                fastRightButton.Visible = IsFastRightButtonVisible;
            }
            else
            {
                fastLeftButtonFlat.Visible = IsFastLeftButtonVisible;
                fastRightButtonFlat.Visible = IsFastRightButtonVisible;
            }

            if (leftRightButtons)
            {
                // horizontalLayout stays true except for a timetable or list not in vertical
                // orientation; there the pair is stacked in the header column, sized from its
                // width, left button at the top and right button at the bottom.
                bool horizontalLayout = true;

                if (headerView == CalendarView.Timetable && timetableSettings.Orientation != Orientation.Vertical) horizontalLayout = false;
                if (headerView == CalendarView.List && listSettings.Orientation != Orientation.Vertical) horizontalLayout = false;

								if ( horizontalLayout )
								{
									// Same sizing rule as the fast pair, applied to the header
									// height after any narrowing.
									int headerHeight = calendar.ButtonSize;
									if ( headerHeight == 0 )
									{
										headerHeight = headerRect.Height - offset * 2;
									}
									if ( headerHeight > headerRect.Height - offset * 2 )
									{
										headerHeight = headerRect.Height - offset * 2;
									}

									leftButton.Size = new Size( headerHeight, headerHeight );
									leftButton.Location = new Point( headerRect.Left + offset, headerRect.Top + offset );
                                    
									leftButtonFlat.Size = leftButton.Size;
									leftButtonFlat.Location = leftButton.Location;

									rightButton.Size = new Size( headerHeight, headerHeight ); ;
									rightButton.Location = new Point( headerRect.Right - headerHeight - offset, 
										headerRect.Top + offset );

									rightButtonFlat.Size = rightButton.Size;
									rightButtonFlat.Location = rightButton.Location;
								}
								else
								{
									int headerWidth = calendar.ButtonSize;
									if ( headerWidth == 0 )
									{
										headerWidth = headerRect.Width - offset * 2;
									}
									if ( headerWidth > headerRect.Width - offset * 2 )
									{
										headerWidth = headerRect.Width - offset * 2;
									}

									leftButton.Size = new Size( headerWidth, headerWidth );
									leftButton.Location = new Point( headerRect.Left + offset, headerRect.Top + offset );
					
									leftButtonFlat.Size = leftButton.Size;
									leftButtonFlat.Location = leftButton.Location;

									rightButton.Size = new Size( headerWidth, headerWidth );
									rightButton.Location = new Point( headerRect.Left + offset, headerRect.Bottom - headerWidth - offset );

									rightButtonFlat.Size = rightButton.Size;
									rightButtonFlat.Location = rightButton.Location;
								}
	              leftButtonVisible = true;
  	            rightButtonVisible = true;
            }
						else
						{
  	          leftButtonVisible = false;
    	        rightButtonVisible = false;
						}

            if ( calendar.ControlAppearance == ControlAppearance.Custom )
            {
                leftButton.Visible = IsLeftButtonVisible;
                rightButton.Visible = IsRightButtonVisible;
            }
            else
            {
                leftButtonFlat.Visible = IsLeftButtonVisible;
                rightButtonFlat.Visible = IsRightButtonVisible;
            }

            // Image keys depend on the same orientation test as the layout. Images are always set
            // on the standard buttons and copied to the flat ones, whether or not they are shown.
            if (( headerView == CalendarView.Timetable && timetableSettings.Orientation == Orientation.Vertical ) ||
                (headerView == CalendarView.List && listSettings.Orientation == Orientation.Vertical)             )
            {
                leftButton.Image = calendar.Images[StringResources.GetString(15141)] as System.Drawing.Bitmap;
                rightButton.Image = calendar.Images[StringResources.GetString(14982)] as System.Drawing.Bitmap;
            }
            else
            {
                leftButton.Image = calendar.Images[StringResources.GetString(14988)] as System.Drawing.Bitmap;
                rightButton.Image = calendar.Images[StringResources.GetString(15026)] as System.Drawing.Bitmap;
            }
            fastLeftButton.Image = calendar.Images[StringResources.GetString(14848)] as System.Drawing.Bitmap;

            fastRightButton.Image = calendar.Images[StringResources.GetString(8413)] as System.Drawing.Bitmap;

            leftButtonFlat.Image = leftButton.Image;
            fastLeftButtonFlat.Image = fastLeftButton.Image;
            rightButtonFlat.Image = rightButton.Image;
            fastRightButtonFlat.Image = fastRightButton.Image;
        }

				// move the scollbars to selected position
				private void UpdateScroll( ScrollBar bar, int position )
				{
					// Out-of-range positions are ignored rather than clamped; the upper bound is
					// the last reachable top, Maximum-LargeChange+1.
					if ( position < 0 ) return;
					if ( position > bar.Maximum - bar.LargeChange + 1 ) return;

					bar.Value = position;
          
          // transfer scroll positions to the flat scrollbars
          vScrollerFlat.Value = vScroller.Value;
          // Both flat bars are re-copied from the standard ones, whichever bar moved; the root
          // position, the repaint and the Scroll event then follow in that order.
          hScrollerFlat.Value = hScroller.Value;

					UpdateHScrollPos();

					calendar.Invalidate();

					if ( ScrollEvent != null )
					{
						ScrollEvent( this, new EventArgs() );
					}
				}

				// move the scollbars to selected position
				public void SetScrollPositions( int x, int y, bool updateScrollBars )
				{
					// If either coordinate is out of range the whole call is ignored and neither
					// bar moves.
					if ( x < 0 ) return;
					if ( x > hScroller.Maximum - hScroller.LargeChange + 1 ) return;
					if ( y < 0 ) return;
					if ( y > vScroller.Maximum - vScroller.LargeChange + 1 ) return;

                ListViewSettings listSettings = calendar.ListViewSettings;
                // Both assignments are skipped for a virtual list in vertical orientation; the
                // flat bars are then re-copied from the standard bars' current values.
                if (!calendar.IsVirtualListView || listSettings.Orientation != Orientation.Vertical )
    					hScroller.Value = x;
                if (!calendar.IsVirtualListView || listSettings.Orientation != Orientation.Vertical)
                    vScroller.Value = y;
          
          // transfer scroll positions to the flat scrollbars
          hScrollerFlat.Value = hScroller.Value;
          vScrollerFlat.Value = vScroller.Value;

					// Without updateScrollBars the bars move but the root's scroll position is
					// left as it was; the calendar is still repainted and Scroll is still raised.
					if ( updateScrollBars )
					{
						UpdateHScrollPos();
					}

					calendar.Invalidate();

					if ( ScrollEvent != null )
					{
						ScrollEvent( this, new EventArgs() );
					}
				}

				// Update the app, based on the h/v scroll positions, and the view..
				private void UpdateHScrollPos()
				{
					// Root.ScrollPosition is always rebuilt from the standard bars. A virtual list
					// uses one axis only: vertical orientation keeps x and zeroes y, any other
					// orientation keeps y and zeroes x.
					int x = hScroller.Value;
					int y = vScroller.Value;

                    // x and y are reversed
                    if ( calendar.IsVirtualListView )
                    {
                        if (calendar.ListViewSettings.Orientation == Orientation.Vertical)
                        {
                            y = 0;                  
                        }
                        else
                        {
                            x = 0;
                        }
                        
                    }
                
					calendar.Root.ScrollPosition = new System.Drawing.Point( x, y );
				}

        public bool ScrollIfNearEdge(System.Drawing.Point pt)
        {
            // A band 20 pixels wide just inside the contents area, in client coordinates, triggers
            // scrolling; points on the area's border or inside the inner rectangle do not.
            // Example: an area from x 0 to 200 has an inner span of 20 to 180, so x 10 scrolls
            // left while x 0 and x 20 do not.
            System.Drawing.Rectangle area = calendar.Root.ContentsBounds;
            System.Drawing.Rectangle viewRect = GetViewportBounds();
            area.Offset(viewRect.X, viewRect.Y); 

						System.Drawing.Rectangle inner = area;
            inner.Inflate(-20, -20);

            bool mustScroll = false;

            bool left = area.Left < pt.X && pt.X < inner.Left;
            bool right = area.Right > pt.X && pt.X > inner.Right;
            bool top = area.Top < pt.Y && pt.Y < inner.Top;
            bool bottom = area.Bottom > pt.Y && pt.Y > inner.Bottom;
            
            // In right-to-left mode the horizontal sense is swapped, so the left band moves the
            // horizontal bar toward higher values.
            if (calendar.IsRightToLeft)
            {
							bool aux = left;
                left = right;
                right = aux;
            }

            // Each edge moves its bar by one unit, but only while that bar is shown and not
            // already at its limit; a point in a corner can move both bars in one call. The result
            // is true if anything moved.
            if (left && IsHScrollerVisible && hScroller.Value > 0)
            {
                UpdateScroll(hScroller, hScroller.Value - 1);
                mustScroll = true;
            }

            if (right && IsHScrollerVisible && hScroller.Value < hScroller.Maximum - hScroller.LargeChange + 1)
            {
                UpdateScroll(hScroller, hScroller.Value + 1);
                mustScroll = true;
            }

            if (top && IsVScrollerVisible && vScroller.Value > 0)
            {
                UpdateScroll(vScroller, vScroller.Value - 1);
                mustScroll = true;
            }

            if (bottom && IsVScrollerVisible && vScroller.Value < vScroller.Maximum - vScroller.LargeChange + 1)
            {
                UpdateScroll(vScroller, vScroller.Value + 1);
                mustScroll = true;
            }

            return mustScroll;
        }

				public bool ChangeDateAtEdge( System.Drawing.Point pt )
				{
						// Uses the same 20-pixel bands as ScrollIfNearEdge, but acts only for a
						// timetable with automatic day change set to Enabled.
						System.Drawing.Rectangle area = calendar.Root.ContentsBounds;
            System.Drawing.Rectangle viewRect = GetViewportBounds();
            area.Offset(viewRect.X, viewRect.Y); 

						System.Drawing.Rectangle inner = area;
            inner.Inflate(-20, -20);

            bool left = area.Left < pt.X && pt.X < inner.Left;
            bool right = area.Right > pt.X && pt.X > inner.Right;
            bool top = area.Top < pt.Y && pt.Y < inner.Top;
            bool bottom = area.Bottom > pt.Y && pt.Y > inner.Bottom;

						if ( calendar.CurrentView == CalendarView.Timetable )
						{						
							TimetableSettings settings = calendar.TimetableSettings;
							if ( settings.EnableAutoDayChange == State.Enabled )
							{
								if ( settings.Orientation == Orientation.Vertical )
								{
									// Vertical orientation tests top before bottom, and the other
									// orientation left before right, so at most one change happens
									// per call. After the dates shift and the cells are
									// recalculated, the matching bar jumps to the opposite end:
									// the last page after the top or left band, zero after the
									// bottom or right band.
									if ( top )
									{
										settings.Dates.SubtractFromItems( TimeSpanFactory.NegativeOneDay );
										calendar.Recalculate( UpdateType.Full, CellTypeFlags.TimetableCells );

										UpdateScroll( vScroller, vScroller.Maximum - vScroller.LargeChange + 1 );

										return true;
									}
									else if ( bottom )
									{
										settings.Dates.SubtractFromItems( TimeSpanFactory.OneDay );
										calendar.Recalculate( UpdateType.Full, CellTypeFlags.TimetableCells );

										UpdateScroll( vScroller, 0 );

										return true;
									}
								}
								else
								{
									bool rightDayChange = false;
									bool leftDayChange = false;
									if ( left ) leftDayChange = true;
									else if ( right ) rightDayChange = true;

									if ( leftDayChange )
									{
										settings.Dates.SubtractFromItems( TimeSpanFactory.NegativeOneDay );
										calendar.Recalculate( UpdateType.Full, CellTypeFlags.TimetableCells );

										UpdateScroll( hScroller, hScroller.Maximum - hScroller.LargeChange + 1 );

										return true;
									}
									else if ( rightDayChange )
									{
										settings.Dates.SubtractFromItems( TimeSpanFactory.OneDay );
										calendar.Recalculate( UpdateType.Full, CellTypeFlags.TimetableCells );

										UpdateScroll( hScroller, 0 );

										return true;
									}
								}
							}
						}
				
						return false;   
				}

        public System.Drawing.Rectangle GetViewportBounds()
        {
            // Starts from the client rectangle and removes the room of each shown bar, measured on
            // the active set. Example: client 300x200 and both bars 17 thick gives 283x183,
            // starting at x 17 in right-to-left mode.
            System.Drawing.Rectangle result = calendar.ClientRectangle;

            int scrollerWidth = GetScrollBarWidth();
            int scrollerHeight = GetScrollBarHeight();

						if ( IsVScrollerVisible )
						{
							if ( calendar.IsRightToLeft )
							{
								result.X += scrollerWidth;
								result.Width -= scrollerWidth;
							}
							else
							{             
								result.Width -= scrollerWidth;
							}
						}

            if (IsHScrollerVisible)
            {
                result.Height -= scrollerHeight;
            }

            return result;
        }

				// returns the width of the scrollbar. depends on scroll bar type
				private int GetScrollBarWidth()
				{
					// The flat and standard bars can differ in size, so the width is read from the
					// set that is actually shown.
					if ( calendar.ControlAppearance == ControlAppearance.Custom )
					{
						return vScroller.Width;
					}

					return vScrollerFlat.Width;
				}

				// returns the height of the scrollbar. depends on scroll bar type
				private int GetScrollBarHeight()
				{
					if ( calendar.ControlAppearance == ControlAppearance.Custom )
					{
						return hScroller.Height;
					}

					return hScrollerFlat.Height;
				}

				// Returns calendar element bounds -- scroll bar, scroll buttons
				public System.Drawing.Rectangle GetElementBounds( CalendarElement element )
				{
					// Returns Rectangle.Empty for a hidden element or any other element value.
					// Button bounds come from the standard buttons; the flat twins always copy
					// their size and location, so the result matches either set.
					switch (element)
					{
						case CalendarElement.NavigationButtonLeft:
							{
								if ( IsLeftButtonVisible )
								{
									return leftButton.Bounds;
								}
							} break;
						case CalendarElement.NavigationButtonLeftFast:
							{
								if ( IsFastLeftButtonVisible )
								{
									return fastLeftButton.Bounds;
								}
							} break;
						case CalendarElement.NavigationButtonRight:
							{
								if ( IsRightButtonVisible )
								{
									return rightButton.Bounds;
								}
							} break;
						case CalendarElement.NavigationButtonRightFast:
							{
								if ( IsFastRightButtonVisible )
								{
									return fastRightButton.Bounds;
								}
							} break;
						case CalendarElement.HorizontalScrollBar:
							{
								if ( IsHScrollerVisible )
								{
								    // the horizontal scrollbar is located inside the scrollPanel..
									System.Drawing.Rectangle scrollBounds = hScroller.Bounds;
									// The horizontal bar is a child of the scroll panel, so its
									// bounds are mapped through screen coordinates into the
									// calendar's client space; the vertical bar is a direct child
									// and needs no mapping.
									scrollBounds = scrollPanel.RectangleToScreen( scrollBounds );
									scrollBounds = calendar.RectangleToClient( scrollBounds);
									return scrollBounds;
								}
							} break;
						case CalendarElement.VerticalScrollBar:
							{
								if ( IsVScrollerVisible )
								{
									return vScroller.Bounds;
								}
							} break;
					}

					return System.Drawing.Rectangle.Empty;
				}
    #endregion

    #region events

				// a generic scroll event. Delegates to the two event handlers.
        private void OnScroll(object sender, ScrollEventArgs e)
        {
            // Any scroll first hides the date tooltip and clears the selection.
            calendar.HideDateTimeToolTip();
            calendar.ClearSelection(true);

            // The public events get the calendar as sender and the bar's original arguments,
            // before the new value is applied.
            if (sender == vScroller || sender == vScrollerFlat)
            {
                if (VScrollEvent != null)
                {
                    VScrollEvent(calendar, e);
                }
            }
            else
            {
                if (HScrollEvent != null)
                {
                    HScrollEvent(calendar, e);
                }
            }

						// update the flat scrollers..
            if (sender == vScrollerFlat)
            {
                // A flat bar's move is applied to its standard twin, which holds the value that
                // counts; UpdateScroll then copies it back to the flat bars. A standard bar is
                // passed on as itself.
                UpdateScroll(vScroller, e.NewValue);
                return;
            }
            
            if (sender == hScrollerFlat)
            {
                UpdateScroll(hScroller, e.NewValue);
                return;
            }

            UpdateScroll(sender as ScrollBar, e.NewValue);
        }

				// calls this method when clicking the left single month header arrow or the month range style left arrow or the virtual list view left arrow, or right to left timetable view
        private void ScrollLeft()
        {            
            // Moves the calendar's dates, not a scroll bar; the step depends on the current view.
            CalendarView view = calendar.CurrentView;
            DateTime date = calendar.Date;
						System.Globalization.Calendar cal = calendar.GetCalendar();            
            if (view == CalendarView.SingleMonth)
            {
							// Single month: back one month in the calendar's own calendar system.
							// EndDate moves by the same time span so the range keeps its length,
							// and DatesChanged gets the old and new start.
							DateTime prev = date;
					    date = CalculatePrev( date );
            	calendar.Date = date;
            	calendar.EndDate += date - prev;
            	calendar.DatesChanged(prev, date);
            }
            else if (view == CalendarView.Timetable)
            {
							// Timetable: each date is moved back ScrollStep days into a new
							// collection, then written back with sorting off while filling and on
							// again afterwards. DatesChanged gets the first date before and after,
							// or MinValue when the collection is empty.
							DateCollection nudeCollection = new DateCollection();

							TimetableSettings settings = calendar.TimetableSettings;
							DateTime d = DateTime.MinValue;
							if ( settings.Dates.Count > 0 )
							{
								d = settings.Dates[0];
							}
							foreach (DateTime tempDate in settings.Dates)
							{
								nudeCollection.Add( tempDate - TimeSpanFactory.FromDays( settings.ScrollStep ) );
							}
							settings.Dates.AutoSort = false;
							settings.Dates.Clear();
							foreach ( DateTime t in nudeCollection )
							{
								settings.Dates.Add( t );
							}
							settings.Dates.AutoSort = true;

							DateTime dd = DateTime.MinValue;
							if ( settings.Dates.Count > 0 )
							{
								dd = settings.Dates[0];
							}

							calendar.DatesChanged( d, dd );
							calendar.InvalidateCalendar();
            }
						else if ( view == CalendarView.List )
						{
							ListViewSettings settings = calendar.ListViewSettings;
							DateTime prev = date;
							// List view: back ScrollStep of the list's cell units, with EndDate
							// following by the same span.
							date = ScheduleHelpers.AddTimeUnits( date, -settings.ScrollStep, settings.CellUnits, cal );

							calendar.Date = date;
							calendar.EndDate += ( date - prev );
							calendar.DatesChanged(prev, date);
						}
        }

				// calls this method when clicking the right single month header arrow or the month range style left arrow or the virtual list view left arrow, or left right timetable view
        private void ScrollRight()
        {
            // Mirror of ScrollLeft: forward by one month, ScrollStep days or ScrollStep cell
            // units, depending on the view.
            CalendarView view = calendar.CurrentView;
            DateTime date = calendar.Date;
            System.Globalization.Calendar cal = calendar.GetCalendar();
            if (view == CalendarView.SingleMonth)
            {
							DateTime prev = date;
					    date = CalculateNext( date );
            	calendar.Date = date;
            	calendar.EndDate += date - prev;
            	calendar.DatesChanged(prev, date);
            }
            else if (view == CalendarView.Timetable)
            {
							DateCollection nudeCollection = new DateCollection();

							TimetableSettings settings = calendar.TimetableSettings;
							DateTime d = DateTime.MinValue;
							if ( settings.Dates.Count > 0 )
							{
								d = settings.Dates[0];
							}
							foreach (DateTime tempDate in settings.Dates)
							{
								nudeCollection.Add( tempDate + TimeSpanFactory.FromDays( settings.ScrollStep ) );
							}
							settings.Dates.AutoSort = false;
							settings.Dates.Clear();
							foreach ( DateTime t in nudeCollection )
							{
								settings.Dates.Add( t );
							}
							settings.Dates.AutoSort = true;

							DateTime dd = DateTime.MinValue;
							if ( settings.Dates.Count > 0 )
							{
								dd = settings.Dates[0];
							}

							calendar.DatesChanged( d, dd );
							calendar.InvalidateCalendar();
            }
						else if ( view == CalendarView.List )
						{
							ListViewSettings settings = calendar.ListViewSettings;
							DateTime prev = date;
							date = ScheduleHelpers.AddTimeUnits( date, settings.ScrollStep, settings.CellUnits, cal );

							calendar.Date = date;
							calendar.EndDate += ( date - prev );
							calendar.DatesChanged(prev, date);
						}
        }

				// calls this method when clicking the left month range styx left advanced arrow
        private void ScrollFastLeft()
        {
					CalendarView view = calendar.CurrentView;
					DateTime date = calendar.Date;
					DateTime prev = date;
					System.Globalization.Calendar cal = calendar.GetCalendar();
					// Single month steps back one year; every other view steps back ScrollInterval
					// months from the month range settings. EndDate follows by the same span.
					if ( view == CalendarView.SingleMonth )
					{
						date = cal.AddYears( date, -1 );
					}
					else
					{
						date = cal.AddMonths( date, -calendar.MonthRangeSettings.ScrollInterval );
					}

            calendar.Date = date;
            calendar.EndDate += date - prev;
            calendar.DatesChanged(prev, date);
        }

				// calls this method when clicking the right month range styx left advanced arrow
        private void ScrollFastRight()
        {
					CalendarView view = calendar.CurrentView;
					DateTime date = calendar.Date;
					DateTime prev = date;
					System.Globalization.Calendar cal = calendar.GetCalendar();
					// Mirror of ScrollFastLeft: forward one year for a single month, otherwise
					// forward ScrollInterval months.
					if ( view == CalendarView.SingleMonth )
					{
						date = cal.AddYears( date, 1 );
					}
					else
					{
						date = cal.AddMonths( date, calendar.MonthRangeSettings.ScrollInterval );
					}
        
            calendar.Date = date;
            calendar.EndDate += date - prev;
            calendar.DatesChanged(prev, date);
        }

				// click event for the left arrow button (swapped in right-to-left mode)
        private void OnLeftButtonClick(object sender, EventArgs e)
        {
            // In right-to-left mode the left button moves forward and the right button moves back;
            // the fast pair is swapped the same way.
            if (calendar.IsRightToLeft)
                ScrollRight();
            else
                ScrollLeft();
        }

				// click event for the fast left arrow button (swapped in right-to-left mode)
        private void OnFastLeftButtonClick(object sender, EventArgs e)
        {
            if (calendar.IsRightToLeft)
                ScrollFastRight();
            else
                ScrollFastLeft();
        }

				// click event for the right arrow button (swapped in right-to-left mode)
        private void OnRightButtonClick(object sender, EventArgs e)
        {
            if (calendar.IsRightToLeft)
                ScrollLeft();
            else
                ScrollRight();
        }

				// click event for the fast right arrow button (swapped in right-to-left mode)
        private void OnFastRightButtonClick(object sender, EventArgs e)
        {
            if (calendar.IsRightToLeft)
                ScrollFastLeft();
            else
                ScrollFastRight();
        }
        #endregion

				#region calculations

					private DateTime CalculatePrev( DateTime d )
					{
						// Month steps use the calendar's own System.Globalization.Calendar, so
						// month lengths follow that calendar system.
						return calendar.GetCalendar().AddMonths( d, -1 );
					}

					private DateTime CalculateNext( DateTime d )
					{
						return calendar.GetCalendar().AddMonths( d, 1 );
					}

				#endregion
		
				#region flat controls
				// draws the flat scrollbar
				private void OnDrawVScroll( object sender, IxvoTran.UI.WinForms.ScrollBarDrawEventArgs e )
				{
					// Each element gets a fresh GDI brush from the control style, sized to its
					// bounds, and the brush is disposed right after filling.
					Rectangle r = e.Bounds;

					switch ( e.Element )
					{
						case IxvoTran.UI.WinForms.ScrollBarDrawElement.Background:

							Brush bg = calendar.ControlStyle.VScrollBarBackBrush.CreateGdiBrush(r);
							e.Graphics.FillRectangle(bg, r);
							bg.Dispose();

							break;
						case IxvoTran.UI.WinForms.ScrollBarDrawElement.BackgroundActive:

							bg = calendar.ControlStyle.VScrollBarBackBrushDark.CreateGdiBrush(r);
							e.Graphics.FillRectangle(bg, r);
							bg.Dispose();

							break;
						// The three thumb states share one block: the fill depends on the state,
						// and all of them get a border.
						case IxvoTran.UI.WinForms.ScrollBarDrawElement.Thumb:
						case IxvoTran.UI.WinForms.ScrollBarDrawElement.ThumbMouseOver:
						case IxvoTran.UI.WinForms.ScrollBarDrawElement.ThumbPressed:
							{
								Brush thumbFill = null;

								switch (e.Element)
								{
									case IxvoTran.UI.WinForms.ScrollBarDrawElement.Thumb:
                    thumbFill = calendar.ControlStyle.VScrollBarFillBrush.CreateGdiBrush(r);
										break;
									case IxvoTran.UI.WinForms.ScrollBarDrawElement.ThumbMouseOver:
										thumbFill = calendar.ControlStyle.VScrollBarFillBrushOver.CreateGdiBrush(r);
										break;
									case IxvoTran.UI.WinForms.ScrollBarDrawElement.ThumbPressed:
										thumbFill = calendar.ControlStyle.VScrollBarFillBrushDown.CreateGdiBrush(r);
										break;
								}

                if (thumbFill != null)
                {
                    e.Graphics.FillRectangle(thumbFill, r);
                    thumbFill.Dispose();
                }

							  // DrawRectangle's outline covers width+1 by height+1 pixels, so
							  // shrinking by one keeps the border inside the element's bounds.
							  r.Width -= 1;
							  r.Height -= 1;
							  Pen pen = new Pen( calendar.ControlStyle.VScrollBarBorderColor );
							  e.Graphics.DrawRectangle( pen, r );
							  pen.Dispose();							  
							}
							break;
					}
				}

				// draws the flat scrollbar
				private void OnDrawHScroll( object sender, IxvoTran.UI.WinForms.ScrollBarDrawEventArgs e )
				{
					// Same steps as OnDrawVScroll, using the horizontal brushes and border color
					// from the control style.
					Rectangle r = e.Bounds;
					
					switch ( e.Element )
					{
						case IxvoTran.UI.WinForms.ScrollBarDrawElement.Background:

							Brush bg = calendar.ControlStyle.HScrollBarBackBrush.CreateGdiBrush(r);
							e.Graphics.FillRectangle(bg, r);
							bg.Dispose();

							break;
						case IxvoTran.UI.WinForms.ScrollBarDrawElement.BackgroundActive:

							bg = calendar.ControlStyle.HScrollBarBackBrushDark.CreateGdiBrush(r);
							e.Graphics.FillRectangle(bg, r);
							bg.Dispose();

							break;
						case IxvoTran.UI.WinForms.ScrollBarDrawElement.Thumb:
						case IxvoTran.UI.WinForms.ScrollBarDrawElement.ThumbMouseOver:
						case IxvoTran.UI.WinForms.ScrollBarDrawElement.ThumbPressed:
							{
								Brush thumbFill = null;

								switch (e.Element)
								{
									case IxvoTran.UI.WinForms.ScrollBarDrawElement.Thumb:
                    thumbFill = calendar.ControlStyle.HScrollBarFillBrush.CreateGdiBrush(r);
										break;
									case IxvoTran.UI.WinForms.ScrollBarDrawElement.ThumbMouseOver:
										thumbFill = calendar.ControlStyle.HScrollBarFillBrushOver.CreateGdiBrush(r);
										break;
									case IxvoTran.UI.WinForms.ScrollBarDrawElement.ThumbPressed:
										thumbFill = calendar.ControlStyle.HScrollBarFillBrushDown.CreateGdiBrush(r);
										break;
								}

                if (thumbFill != null)
                {
                    e.Graphics.FillRectangle(thumbFill, r);
                    thumbFill.Dispose();
                }

							  r.Width -= 1;
							  r.Height -= 1;
							  Pen pen = new Pen( calendar.ControlStyle.HScrollBarBorderColor );
							  e.Graphics.DrawRectangle( pen, r );
							  pen.Dispose();							  
							}
							break;
					}
				}
				
				// draws the flat navigation buttons
				private void OnDrawButton( object sender, IxvoTran.UI.WinForms.ButtonDrawEventArgs e )
				{
					IxvoTran.UI.WinForms.ButtonStates state = e.State;
					System.Drawing.Rectangle r = e.Bounds;

					Brush brush;
					
					// Pressed while the mouse is over the button uses the down brush; hover alone
					// and pressed alone both use the hover brush; any other state gets the normal
					// fill. The border is then drawn inside the bounds as for the scroll bars.
					if ( ( state & IxvoTran.UI.WinForms.ButtonStates.MouseOver ) > 0 &&
						( state & IxvoTran.UI.WinForms.ButtonStates.Pressed ) > 0 )
					{
						brush = calendar.ControlStyle.ButtonFillBrushDown.CreateGdiBrush(r);
					}
					else if ( ( state & IxvoTran.UI.WinForms.ButtonStates.MouseOver ) > 0 )
					{
						brush = calendar.ControlStyle.ButtonFillBrushOver.CreateGdiBrush(r);
					}
					else if ( ( state & IxvoTran.UI.WinForms.ButtonStates.Pressed ) > 0 )
					{
						brush = calendar.ControlStyle.ButtonFillBrushOver.CreateGdiBrush(r);
					}
					else
					{
						brush = calendar.ControlStyle.ButtonFillBrush.CreateGdiBrush(r);
					}

					e.Graphics.FillRectangle( brush, r );
					brush.Dispose();

					r.Width -= 1;
					r.Height -= 1;
					Pen pen = new Pen( calendar.ControlStyle.ButtonBorderColor );
					
					e.Graphics.DrawRectangle( pen, r );
					pen.Dispose();
				}

				#endregion
		
				#region properties

					// returns or sets the current scroll position. X - horz, Y - vert
					public System.Drawing.Point ScrollPosition
					{
						get
						{
							return calendar.Root.ScrollPosition;
						}
						set
						{
							// The request is compared before clamping, so a value equal to the
							// current root position returns early. Otherwise each axis is clamped
							// to 0 through the last page instead of being rejected as UpdateScroll
							// does, and the Scroll event is not raised.
							if ( calendar.Root.ScrollPosition.Equals( value ) ) return;

							int x = value.X;
							if ( x < 0 ) x = 0;
							// Example: with Maximum 29 and LargeChange 10, x is capped at 20.
							if ( x > hScroller.Maximum - hScroller.LargeChange + 1 ) x = hScroller.Maximum - hScroller.LargeChange + 1;
							int y = value.Y;
							if ( y < 0 ) y = 0;
							if ( y > vScroller.Maximum - vScroller.LargeChange + 1 ) y = vScroller.Maximum - vScroller.LargeChange + 1;

							hScroller.Value = x;
							vScroller.Value = y;
							
              // transfer scroll positions to the flat scrollbars
              hScrollerFlat.Value = hScroller.Value;
              vScrollerFlat.Value = vScroller.Value;

              UpdateHScrollPos();

							calendar.Invalidate();
						}
					} 

					// returns or sets the top date in the current view
					public int VScrollPos
					{
						get
						{
							return vScroller.Value;
						}
						set
						{
							// Clamps first, so UpdateScroll always accepts the value, moves the
							// bars and raises Scroll; VScroll itself is not raised because only
							// OnScroll raises it.
							if ( value < 0 ) value = 0;
							if ( value > vScroller.Maximum - vScroller.LargeChange + 1 ) value = vScroller.Maximum - vScroller.LargeChange + 1;

				      UpdateScroll(vScroller, value);							
						}
					} 

					// returns or sets the top date in the current view without scrolling
					public int VScrollPosNoMove
					{
						get
						{
							return vScroller.Value;
						}
						set
						{
							// Scrolls only when the value lies outside the window currently shown,
							// Value through Value+LargeChange-1. Example: Value 10 and LargeChange
							// 5 show 10 to 14; 12 changes nothing, while 15 scrolls so that 15
							// becomes the top.
							if ( value < vScroller.Value || value > vScroller.Value + vScroller.LargeChange - 1 )
							{
								this.VScrollPos = value;
							}							
						}
					}
        
					// horizontal scroller change
					public int HScrollPos
					{
						get
						{
							return hScroller.Value;
						}
						set
						{
							// Clamped to 0 through the last page, then applied by UpdateScroll,
							// which raises Scroll but not HScroll.
							if ( value < 0 ) value = 0;
							if ( value > hScroller.Maximum - hScroller.LargeChange + 1 ) value = hScroller.Maximum - hScroller.LargeChange + 1;

							UpdateScroll(hScroller, value);
						}
					}

					// returns or sets the right date in the current view without scrolling
					public int HScrollPosNoMove
					{
						get
						{
							return hScroller.Value;
						}
						set
						{
							// Same window test as VScrollPosNoMove, on the horizontal bar.
							if ( value < hScroller.Value || value > hScroller.Value + hScroller.LargeChange - 1 )
							{
								this.HScrollPos = value;
							}							
						}
					}

					// enables / disabled the horizontal scroller visiblity.
					public State HScrollerVisible
					{
						get
						{
							return hScrollBarVisible;
						}
						set
						{
							// Setting the same value returns early. The scroll bars are refreshed
							// before the buttons because the button layout reads the viewport,
							// which depends on bar visibility.
							if ( hScrollBarVisible == value )
							{
								return;
							}

							hScrollBarVisible = value;

            	RefreshScrollers();
							UpdateNavigationButtons();
						}
					}

					// enables / disabled the vertical scroller visiblity.
					public State VScrollerVisible
					{
						get
						{
							return vScrollBarVisible;
						}
						set
						{
							// Same steps as HScrollerVisible, for the vertical bar.
							if ( vScrollBarVisible == value )
							{
								return;
							}

							vScrollBarVisible = value;

            	RefreshScrollers();
							UpdateNavigationButtons();
						}
					}

					private bool IsHScrollerVisible
					{
						get
						{
							// The override comes first and the computed need is the fallback; the
							// visibility assignments in this class read these two properties.
							if (hScrollBarVisible == State.Enabled)	return true;
							if (hScrollBarVisible == State.Disabled) return false;
							
							return hScrollerVisible;
						}
					}

					private bool IsVScrollerVisible
					{
						get
						{
							if (vScrollBarVisible == State.Enabled) return true;
							if (vScrollBarVisible == State.Disabled) return false;

							return vScrollerVisible;
						}
					}

					private bool IsLeftButtonVisible
					{
						get
						{
							return leftButtonVisible;
						}
					}

					private bool IsFastLeftButtonVisible
					{
						get
						{
							return fastLeftButtonVisible;
						}
					}

					private bool IsRightButtonVisible
					{
						get
						{
							return rightButtonVisible;
						}
					}

					private bool IsFastRightButtonVisible
					{
						get
						{
							return fastRightButtonVisible;
						}
					}

					public int HScrollerSmallChange
					{
						get 
						{
							return hScrollerSmallChange;
						}
						set
						{
							// Only the standard bar gets the new step at once; the flat bar
							// receives it on the next RefreshScrollers, which also reapplies the
							// stored value.
							if (hScrollerSmallChange == value)
								return;

							hScrollerSmallChange = value;
							hScroller.SmallChange = value;
						}
					}

					public int VScrollerSmallChange
					{
						get 
						{
							return vScrollerSmallChange;
						}
						set
						{
							if (vScrollerSmallChange == value)
								return;

							vScrollerSmallChange = value;
							vScroller.SmallChange = value;
						}
					}
				#endregion

				#region public events
					// fires on whatever scrolling operation is perform.
					public event EventHandler Scroll
					{
						// Custom accessors keep handlers in the private delegate fields so that
						// UpdateScroll and SetScrollPositions can invoke them directly.
						add { ScrollEvent += value;	}
						remove { ScrollEvent -= value; }
					}

					// fires when moving the horizontal scroll position. not fired if it's set by assigning the HScrollPos property
					public event ScrollEventHandler HScroll
					{
						// Handlers get the bar's ScrollEventArgs unchanged, so NewValue is the
						// value the bar reported, before any clamping.
						add { HScrollEvent += value;	}
						remove { HScrollEvent -= value; }
					}

					// fires when moving the vertical scroll position. not fired if it's set by assigning the VScrollPos property
					public event ScrollEventHandler VScroll
					{
						add { VScrollEvent += value;	}
						remove { VScrollEvent -= value; }
					}
				#endregion

    }
