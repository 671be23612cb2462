/*
 * Fills the window's shape list with the Shape.Shapes collection and draws its shapes in red at
 * size 48.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Wpf;

namespace ShapeView
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates shapeList from the XAML markup.
            shapeList.ItemsSource = Shape.Shapes;
            shapeList.ShapeBrush = Brushes.Red;
            shapeList.ShapeSize = 48;
        }
    }
}
