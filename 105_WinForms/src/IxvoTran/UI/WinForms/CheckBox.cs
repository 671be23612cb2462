/*
 * Check box control built on ButtonBase. Each paint copies every visual property into a
 * CheckBoxState and passes it to CheckBoxRenderer in a fixed order: background, box, text, then
 * focus. The CustomDraw setting decides where, or whether instead, the Draw event is raised.
 * Clicks, which ButtonBase also produces from Enter, Space and double-click, advance the check
 * state and raise CheckStateChanged. ThreeState controls whether Indeterminate can be reached.
 */
using System;

namespace IxvoTran.UI.WinForms

{
	public class CheckBox : ButtonBase
	{

		/// <summary>
		/// Backing delegate for CheckStateChanged, which is raised only from OnClick and not from
		/// the CheckState setter.
		/// </summary>
		event EventHandler CheckStateChangedImpl;

		/// <summary>
		/// Starts as Unchecked, the default enum value.
		/// </summary>
		System.Windows.Forms.CheckState checkState;
		bool threeState;
		int boxSize;
		System.Drawing.ContentAlignment contentAlign;
		/// <summary>
		/// Tick brushes follow the same normal/Over/Down/Disabled scheme as the ButtonBase brushes
		/// and are handed to the renderer in OnPaint.
		/// </summary>
		Drawing.Brush tickBrush;
		Drawing.Brush tickBrushOver;
		Drawing.Brush tickBrushDown;
		Drawing.Brush tickBrushDisabled;

		#region Constructor

		public CheckBox()
		{
			boxSize = 13;
			contentAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.Padding = new System.Windows.Forms.Padding(1);
			
			tickBrush = new Drawing.SolidBrush(System.Drawing.Color.FromArgb(102, 102, 102));
			tickBrushOver = new Drawing.SolidBrush(System.Drawing.Color.Black);
			tickBrushDown = new Drawing.SolidBrush(System.Drawing.Color.Black);
			tickBrushDisabled = new Drawing.SolidBrush(System.Drawing.Color.FromArgb(119, 119, 119));
			// Set through the property, so it also requests a repaint; MiddleLeft places the text
			// beside the box rather than centred.
			TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		}

		#endregion

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// A fresh snapshot is built on every paint, so the renderer only sees property values
			// as they are at this moment.
			CheckBoxState state = new CheckBoxState();
			state.BackgroundBrush = this.BackgroundBrush;
			state.BackgroundBrushDisabled = this.BackgroundBrushDisabled;
			state.BackgroundBrushDown = this.BackgroundBrushDown;
			state.BackgroundBrushOver = this.BackgroundBrushOver;
			state.BorderBrush = this.BorderBrush;
			state.BorderBrushDisabled = this.BorderBrushDisabled;
			state.BorderBrushDown = this.BorderBrushDown;
			state.BorderBrushOver = this.BorderBrushOver;
			state.BorderThickness = this.BorderThickness;
			state.BoxSize = this.boxSize;
			state.CheckState = this.CheckState;
			state.ContentAlign = this.contentAlign;
			state.Enabled = this.Enabled;
			state.Focused = this.Focused;
			state.Font = this.Font;
			state.ForegroundBrush = this.ForegroundBrush;
			state.ForegroundBrushDisabled = this.ForegroundBrushDisabled;
			state.ForegroundBrushDown = this.ForegroundBrushDown;
			state.ForegroundBrushOver = this.ForegroundBrushOver;
			state.Padding = this.Padding;
			state.ShowFocus = this.ShowFocus;
			state.State = this.State;
			state.Text = this.Text;
			state.TextAlign = this.TextAlign;
			state.TickBrush = this.tickBrush;
			state.TickBrushDown = this.tickBrushDown;
			state.TickBrushDisabled = this.tickBrushDisabled;
			state.TickBrushOver = this.tickBrushOver;

			CheckBoxRenderer drawer = new CheckBoxRenderer();
			System.Drawing.Rectangle rect = this.ClientRectangle;

			// Fully custom draw
			if (this.CustomDraw == CustomDraw.Full)
			{
				// Full mode hands the whole client rectangle to Draw subscribers and skips all
				// built-in rendering, including the focus rectangle and the Paint event.
				this.OnDraw(new ButtonDrawEventArgs(this.State, e.Graphics, rect));
				return;
			}

			// Render entire button
			drawer.RenderBackground(e.Graphics, rect, state);
			drawer.RenderBox(e.Graphics, rect, state);

			// Render part before text
			if (this.CustomDraw == CustomDraw.Extra1)
				this.OnDraw(new ButtonDrawEventArgs(this.State, e.Graphics, rect));

			// Render part after box
			if (this.CustomDraw == CustomDraw.Extra2)
				this.OnDraw(new ButtonDrawEventArgs(this.State, e.Graphics, rect));

			// The rectangle returned for the text is reused so the focus indicator surrounds the
			// text, not the whole control.
			System.Drawing.Rectangle textRect = drawer.RenderText(e.Graphics, rect, state);

			// Render part after text
			if (this.CustomDraw == CustomDraw.Extra3)
				this.OnDraw(new ButtonDrawEventArgs(this.State, e.Graphics, rect));

			drawer.RenderFocus(e.Graphics, textRect, state);

