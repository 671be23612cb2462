using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Controls
{
    /// <summary>
    /// A title: its text over a line (a style may draw it otherwise).
    /// </summary>
    public class ControlLabelWithSeparatorLine : Label
    {
        static ControlLabelWithSeparatorLine()
        {
            BorderThicknessProperty.OverrideMetadata(typeof(ControlLabelWithSeparatorLine), new FrameworkPropertyMetadata(new Thickness(0, 0, 0, 1)));
            BorderBrushProperty.OverrideMetadata(typeof(ControlLabelWithSeparatorLine), new FrameworkPropertyMetadata(SystemColors.ControlDarkBrush));
        }
    }
}
