using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms.Converters
    {
    /// <summary>
    /// Default colors for Borders
    /// </summary>
    internal class DefaultBorderDSeColors
    {
        /// <summary>
        /// This is the automatic border color offered in the picker, resolved by
        /// HighlightTypeConverter's third lookup.
        /// </summary>
        public static Color Automatic
        {
            get { return Colors.Black; }
        }
    }
    }
