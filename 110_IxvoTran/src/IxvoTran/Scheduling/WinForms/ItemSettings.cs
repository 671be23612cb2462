using System;
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Holds item-related settings of the Calendar schedule view.
	/// </summary>
	[TypeConverter (typeof(ExpandableObjectConverter))]
	public class ItemSettings
	{
		/// <summary>
		/// Every field below holds only this object's own override. Each public getter returns the
		/// override if set, else the owner's theme value, else a fixed default when there is no
		/// owner.
		/// </summary>
		private Calendar owner;
		private Style style;
		private Style selectedItemStyle;
		private Style pointedItemStyle;

        private Style pointedSelectedItemStyle;
		/// <summary>
		/// size, spacing, padding, shadowOffset and the band and header sizes use -1 as "not set".
		/// The four side paddings use -2 instead, because -1 is a valid side value meaning "use
		/// Padding".
		/// </summary>
		private int size;
		private int spacing;
		private int padding;

		private int paddingLeft;
		private int paddingTop;
		private int paddingRight;
		private int paddingBottom;

		private State showContinuationArrows;
		private State capIncompleteSegments;
		private State showMoreItemsCue;

		private State itemsVisible;

		private ShadowStyle shadowStyle;
		private Color shadowColor;
		private int shadowOffset;

		private int moveBandSize, resizeBandSize, headerSize;

		private State useStyledText;

		private ShowClocks showClocks;
		private State useExtendedStyles;
		private State showRecurrenceIcons;
		private State showRecurrenceExceptionIcons;
		private State showReminderIcons;
		private State scaleClocks;

		private State enableDefaultRendering;

		/// <summary>
		/// The owner may be null. Without an owner the styles start empty, there is no theme to
		/// fall back on, and the getters return their fixed defaults.
		/// </summary>
		internal ItemSettings (Calendar owner)
		{
			this.owner = owner;
			size = -1;
			spacing = -1;
			padding = -1;
			paddingLeft = -2;
			paddingTop = -2;
			paddingRight = -2;
			paddingBottom = -2;
			showMoreItemsCue = State.Unspecified;
			showContinuationArrows = State.Unspecified;
			capIncompleteSegments = State.Unspecified;
			itemsVisible = State.Unspecified;
			shadowStyle = ShadowStyle.Unspecified;
			shadowColor = Color.Empty;
			shadowOffset = -1;
			moveBandSize = -1;
			resizeBandSize = -1;
			headerSize = -1;
			useStyledText = State.Unspecified;
			showClocks = ShowClocks.Unspecified;
			useExtendedStyles = State.Unspecified;
			showRecurrenceIcons = State.Unspecified;
			showRecurrenceExceptionIcons = State.Unspecified;
			showReminderIcons = State.Unspecified;
			scaleClocks = State.Unspecified;
			enableDefaultRendering = State.Unspecified;

			// Each style is built from the matching theme style and then listens for changes, so
			// edits inside a style raise SettingsChanged too.
			if (owner != null)
			{
				style = new Style (owner.CalendarTheme.ItemSettings.Style);
				style.Changed += new EventHandler(OnSettingsChanged);

				selectedItemStyle = new Style (owner.CalendarTheme.ItemSettings.SelectedItemStyle);
				selectedItemStyle.Changed += new EventHandler(OnSettingsChanged);

				pointedItemStyle = new Style (owner.CalendarTheme.ItemSettings.PointedItemStyle);
				pointedItemStyle.Changed += new EventHandler(OnSettingsChanged);

				pointedSelectedItemStyle = new Style (owner.CalendarTheme.ItemSettings.PointedSelectedItemStyle);
				pointedSelectedItemStyle.Changed += new EventHandler(OnSettingsChanged);

                // Subscribing here means theme switches re-point the style cascades (see
                // OnThemeChanged). Only the owner-backed instance subscribes.
                owner.ThemeChanged += OnThemeChanged;
			}
			else
			{
				style = new Style();
				selectedItemStyle = new Style();
				pointedItemStyle = new Style();
				pointedSelectedItemStyle = new Style();
			}
		}

		/// <summary>
		/// This is true when at least one setting differs from its unset state. The owner can use
		/// it to skip serializing the whole settings object.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return ShouldSerializeCapIncompleteSegments() ||
				ShouldSerializeEnableDefaultRendering() ||
				ShouldSerializeHeaderSize() ||
				ShouldSerializeItemsVisible() ||
				ShouldSerializeMoveBandSize() ||
				ShouldSerializePadding() ||
				ShouldSerializePaddingLeft() ||
				ShouldSerializePaddingTop() ||
				ShouldSerializePaddingRight() ||
				ShouldSerializePaddingBottom() ||
				ShouldSerializePointedItemStyle() ||
				ShouldSerializePointedSelectedItemStyle() ||
				ShouldSerializeResizeBandSize() ||
				ShouldSerializeScaleClocks() ||
				ShouldSerializeSelectedItemStyle() ||
				ShouldSerializeShadowColor() ||
				ShouldSerializeShadowOffset() ||
				ShouldSerializeShadowStyle() ||
				ShouldSerializeShowClocks() ||
				ShouldSerializeShowContinuationArrows() ||
				ShouldSerializeShowMoreItemsCue() ||
				ShouldSerializeShowRecurrenceExceptionIcons() ||
				ShouldSerializeShowRecurrenceIcons() ||
				ShouldSerializeShowReminderIcons() ||
				ShouldSerializeSize() ||
				ShouldSerializeSpacing() ||
				ShouldSerializeStyle() ||
				ShouldSerializeUseExtendedStyles() ||
				ShouldSerializeUseStyledText();
		}

		/// <summary>
		/// Each reset goes through the property setter, so SettingsChanged fires once for every
		/// value that actually changes. The style resets change the existing Style objects in place
		/// and keep the same instances.
		/// </summary>
		internal void Reset()
		{
			ResetCapIncompleteSegments();
			ResetEnableDefaultRendering();
			ResetHeaderSize();
			ResetItemsVisible();
			ResetMoveBandSize();
			ResetPadding();
			ResetPaddingLeft();
			ResetPaddingTop();
			ResetPaddingRight();
			ResetPaddingBottom();
			ResetPointedItemStyle();
			ResetPointedSelectedItemStyle();
			ResetResizeBandSize();
			ResetScaleClocks();
			ResetSelectedItemStyle();
			ResetShadowColor();
			ResetShadowOffset();
			ResetShadowStyle();
			ResetShowClocks();
			ResetShowContinuationArrows();
			ResetShowMoreItemsCue();
			ResetShowRecurrenceExceptionIcons();
			ResetShowRecurrenceIcons();
			ResetShowReminderIcons();
			ResetSize();
			ResetSpacing();
			ResetStyle();
			ResetUseExtendedStyles();
			ResetUseStyledText();
		}

		/// <summary>
		/// This adapts the Style.Changed event signature so nested style edits reach the same
		/// notification path as direct property sets.
		/// </summary>
		private void OnSettingsChanged ( object sender, EventArgs e )
		{
			OnSettingsChanged ( EventArgs.Empty );
		}

		/// <summary>
		/// This only swaps the cascade source of the current styles, so values set directly on them
		/// survive a theme change. The scalar getters read the theme on every access and need no
		/// update here.
		/// </summary>
		private void OnThemeChanged(object sender, System.EventArgs e)
		{
			if (owner != null)
			{
				style.SetCascadeStyle(owner.CalendarTheme.ItemSettings.Style);
				selectedItemStyle.SetCascadeStyle(owner.CalendarTheme.ItemSettings.SelectedItemStyle);
				pointedItemStyle.SetCascadeStyle(owner.CalendarTheme.ItemSettings.PointedItemStyle);
				pointedSelectedItemStyle.SetCascadeStyle(owner.CalendarTheme.ItemSettings.PointedSelectedItemStyle);
			}
		}

		/// <summary>
		/// Fires after some setting has been changed.
		/// </summary>
		protected virtual void OnSettingsChanged(EventArgs e)
		{
			if (SettingsChanged != null)
				SettingsChanged(this, e);
		}

		/// <summary>
		/// This shrinks bounds by the effective padding on each side and clamps width and height at
		/// zero, so small cells never produce negative sizes.
		/// </summary>
		internal Rectangle InsetByPadding ( Rectangle bounds )
		{
			// Each side is resolved through the Real* properties. A side of -1 means "use
			// Padding".
			int pl = RealPaddingLeft;
			int pt = RealPaddingTop;
			int pr = RealPaddingRight;
			int pb = RealPaddingBottom;

			bounds.X += pl;
			bounds.Width -= pl + pr;

			// For example, a width of 10 with left padding 4 and right padding 8 gives -2, which
			// is clamped to 0. X is still moved by 4.
			if (bounds.Width < 0)
				bounds.Width = 0;

			bounds.Y += pt;
			bounds.Height -= pt + pb;

			if (bounds.Height < 0)
				bounds.Height = 0;

			return bounds;
		}

		/// <summary>
		/// Gets or sets the appearance <see cref="Style"/> used to paint schedule
		/// items that don't have a distinct style assigned to them.
		/// </summary>
		[Description("The appearance Style used to paint schedule items that don't have a distinct style assigned to them.")]
		public Style Style
		{
			get { return style; }

			// Null is rejected, so the style fields are never null after construction.
			set
			{
				if (value == null)
					throw new ArgumentNullException(
						StringResources.GetString(22389),
						MessageFormatter.Format(StringResources.GetString(22393), new object[1] {StringResources.GetString(22336)}));
				
                // Detaching and clearing the cascade on the old style stops it from raising events
                // here and from following the theme once it is replaced.
                style.Changed -= OnSettingsChanged;
                style.SetCascadeStyle(null);
                style = value;
                if (owner != null)
                {
                    // The new style is cascaded from the theme's style, so its unset attributes
                    // come from the theme.
                    style.SetCascadeStyle(owner.CalendarTheme.ItemSettings.Style);
                }
                style.Changed += OnSettingsChanged;
				// This fires even if the same instance is assigned again.
				OnSettingsChanged (EventArgs.Empty);
			}
		}
		/// <summary>
		/// Delegates to the style itself. A style with no own attributes is not serialized.
		/// </summary>
		bool ShouldSerializeStyle()
		{
			return style.ShouldSerialize ();
		}
		void ResetStyle()
		{
			style.Reset ();
		}

		/// <summary>
		/// Gets or sets the <see cref="Style"/> used to paint selected schedule items.
		/// </summary>
		[Description("The Style used to paint selected schedule items.")]
		public Style SelectedItemStyle
		{
			get { return selectedItemStyle; }
			set
			{
				if (value == null)
					throw new ArgumentNullException(
						StringResources.GetString(22159),
						MessageFormatter.Format(StringResources.GetString(22089), new object[1] {StringResources.GetString(22250)}));
				
				// Same replacement order as Style: detach and decouple the old style, then cascade
				// and attach the new one.
				selectedItemStyle.Changed -= OnSettingsChanged;
				selectedItemStyle.SetCascadeStyle (null);
				selectedItemStyle = value;
                if (owner != null)
                {
                    selectedItemStyle.SetCascadeStyle(owner.CalendarTheme.ItemSettings.SelectedItemStyle);
                }
				selectedItemStyle.Changed += OnSettingsChanged;
				OnSettingsChanged (EventArgs.Empty);
			}
		}
		bool ShouldSerializeSelectedItemStyle()
		{
			return selectedItemStyle.ShouldSerialize ();
		}
		void ResetSelectedItemStyle()
		{
			selectedItemStyle.Reset ();
		}

		/// <summary>
		/// Gets or sets the <see cref="Style"/> used to paint pointed schedule items.
		/// </summary>
		[Description("The Style used to paint pointed schedule items.")]
		public Style PointedItemStyle
		{
			get { return pointedItemStyle; }
			set
			{
				if (value == null)
					throw new ArgumentNullException(
						StringResources.GetString(22121),
						MessageFormatter.Format(StringResources.GetString(22035), new object[1] {StringResources.GetString(22138)}));
				
				// Same replacement order as Style: detach and decouple the old style, then cascade
				// and attach the new one.
				pointedItemStyle.Changed -= OnSettingsChanged;
				pointedItemStyle.SetCascadeStyle (null);
				pointedItemStyle = value;
                if (owner != null)
                {
                    pointedItemStyle.SetCascadeStyle(owner.CalendarTheme.ItemSettings.PointedItemStyle);
                }
				pointedItemStyle.Changed += OnSettingsChanged;
				OnSettingsChanged (EventArgs.Empty);
			}
		}
		bool ShouldSerializePointedItemStyle()
		{
			return pointedItemStyle.ShouldSerialize ();
		}
		void ResetPointedItemStyle()
		{
			pointedItemStyle.Reset ();
		}

		/// <summary>
		/// Gets or sets the <see cref="Style"/> used to paint schedule items,
		/// which are pointed with the mouse and selected at the same time.
		/// </summary>
		[Description("The Style used to paint schedule items, which are pointed with the mouse and selected at the same time.")]
		public Style PointedSelectedItemStyle
		{
			get { return pointedSelectedItemStyle; }
			set
			{
				if (value == null)
					throw new ArgumentNullException(
						StringResources.GetString(22050),
						MessageFormatter.Format(StringResources.GetString(21414), new object[1] {StringResources.GetString(22020)}));
				
				// Same replacement order as Style: detach and decouple the old style, then cascade
				// and attach the new one.
				pointedSelectedItemStyle.Changed -= OnSettingsChanged;
				pointedSelectedItemStyle.SetCascadeStyle (null);
				pointedSelectedItemStyle = value;
                if (owner != null)
                {
                    pointedSelectedItemStyle.SetCascadeStyle(owner.CalendarTheme.ItemSettings.PointedSelectedItemStyle);
                }
				pointedSelectedItemStyle.Changed += OnSettingsChanged;
				OnSettingsChanged (EventArgs.Empty);
			}
		}
		bool ShouldSerializePointedSelectedItemStyle()
		{
			return pointedSelectedItemStyle.ShouldSerialize ();
		}
		void ResetPointedSelectedItemStyle()
		{
			pointedSelectedItemStyle.Reset ();
		}

		/// <summary>
		/// Gets or sets the size of displayed schedule items. The value -1 is used
		/// to set this property back to its default run-time value, or to specify that
		/// the item size specified by the calendar settings should be used.
		/// </summary>
		[Description("The size of schedule items drawn in the calendar.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Size
		{
			// Without an override or an owner, items are 16 units.
			get
			{
				if (size != -1)
					return size;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.Size;
				return 16;
			}
			set
			{
				// -1 is accepted as "unset". Any other negative value throws.
				if (value != -1)
					if (value < 0)
						ScheduleHelpers.ThrowArgumentOutOfRange(
							StringResources.GetString(21343),
							MessageFormatter.Format(StringResources.GetString(21313), new object[3] {value, StringResources.GetString(21332), 0}));
				
				// The event is raised only on an actual change, so assigning the current value is
				// silent.
				if (size != value)
				{
					size = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}
		bool ShouldSerializeSize()
		{
			return size != -1;
		}
		void ResetSize()
		{
			Size = -1;
		}

		/// <summary>
		/// Gets or sets the amount of space between adjacent items. The default
		/// value is 2. The value -1 is used to set this property back to its default
		/// run-time value, or to specify that the item spacing specified by the
		/// calendar settings should be used.
		/// </summary>
		[Description("The amount of space between adjacent items.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Spacing
		{
			// Without an override or an owner, spacing is 2.
			get
			{
				if (spacing != -1)
					return spacing;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.Spacing;
				return 2;
			}
			set
			{
				if (value != -1)
					if (value < 0)
						ScheduleHelpers.ThrowArgumentOutOfRange(
							StringResources.GetString(21223),
							MessageFormatter.Format(StringResources.GetString(21217), new object[3] {value, StringResources.GetString(21349), 0}));
				
				if (spacing != value)
				{
					spacing = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeSpacing()
		{
			return spacing != -1;
		}
		void ResetSpacing()
		{
			Spacing = -1;
		}

		/// <summary>
		/// Gets or sets the amount of empty space between displayed schedule items
		/// and the lines that frame the cells that contain them. The default value is 2.
		/// The value -1 is used to set this property back to its default run-time value, or to
		/// specify that the item padding specified by the calendar settings should be used.
		/// </summary>
		[Description("The amount of space between each item and the frame lines of the calendar cell that contains the item.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Padding
		{
			// Without an override or an owner, padding is 2. It is the fallback for every side
			// whose value resolves to -1.
			get
			{
				if (padding != -1)
					return padding;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.Padding;
				return 2;
			}
			set
			{
				if (value != -1)
					if (value < 0)
						ScheduleHelpers.ThrowArgumentOutOfRange(
							StringResources.GetString(21165),
							MessageFormatter.Format(StringResources.GetString(21079), new object[3] {value, StringResources.GetString(21127), 0}));
				
				if (padding != value)
				{
					padding = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializePadding()
		{
			return padding != -1;
		}
		void ResetPadding()
		{
			Padding = -1;
		}

		/// <summary>
		/// Gets or sets the amount of empty space between the left side
		/// of displayed schedule item and the left line of the calendar cell
		/// that contains them. The value -2 is used to set this property back to
		/// its default run-time value, or to specify that the item left padding
		/// specified by the calendar settings should be used.
		/// </summary>
		[Description("The amount of space between the left side of an item and left frame line of the calendar cell that contains the item.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int PaddingLeft
		{
			// The fallback -1 is passed through RealPaddingLeft, so an unset side ends up using
			// Padding.
			get
			{
				if (paddingLeft != -2)
					return paddingLeft;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.PaddingLeft;
				return -1;
			}
			set
			{
				// -2 means "unset" and -1 means "use Padding". Values below -1 other than -2
				// throw.
				if (value != -2)
					if (value < -1)
						ScheduleHelpers.ThrowArgumentOutOfRange(
							StringResources.GetString(21100),
							MessageFormatter.Format(StringResources.GetString(21014), new object[3] {value, StringResources.GetString(21119), -1}));
				
				if (paddingLeft != value)
				{
					paddingLeft = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializePaddingLeft()
		{
			return paddingLeft != -2;
		}
		void ResetPaddingLeft()
		{
			PaddingLeft = -2;
		}

		/// <summary>
		/// Gets or sets the amount of empty space between the top side
		/// of displayed schedule item and the top line of the calendar
		/// cell that contains them. The value -2 is used to set this property back to
		/// its default run-time value, or to specify that the item top padding
		/// specified by the calendar settings should be used.
		/// </summary>
		[Description("The amount of space between the top side of an item and top frame line of the calendar cell that contains the item.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int PaddingTop
		{
			get
			{
				if (paddingTop != -2)
					return paddingTop;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.PaddingTop;
				return -1;
			}
			set
			{
				if (value != -2)
					if (value < -1)
						ScheduleHelpers.ThrowArgumentOutOfRange(
							StringResources.GetString(24010),
							MessageFormatter.Format(StringResources.GetString(24052), new object[3] {value, StringResources.GetString(24026), -1}));
				
				if (paddingTop != value)
				{
					paddingTop = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializePaddingTop()
		{
			return paddingTop != -2;
		}
		void ResetPaddingTop()
		{
			PaddingTop = -2;
		}

		/// <summary>
		/// Gets or sets the amount of empty space between the right side
		/// of displayed schedule item and the right line of the calendar
		/// cell that contains them. The value -2 is used to set this property
		/// back to its default run-time value, or to specify that the item
		/// right padding specified by the calendar settings should be used.
		/// </summary>
		[Description("The amount of space between the right side of an item and right frame line of the calendar cell that contains the item.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int PaddingRight
		{
			get
			{
				if (paddingRight != -2)
					return paddingRight;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.PaddingRight;
				return -1;
			}
			set
			{
				if (value != -2)
					if (value < -1)
						ScheduleHelpers.ThrowArgumentOutOfRange(
							StringResources.GetString(23988),
							MessageFormatter.Format(StringResources.GetString(23998), new object[3] {value, StringResources.GetString(23953), -1}));
				
				if (paddingRight != value)
				{
					paddingRight = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializePaddingRight()
		{
			return paddingRight != -2;
		}
		void ResetPaddingRight()
		{
			PaddingRight = -2;
		}

		/// <summary>
		/// Gets or sets the amount of empty space between the bottom side
		/// of displayed schedule item and the bottom line of the calendar
		/// cell that contains them. The value -2 is used to set this property
		/// back to its default run-time value, or to specify that the item
		/// bottom padding specified by the calendar settings should be used.
		/// </summary>
		[Description("The amount of space between the bottom side of an item and bottom frame line of the calendar cell that contains the item.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int PaddingBottom
		{
			get
			{
				if (paddingBottom != -2)
					return paddingBottom;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.PaddingBottom;
				return -1;
			}
			set
			{
				if (value != -2)
					if (value < -1)
						ScheduleHelpers.ThrowArgumentOutOfRange(
							StringResources.GetString(23888),
							MessageFormatter.Format(StringResources.GetString(23898), new object[3] {value, StringResources.GetString(23982), -1}));
				
				if (paddingBottom != value)
				{
					paddingBottom = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializePaddingBottom()
		{
			return paddingBottom != -2;
		}
		void ResetPaddingBottom()
		{
			PaddingBottom = -2;
		}

		/// <summary>
		/// A resolved side of -1 defers to Padding. For example, with no owner PaddingLeft gives
		/// -1, so this returns Padding, which is 2.
		/// </summary>
		internal int RealPaddingLeft
		{
			get
			{
				if (PaddingLeft != -1)
					return PaddingLeft;
				return Padding;
			}
		}

		/// <summary>
		/// As with RealPaddingLeft, -1 defers to Padding.
		/// </summary>
		internal int RealPaddingTop
		{
			get
			{
				if (PaddingTop != -1)
					return PaddingTop;
				return Padding;
			}
		}

		/// <summary>
		/// As with RealPaddingLeft, -1 defers to Padding.
		/// </summary>
		internal int RealPaddingRight
		{
			get
			{
				if (PaddingRight != -1)
					return PaddingRight;
				return Padding;
			}
		}

		/// <summary>
		/// As with RealPaddingLeft, -1 defers to Padding.
		/// </summary>
		internal int RealPaddingBottom
		{
			get
			{
				if (PaddingBottom != -1)
					return PaddingBottom;
				return Padding;
			}
		}

		/// <summary>
		/// Specifies whether to display a 'more items' icon in a calendar cell
		/// which isn't big enough to contain all of its items.
		/// The default value is <see cref="State.Enabled"/>.
		/// </summary>
		[Description("Specifies whether to display a 'more items' icon in a calendar cell which isn't big enough to contain all of its items.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State ShowMoreItemsCue
		{
			get
			{
				// State.Unspecified marks the override as unset. All State properties below follow
				// the same own, then theme, then default order.
				if (showMoreItemsCue != State.Unspecified)
					return showMoreItemsCue;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.ShowMoreItemsCue;
				return State.Enabled;
			}
			set
			{
				if (showMoreItemsCue != value)
				{
					showMoreItemsCue = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeShowMoreItemsCue()
		{
			return showMoreItemsCue != State.Unspecified;
		}
		void ResetShowMoreItemsCue()
		{
			this.ShowMoreItemsCue = State.Unspecified;
		}

		/// <summary>
		/// Specifies whether to display small arrows at the beginning or at the
		/// end of each incomplete segment to indicate that the schedule item continues
		/// in an adjacent calendar cell.
		/// The default value is <see cref="State.Enabled"/>.
		/// </summary>
		[Description("Specifies whether to display small arrows at the beginning or at the end of each incomplete segment to indicate that the schedule item continues in an adjacent calendar cell.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State ShowContinuationArrows
		{
			get
			{
				if (showContinuationArrows != State.Unspecified)
					return showContinuationArrows;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.ShowContinuationArrows;
				return State.Enabled;
			}
			set
			{
				if (showContinuationArrows != value)
				{
					showContinuationArrows = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeShowContinuationArrows()
		{
			return showContinuationArrows != State.Unspecified;
		}
		void ResetShowContinuationArrows()
		{
			this.ShowContinuationArrows = State.Unspecified;
		}

		/// <summary>
		/// Specifies whether to cap incomplete item segments.
		/// The default value is <see cref="State.Disabled"/>.
		/// </summary>
		[Description("Specifies whether to cap incomplete item segments.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State CapIncompleteSegments
		{
			get
			{
				if (capIncompleteSegments != State.Unspecified)
					return capIncompleteSegments;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.CapIncompleteSegments;
				return State.Disabled;
			}
			set
			{
				if (capIncompleteSegments != value)
				{
					capIncompleteSegments = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeCapIncompleteSegments()
		{
			return capIncompleteSegments != State.Unspecified;
		}
		void ResetCapIncompleteSegments()
		{
			this.CapIncompleteSegments = State.Unspecified;
		}

		/// <summary>
		/// Specifies whether to display schedule items in the calendar.
		/// The default value is <see cref="State.Enabled"/>.
		/// </summary>
		[Description("Specifies whether to display schedule items in the calendar.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State ItemsVisible
		{
			get
			{
				if (itemsVisible != State.Unspecified)
					return itemsVisible;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.ItemsVisible;
				return State.Enabled;
			}
			set
			{
				if (itemsVisible != value)
				{
					itemsVisible = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeItemsVisible()
		{
			return itemsVisible != State.Unspecified;
		}
		void ResetItemsVisible()
		{
			this.ItemsVisible = State.Unspecified;
		}

		/// <summary>
		/// Gets or sets the style of the shadow cast by the items.
		/// </summary>
		[Description("The style of the shadow cast by the items.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ShadowStyle ShadowStyle
		{
			// ShadowStyle.Unspecified marks the override as unset. The fixed default is no shadow.
			get
			{
				if (shadowStyle != ShadowStyle.Unspecified)
					return shadowStyle;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.ShadowStyle;
				return ShadowStyle.None;
			}
			set
			{
				if (shadowStyle != value) 
				{
					shadowStyle = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeShadowStyle()
		{
			return shadowStyle != ShadowStyle.Unspecified;
		}
		void ResetShadowStyle()
		{
			this.ShadowStyle = ShadowStyle.Unspecified;
		}

		/// <summary>
		/// Gets or sets the color of the shadow cast by the items.
		/// </summary>
		[Description("The color of the shadow cast by the items.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color ShadowColor
		{
			// Color.Empty marks the override as unset. Color.Equals also compares the color's
			// known-color and name state, so a transparent color made with FromArgb is a real
			// override and is not treated as Empty.
			get
			{
				if (!shadowColor.Equals(Color.Empty))
					return shadowColor;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.ShadowColor;
				// The fixed default is black at alpha 100 out of 255.
				return Color.FromArgb(100, 0, 0, 0);
			}
			set
			{
				if (!shadowColor.Equals(value)) 
				{
					shadowColor = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeShadowColor()
		{
			return !shadowColor.Equals( Color.Empty );
		}
		void ResetShadowColor()
		{
			ShadowColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the offset of the shadows from the items that cast them.
		/// </summary>
		[Description("The offset of the shadows from the items that cast them.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int ShadowOffset
		{
			// Without an override or an owner, the offset is 3.
			get
			{
				if (shadowOffset != -1)
					return shadowOffset;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.ShadowOffset;
				return 3;
			}
			set
			{
				// Besides the -1 "unset" marker, only 1 through 5 are accepted. 0 throws like any
				// other out-of-range value.
				if (value != -1)
					if (value < 1 || value > 5)
						throw new ArgumentOutOfRangeException(
							StringResources.GetString(23819),
							value,
							MessageFormatter.Format(StringResources.GetString(23861), new object[4] {value, StringResources.GetString(23824), 1, 5}));
				
				if (shadowOffset != value) 
				{
					shadowOffset = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeShadowOffset()
		{
			return shadowOffset != -1;
		}
		void ResetShadowOffset()
		{
			ShadowOffset = -1;
		}

		/// <summary>
		/// Gets or sets the size of the move band of items in the Timetable view.
		/// The value -1 is used to set this property back to its default run-time
		/// value, or to specify that the move band size specified by the calendar
		/// settings should be used.
		/// </summary>
		[Description("The size of the move band of items in the Timetable view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int MoveBandSize
		{
			// Without an override or an owner, the move band is 5.
			get
			{
				if (moveBandSize != -1)
					return moveBandSize;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.MoveBandSize;
				return 5;
			}
			set
			{
				if (value != -1)
					if (value < 0)
						ScheduleHelpers.ThrowArgumentOutOfRange(
							StringResources.GetString(23750),
							MessageFormatter.Format(StringResources.GetString(23798), new object[3] {value, StringResources.GetString(23840), 0}));
				
				if (moveBandSize != value)
				{
					moveBandSize = value;
					OnSettingsChanged(EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeMoveBandSize()
		{
			return moveBandSize != -1;
		}
		void ResetMoveBandSize()
		{
			MoveBandSize = -1;
		}

		/// <summary>
		/// Gets or sets the size of the bands used to resize an item in the Timetable view.
		/// The value -1 is used to set this property back to its default run-time value,
		/// or to specify that the resize band size specified by the calendar settings
		/// should be used.
		/// </summary>
		[Description("The size of the bands used to resize an item in the Timetable view.")]
		[RefreshProperties(RefreshProperties.Repaint)] 
		public int ResizeBandSize
		{
			// Without an override or an owner, the resize band is 5.
			get
			{
				if (resizeBandSize != -1)
					return resizeBandSize;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.ResizeBandSize;
				return 5;
			}
			set
			{
				if (value != -1)
					if (value < 0)
						ScheduleHelpers.ThrowArgumentOutOfRange(
							StringResources.GetString(23713),
							MessageFormatter.Format(StringResources.GetString(23634), new object[3] {value, StringResources.GetString(23782), 0}));
				
				if (resizeBandSize != value)
				{
					resizeBandSize = value;
					OnSettingsChanged(EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeResizeBandSize()
		{
			return resizeBandSize != -1;
		}
		void ResetResizeBandSize()
		{
			ResizeBandSize = -1;
		}

		/// <summary>
		/// Gets or sets the size of the item header for non all-day
		/// items in the Timetable view.
		/// The value -1 is used to set this property back to its default run-time
		/// value, or to specify that the header size specified by
		/// the calendar settings should be used.
		/// </summary>
		[Description("The size of the item header for non all-day items in the Timetable view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int HeaderSize
		{
			// Without an override or an owner, the header is 20.
			get
			{
				if (headerSize != -1)
					return headerSize;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.HeaderSize;
				return 20;
			}
			set
			{
				if (value != -1)
					if (value < 0)
						ScheduleHelpers.ThrowArgumentOutOfRange(
							StringResources.GetString(23671),
							MessageFormatter.Format(StringResources.GetString(23665), new object[3] {value, StringResources.GetString(23618), 0}));
				
				if (headerSize != value)
				{
					headerSize = value;
					OnSettingsChanged(EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeHeaderSize()
		{
			return headerSize != -1;
		}
		void ResetHeaderSize()
		{
			HeaderSize = -1;
		}

		/// <summary>
		/// Gets or sets whether formatting tags such as &lt;b&gt; and &lt;i&gt;
		/// are taken into consideration in the items' description text.
		/// The default value is <see cref="State.Disabled"/>.
		/// </summary>
		[Description("Specifies whether formatting tags such as <b> and <i> are taken into consideration in the items' description text.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State UseStyledText
		{
			get
			{
				if (useStyledText != State.Unspecified)
					return useStyledText;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.UseStyledText;
				return State.Disabled;
			}
			set
			{
				if (useStyledText != value)
				{
					useStyledText = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeUseStyledText()
		{
			return useStyledText != State.Unspecified;
		}
		void ResetUseStyledText()
		{
			this.UseStyledText = State.Unspecified;
		}

		/// <summary>
		/// Specifies whether and when the clock icons are displayed.
		/// </summary>
		[Description("Specifies whether and when the clock icons are displayed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ShowClocks ShowClocks
		{
			// ShowClocks.Unspecified marks the override as unset. It is different from
			// ShowClocks.Default, which is the fixed fallback.
			get
			{
				if (showClocks != ShowClocks.Unspecified)
					return showClocks;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.ShowClocks;
				return ShowClocks.Default;
			}
			set
			{
				if (showClocks != value)
				{
					showClocks = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeShowClocks()
		{
			return showClocks != ShowClocks.Unspecified;
		}
		void ResetShowClocks()
		{
			this.ShowClocks = ShowClocks.Unspecified;
		}

		/// <summary>
		/// Specifies whether the appropriate styles are used when an item is pointed with
		/// the mouse. If this property is set to <see cref="State.Disabled"/>, the pointed styles are ignored.
		/// The default value is <see cref="State.Disabled"/>.
		/// </summary>
		[Description("Specifies whether the appropriate styles are used when an item is pointed with the mouse. If this property is set to Disabled, the pointed styles are ignored.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State UseExtendedStyles
		{
			get
			{
				if (useExtendedStyles != State.Unspecified)
					return useExtendedStyles;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.UseExtendedStyles;
				return State.Disabled;
			}
			set
			{
				if (useExtendedStyles != value)
				{
					useExtendedStyles = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeUseExtendedStyles()
		{
			return useExtendedStyles != State.Unspecified;
		}
		void ResetUseExtendedStyles()
		{
			this.UseExtendedStyles = State.Unspecified;
		}

		/// <summary>
		/// Specifies whether the recurrence icon of recurring items is displayed.
		/// </summary>
		[Description("Specifies whether the recurrence icon of recurring items is displayed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State ShowRecurrenceIcons
		{
			get
			{
				if (showRecurrenceIcons != State.Unspecified)
					return showRecurrenceIcons;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.ShowRecurrenceIcons;
				return State.Enabled;
			}
			set
			{
				if (showRecurrenceIcons != value)
				{
					showRecurrenceIcons = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeShowRecurrenceIcons()
		{
			return showRecurrenceIcons != State.Unspecified;
		}
		void ResetShowRecurrenceIcons()
		{
			this.ShowRecurrenceIcons = State.Unspecified;
		}

		/// <summary>
		/// Specifies whether the icon of recurrence exception items is displayed.
		/// </summary>
		[Description("Specifies whether the icon of recurrence exception items is displayed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State ShowRecurrenceExceptionIcons
		{
			get
			{
				if (showRecurrenceExceptionIcons != State.Unspecified)
					return showRecurrenceExceptionIcons;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.ShowRecurrenceExceptionIcons;
				return State.Enabled;
			}
			set
			{
				if (showRecurrenceExceptionIcons != value)
				{
					showRecurrenceExceptionIcons = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeShowRecurrenceExceptionIcons()
		{
			return showRecurrenceExceptionIcons != State.Unspecified;
		}
		void ResetShowRecurrenceExceptionIcons()
		{
			this.ShowRecurrenceExceptionIcons = State.Unspecified;
		}

		/// <summary>
		/// Specifies whether the reminder icon of items is displayed.
		/// </summary>
		[Description("Specifies whether the reminder icon of items is displayed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State ShowReminderIcons
		{
			get
			{
				if (showReminderIcons != State.Unspecified)
					return showReminderIcons;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.ShowReminderIcons;
				return State.Enabled;
			}
			set
			{
				if (showReminderIcons != value)
				{
					showReminderIcons = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeShowReminderIcons()
		{
			return showReminderIcons != State.Unspecified;
		}
		void ResetShowReminderIcons()
		{
			this.ShowReminderIcons = State.Unspecified;
		}

		/// <summary>
		/// Specifies whether the clock icons are scaled proportionally to the size of the items.
		/// </summary>
		[Description("Specifies whether the clock icons are scaled proportionally to the size of the items.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State ScaleClocks
		{
			get
			{
				if (scaleClocks != State.Unspecified)
					return scaleClocks;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.ScaleClocks;
				return State.Disabled;
			}
			set
			{
				if (scaleClocks != value)
				{
					scaleClocks = value;
					OnSettingsChanged (EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeScaleClocks()
		{
			return scaleClocks != State.Unspecified;
		}
		void ResetScaleClocks()
		{
			this.ScaleClocks = State.Unspecified;
		}

		/// <summary>
		/// Specifies whether the default item rendering is enabled.
		/// </summary>
		[Description("Specifies whether the default item rendering is enabled.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State EnableDefaultRendering
		{
			get
			{
				if (enableDefaultRendering != State.Unspecified)
					return enableDefaultRendering;
				if (owner != null)
					return owner.CalendarTheme.ItemSettings.EnableDefaultRendering;
				return State.Enabled;
			}
			set
			{
				if (enableDefaultRendering != value)
				{
					enableDefaultRendering = value;
					OnSettingsChanged(EventArgs.Empty);
				}
			}
		}

		bool ShouldSerializeEnableDefaultRendering()
		{
			return enableDefaultRendering != State.Unspecified;
		}
		void ResetEnableDefaultRendering()
		{
			this.EnableDefaultRendering = State.Unspecified;
		}

		/// <summary>
		/// Occurs after some setting has been changed.
		/// </summary>
		public event System.EventHandler SettingsChanged;
	}
}
