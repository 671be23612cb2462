using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Provides all data required for the ItemDraw event.
	/// </summary>
	public class ItemDrawContext
	{
		private Calendar calendar;
		private Item item;
		private IxvoTran.Drawing.IGraphics graphics;
		private Rectangle bounds;
		private IxvoTran.Scheduling.Style style;
		private bool isAllDayEvent;
		private bool isHorizontal;
		private bool startsHere;
		private bool endsHere;
		private bool isMilestone;
		private bool pointed;
		private IxvoTran.Drawing.Brush fill;

		/// <summary>
		/// Provides all data required for the ItemDraw event.
		/// </summary>
		internal ItemDrawContext(
			Calendar calendar,
			Item item,
			IxvoTran.Drawing.IGraphics graphics,
			Rectangle bounds,
			IxvoTran.Scheduling.Style style,
			bool isAllDayEvent,
			bool isHorizontal,
			bool startsHere,
			bool endsHere,
			bool isMilestone,
			bool pointed,
			IxvoTran.Drawing.Brush fill)
		{
			this.calendar = calendar;
			this.item = item;
			this.graphics = graphics;
			this.bounds = bounds;
			this.style = style;
			this.isAllDayEvent = isAllDayEvent;
			this.isHorizontal = isHorizontal;
			this.startsHere = startsHere;
			this.endsHere = endsHere;
			this.isMilestone = isMilestone;
			this.pointed = pointed;
			this.fill = fill;
		}

		/// <summary>
		/// Draws the item using its built-in visuals.
		/// </summary>
		public void DrawDefault()
		{
			Painter p = new Painter(this.graphics, Calendar.ImageList);
			DefaultItemViewer renderer = new DefaultItemViewer(p);
			renderer.Draw(this);
		}

		/// <summary>
		/// Draws the item using its built-in visuals at specified bounds.
		/// </summary>
		public void DrawDefault(Rectangle bounds)
		{
			// The stored bounds are swapped in temporarily so the default viewer draws at the
			// given rectangle, then restored.
			Rectangle dest = this.bounds;
			this.bounds = bounds;
			DrawDefault();
			this.bounds = dest;
		}

		/// <summary>
		/// Paints the item header border of the item.
		/// </summary>
		/// <param name="destination">Item copy of the bounds.</param>
		public void DrawHeaderBorder(Rectangle destination)
		{
			Painter p = new Painter(this.graphics, Calendar.ImageList);
			p.DrawHeaderBorder(destination, style);
		}

		/// <summary>
		/// Paints the border of the item.
		/// </summary>
		/// <param name="destination">Item copy of the bounds.</param>
		public void DrawBorder(Rectangle destination)
		{
			Painter p = new Painter(this.graphics, Calendar.ImageList);
			p.DrawBorder(destination, style);
		}

		/// <summary>
		/// Draws the item header text.
		/// </summary>
		/// <param name="destination">Destination rectangle of the text.</param>
		/// <param name="rotate">True if text will be rotated.</param>
		/// <returns>True if the header text must be painted or false if the header text is not enabled.</returns>
		public bool DrawHeaderText(ref Rectangle destination, 
			bool useSettings, bool rotate)
		{
			Painter p = new Painter(this.graphics, Calendar.ImageList);
			ItemSettings settings = Calendar.ItemSettings;

			// With useSettings false, drawing ignores EnableDefaultRendering and always happens.
			bool shouldRender = useSettings ? settings.EnableDefaultRendering == State.Enabled : true;

			if (rotate)
			{
                var rotatedDestination = destination;
                // Width and height are swapped because the text is drawn rotated a quarter turn.
                rotatedDestination.Width = destination.Height;
                rotatedDestination.Height = destination.Width;

                if (shouldRender)
					p.DrawHeaderTextRotated(Item.HeaderText, rotatedDestination, style);
			}
			else
			{
				if (shouldRender)
					p.DrawHeaderText(Item.HeaderText, destination, style);
			}
			
			return shouldRender;
		}

		/// <summary>
		/// Draws the item contents text.
		/// </summary>
		/// <param name="destination">Destination rectangle of the text.</param>
		/// <param name="rotate">True if text will be rotated.</param>
		/// <returns>True if the contents text must be painted or false if the contents text is not enabled.</returns>
		public bool DrawContentsText(ref Rectangle destination,
			bool useSettings, bool rotate)
		{
			Painter p = new Painter(this.graphics, Calendar.ImageList);
			ItemSettings settings = Calendar.ItemSettings;

			bool shouldRender = useSettings ? settings.EnableDefaultRendering == State.Enabled : true;

			if (rotate)
			{
                var rotatedDestination = destination;
                rotatedDestination.Width = destination.Height;
                rotatedDestination.Height = destination.Width;

                if (shouldRender)
					p.DrawContentsTextRotated(Item.DescriptionText, rotatedDestination, style);
			}
			else
			{
				if (shouldRender)
					p.DrawContentsText(Item.DescriptionText, destination, style);
			}

			return shouldRender;
		}

		/// <summary>
		/// Draws the formatted item contents text.
		/// </summary>
		/// <param name="destination">Destination rectangle of the text.</param>
		/// <returns>Always true.</returns>
		public bool DrawFormattedContentsText(ref Rectangle destination, bool useSettings)
		{
			Painter p = new Painter(this.graphics, Calendar.ImageList);

			p.DrawFormattedContentsText(Item.DescriptionText, destination, style);
			
			return true;
		}

		/// <summary>
		/// Draws an image.
		/// </summary>
		/// <remarks>The image is not resized. Alignment is relative to the image center.</remarks>
		public void DrawImage(System.Drawing.Image image, Rectangle bounds, IxvoTran.Drawing.ImageAlignment alignment)
		{
			ImageRenderer.DrawImage(this.graphics, image, bounds, alignment);
		}

		/// <summary>
		/// Draws the begin clock.
		/// </summary>
		/// <param name="destination">Destination rectangle of the icon.</param>
		public bool DrawStartClock(ref Rectangle destination, bool useSettings)
		{
			//	Bitmap of ClockBegin
			Bitmap bmpClockBegin = Calendar.Images["StartClock"] as Bitmap;
			Bitmap bmpClockMorningBegin = Calendar.Images["StartClockMorning"] as Bitmap;
			Image image = bmpClockBegin;
			// Items starting at hour 12 or later use the "StartClockMorning" image instead of
			// "StartClock".
			if(item.StartTime.Hour >= 12)	image = bmpClockMorningBegin;

            Painter painter = new Painter(this.graphics, Calendar.ImageList);
            ItemSettings settings = Calendar.ItemSettings;

            bool shouldRender = useSettings ? settings.EnableDefaultRendering == State.Enabled : true;
            bool shouldRenderClocks = false;

            // A clock appears only for timed items not starting exactly at midnight, unless
            // ShowClocks is Always.
            if (!item.AllDayEvent)
                if (!(item.StartTime.Hour == 0 && item.StartTime.Minute == 0))
                    shouldRenderClocks = true;

            if (settings.ShowClocks == ShowClocks.Always)
                shouldRenderClocks = true;

            // In right-to-left layout the start clock sits on the segment where the item ends
            // visually, so EndsHere is tested.
            if (Calendar.IsRightToLeft)
                shouldRenderClocks = shouldRenderClocks && this.EndsHere;
            else
                shouldRenderClocks = shouldRenderClocks && this.StartsHere;

            // Never overrides Always and the midnight rule; useSettings false then overrides
            // everything below.
            if (settings.ShowClocks == ShowClocks.Never)
                shouldRenderClocks = false;

            if (!useSettings)
                shouldRenderClocks = true;

            if (shouldRenderClocks)
            {
                if (IsHorizontal)
                {
                    if (Calendar.IsRightToLeft)
                    {
                        int width = image.Width;
                        int height = image.Height;

                        if (settings.ScaleClocks == State.Enabled & useSettings)
                        {
                            // Scaled clocks become a square 4 pixels smaller than the row height,
                            // e.g. an 18-pixel row gives a 14x14 clock.
                            width = destination.Height - 4;
                            height = destination.Height - 4;
                        }

                        Rectangle rect = Rectangle.Empty;
                        rect = new Rectangle(
                            destination.Right - width - 2,
                            destination.Top + destination.Height / 2 - height / 2,
                            width, height);

                        if (shouldRender)
                            painter.DrawClock(rect, image, item.StartTime, style);


                        // The consumed space, clock width plus a 2-pixel gap, is removed from the
                        // destination so later text and icons do not overlap the clock.
                        destination.Width -= width + 2;
                    }
                    else
                    {
                        int width = image.Width;
                        int height = image.Height;

                        if (settings.ScaleClocks == State.Enabled & useSettings)
                        {
                            width = destination.Height - 4;
                            height = destination.Height - 4;
                        }

                        Rectangle rect = Rectangle.Empty;
                        rect = new Rectangle(
                                            destination.Left + 2,
                                            destination.Top + destination.Height / 2 - height / 2,
                                            width, height);

                        if (shouldRender)
                            painter.DrawClock(rect, image, item.StartTime, style);


                        // In left-to-right layout the clock occupies the left edge, so the
                        // remaining area shifts right as well as narrowing.
                        destination.X += width + 2;
                        destination.Width -= width + 2;
                    }
                }
                else
                {
                    int width = image.Width;
                    int height = image.Height;

                    if (settings.ScaleClocks == State.Enabled & useSettings)
                    {
                        width = destination.Width - 4;
                        height = destination.Width - 4;
                    }

                    Rectangle rect = Rectangle.Empty;
                    rect = new Rectangle(
                                        destination.Left + destination.Width / 2 - width / 2,
                                        destination.Top + 2,
                                        width, height);
                    if (shouldRender)
                        painter.DrawClock(rect, image, item.StartTime, style);

                    // In vertical items the start clock is stacked at the top and the area below
                    // it remains for content.
                    destination.Y += height + 2;
                    destination.Height -= height + 2;
                }

                // Space is reserved even when shouldRender is false, so the layout is identical
                // whether or not drawing happens.
                return shouldRender;
            }
            return false;
		}

		/// <summary>
		/// Draws the end clock.
		/// </summary>
		/// <param name="destination">Destination rectangle of the icon.</param>
		public bool DrawEndClock(ref Rectangle destination, bool useSettings)
		{
			//	Bitmap of ClockEnd
			Bitmap bmpClockEnd = Calendar.Images["EndClock"] as Bitmap;
			Bitmap bmpClockMorningEnd = Calendar.Images["EndClockMorning"] as Bitmap;
			Image image = bmpClockEnd;
			if(item.EndTime.Hour >= 12)	image = bmpClockMorningEnd;

            Painter painter = new Painter(this.graphics, Calendar.ImageList);
            ItemSettings settings = Calendar.ItemSettings;

            bool shouldRender = useSettings ? settings.EnableDefaultRendering == State.Enabled : true;
            bool shouldRenderClocks = false;

            if (!item.AllDayEvent)
                if (!(item.EndTime.Hour == 0 && item.EndTime.Minute == 0))
                    shouldRenderClocks = true;

            if (settings.ShowClocks == ShowClocks.Always)
                shouldRenderClocks = true;

            // Mirrors DrawStartClock: in right-to-left layout the end clock belongs on the segment
            // where the item starts.
            if (Calendar.IsRightToLeft)
                shouldRenderClocks = shouldRenderClocks && this.StartsHere;
            else
                shouldRenderClocks = shouldRenderClocks && this.EndsHere;

            if (settings.ShowClocks == ShowClocks.Never)
                shouldRenderClocks = false;

            if (!useSettings)
                shouldRenderClocks = true;

            if (shouldRenderClocks)
            {
                if (IsHorizontal)
                {
                    if (Calendar.IsRightToLeft)
                    {
                        int width = image.Width;
                        int height = image.Height;

                        if (settings.ScaleClocks == State.Enabled & useSettings)
                        {
                            width = destination.Height - 4;
                            height = destination.Height - 4;
                        }

                        Rectangle rect = Rectangle.Empty;
                        rect = new Rectangle(
                            destination.Left + 2,
                            destination.Top + destination.Height / 2 - height / 2,
                            width, height);

                        if (shouldRender)
                            painter.DrawClock(rect, image, item.EndTime, style);


                        // In right-to-left layout the end clock takes the left edge, so the
                        // remaining area shifts right.
                        destination.X += width + 2;
                        destination.Width -= width + 2;
                    }
                    else
                    {
                        int width = image.Width;
                        int height = image.Height;

                        if (settings.ScaleClocks == State.Enabled & useSettings)
                        {
                            width = destination.Height - 4;
                            height = destination.Height - 4;
                        }

                        Rectangle rect = Rectangle.Empty;
                        rect = new Rectangle(
                                            destination.Right - width - 2,
                                            destination.Top + destination.Height / 2 - height / 2,
                                            width, height);

                        if (shouldRender)
                            painter.DrawClock(rect, image, item.EndTime, style);


                        destination.Width -= width + 2;
                    }
                }
                else
                {
                    int width = image.Width;
                    int height = image.Height;

                    if (settings.ScaleClocks == State.Enabled & useSettings)
                    {
                        width = destination.Width - 4;
                        height = destination.Width - 4;
                    }

                    Rectangle rect = Rectangle.Empty;
                    rect = new Rectangle(
                                        destination.Left + destination.Width / 2 - width / 2,
                                        destination.Bottom - height - 2,
                                        width, height);
                    if (shouldRender)
                        painter.DrawClock(rect, image, item.EndTime, style);

                    // The end clock sits at the bottom of vertical items, so only the height
                    // shrinks.
                    destination.Height -= height + 2;
                }

                return shouldRender;
            }
            else
                return false;
		}

		/// <summary>
		/// Draws the icon of an item with recurrence.
		/// </summary>
		/// <param name="destination">Destination rectangle of the icon.</param>
		public bool DrawRecurrenceIcon(ref Rectangle destination, bool useSettings)
		{
			Bitmap bmpRecurrence = Calendar.Images["Recurring"] as Bitmap;
			Bitmap bmpException = Calendar.Images["RecurrenceException"] as Bitmap;

			ItemSettings settings = Calendar.ItemSettings;
			bool shouldRender = useSettings ? settings.EnableDefaultRendering == State.Enabled : true;
			Image image = null;
			// Only occurrences and exceptions of a recurrence get an icon; other items return
			// false and leave destination untouched.
			if(item.RecurrenceState == RecurrenceState.Occurrence || item.RecurrenceState == RecurrenceState.Exception)
			{
				bool shouldRenderIcon = false;

				switch(item.RecurrenceState)
				{
					case RecurrenceState.Occurrence:
						image = bmpRecurrence;
						if(settings.ShowRecurrenceIcons == State.Enabled || !useSettings)
							shouldRenderIcon = true;
						break;
					case RecurrenceState.Exception:
						image = bmpException;
						if(settings.ShowRecurrenceExceptionIcons == State.Enabled || !useSettings)
							shouldRenderIcon = true;
						break;
				}

				if(shouldRenderIcon)
				{
					if(IsHorizontal)
					{
						if(Calendar.IsRightToLeft)
						{
							if(shouldRender)
								graphics.DrawImage(image, 
									destination.Right - image.Width - 2,
									destination.Top + destination.Height / 2 - image.Height / 2);

							destination.Width -= image.Width + 2;
						}
						else
						{
							if(shouldRender)
								graphics.DrawImage(image, 
									destination.Left + 2,
									destination.Top + destination.Height / 2 - image.Height / 2);

							destination.X += image.Width + 2;
							destination.Width -= image.Width + 2;
						}
					}
					else
					{
						if(shouldRender)
							graphics.DrawImage(image, 
								destination.Left + destination.Width / 2 - image.Width / 2,
								destination.Top + 2);
					
						destination.Y += image.Height + 2;
						destination.Height -= image.Height + 2;
					}
				}

				// True only when an icon applied and default rendering is active.
				return shouldRenderIcon && shouldRender;
			}
			else
				return false;
		}

		/// <summary>
		/// Draws the icon of an item with alarm.
		/// </summary>
		/// <param name="destination">Destination rectangle of the icon.</param>
		public bool DrawReminderIcon(ref Rectangle destination, bool useSettings)
		{
			ItemSettings settings = Calendar.ItemSettings;
			bool shouldRender = useSettings ? settings.EnableDefaultRendering == State.Enabled : true;

			if(item.Reminder != null)
			{
				Image image = Calendar.Images["Reminder"] as Bitmap;

				// As with the other icons, ShowReminderIcons applies only when useSettings is
				// true.
				if(settings.ShowReminderIcons == State.Enabled || !useSettings)
				{
					if(IsHorizontal)
					{
						if(Calendar.IsRightToLeft)
						{
							if(shouldRender)
								graphics.DrawImage(image, 
									destination.Right - image.Width - 2,
									destination.Top + destination.Height / 2 - image.Height / 2);

							destination.Width -= image.Width + 2;
						}
						else
						{
							if(shouldRender)
								graphics.DrawImage(image, 
									destination.Left + 2,
									destination.Top + destination.Height / 2 - image.Height / 2);

							destination.X += image.Width + 2;
							destination.Width -= image.Width + 2;
						}
					}
					else
					{
						if(shouldRender)
							graphics.DrawImage(image, 
								destination.Left + destination.Width / 2 - image.Width / 2,
								destination.Top + 2);
					
						destination.Y += image.Height + 2;
						destination.Height -= image.Height + 2;
					}
				}

				// Returns shouldRender for any item with a reminder, even when the icon is hidden
				// and no space was taken.
				return shouldRender;
			}
			else
				return false;
		}

		/// <summary>
		/// Gets the calendar that owns the item.
		/// </summary>
		public Calendar Calendar
		{
			get { return calendar; }
		}

		/// <summary>
		/// Gets the item.
		/// </summary>
		public Item Item
		{
			get { return item; }
		}

		/// <summary>
		/// Gets or sets the graphics context.
		/// </summary>
		public IxvoTran.Drawing.IGraphics Graphics
		{
			get { return graphics; }
			set { graphics = value; }
		}
		/// <summary>
		/// Gets the item bounds.
		/// </summary>
		public Rectangle Bounds
		{
			get { return bounds; }
		}
		/// <summary>
		/// Gets the item style.
		/// </summary>
		public IxvoTran.Scheduling.Style Style
		{
			get { return style; }
		}
		/// <summary>
		/// Gets a value indicating whether the item is all-day event.
		/// </summary>
		public bool IsAllDayEvent
		{
			get {return isAllDayEvent;}
		}
		/// <summary>
		/// Gets a value indicating whether the item is horizontal.
		/// </summary>
		public bool IsHorizontal
		{
			get {return isHorizontal;}
		}
		/// <summary>
		/// Gets a value indicating whether the item starts at this column.
		/// </summary>
		public bool StartsHere
		{
			get {return startsHere;}
		}
		/// <summary>
		/// Gets a value indicating whether the item ends at this column.
		/// </summary>
		public bool EndsHere
		{
			get {return endsHere;}
		}
		/// <summary>
		/// Gets a value indicating whether the item is a milestone.
		/// </summary>
		public bool IsMilestone
		{
			get {return isMilestone;}
		}
		/// <summary>
		/// Gets a value indicating whether the item has the mouse over it.
		/// </summary>
		public bool Pointed
		{
			get {return pointed;}
		}

		internal IxvoTran.Drawing.Brush FillBrush
		{
			get { return fill; }
		}
	}
}
