/*
 * Lets browser script build .NET diagram objects, as the class is marked ScriptableType for the
 * Silverlight HTML bridge. It looks up shapes by id, creates layout and routing objects, and
 * builds points, rects, colors, brushes and pens from plain numbers that script can pass. The
 * methods keep no shared state, and only the brush and pen methods call the color helpers.
 */
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using IxvoTran.Diagramming.Layout;

namespace IxvoTran.Diagramming
{
	/// <summary>
	///  Enables scripting languages to create instances of .NET objects.
	/// </summary>
	[ScriptableType]
	public class ScriptHelper
	{
		public Shape ShapeFromId(string shapeId)
		{
			// Passes the id straight to Shape.FromId, so the lookup is done there.
			return Shape.FromId(shapeId);
		}

		// Layout related methods
		public TreeLayout CreateTreeLayout()
		{
			// Every layout and router factory returns a new instance, so a script that sets
			// options on one object does not change another.
			return new TreeLayout();
		}

		public AnnealLayout CreateAnnealLayout()
		{
			return new AnnealLayout();
		}

		public SpringLayout CreateSpringLayout()
		{
			return new SpringLayout();
		}

		public LayeredLayout CreateLayeredLayout()
		{
			return new LayeredLayout();
		}

		public SwimlaneLayout CreateSwimlaneLayout()
		{
			return new SwimlaneLayout();
		}

		public OrthogonalLayout CreateOrthogonalLayout()
		{
			return new OrthogonalLayout();
		}

		public TriangularLayout CreateTriangularLayout()
		{
			return new TriangularLayout();
		}

		public CascadeLayout CreateCascadeLayout()
		{
			return new CascadeLayout();
		}

		public HierarchicalLayout CreateHierarchicalLayout()
		{
			return new HierarchicalLayout();
		}

		public CircularLayout CreateCircularLayout()
		{
			return new CircularLayout();
		}

		public GridLayout CreateGridLayout()
		{
			return new GridLayout();
		}

		public OrthogonalRouter CreateOrthogonalRouter()
		{
			return new OrthogonalRouter();
		}

		public FlowchartLayout CreateFlowchartLayout()
		{
			return new FlowchartLayout();
		}

		public TopologicalLayout CreateTopologicalLayout()
		{
			return new TopologicalLayout();
		}

		public CompositeLayout CreateCompositeLayout()
		{
			return new CompositeLayout();
		}

		public FractalLayout CreateFractalLayout()
		{
			return new FractalLayout();
		}

		// Diagramming related methods
		public System.Windows.Point CreatePoint(double x, double y)
		{
			return new System.Windows.Point(x, y);
		}

		public System.Windows.Rect CreateRect(
			double x, double y, double width, double height)
		{
			return new System.Windows.Rect(x, y, width, height);
		}

		public System.Windows.Media.Color CreateColor(
			byte r, byte g, byte b)
		{
			// Alpha is always 255, so each color is fully opaque. For example, CreateColor(255, 0,
			// 0) gives opaque red.
			return System.Windows.Media.Color.FromArgb(255, r, g, b);
		}

		public System.Windows.Media.SolidColorBrush CreateSolidBrush(
			byte r, byte g, byte b)
		{
			// Built through CreateColor, so brushes are fully opaque too.
			return new System.Windows.Media.SolidColorBrush(
				CreateColor(r, g, b));
		}

		public System.Windows.Media.LinearGradientBrush CreateGradientBrush(
			Color color1, Color color2, double angle)
		{
			GradientStopCollection stops = new GradientStopCollection();
			// Offsets 0 and 1 place color1 at the start of the gradient and color2 at its end,
			// with nothing in between.
			stops.Add(new GradientStop() { Color = color1, Offset = 0 });
			stops.Add(new GradientStop() { Color = color2, Offset = 1 });
			// The angle sets the direction of the gradient.
			return new LinearGradientBrush(stops, angle);
		}

		public Pen CreatePen(double width, byte r, byte g, byte b)
		{
			// The pen's stroke is an opaque solid brush built from the given channels.
			return new Pen(CreateSolidBrush(r, g, b), width);
		}
	}
}
