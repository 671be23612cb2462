using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Constants;

namespace Drarotro.Look.Components
{
    /// <summary>
    /// The title block drawn on the pages the title position names, across the chart's total
    /// width.
    /// </summary>
    public class HeaderBlock : Artifact
    {
        public static readonly DependencyProperty TitlePositionProperty = DependencyProperty.Register("TitlePosition", typeof(TitlePositions), typeof(HeaderBlock));

        public static readonly DependencyProperty TotalWidthProperty = DependencyProperty.Register("TotalWidth", typeof(double), typeof(HeaderBlock));

        public TitlePositions TitlePosition
        {
            get { return (TitlePositions)GetValue(TitlePositionProperty); }
            set { SetValue(TitlePositionProperty, value); }
        }

        public double TotalWidth
        {
            get { return (double)GetValue(TotalWidthProperty); }
            set { SetValue(TotalWidthProperty, value); }
        }

        public ControlTemplate HeaderTemplate { get; set; }
    }
}
