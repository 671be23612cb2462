/*
 * Provides a static Automatic colour property that always returns Colors.Black.
 */
using System.Windows.Media;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class AutomaticColor
    {
        public static Color Automatic
        {
            get { return Colors.Black; }
        }
    }
}
