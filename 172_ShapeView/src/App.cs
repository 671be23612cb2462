using System.Windows;

namespace ShapeView
{
    public partial class App : Application
    {
    }
}