			// Called last, so Paint subscribers draw on top of the rendered check box.
			base.OnPaint(e);
		}

		protected override void OnClick(EventArgs e)
		{
			// Click handlers run before the state changes, so they still see the previous
			// CheckState.
			base.OnClick(e);

			// Three-state cycle: Checked becomes Indeterminate, Indeterminate becomes Unchecked,
			// and Unchecked becomes Checked. A two-state box toggles between Checked and
			// Unchecked.
			if (this.threeState)
			{
				if (this.checkState == System.Windows.Forms.CheckState.Checked)
				{
					this.checkState = System.Windows.Forms.CheckState.Indeterminate;
				}
				else if (this.checkState == System.Windows.Forms.CheckState.Indeterminate)
				{
					this.checkState = System.Windows.Forms.CheckState.Unchecked;
				}
				else
				{
					this.checkState = System.Windows.Forms.CheckState.Checked;
				}
			}
			else
			{
				if (this.checkState == System.Windows.Forms.CheckState.Checked)
				{
					this.checkState = System.Windows.Forms.CheckState.Unchecked;
				}
				else
				{
					this.checkState = System.Windows.Forms.CheckState.Checked;
				}
			}

			this.OnCheckStateChanged(EventArgs.Empty);
			this.Invalidate();
		}

		protected virtual void OnCheckStateChanged(EventArgs e)
		{
			if (this.CheckStateChangedImpl != null)
				this.CheckStateChangedImpl(this, e);
		}

		#region Properties

		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("The current state of the checkbox.")]
		[System.ComponentModel.DefaultValue(System.Windows.Forms.CheckState.Unchecked)]
		public System.Windows.Forms.CheckState CheckState
		{
			get
			{
				return this.checkState;
			}
			set
			{
				// Writing the current value returns early. Otherwise the new state is stored, and
				// a two-state box coerces Indeterminate to Unchecked. For example, a Checked box
				// with ThreeState false that is assigned Indeterminate ends up Unchecked.
				// CheckStateChanged is not raised here.
				if (this.checkState == value)
					return;

				this.checkState = value;

				if (!this.threeState)
				{
					// Checkboxes with two states cannot be 'indeterminate'
					if (value == System.Windows.Forms.CheckState.Indeterminate)
						this.checkState = System.Windows.Forms.CheckState.Unchecked;
				}

				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("Specifies whether the check box can be in intermediate state.")]
		[System.ComponentModel.DefaultValue(false)]
		public bool ThreeState
		{
			get
			{
				return this.threeState;
			}
			set
			{
				if (this.threeState == value)
					return;

				// The flag is stored before the revert below, so the CheckState setter sees
				// two-state mode and accepts Unchecked.
				this.threeState = value;

				// Need to revert 'indeterminate' state
				if (!this.threeState)
				{
					if (this.checkState == System.Windows.Forms.CheckState.Indeterminate)
						this.CheckState = System.Windows.Forms.CheckState.Unchecked;
				}

				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The size of the check box.")]
		[System.ComponentModel.DefaultValue(13)]
		internal int BoxSize
		{
			get
			{
				return this.boxSize;
			}
			set
			{
				// Sizes below 4 are ignored silently and the previous size is kept.
				if (value < 4)
					return;

				if (this.boxSize == value)
					return;

				this.boxSize = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The padding within the control.")]
		[System.ComponentModel.DefaultValue(typeof(System.Windows.Forms.Padding), "1,1,1,1")]
		public new System.Windows.Forms.Padding Padding
		{
			get
			{
				return base.Padding;
			}
			set
			{
				base.Padding = value;
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The alignment of the check box and text.")]
		[System.ComponentModel.DefaultValue(System.Drawing.ContentAlignment.MiddleLeft)]
		public System.Drawing.ContentAlignment ContentAlign
		{
			get
			{
				return this.contentAlign;
			}
			set
			{
				if (this.contentAlign == value)
					return;

				// Passed to the renderer as ContentAlign, separately from TextAlign.
				this.contentAlign = value;

				this.Invalidate();
			}
		}

		#endregion

		#region Events

		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("Raised when the CheckState property have been changed interactively.")]
		public event EventHandler CheckStateChanged
		{
			add
			{
				// Inline Interlocked.CompareExchange for FW 2.0		
				EventHandler initialValue, computedValue;

				// Same compare-exchange retry loop as ButtonBase's events: the combined delegate
				// is stored only if no other change happened since the read.
				do
				{
					initialValue = this.CheckStateChangedImpl;
					computedValue = (EventHandler)System.Delegate.Combine(
						initialValue, value);
				}
				while (initialValue != System.Threading.Interlocked.CompareExchange(
					ref this.CheckStateChangedImpl, computedValue, initialValue));
			}
			remove
			{
				// Inline Interlocked.CompareExchange for FW 2.0		
				EventHandler initialValue, computedValue;

				do
				{
					// Same compare-exchange retry loop as the add accessor, removing the handler
					// from the CheckStateChanged delegate.
					initialValue = this.CheckStateChangedImpl;
					computedValue = (EventHandler)System.Delegate.Remove(
						initialValue, value);
				}
				while (initialValue != System.Threading.Interlocked.CompareExchange(
					ref this.CheckStateChangedImpl, computedValue, initialValue));
			}
		}

		#endregion
	}
}
