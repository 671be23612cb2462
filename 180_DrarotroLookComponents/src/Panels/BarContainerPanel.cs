using System;
using System.Windows;
using System.Windows.Controls;

namespace Drarotro.Look.Components.Panels
{
    /// <summary>
    /// The container of one activity's bars, laid over each other; the bar artifact places and
    /// sizes it on the time scale.
    /// </summary>
    public class BarContainerPanel : ContentControl
    {
        private readonly Grid _bars = new Grid();

        public BarContainerPanel()
        {
            Content = _bars;
        }

        public void AddBar(Control aBar, BarBase aBarDefinition)
        {
            aBarDefinition.HandleWidth(aBar);
            _bars.Children.Add(aBar);
        }

        /// <summary>
        /// Takes the height of the tallest bar; a container that got no bar (each bar's show
        /// conditions failed) is not shown.
        /// </summary>
        public void Arrange()
        {
            double height = 0;
            foreach (FrameworkElement bar in _bars.Children)
            {
                height = Math.Max(height, bar.Height);
            }
            Height = height;
            Visibility = _bars.Children.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
