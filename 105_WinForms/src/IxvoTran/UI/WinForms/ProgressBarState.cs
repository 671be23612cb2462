using System.ComponentModel;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Encapsulates the state of a ProgressBar used for rendering.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ProgressBarState : ControlState
    {
        /// <summary>
        /// Gets or sets the brush of the text over the filled part of the bar.
        /// </summary>
        public IxvoTran.Drawing.Brush ForegroundBrushHighlighted { get; set; }

        /// <summary>
        /// Gets or sets the brush of the filled part of the bar.
        /// </summary>
        public IxvoTran.Drawing.Brush HighlightBrush { get; set; }

        /// <summary>
        /// Gets or sets the brush of the filled part of a disabled bar.
        /// </summary>
        public IxvoTran.Drawing.Brush HighlightBrushDisabled { get; set; }

        /// <summary>
        /// Gets or sets the filled fraction of the bar, from 0 to 1.
        /// </summary>
        public double PercentValue { get; set; }

        /// <summary>
        /// Gets the brush of the filled part taking the widget's state into account.
        /// </summary>
        public System.Drawing.Brush GetEffectiveHighlightBrush(System.Drawing.Rectangle bounds)
        {
            return (Enabled ? HighlightBrush : HighlightBrushDisabled).CreateGdiBrush(bounds);
        }
    }
}
