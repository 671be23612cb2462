using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms.Converters
{
    /// <summary>
    /// Default dash style for Borders
    /// </summary>
    internal class DefaultBorderDSeColors2
    {
        /// <summary>
        /// LineStyleConverter.ConvertBack maps this property to null rather than to Solid.
        /// </summary>
        public static DashStyle Automatic
        {
            get { return DashStyles.Solid; }
        }
    }
}
