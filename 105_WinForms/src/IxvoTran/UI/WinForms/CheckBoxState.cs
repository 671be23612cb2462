using IxvoTran.Drawing;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Encapsulates the state of a CheckBox used for rendering.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class CheckBoxState : ControlState
    {
        /// <summary>
        /// Gets or sets the background brush for when the widget is under the mouse.
        /// </summary>
        public IxvoTran.Drawing.Brush BackgroundBrushOver { get; set; }

        /// <summary>
        /// Gets or sets the background brush for when the widget is clicked.
        /// </summary>
        public IxvoTran.Drawing.Brush BackgroundBrushDown { get; set; }

        /// <summary>
        /// Gets or sets the foreground brush for when the widget is under the mouse.
        /// </summary>
        public IxvoTran.Drawing.Brush ForegroundBrushOver { get; set; }

        /// <summary>
        /// Gets or sets the foreground brush for when the widget is clicked.
        /// </summary>
        public IxvoTran.Drawing.Brush ForegroundBrushDown { get; set; }

        /// <summary>
        /// Gets or sets the border brush for when the widget is under the mouse.
        /// </summary>
        public IxvoTran.Drawing.Brush BorderBrushOver { get; set; }

        /// <summary>
        /// Gets or sets the border brush for when the widget is clicked.
        /// </summary>
        public IxvoTran.Drawing.Brush BorderBrushDown { get; set; }

        /// <summary>
        /// Gets or sets the brush to use to draw the check box tick.
        /// </summary>
        public IxvoTran.Drawing.Brush TickBrush { get; set; }

        /// <summary>
        /// Gets or sets the brush to use to draw the disabled check box tick.
        /// </summary>
        public IxvoTran.Drawing.Brush TickBrushDisabled { get; set; }

        /// <summary>
        /// Gets or sets the brush to use to draw the hover check box tick.
        /// </summary>
        public IxvoTran.Drawing.Brush TickBrushOver { get; set; }

        /// <summary>
        /// Gets or sets the brush to use to draw the pressed check box tick.
        /// </summary>
        public IxvoTran.Drawing.Brush TickBrushDown { get; set; }

        /// <summary>
        /// Gets or sets the size of the check box.
        /// </summary>
        public int BoxSize { get; set; }

        /// <summary>
        /// Gets or sets whether the widget has input focus.
        /// </summary>
        public bool Focused { get; set; }

        /// <summary>
        /// Gets or sets whether a focus cue should be drawn.
        /// </summary>
        public bool ShowFocus { get; set; }

        /// <summary>
        /// Gets or sets the button's state.
        /// </summary>
        public ButtonStates State { get; set; }

        /// <summary>
        /// Gets or sets the check state.
        /// </summary>
        public CheckState CheckState { get; set; }

        /// <summary>
        /// Gets or sets the content align.
        /// </summary>
        public ContentAlignment ContentAlign { get; set; }

        /// <summary>
        /// Gets the background brush taking the button's current state into account.
        /// </summary>
        /// <param name="bounds">Bounds of the button.</param>
        /// <returns>Background brush value.</returns>
        public override System.Drawing.Brush GetEffectiveBackgroundBrush(System.Drawing.Rectangle bounds)
        {
            // Enabled is checked first, so a disabled box keeps its disabled look even while Over
            // or Pushed is set; the base call then returns the disabled brush.
            if (this.Enabled)
            {
                // ButtonStates is a flag set. The down brush is used only when Pushed and Over are
                // both set, meaning pressed with the pointer still over the widget.
                if ((this.State & ButtonStates.Over) > 0 && (this.State & ButtonStates.Pushed) > 0)
                {
                    return this.BackgroundBrushDown.CreateGdiBrush(bounds);
                }
                else if ((this.State & ButtonStates.Over) > 0)
                {
                    return this.BackgroundBrushOver.CreateGdiBrush(bounds);
                }
                else if ((this.State & ButtonStates.Pushed) > 0)
                {
                    return this.BackgroundBrushOver.CreateGdiBrush(bounds);
                }
            }
            // This is reached when the widget is disabled, or enabled with neither flag set. The
            // base then picks BackgroundBrushDisabled or BackgroundBrush by Enabled.
            return base.GetEffectiveBackgroundBrush(bounds);
        }

        /// <summary>
        /// Gets the border brush taking the button's current state into account.
        /// </summary>
        /// <param name="bounds">Bounds of the button.</param>
        /// <returns>Border brush value.</returns>
        public override System.Drawing.Brush GetEffectiveBorderBrush(System.Drawing.Rectangle bounds)
        {
            // This follows the same order as the background brush: Enabled first, then Over
            // together with Pushed, then Over alone.
            if (this.Enabled)
            {
                if ((this.State & ButtonStates.Over) > 0 && (this.State & ButtonStates.Pushed) > 0)
                {
                    return this.BorderBrushDown.CreateGdiBrush(bounds);
                }
                else if ((this.State & ButtonStates.Over) > 0)
                {
                    return this.BorderBrushOver.CreateGdiBrush(bounds);
                }
                else if ((this.State & ButtonStates.Pushed) > 0)
                {
                    return this.BorderBrushOver.CreateGdiBrush(bounds);
                }
            }
            // Falls back through the base to BorderBrushDisabled or BorderBrush.
            return base.GetEffectiveBorderBrush(bounds);
        }

        /// <summary>
        /// Gets the foreground brush taking the button's current state into account.
        /// </summary>
        /// <param name="bounds">Bounds of the button.</param>
        /// <returns>Foreground brush value.</returns>
        public override System.Drawing.Brush GetEffectiveForegroundBrush(System.Drawing.Rectangle bounds)
        {
            // RenderText colours the caption with this brush, so the caption follows the same
            // hover and pressed looks as the box.
            if (this.Enabled)
            {
                if ((this.State & ButtonStates.Over) > 0 && (this.State & ButtonStates.Pushed) > 0)
                {
                    return this.ForegroundBrushDown.CreateGdiBrush(bounds);
                }
                else if ((this.State & ButtonStates.Over) > 0)
                {
                    return this.ForegroundBrushOver.CreateGdiBrush(bounds);
                }
                else if ((this.State & ButtonStates.Pushed) > 0)
                {
                    return this.ForegroundBrushOver.CreateGdiBrush(bounds);
                }
            }
            return base.GetEffectiveForegroundBrush(bounds);
        }

        /// <summary>
        /// Gets the tick brush taking the button's current state into account.
        /// </summary>
        /// <param name="bounds">Bounds of the button.</param>
        /// <returns>Tick brush value.</returns>
        public System.Drawing.Brush GetEffectiveTickBrush(System.Drawing.Rectangle bounds)
        {
            // Unlike the other brushes this one has no base fallback. The disabled, down, over and
            // plain tick brushes are all picked here, and disabled is checked first.
            if (!this.Enabled)
            {
                return this.TickBrushDisabled.CreateGdiBrush(bounds);              
            }
            // Pressed with the pointer over takes TickBrushDown before the hover check below is
            // reached.
            if ((this.State & ButtonStates.Over) > 0)
            {
                if ((this.State & ButtonStates.Pushed) > 0) 
                    return this.TickBrushDown.CreateGdiBrush(bounds);
            }
            if ((this.State & ButtonStates.Over) > 0)
            {
                return this.TickBrushOver.CreateGdiBrush(bounds);
            }
            if ((this.State & ButtonStates.Pushed) > 0)
            {
                return this.TickBrushOver.CreateGdiBrush(bounds);
            }
            // Enabled with neither Over nor Pushed set.
            return this.TickBrush.CreateGdiBrush(bounds);          
        }
    }
}
