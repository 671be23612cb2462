using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// The Automatic property is listed first in the font colour list and resolves to black.
    /// </summary>
    internal class BoxFillColors
    {
        public static Color Automatic
        {
            get { return Colors.Black; }
        }
    }
}
