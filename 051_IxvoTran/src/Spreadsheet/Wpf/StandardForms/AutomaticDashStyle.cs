/*
 * Provides a static Automatic dash style property that always returns DashStyles.Solid.
 */
using System.Windows.Media;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class AutomaticDashStyle
    {
        public static DashStyle Automatic
        {
            get { return DashStyles.Solid; }
        }
    }
}
