/*
 * Builds the diagram shown in the window's constructor. It sets the diagram's editing, snapping
 * and routing settings and installs a grid-based link router. It then creates one tall, narrow
 * node with anchor points on its left and right edges, and four small square nodes, two on each
 * side of it. The left-hand nodes link into the narrow node, and the narrow node links out to the
 * right-hand ones. All settings are applied before any node is created, and ModificationStart is
 * set again at the end.
 */
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;

namespace ThinNodeRouteTest;

public partial class Window1 : Window
{
	public Window1()
	{
		// InitializeComponent must run first, because it creates the diagram element from the XAML
		// that every later line configures.
		InitializeComponent();
		diagram.LinkRouter = new GridRouter();
		diagram.HitTestPriority = (HitTestPriority)0;
		diagram.BackBrush = Brushes.Transparent;
		diagram.SnapToAnchor = SnapToAnchor.OnCreateOrModify;
		diagram.ShowAnchors = (ShowAnchors)2;
		diagram.RouteLinks = true;
		diagram.AllowSelfLoops = false;
		diagram.Behavior = (Behavior)2;
		diagram.AllowSplitLinks = false;
		diagram.AlignToGrid = true;
		diagram.LinkShape = LinkShape.Cascading;
		diagram.AutoSnapLinks = true;
		diagram.AutoSnapDistance = 10.0;
		diagram.LinkHitDistance = 3.0;
		diagram.MergeThreshold = 5.0;
		diagram.DelKeyAction = (DelKeyAction)0;
		diagram.MinimumNodeSize = new Size(2.0, 2.0);
		diagram.ShowDisabledHandles = false;
		diagram.AllowUnanchoredLinks = false;
		diagram.Selection.AllowMultipleSelection = true;
		diagram.Selection.IncludeItemsIfIntersect = false;
		diagram.ModificationStart = ModificationStart.SelectedOnly;
		diagram.SelectionOnTop = false;
		diagram.AutoResize = AutoResize.None;
		diagram.Bounds = new Rect(0.0, 0.0, 2000.0, 2000.0);
		// The following lines set the routing weights. TurnCost 160 is far higher than LengthCost
		// 2 and CrossingCost 5.
		RoutingOptions routingOptions = diagram.RoutingOptions;
		routingOptions.Anchoring = (Anchoring)1;
		routingOptions.CrossingCost = 5;
		routingOptions.DontOptimizeLongRoutes = true;
		routingOptions.EndOrientation = Orientation.Auto;
		routingOptions.EvaluateFarPoints = false;
		routingOptions.GridSize = 8.0;
		routingOptions.LengthCost = 2;
		routingOptions.NodeVicinityCost = 8;
		routingOptions.NodeVicinitySize = 12.0;
		routingOptions.SmartPolylineEnds = true;
		routingOptions.StartOrientation = Orientation.Auto;
		routingOptions.TriggerRerouting = (RerouteLinks)1;
		routingOptions.TurnCost = 160;
		// The first pattern has four points on the x=0 edge and four on the x=100 edge, each at y
		// 20, 40, 60 and 80.
		AnchorPattern anchorPattern = new AnchorPattern();
		anchorPattern.Points.Add(new AnchorPoint(0.0, 20.0, true, true));
		anchorPattern.Points.Add(new AnchorPoint(0.0, 40.0, true, true));
		anchorPattern.Points.Add(new AnchorPoint(0.0, 60.0, true, true));
		anchorPattern.Points.Add(new AnchorPoint(0.0, 80.0, true, true));
		anchorPattern.Points.Add(new AnchorPoint(100.0, 20.0, true, true));
		anchorPattern.Points.Add(new AnchorPoint(100.0, 40.0, true, true));
		anchorPattern.Points.Add(new AnchorPoint(100.0, 60.0, true, true));
		anchorPattern.Points.Add(new AnchorPoint(100.0, 80.0, true, true));
		// The second pattern has a single point at (50, 0), and all four small nodes share this
		// one pattern object.
		AnchorPattern anchorPattern2 = new AnchorPattern();
		anchorPattern2.Points.Add(new AnchorPoint(50.0, 0.0, true, true));
		// The narrow node is 20 wide and 500 high at x 200, so its edges lie at x 200 and x 220.
		ShapeNode shapeNode = diagram.Factory.CreateShapeNode(200.0, 10.0, 20.0, 500.0);
		shapeNode.AnchorPattern = anchorPattern;
		ShapeNode shapeNode2 = diagram.Factory.CreateShapeNode(50.0, 50.0, 30.0, 30.0);
		shapeNode2.AnchorPattern = anchorPattern2;
		// Links from the left-hand nodes at x 50 go into the narrow node, while the links created
		// later run from it to the right-hand nodes at x 350.
		diagram.Factory.CreateDiagramLink(shapeNode2, shapeNode);
		shapeNode2.HandlesStyle = (HandlesStyle)7;
		ShapeNode shapeNode3 = diagram.Factory.CreateShapeNode(50.0, 350.0, 30.0, 30.0);
		shapeNode3.AnchorPattern = anchorPattern2;
		diagram.Factory.CreateDiagramLink(shapeNode3, shapeNode);
		shapeNode3.HandlesStyle = (HandlesStyle)7;
		ShapeNode shapeNode4 = diagram.Factory.CreateShapeNode(350.0, 50.0, 30.0, 30.0);
		shapeNode4.AnchorPattern = anchorPattern2;
		diagram.Factory.CreateDiagramLink(shapeNode, shapeNode4);
		shapeNode4.HandlesStyle = (HandlesStyle)7;
		ShapeNode shapeNode5 = diagram.Factory.CreateShapeNode(350.0, 350.0, 30.0, 30.0);
		shapeNode5.AnchorPattern = anchorPattern2;
		diagram.Factory.CreateDiagramLink(shapeNode, shapeNode5);
		shapeNode5.HandlesStyle = (HandlesStyle)7;
		// This replaces the SelectedOnly value set earlier, so AutoHandles is the value in effect
		// once construction ends.
		diagram.ModificationStart = ModificationStart.AutoHandles;
	}
}
