/*
 * Holds one snapshot of the settings that GraphicsContext stacks; the copy constructor lets a new
 * scope start from the enclosing one.
 */
namespace IxvoTran.Reporting.Wpf
{
    internal class GraphicsState
    {
        /// <summary>
        /// A null state leaves every property at its default. DataContext and FontFamily are copied
        /// as references, so both snapshots share those objects until one of them is reassigned.
        /// </summary>
        public GraphicsState(IxvoTran.Reporting.Wpf.GraphicsState state)
        {
            if (state != null)
            {
                MeasureUnit = state.MeasureUnit;
                DataContext = state.DataContext;
                FontFamily = state.FontFamily;
                FontSize = state.FontSize;
                FontWeight = state.FontWeight;
                FontStyle = state.FontStyle;
            }
        }

        public IxvoTran.Reporting.Wpf.GraphicsUnit MeasureUnit { get; set; }

        public object DataContext { get; set; }

        public System.Windows.Media.FontFamily FontFamily { get; set; }

        public double FontSize { get; set; }

        public System.Windows.FontWeight FontWeight { get; set; }

        public System.Windows.FontStyle FontStyle { get; set; }
    }
}
