using System.Windows;

namespace TooltipTest
{
    public partial class App : System.Windows.Application
    {
    }
}
