using System;
using IxvoTran.Drawing;
using Color = Xamarin.Forms.Color;
using Rectangle = Xamarin.Forms.Rectangle;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Defines the appearance of calendar items.
	/// </summary>
	public class ItemSettings
	{
		private EventHandler notifyChanged;
		private Calendar owner;
		private Style style;
		private Style selectedStyle;
		private Style pointedStyle;
		private Style selectedPointedStyle;

		private int itemSize;
		private int spacing;
		private int padding;
		/// <summary>
		/// Per-side paddings use -2 as "unspecified" because -1 is a real stored value meaning "use
		/// the general Padding".
		/// </summary>
		private int plPad;
		private int ptPad;
		private int prPad;
		private int pbPad;

		private State moreCue;
		private State continuationArrows;
		private State capIncSegs;
		private State enableItems;
		private ShadowStyle shadow;
		private Color shadowCol;
		private int shadowOff;

		private int moveBand;
		private int resizeBand;
		private int headerSize;

		private State recurrIcons;
		private State recurrExceptIcons;
		private State reminderIcons;
		private State defRender;
		private State resizeInd;

		internal ItemSettings(Calendar owner)
		{
			this.owner = owner;

			// A value of -1 (or -2 for the side paddings) marks a setting as unspecified, so its
			// getter falls back to the theme and then to a built-in default.
			this.itemSize = -1;
			this.spacing = -1;
			this.padding = -1;
			this.plPad = -2;
			this.ptPad = -2;
			this.prPad = -2;
			this.pbPad = -2;

			this.moreCue = State.Unspecified;
			this.continuationArrows = State.Unspecified;
			this.capIncSegs = State.Unspecified;
			this.enableItems = State.Unspecified;
			this.shadow = ShadowStyle.Unspecified;
			this.shadowCol = Colors.Empty;
			this.shadowOff = -1;

			this.moveBand = -1;
			this.resizeBand = -1;
			this.headerSize = -1;

			this.recurrIcons = State.Unspecified;
			this.recurrExceptIcons = State.Unspecified;
			this.reminderIcons = State.Unspecified;
			this.defRender = State.Unspecified;
			this.resizeInd = State.Unspecified;

			// Without an owner there is no theme, so the styles start empty and every getter
			// returns its built-in default.
			if (owner != null)
			{
				// init style properties
				this.style = new Style(owner.ThemeInternal().ItemSettings.Style);
				// Every style's Changed event is routed into SettingsChanged, so editing a style
				// in place also notifies the view.
				this.style.Changed += NotifyStyleChanged;
				this.selectedStyle = new Style(owner.ThemeInternal().ItemSettings.SelectedItemStyle);
				this.selectedStyle.Changed += NotifyStyleChanged;
				this.pointedStyle = new Style(owner.ThemeInternal().ItemSettings.PointedItemStyle);
				this.pointedStyle.Changed += NotifyStyleChanged;
				this.selectedPointedStyle = new Style(owner.ThemeInternal().ItemSettings.PointedSelectedItemStyle);
				this.selectedPointedStyle.Changed += NotifyStyleChanged;
				// update cascade styles when the theme changes
				owner.ThemeChanged += (sender, e) =>
				{
					// This handler stays subscribed for the owner's lifetime. It always reads the
					// current style fields, so it also covers styles assigned later through the
					// setters.
					if (this.owner != null)
					{
						this.style.SetCascadeStyle(this.owner.ThemeInternal().ItemSettings.Style);
						this.selectedStyle.SetCascadeStyle(this.owner.ThemeInternal().ItemSettings.SelectedItemStyle);
						this.pointedStyle.SetCascadeStyle(this.owner.ThemeInternal().ItemSettings.PointedItemStyle);
						this.selectedPointedStyle.SetCascadeStyle(this.owner.ThemeInternal().ItemSettings.PointedSelectedItemStyle);
					}
				};
			}
			else
			{
				this.style = new Style();
				this.selectedStyle = new Style();
				this.pointedStyle = new Style();
				this.selectedPointedStyle = new Style();
			}
		}

		/// <summary>
		/// Adapts a style's Changed event to SettingsChanged, and drops the style sender so
		/// listeners always receive this settings object.
		/// </summary>
		private void NotifyStyleChanged(object sender, EventArgs e)
		{
			OnSettingsChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Raises the SettingsChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnSettingsChanged(EventArgs e)
		{
			// The null check lets changes happen before anyone subscribes.
			if (notifyChanged != null)
				notifyChanged(this, e);
		}

		/// <summary>
		/// Returns every setting to its unspecified state through the public setters. Each setter
		/// raises SettingsChanged only when its value actually changes, so a reset can notify
		/// several times.
		/// </summary>
		internal void ResetSettings()
		{
			this.CapIncompleteSegments = State.Unspecified;
			this.EnableDefaultRendering = State.Unspecified;
			this.HeaderSize = -1;
			this.ItemsVisible = State.Unspecified;
			this.MoveBandSize = -1;
			this.ResizeBandSize = -1;
			this.Padding = -1;
			this.PaddingLeft = -2;
			this.PaddingTop = -2;
			this.PaddingRight = -2;
			this.PaddingBottom = -2;
			// The style objects are reset in place rather than replaced, so their subscriptions
			// and cascade links stay intact.
			this.pointedStyle.Reset();
			this.selectedPointedStyle.Reset();
			this.selectedStyle.Reset();
			this.ShadowColor = Colors.Empty;
			this.ShadowOffset = -1;
			this.ShadowStyle = ShadowStyle.Unspecified;
			this.ShowContinuationArrows = State.Unspecified;
			this.ShowMoreItemsCue = State.Unspecified;
			this.ShowRecurrenceExceptionIcons = State.Unspecified;
			this.ShowRecurrenceIcons = State.Unspecified;
			this.ShowReminderIcons = State.Unspecified;
			this.ShowResizeIndicator = State.Unspecified;
			this.Size = -1;
			this.Spacing = -1;
			this.style.Reset();
		}

		/// <summary>
		/// Shrinks the box by the resolved padding on each side, clamping width and height at zero.
		/// Example: a box at X=0 and width 10, with left 4 and right 8, moves to X=4 and gets width
		/// 0 rather than -2.
		/// </summary>
		internal Rectangle ApplyClientOffset(Rectangle bounds)
		{
			int left = this.LeftPadding;
			int top = this.TopPadding;
			int right = this.RightPadding;
			int bottom = this.BottomPadding;
			bounds.X += left;
			bounds.Width -= left + right;
			if (bounds.Width < 0)
				bounds.Width = 0;
			bounds.Y += top;
			bounds.Height -= top + bottom;
			if (bounds.Height < 0)
				bounds.Height = 0;

			return bounds;
		}

		/// <summary>
		/// Gets or sets the default style to apply to items.
		/// </summary>
		public Style Style
		{
			get { return this.style; }
			// The old style is unhooked and its cascade cleared before the swap. Otherwise edits
			// to a detached style would still raise SettingsChanged here and would keep following
			// the theme. The new instance inherits from the theme only when there is an owner.
			set
			{
				// Null is rejected because every getter consumer and the theme handler dereference
				// the style.
				if (value == null)
					throw new ArgumentNullException("value", String.Format(Resources.ExNullArgument, "value"));
				style.Changed -= NotifyStyleChanged;
				style.SetCascadeStyle(null);
				this.style = value;
				if (owner != null)
					style.SetCascadeStyle(owner.ThemeInternal().ItemSettings.Style);
				style.Changed += NotifyStyleChanged;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the style to apply to selected items.
		/// </summary>
		public Style SelectedItemStyle
		{
			get { return this.selectedStyle; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value", String.Format(Resources.ExNullArgument, "value"));
				selectedStyle.Changed -= NotifyStyleChanged;
				selectedStyle.SetCascadeStyle(null);
				this.selectedStyle = value;
				if (owner != null)
					selectedStyle.SetCascadeStyle(owner.ThemeInternal().ItemSettings.SelectedItemStyle);
				selectedStyle.Changed += NotifyStyleChanged;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the style to apply to pointed items.
		/// </summary>
		public Style PointedItemStyle
		{
			get { return this.pointedStyle; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value", String.Format(Resources.ExNullArgument, "value"));
				pointedStyle.Changed -= NotifyStyleChanged;
				pointedStyle.SetCascadeStyle(null);
				this.pointedStyle = value;
				if (owner != null)
					pointedStyle.SetCascadeStyle(owner.ThemeInternal().ItemSettings.PointedItemStyle);
				pointedStyle.Changed += NotifyStyleChanged;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the style to apply to pointed selected items.
		/// </summary>
		public Style PointedSelectedItemStyle
		{
			get { return this.selectedPointedStyle; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value", String.Format(Resources.ExNullArgument, "value"));
				selectedPointedStyle.Changed -= NotifyStyleChanged;
				selectedPointedStyle.SetCascadeStyle(null);
				this.selectedPointedStyle = value;
				if (owner != null)
					selectedPointedStyle.SetCascadeStyle(owner.ThemeInternal().ItemSettings.PointedSelectedItemStyle);
				selectedPointedStyle.Changed += NotifyStyleChanged;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the size of the item boxes, in pixels.
		/// 
		/// </summary>
		public int Size
		{
			get
			{
				// Resolution order is the explicit value, then the owner's theme, then the
				// built-in default.
				if (this.itemSize != -1)
					return this.itemSize;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.Size;
				else
					return 16;
			}
			set
			{
				// Only -1 is accepted below zero, as the "unspecified" marker. Any other negative
				// value throws.
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(
						"value", String.Format(Resources.ExBelowLowBound, value, "value", 0));
				// Assigning the current value is a no-op and raises no notification.
				if (itemSize == value)
					return;
				this.itemSize = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the empty vertical space between items rendered in same day, in pixels.
		/// 
		/// </summary>
		public int Spacing
		{
			get
			{
				if (this.spacing != -1)
					return this.spacing;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.Spacing;
				else
					return 2;
			}
			set
			{
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(
						"value", String.Format(Resources.ExBelowLowBound, value, "value", 0));
				if (spacing == value)
					return;
				this.spacing = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the size of the space between items and item content, in pixels.
		/// 
		/// </summary>
		public int Padding
		{
			get
			{
				if (this.padding != -1)
					return this.padding;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.Padding;
				else
					return 2;
			}
			set
			{
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(
						"value", String.Format(Resources.ExBelowLowBound, value, "value", 0));
				if (padding == value)
					return;
				this.padding = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the size of the space between left edge of item box and item content, in pixels.
		/// 
		/// </summary>
		public int PaddingLeft
		{
			get
			{
				if (this.plPad != -2)
					return this.plPad;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.PaddingLeft;
				else
					return -1;
			}
			set
			{
				// -2 (unspecified) and -1 (use general Padding) are the only values allowed below
				// zero.
				if (value != -2 && value < -1)
					throw new ArgumentOutOfRangeException(
						"value", String.Format(Resources.ExBelowLowBound, value, "value", -1));
				if (plPad == value)
					return;
				this.plPad = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the size of the space between top edge of item box and item content, in pixels.
		/// 
		/// </summary>
		public int PaddingTop
		{
			get
			{
				if (this.ptPad != -2)
					return this.ptPad;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.PaddingTop;
				else
					return -1;
			}
			set
			{
				if (value != -2 && value < -1)
					throw new ArgumentOutOfRangeException(
						"value", String.Format(Resources.ExBelowLowBound, value, "value", -1));
				if (ptPad == value)
					return;
				this.ptPad = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the size of the space between right edge of item box and item content, in pixels.
		/// 
		/// </summary>
		public int PaddingRight
		{
			get
			{
				if (this.prPad != -2)
					return this.prPad;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.PaddingRight;
				else
					return -1;
			}
			set
			{
				if (value != -2 && value < -1)
					throw new ArgumentOutOfRangeException(
						"value", String.Format(Resources.ExBelowLowBound, value, "value", -1));
				if (prPad == value)
					return;
				this.prPad = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the size of the space between bottom edge of item box and item content, in pixels.
		/// 
		/// </summary>
		public int PaddingBottom
		{
			get
			{
				if (this.pbPad != -2)
					return this.pbPad;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.PaddingBottom;
				else
					return -1;
			}
			set
			{
				if (value != -2 && value < -1)
					throw new ArgumentOutOfRangeException(
						"value", String.Format(Resources.ExBelowLowBound, value, "value", -1));
				if (pbPad == value)
					return;
				this.pbPad = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Side padding resolves in two steps. The side value -2 defers to the theme or the
		/// default, and the result -1 defers to the general Padding. Example: PaddingLeft left at
		/// -2 with no owner gives -1, so LeftPadding returns Padding, which is 2.
		/// </summary>
		internal int LeftPadding
		{
			get { return PaddingLeft != -1 ? PaddingLeft : Padding; }
		}

		internal int TopPadding
		{
			get { return PaddingTop != -1 ? PaddingTop : Padding; }
		}

		internal int RightPadding
		{
			get { return PaddingRight != -1 ? PaddingRight : Padding; }
		}

		internal int BottomPadding
		{
			get { return PaddingBottom != -1 ? PaddingBottom : Padding; }
		}

		/// <summary>
		/// Determines whether end user can view more items using the item more cue.
		/// 
		/// </summary>
		public State ShowMoreItemsCue
		{
			get
			{
				// State.Unspecified is the fallback marker for every State setting. Assigning it
				// clears an explicit choice.
				if (this.moreCue != State.Unspecified)
					return this.moreCue;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.ShowMoreItemsCue;
				else
					return State.Enabled;
			}
			set
			{
				if (moreCue == value)
					return;
				this.moreCue = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Determines whether the control displays continuation arrows on a day item box if part of the item is outside the item box.
		/// 
		/// </summary>
		public State ShowContinuationArrows
		{
			get
			{
				if (this.continuationArrows != State.Unspecified)
					return this.continuationArrows;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.ShowContinuationArrows;
				else
					return State.Enabled;
			}
			set
			{
				if (continuationArrows == value)
					return;
				this.continuationArrows = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Determines whether the control caps item boxes whose items were recently deleted or relocated in order to indicate their incomplete visual state, until the user refreshes the display.
		/// 
		/// </summary>
		public State CapIncompleteSegments
		{
			get
			{
				if (this.capIncSegs != State.Unspecified)
					return this.capIncSegs;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.CapIncompleteSegments;
				else
					return State.Disabled;
			}
			set
			{
				if (capIncSegs == value)
					return;
				this.capIncSegs = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Determines whether end user can view existing items by scrolling the visual time interval. Use this property to hide items in preview scenarios.
		/// 
		/// </summary>
		public State ItemsVisible
		{
			get
			{
				if (this.enableItems != State.Unspecified)
					return this.enableItems;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.ItemsVisible;
				else
					return State.Enabled;
			}
			set
			{
				if (enableItems == value)
					return;
				this.enableItems = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the style of the shadow rendered behind Calendar items.
		/// 
		/// </summary>
		public ShadowStyle ShadowStyle
		{
			get
			{
				if (this.shadow != ShadowStyle.Unspecified)
					return this.shadow;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.ShadowStyle;
				else
					return ShadowStyle.None;
			}
			set
			{
				if (shadow == value)
					return;
				this.shadow = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the color of the shadow rendered behind Calendar items.
		/// 
		/// </summary>
		public Color ShadowColor
		{
			get
			{
				// Colors.Empty marks the color as unspecified, so assigning it restores the
				// fallback chain.
				if (this.shadowCol != Colors.Empty)
					return this.shadowCol;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.ShadowColor;
				else
					return Color.FromRgba(0d, 0d, 0d, 0.4);
			}
			set
			{
				if (shadowCol == value)
					return;
				this.shadowCol = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets how far the shadow of calendar items is offset from the item box.
		/// 
		/// </summary>
		public int ShadowOffset
		{
			get
			{
				if (this.shadowOff != -1)
					return this.shadowOff;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.ShadowOffset;
				else
					return 3;
			}
			set
			{
				// The offset must be between 1 and 5 inclusive, or -1 for unspecified. Zero is
				// rejected.
				if (value != -1 && (value < 1 || value > 5))
					throw new ArgumentOutOfRangeException("value",
						String.Format(Resources.ExOutOfRange, value, "value", 1, 5));
				if (this.shadowOff == value)
					return;
				this.shadowOff = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the height of the item move band, in pixels.
		/// 
		/// </summary>
		public int MoveBandSize
		{
			get
			{
				if (this.moveBand != -1)
					return this.moveBand;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.MoveBandSize;
				else
					return 5;
			}
			set
			{
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(
						"value", String.Format(Resources.ExBelowLowBound, value, "value", 0));
				if (moveBand == value)
					return;
				this.moveBand = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the height of the item resize band, in pixels.
		/// 
		/// </summary>
		public int ResizeBandSize
		{
			get
			{
				if (this.resizeBand != -1)
					return this.resizeBand;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.ResizeBandSize;
				else
					return 5;
			}
			set
			{
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(
						"value", String.Format(Resources.ExBelowLowBound, value, "value", 0));
				if (resizeBand == value)
					return;
				this.resizeBand = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the size of the item header, in pixels.
		/// 
		/// </summary>
		public int HeaderSize
		{
			get
			{
				if (this.headerSize != -1)
					return this.headerSize;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.HeaderSize;
				else
					return 20;
			}
			set
			{
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(
						"value", String.Format(Resources.ExBelowLowBound, value, "value", 0));
				if (headerSize == value)
					return;
				this.headerSize = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Determines whether the control displays item recurrence icons.
		/// 
		/// </summary>
		public State ShowRecurrenceIcons
		{
			get
			{
				if (this.recurrIcons != State.Unspecified)
					return this.recurrIcons;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.ShowRecurrenceIcons;
				else
					return State.Enabled;
			}
			set
			{
				if (recurrIcons == value)
					return;
				this.recurrIcons = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Determines whether the control displays item recurrence exception icons.
		/// 
		/// </summary>
		public State ShowRecurrenceExceptionIcons
		{
			get
			{
				if (this.recurrExceptIcons != State.Unspecified)
					return this.recurrExceptIcons;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.ShowRecurrenceExceptionIcons;
				else
					return State.Enabled;
			}
			set
			{
				if (recurrExceptIcons == value)
					return;
				this.recurrExceptIcons = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Determines whether the control displays item reminder icons.
		/// 
		/// </summary>
		public State ShowReminderIcons
		{
			get
			{
				if (this.reminderIcons != State.Unspecified)
					return this.reminderIcons;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.ShowReminderIcons;
				else
					return State.Enabled;
			}
			set
			{
				if (reminderIcons == value)
					return;
				this.reminderIcons = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Determines whether items are rendered using default rendering. Use this
		/// property if you don't want to render items using ItemRender event handler.
		/// 
		/// </summary>
		public State EnableDefaultRendering
		{
			get
			{
				if (this.defRender != State.Unspecified)
					return this.defRender;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.EnableDefaultRendering;
				else
					return State.Enabled;
			}
			set
			{
				if (defRender == value)
					return;
				this.defRender = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the state of item resize indicator.
		/// 
		/// </summary>
		public State ShowResizeIndicator
		{
			get
			{
				if (this.resizeInd != State.Unspecified)
					return this.resizeInd;
				else if (owner != null)
					return owner.ThemeInternal().ItemSettings.ShowResizeIndicator;
				else
					return State.Enabled;
			}
			set
			{
				if (resizeInd == value)
					return;
				this.resizeInd = value;
				OnSettingsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when an item setting has changed.
		/// </summary>
		public event EventHandler SettingsChanged
		{
			// The explicit accessors keep handlers in a private field that OnSettingsChanged
			// invokes directly. Combine and Remove tolerate null, so the first add and the last
			// remove need no special case.
			add { notifyChanged = (EventHandler)System.Delegate.Combine(notifyChanged, value); }
			remove { notifyChanged = (EventHandler)System.Delegate.Remove(notifyChanged, value); }
		}
	}
}
