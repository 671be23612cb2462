using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

using IxvoTran.Reporting.Wpf;

namespace WpfPlannerIntegration
{
    public partial class App : Application
    {
    }
    
}
