using System.Windows;

namespace LockedNodesTooltip
{
    public partial class App : System.Windows.Application
    {
    }
}
