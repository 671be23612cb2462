using System;
using System.Globalization;
using System.Windows.Data;
using ValmeZo;

namespace BellaLin.View
{
    /// <summary>
    /// The root node of the window's catalog tree or reports tree, from the window's dashboard
    /// and the window (which receives the items picked in the trees); none without a dashboard.
    /// </summary>
    public class DashboardTreeConverter : IMultiValueConverter
    {
        public static readonly DashboardTreeConverter Catalog = new DashboardTreeConverter(true);
        public static readonly DashboardTreeConverter Reports = new DashboardTreeConverter(false);

        readonly bool IsCatalog;

        DashboardTreeConverter(bool isCatalog) => IsCatalog = isCatalog;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is not Dashboard dashboard || values[1] is not WindowContent wc)
                return null;
            return IsCatalog ? new NodesReportCatalog(dashboard, wc) : new NodeDashboardReports(dashboard, wc);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
