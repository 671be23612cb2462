using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// The chart's legend: one entry per series, its symbol (LegendSymbolRenderer) and its title.
    /// The look is the Legend style in Themes/generic.xaml; the chart's template fills it with the
    /// chart's series.
    /// </summary>
    public class Legend : ItemsControl
    {
        static Legend()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Legend), new FrameworkPropertyMetadata(typeof(Legend)));
        }
    }
}
