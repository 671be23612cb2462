using System.Windows;

namespace ThinNodeRouteTest;

public partial class App : Application
{
}
