/*
 * Supplies sample data for binding. The page makes itself its own DataContext, and MyCustomItem
 * builds five MyItem rows, each pairing a name, a color and a ShapeNode. Each row exposes that
 * node's geometry and a brush of its color, and yields three fixed child rows.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Diagramming.Silverlight;

namespace Tutorial4
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();

            // Makes this page the binding source, so paths such as MyCustomItem resolve against
            // its own properties.
            DataContext = this;
        }

        public IList<MyItem> MyCustomItem
        {
            get
            {
                // A new list is built on every read, so each get returns fresh MyItem and
                // ShapeNode objects.
                List<MyItem> colors = new List<MyItem>();
                colors.Add(new MyItem { Name = "Alice", Color1 = Color.FromArgb(255, 255, 255, 0), Shape1 = new ShapeNode() { Shape = Shapes.Rectangle } });
                colors.Add(new MyItem { Name = "Bruno", Color1 = Color.FromArgb(255, 255, 0, 0), Shape1 = new ShapeNode() { Shape = Shapes.Decision } });
                colors.Add(new MyItem { Name = "Carla", Color1 = Color.FromArgb(255, 0, 0, 255), Shape1 = new ShapeNode() { Shape = Shapes.Ellipse } });
                colors.Add(new MyItem { Name = "Dario", Color1 = Color.FromArgb(255, 255, 0, 255), Shape1 = new ShapeNode() { Shape = Shapes.Rectangle } });
                // This second Carla row differs by its 200 alpha, about 78% opacity.
                colors.Add(new MyItem { Name = "Carla", Color1 = Color.FromArgb(200, 103, 100, 211), Shape1 = new ShapeNode() { Shape = Shapes.PunchedCard } });
                return colors;
            }
        }
    }
    public class MyItem
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        Color _color;
        public Color Color1
        {
            get { return _color; }
            set { _color = value; }
        }
        public Geometry ShapeGeometry
        {
            get
            {
                // Throws if Shape1 was never set; every item built here sets it.
                return Shape1.ShapeGeometry;
            }
        }
        public IList<MyItem> ChildItems
        {
            get
            {
                // Each child also returns three new children on every read, so the nesting has no
                // depth limit.
                List<MyItem> colors = new List<MyItem>();
                colors.Add(new MyItem { Name = "Shape 1", Color1 = Color.FromArgb(255, 255, 255, 0), Shape1 = new ShapeNode() { Shape = Shapes.Rectangle } });
                colors.Add(new MyItem { Name = "Shape 2", Color1 = Color.FromArgb(255, 255, 0, 0), Shape1 = new ShapeNode() { Shape = Shapes.Decision } });
                colors.Add(new MyItem { Name = "Shape 3", Color1 = Color.FromArgb(255, 0, 0, 255), Shape1 = new ShapeNode() { Shape = Shapes.Ellipse } });
                
                return colors;
            }
        }
        public Brush Brush1
        {
            get
            {
                // A new brush per read, taken from the current Color1.
                return new SolidColorBrush(this.Color1);
            }
        }
        ShapeNode _node;
        public ShapeNode Shape1
        {
            get { return _node; }
            set { _node = value; }
        }        
    }
}
