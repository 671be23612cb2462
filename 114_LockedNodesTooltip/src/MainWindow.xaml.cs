/*
 * Creates one shape node with a tooltip at startup; each button click flips every node's lock
 * state, then labels the button by whether all nodes are now locked.
 */
using IxvoTran.Diagramming.Wpf;
using System.Linq;
using System.Windows;

namespace LockedNodesTooltip
{
    public partial class MainWindow : System.Windows.Window
    {
        public MainWindow()
        {
            InitializeComponent();

            var node = DiagramView.Diagram.Factory.CreateShapeNode(50, 50, 400, 400);
            node.ToolTip = "GreateTooltip";
        }

        public void Button_Click(object sender, RoutedEventArgs e)
        {
            foreach (var node in DiagramView.Diagram.Nodes)
                node.Locked = !node.Locked;

            // All is true for an empty collection, so with no nodes the label reads locked.
            LockButton.Content = DiagramView.Diagram.Nodes.All(node => node.Locked)
                ? "Node locked"
                : "Node unlocked";
        }
    }
}
