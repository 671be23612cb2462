/*
 * Implements a self-painted push-button base control whose look follows the mouse, keyboard and
 * focus. Mouse and focus handlers keep a Pushed/Hovered flag set in `state` and call Invalidate.
 * Derived classes then paint by calling GetBorderBrush, GetBackgroundBrush and GetForegroundBrush,
 * which turn that flag set plus Enabled into one of four brushes per layer. Enter, Space and
 * double-click are all routed into OnClick, so derived click logic runs for each of them. Custom
 * painting and press notifications are exposed through the Draw and Down events, whose backing
 * delegates are updated with a compare-exchange loop.
 */
using System;

namespace IxvoTran.UI.WinForms
{
	public abstract class ButtonBase : System.Windows.Forms.Control
	{

		/// <summary>
		/// Backing delegate for the public Draw event; a plain field so its accessors can update it
		/// with Interlocked.CompareExchange.
		/// </summary>
		event EventHandler<ButtonDrawEventArgs> DrawImpl;
		/// <summary>
		/// Backing delegate for the public Down event, raised on left-button press rather than on
		/// release.
		/// </summary>
		event EventHandler DownImpl;
		/// <summary>
		/// Bit flags combined with |= and &amp;= ~; Pushed and Hovered can be set at the same time.
		/// </summary>
		ButtonStates state;
		int borderThickness;
		/// <summary>
		/// Each layer (border, background, foreground) has four brushes: normal, Over, Down and
		/// Disabled. The Get*Brush methods pick between them.
		/// </summary>
		Drawing.Brush borderBrush;
		Drawing.Brush borderBrushOver;
		Drawing.Brush borderBrushDown;
		Drawing.Brush borderBrushDisabled;
		Drawing.Brush backgroundBrush;
		Drawing.Brush backgroundBrushOver;
		Drawing.Brush backgroundBrushDown;
		Drawing.Brush backgroundBrushDisabled;
		Drawing.Brush foregroundBrush;
		Drawing.Brush foregroundBrushOver;
		Drawing.Brush foregroundBrushDown;
		Drawing.Brush foregroundBrushDisabled;
		System.Drawing.ContentAlignment textAlign;
		CustomDraw customDraw;
		bool showFocus;
		bool focusOnClick;

		#region Constructor

		protected ButtonBase()
		{
			// DoubleBuffer together with AllPaintingInWmPaint and UserPaint makes the control
			// paint itself off-screen in one pass. ResizeRedraw repaints it on every resize, and
			// Selectable lets it take input focus.
			SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
			SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
			SetStyle(System.Windows.Forms.ControlStyles.Selectable, true);
			SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);

			state = ButtonStates.None;
			borderThickness = 0;

			// Default palette is neutral grey, with a darker border and background while pressed
			// and a grey foreground when disabled.
			borderBrush = new Drawing.SolidBrush(System.Drawing.Color.FromArgb(166, 166, 166));
			borderBrushOver = new Drawing.SolidBrush(System.Drawing.Color.FromArgb(166, 166, 166));
			borderBrushDown = new Drawing.SolidBrush(System.Drawing.Color.FromArgb(119, 119, 119));
			borderBrushDisabled = new Drawing.SolidBrush(System.Drawing.Color.FromArgb(166, 166, 166));
			backgroundBrush = new Drawing.SolidBrush(System.Drawing.Color.FromArgb(240, 240, 240));
			backgroundBrushOver = new Drawing.SolidBrush(System.Drawing.Color.FromArgb(197, 197, 197));
			backgroundBrushDown = new Drawing.SolidBrush(System.Drawing.Color.FromArgb(174, 174, 174));
			backgroundBrushDisabled = new Drawing.SolidBrush(System.Drawing.Color.FromArgb(222, 222, 222));
			foregroundBrush = new Drawing.SolidBrush(System.Drawing.Color.Black);
			foregroundBrushOver = new Drawing.SolidBrush(System.Drawing.Color.Black);
			foregroundBrushDown = new Drawing.SolidBrush(System.Drawing.Color.Black);
			foregroundBrushDisabled = new Drawing.SolidBrush(System.Drawing.Color.FromArgb(119, 119, 119));
			textAlign = System.Drawing.ContentAlignment.MiddleCenter;
			showFocus = true;
			focusOnClick = true;

			customDraw = CustomDraw.None;
		}

		#endregion

		#region Events

		/// <summary>
		/// Also routes a double-click through OnClick, so the second click of a quick pair still
		/// runs the click logic (for example a CheckBox toggle) before DoubleClick is raised.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			OnClick(e);
			base.OnDoubleClick(e);
		}

		#endregion

		/// <summary>
		/// Disabled wins over every flag. Pushed plus Hovered gives the Down brush. Pushed alone
		/// (pressed, then dragged off while captured) and Hovered alone both give the Over brush,
		/// and no flags gives the normal brush. The chosen brush is turned into a GDI+ brush for
		/// the control's Bounds.
		/// </summary>
		internal System.Drawing.Brush GetBorderBrush()
		{
			if (!Enabled)
				return borderBrushDisabled.CreateGdiBrush(Bounds);

			if ((state & ButtonStates.Pushed) > 0)
			{
				if ((state & ButtonStates.Hovered) > 0)
					return borderBrushDown.CreateGdiBrush(Bounds);
			}

			// Reached only when Pushed is set without Hovered, so the pointer has left the button
			// during a press.
			if ((state & ButtonStates.Pushed) > 0)
				return borderBrushOver.CreateGdiBrush(Bounds);

			if ((state & ButtonStates.Hovered) > 0)
				return borderBrushOver.CreateGdiBrush(Bounds);

			return borderBrush.CreateGdiBrush(Bounds);
		}


		/// <summary>
		/// Same decision order as GetBorderBrush, applied to the background brushes.
		/// </summary>
		internal System.Drawing.Brush GetBackgroundBrush()
		{
			if (!Enabled)
				return backgroundBrushDisabled.CreateGdiBrush(Bounds);

			if ((state & ButtonStates.Pushed) > 0)
			{
				if ((state & ButtonStates.Hovered) > 0)
					return backgroundBrushDown.CreateGdiBrush(Bounds);
			}

			if ((state & ButtonStates.Pushed) > 0)
				return backgroundBrushOver.CreateGdiBrush(Bounds);

			if ((state & ButtonStates.Hovered) > 0)
				return backgroundBrushOver.CreateGdiBrush(Bounds);

			return backgroundBrush.CreateGdiBrush(Bounds);
		}


		/// <summary>
		/// Same decision order as GetBorderBrush, applied to the foreground brushes.
		/// </summary>
		internal System.Drawing.Brush GetForegroundBrush()
		{
			if (!Enabled)
				return foregroundBrushDisabled.CreateGdiBrush(Bounds);

			if ((state & ButtonStates.Pushed) > 0)
			{
				if ((state & ButtonStates.Hovered) > 0)
					return foregroundBrushDown.CreateGdiBrush(Bounds);
			}

			if ((state & ButtonStates.Pushed) > 0)
				return foregroundBrushOver.CreateGdiBrush(Bounds);

			if ((state & ButtonStates.Hovered) > 0)
				return foregroundBrushOver.CreateGdiBrush(Bounds);

			return foregroundBrush.CreateGdiBrush(Bounds);
		}
		
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
		{
			base.OnPaintBackground(pevent);
		}
		
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Repaints so a derived painter can draw the focus indicator now that Focused is true.
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			// Releases the mouse and clears Pushed, so the button is not left drawn as pressed
			// when focus moves away in the middle of a press.
			Capture = false;
			state &= ~ButtonStates.Pushed;
			Invalidate();
		}

		/// <summary>
		/// keyData carries modifier bits, so only a bare Enter or Space matches; Shift+Enter falls
		/// through to the base handling. Returning true marks the key as consumed.
		/// </summary>
		protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
		{
			// The control should fire the click event if the Enter key is pressed.
			if (keyData == System.Windows.Forms.Keys.Enter ||
				keyData == System.Windows.Forms.Keys.Space)
			{
				// Fire the event and return true.
				OnClick(EventArgs.Empty);
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// Capturing routes later mouse messages here even when the pointer is outside, so
				// OnMouseMove can track hover and OnMouseUp can clear Pushed.
				Capture = true;
				state |= ButtonStates.Pushed;

				if (focusOnClick)
				{
					Focus();
				}

				Invalidate();

				// Down is raised at once on press, after the repaint has been requested.
				OnDown(EventArgs.Empty);
			}
		}

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// With capture active, moves outside the control still arrive here. Comparing the
			// pointer position with the Hovered flag produces enter and leave transitions during a
			// drag, and calls nothing when the hover status is unchanged.
			bool hover = ClientRectangle.Contains(e.X, e.Y);
			bool hoverOk = (state & ButtonStates.Hovered) > 0;

			if (!hover && hoverOk)
			{
				OnMouseLeave(EventArgs.Empty);
			}
			else if (hover && !hoverOk)
			{
				OnMouseEnter(EventArgs.Empty);
			}
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// Only the left button ends the press, matching OnMouseDown; other buttons leave
				// Pushed untouched.
				Capture = false;
				state &= ~ButtonStates.Pushed;
				Invalidate();
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);

			// Hovered is set here and by OnMouseMove's synthetic enter, and cleared in
			// OnMouseLeave.
			state |= ButtonStates.Hovered;
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			state &= ~ButtonStates.Hovered;
			Invalidate();
		}

		/// <summary>
		/// Starts centred on both axes, then overrides the horizontal axis for Left/Right columns
		/// and the vertical axis for Top/Bottom rows. For example, TopRight gives Alignment Far and
		/// LineAlignment Near, and MiddleCenter keeps both Center. A new StringFormat is created on
		/// every call.
		/// </summary>
		internal static System.Drawing.StringFormat GetStringFormat(System.Drawing.ContentAlignment align)
		{
			System.Drawing.StringFormat format = new System.Drawing.StringFormat();

			format.Alignment = System.Drawing.StringAlignment.Center;
			format.LineAlignment = System.Drawing.StringAlignment.Center;

			// hAlign
			if (align == System.Drawing.ContentAlignment.TopLeft ||
				align == System.Drawing.ContentAlignment.MiddleLeft ||
				align == System.Drawing.ContentAlignment.BottomLeft)
			{
				format.Alignment = System.Drawing.StringAlignment.Near;
			}

			if (align == System.Drawing.ContentAlignment.TopRight ||
				align == System.Drawing.ContentAlignment.MiddleRight ||
				align == System.Drawing.ContentAlignment.BottomRight)
			{
				format.Alignment = System.Drawing.StringAlignment.Far;
			}

			// vAlign
			if (align == System.Drawing.ContentAlignment.TopLeft ||
				align == System.Drawing.ContentAlignment.TopCenter ||
				align == System.Drawing.ContentAlignment.TopRight)
			{
				format.LineAlignment = System.Drawing.StringAlignment.Near;
			}

			if (align == System.Drawing.ContentAlignment.BottomLeft ||
				align == System.Drawing.ContentAlignment.BottomCenter ||
				align == System.Drawing.ContentAlignment.BottomRight)
			{
				format.LineAlignment = System.Drawing.StringAlignment.Far;
			}

			return format;
		}

		/// <summary>
		/// Raises Draw with the arguments prepared by the derived painter; nothing happens when
		/// there are no subscribers.
		/// </summary>
		protected virtual void OnDraw(ButtonDrawEventArgs e)
		{
			if (this.DrawImpl != null)
				this.DrawImpl(this, e);
		}

		/// <summary>
		/// Raises Down on left-button press; with no subscribers the call does nothing.
		/// </summary>
		protected virtual void OnDown(EventArgs e)
		{
			if (this.DownImpl != null)
				this.DownImpl(this, e);
		}

		#region Properties

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The brush used to paint the button border.")]
		public Drawing.Brush BorderBrush
		{
			get
			{
				return this.borderBrush;
			}
			set
			{
				// Assigning the value already held returns early and skips the repaint. Every
				// appearance property below follows this pattern.
				if (this.borderBrush == value)
					return;

				this.borderBrush = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The brush used to paint the button border when the button is being hovered.")]
		public Drawing.Brush BorderBrushOver
		{
			get
			{
				return this.borderBrushOver;
			}
			set
			{
				if (this.borderBrushOver == value)
					return;

				this.borderBrushOver = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The brush used to paint the button border when the button is being pressed.")]
		public Drawing.Brush BorderBrushDown
		{
			get
			{
				return this.borderBrushDown;
			}
			set
			{
				if (this.borderBrushDown == value)
					return;

				this.borderBrushDown = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The brush used to paint the border of disabled button.")]
		public Drawing.Brush BorderBrushDisabled
		{
			get
			{
				return this.borderBrushDisabled;
			}
			set
			{
				if (this.borderBrushDisabled == value)
					return;

				this.borderBrushDisabled = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The thickness of the button border.")]
		public int BorderThickness
		{
			get
			{
				return this.borderThickness;
			}
			set
			{
				if (this.borderThickness == value)
					return;

				// Stored as given, with no range check, and repainted on change.
				this.borderThickness = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The brush used to fill the button when it is in normal state.")]
		public Drawing.Brush BackgroundBrush
		{
			get
			{
				return this.backgroundBrush;
			}
			set
			{
				if (this.backgroundBrush == value)
					return;

				this.backgroundBrush = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The brush used to fill the button when it is being hovered.")]
		public Drawing.Brush BackgroundBrushOver
		{
			get
			{
				return this.backgroundBrushOver;
			}
			set
			{
				if (this.backgroundBrushOver == value)
					return;

				this.backgroundBrushOver = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The brush used to fill the button when it is being pressed.")]
		public Drawing.Brush BackgroundBrushDown
		{
			get
			{
				return this.backgroundBrushDown;
			}
			set
			{
				if (this.backgroundBrushDown == value)
					return;

				this.backgroundBrushDown = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The brush used to fill the button when it is disabled.")]
		public Drawing.Brush BackgroundBrushDisabled
		{
			get
			{
				return this.backgroundBrushDisabled;
			}
			set
			{
				if (this.backgroundBrushDisabled == value)
					return;

				this.backgroundBrushDisabled = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The brush used to paint the button content.")]
		public Drawing.Brush ForegroundBrush
		{
			get
			{
				return this.foregroundBrush;
			}
			set
			{
				if (this.foregroundBrush == value)
					return;

				this.foregroundBrush = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The brush used to paint the button content when the button is being hovered.")]
		public Drawing.Brush ForegroundBrushOver
		{
			get
			{
				return this.foregroundBrushOver;
			}
			set
			{
				if (this.foregroundBrushOver == value)
					return;

				this.foregroundBrushOver = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The brush used to paint the button content when the button is being pressed.")]
		public Drawing.Brush ForegroundBrushDown
		{
			get
			{
				return this.foregroundBrushDown;
			}
			set
			{
				if (this.foregroundBrushDown == value)
					return;

				this.foregroundBrushDown = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The brush used to paint the content of disabled button.")]
		public Drawing.Brush ForegroundBrushDisabled
		{
			get
			{
				return this.foregroundBrushDisabled;
			}
			set
			{
				if (this.foregroundBrushDisabled == value)
					return;

				this.foregroundBrushDisabled = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The alignment of the text in the button control.")]
		[System.ComponentModel.DefaultValue(System.Drawing.ContentAlignment.MiddleCenter)]
		public System.Drawing.ContentAlignment TextAlign
		{
			get
			{
				return this.textAlign;
			}
			set
			{
				if (this.textAlign == value)
					return;

				this.textAlign = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The type of custom drawing for the button.")]
		[System.ComponentModel.DefaultValue(CustomDraw.None)]
		public CustomDraw CustomDraw
		{
			get
			{
				return this.customDraw;
			}
			set
			{
				if (this.customDraw == value)
					return;

				this.customDraw = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("Indicates whether a focus rectangle should be drawn when the control has the input focus.")]
		[System.ComponentModel.DefaultValue(true)]
		public bool ShowFocus
		{
			get
			{
				return this.showFocus;
			}
			set
			{
				if (this.showFocus == value)
					return;

				this.showFocus = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("Indicates whether the button receives the input focus when clicked by the mouse.")]
		[System.ComponentModel.DefaultValue(true)]
		public bool FocusOnClick
		{
			get
			{
				return this.focusOnClick;
			}
			set
			{
				if (this.focusOnClick == value)
					return;

				this.focusOnClick = value;
				// Repaints although the flag only affects OnMouseDown's Focus() call.
				this.Invalidate();
			}
		}
		#endregion

		#region Properties - internal

		/// <summary>
		/// Read-only view of the Pushed/Hovered flags for painting code in the same assembly, such
		/// as CheckBox passing it to its renderer.
		/// </summary>
		internal ButtonStates State
		{
			get
			{
				return this.state;
			}
		}

		#endregion

		#region Properties - redefined

		/// <summary>
		/// Overridden only to add a repaint, since with UserPaint the control draws its own text
		/// and would otherwise keep showing the old font.
		/// </summary>
		public override System.Drawing.Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Repaints on every assignment, including one that leaves the text unchanged.
		/// </summary>
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				this.Invalidate();
			}
		}

		#endregion

		#region Events

		public event EventHandler<ButtonDrawEventArgs> Draw
		{
			add
			{
				// Inline Interlocked.CompareExchange for FW 2.0		
				EventHandler<ButtonDrawEventArgs> initialValue, computedValue;

				// Reads the current delegate, builds the combined one, and stores it only if the
				// field still holds what was read. If another add or remove intervened, the loop
				// retries with the new value.
				do
				{
					initialValue = this.DrawImpl;
					computedValue = (EventHandler<ButtonDrawEventArgs>)System.Delegate.Combine(
						initialValue, value);
				}
				while (initialValue != System.Threading.Interlocked.CompareExchange(
					ref this.DrawImpl, computedValue, initialValue));
			}
			remove
			{
				// Inline Interlocked.CompareExchange for FW 2.0		
				EventHandler<ButtonDrawEventArgs> initialValue, computedValue;

				// Same retry loop as the add accessor, but removing the handler with
				// Delegate.Remove.
				do
				{
					initialValue = this.DrawImpl;
					computedValue = (EventHandler<ButtonDrawEventArgs>)System.Delegate.Remove(
						initialValue, value);
				}
				while (initialValue != System.Threading.Interlocked.CompareExchange(
					ref this.DrawImpl, computedValue, initialValue));
			}
		}

		public event EventHandler Down
		{
			add
			{
				// Inline Interlocked.CompareExchange for FW 2.0		
				EventHandler initialValue, computedValue;

				// Same compare-exchange retry loop as Draw, applied to the Down delegate.
				do
				{
					initialValue = this.DownImpl;
					computedValue = (EventHandler)System.Delegate.Combine(
						initialValue, value);
				}
				while (initialValue != System.Threading.Interlocked.CompareExchange(
					ref this.DownImpl, computedValue, initialValue));
			}
			remove
			{
				// Inline Interlocked.CompareExchange for FW 2.0		
				EventHandler initialValue, computedValue;

				do
				{
					// Same compare-exchange retry loop, removing the handler from the Down
					// delegate.
					initialValue = this.DownImpl;
					computedValue = (EventHandler)System.Delegate.Remove(
						initialValue, value);
				}
				while (initialValue != System.Threading.Interlocked.CompareExchange(
					ref this.DownImpl, computedValue, initialValue));
			}
		}

		#endregion
	}
}
