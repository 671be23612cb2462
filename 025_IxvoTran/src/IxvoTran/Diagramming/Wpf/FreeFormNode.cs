using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf;

/// <summary>
/// Represents a node in the diagram that has a custom shape defined by a set of points.
/// </summary>
public class FreeFormNode : DiagramNode
{
	static FreeFormNode()
	{
		// Defaults applied to every FreeFormNode unless a style or local value overrides them.
		FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
            typeof(FreeFormNode), new FrameworkPropertyMetadata(typeof(FreeFormNode)));

        DiagramItem.BrushProperty.OverrideMetadata(
            typeof(FreeFormNode),
            new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(220, 220, 255))));

		DiagramItem.TextAlignmentProperty.OverrideMetadata(
            typeof(FreeFormNode),
            new FrameworkPropertyMetadata(TextAlignment.Center));

		DiagramItem.TextVerticalAlignmentProperty.OverrideMetadata(
          typeof(FreeFormNode),
          new FrameworkPropertyMetadata(AlignmentY.Center));
	}

	/// <summary>
	/// Initializes a new instance of the FreeFormNode class.
	/// </summary>
	public FreeFormNode()
	{
		// No stroke is built yet, because a Stroke cannot be made from an empty collection;
		// StartCreate adds the first point and then builds it.
		points = new StylusPointCollection();
	}

	/// <summary>
	/// Initializes a new instance of the FreeFormNode class.
	/// </summary>
	/// <param name="parent">The parent diagram.</param>
	public FreeFormNode(Diagram parent)
		: base(parent)
	{
		points = new StylusPointCollection();
	}

	/// <summary>
	/// Copy ctor.
	/// </summary>
	/// <param name="prototype">The node being copied.</param>
	public FreeFormNode(FreeFormNode prototype)
		: base(prototype)
	{
		// The points are cloned so the copy and the prototype can be edited without affecting each
		// other.
		points = prototype.points.Clone();
		EnsureStroke();
		closed = prototype.closed;
	}

	/// <summary>
	/// Gets the list of points defining the shape.
	/// </summary>
	/// <remarks>
	/// If the shape is closed, the last point should be equal to the first.
	/// </remarks>
	public StylusPointCollection Points
	{
		get { return points; }
		set
		{
			if (points != value)
			{
				// The old stroke is dropped so that EnsureStroke builds a new one over the new
				// collection.
				inkStroke = null;
				points = value;
				EnsureStroke();
			}
		}
	}

	/// <summary>
	/// Specifies if the shape is closed.
	/// </summary>
	public bool Closed
	{
		get { return closed; }
		set
		{
			if (closed != value)
			{
				closed = value;

				// With fewer than two points only the flag changes; the closing point is added or
				// removed once there are enough points.
				if (Points.Count < 2)
					return;

				if (closed)
				{
					// We need to ensure that the first and last points are equal
					if (!Points[0].Equals(Points[Points.Count - 1]))
						Points.Add(Points[0]);
				}

				if (!closed)
				{
					if (Points[0].Equals(Points[Points.Count - 1]))
						Points.RemoveAt(Points.Count - 1);
				}

				Repaint();
			}
		}
	}

	private Dictionary<int, double> attractedPoints = new Dictionary<int, double>();

	private Stroke inkStroke;
	private StylusPointCollection points;
	private StylusPointCollection originalPoints;
	private bool closed;

	/// <summary>
	/// Code here reads through points and writes through inkStroke.StylusPoints, so the stroke must
	/// be built over this same collection and rebuilt whenever points is replaced.
	/// </summary>
	private void EnsureStroke()
	{
		if (inkStroke == null)
		{
			inkStroke = new Stroke(points);
		}

		if (inkStroke.DrawingAttributes == null)
			inkStroke.DrawingAttributes = new System.Windows.Ink.DrawingAttributes();
	}

	/// <summary>
	/// Starts creation of the node at a specified point.
	/// </summary>
	/// <param name="org">Starting point of the creation.</param>
	/// <remarks>
	/// To specify creation of a node that does not use
	/// the mouse to specify its bounds, override this method and
	/// call the UpdateFromPoints method.
	/// </remarks>
	protected internal override void StartCreate(Point org)
	{
		base.StartCreate(org);

		// The point is added before EnsureStroke because the stroke needs at least one point.
		points.Add(new StylusPoint(org.X, org.Y));
		EnsureStroke();
	}

	/// <summary>
	/// Updates creation of the node at a specified point.
	/// </summary>
	/// <param name="current">Point the mouse has moved to.</param>
	protected internal override void UpdateCreate(Point current)
    {
        // Skip duplicate points that would show up in the drawn shape.
        if (points[points.Count - 1].ToPoint() != current)
        {
            inkStroke.StylusPoints.Add(new StylusPoint(current.X, current.Y));
            // Passing false refits the bounds while drawing without the full update.
            SetBoundsFromStroke(false);
        }
    }

    /// <summary>
    /// Completes the creation of the node.
    /// </summary>
    /// <param name="end">Ending point of the creation.</param>
    protected internal override void CompleteCreate(Point end)
    {
        base.CompleteCreate(end);

        // Check if we should auto-close the shape.
        if (Utilities.Distance(end, points[0].ToPoint()) <
            Parent.AutoCloseDistance)
        {
			// The start point is appended so that a closed shape ends where it began.
			closed = true;

			inkStroke.StylusPoints.Add(points[0]);
		}
	}

	/// <summary>
	/// Determines whether the node can be created at the specified point.
	/// </summary>
	/// <param name="current">The current pointer location.</param>
	/// <param name="ist">State of interactive changes.</param>
	/// <returns>Always true.</returns>
	protected internal override bool AllowCreate(Point current, InteractionState ist)
	{
		return true;
	}

	/// <summary>
	/// Starts the modification of the node.
	/// </summary>
	/// <param name="org">The point where the modification starts.</param>
	/// <param name="handle">The adjustment handle being dragged.</param>
	/// <param name="ist">State of interactive changes.</param>
	protected internal override void StartModify(Point org, AdjustmentHandle handle, InteractionState ist)
	{
		base.StartModify(org, handle, ist);

		EnsureStroke();
		// This snapshot is the base for every UpdateModify offset, so the offsets do not build up
		// from one move to the next.
		originalPoints = points.Clone();

		if (ist.AdjustmentHandle is FreeFormHandle freeFormHandle)
		{
			// The reach is the smallest of a sixth of the width, a sixth of the height and
			// FreeFormAttractDistance. For example, 60 x 30 bounds with a setting of 10 give 5.
			double attractDistance = Math.Min(Bounds.Width / 6,
				Math.Min(Bounds.Height / 6, Parent.FreeFormAttractDistance));
			attractedPoints.Clear();

			Point handlePoint = Points[freeFormHandle.PointIndex].ToPoint();
			// Neighbours are walked both ways from the handle, wrapping past either end, until one
			// lies beyond the reach.
			foreach (int step in new int[] { -1, 1 })
			{
				int next = freeFormHandle.PointIndex + step;
				while (true)
				{
					// C# % keeps the sign, so with 10 points an index of -1 gives -1, which is
					// mapped to 9.
					int index = next % Points.Count;
					if (index < 0)
						index = Points.Count + index;

					// Walked around the whole shape, so attract nothing
					if (index == freeFormHandle.PointIndex)
					{
						// Every point lies within reach, so nothing is attracted, including points
						// found in the other direction.
						attractedPoints.Clear();
						break;
					}

					Point neighbor = Points[index].ToPoint();
					double dist = Utilities.Distance(handlePoint, neighbor);
					if (dist > attractDistance)
						break;

					attractedPoints[index] = dist;
					next += step;
				}
			}
		}
	}

	/// <summary>
	/// Updates the modification of the node.
	/// </summary>
	/// <param name="current">The point the mouse has moved to.</param>
	/// <param name="ist">State of interactive changes.</param>
	protected internal override void UpdateModify(Point current, InteractionState ist)
	{
		base.UpdateModify(current, ist);

		if (ist.AdjustmentHandle is FreeFormHandle handle)
        {
            int index = handle.PointIndex;
			// The pointer position is turned back into the unrotated space the points are stored
			// in.
			if (RotationAngle != 0)
				current = InternalUtils.RotatePointAt(current, GetCenter(), -RotationAngle);
			double dx = current.X - originalPoints[index].X;
			double dy = current.Y - originalPoints[index].Y;

			foreach (var pair in attractedPoints)
            {
				StylusPoint original = originalPoints[pair.Key];
                
				// The distance is converted to millimetres and halved, with a floor of 1. A
				// neighbour 6 mm away moves by 1/9 of the drag offset. One within 2 mm moves the
				// full offset.
				double length = MeasureUnit.Convert(pair.Value, GraphicsUnit.Millimeter);
				length = Math.Max(length / 2, 1);

				original.X += (dx) / (length * length);
				original.Y += (dy) / (length * length);
                
				Points[pair.Key] = original;
            }

			points[index] = new StylusPoint(current.X, current.Y);
            
			// Check if the shape needs to be updated
			if (inkStroke.GetBounds() != Bounds)
				UpdateFromPoints();

			Repaint();
        }
    }

	internal override void CancelModify(InteractionState e)
	{
		if (e.AdjustmentHandle is FreeFormHandle)
        {     
            // For a point handle, the StartModify snapshot is copied back over the points and the
            // bounds are refit from them.
            for (int i = 0; i < originalPoints.Count; i++)
            {
				Points[i] = originalPoints[i];
            }
            
			SetBoundsFromStroke(false);
		}

        base.CancelModify(e);
    }

    /// <summary>
    /// Updates the bounds of the node so that all points are within them.
    /// </summary>
    public void UpdateFromPoints()
    {
		SetBoundsFromStroke(true);
	}

	private void SetBoundsFromStroke(bool update)
    {
		EnsureStroke();

        // The flag stops OnUpdateBounds from rescaling the stroke to bounds that were just taken
        // from it.
        updatingBounds = true;
        SetBounds(inkStroke.GetBounds(), update, update);
        updatingBounds = false;
    }

	private bool updatingBounds = false;

	/// <summary>
	/// Updates the node's local settings after the bounds have changed.
	/// </summary>
	protected override void OnUpdateBounds()
    {
        base.OnUpdateBounds();

        if (updatingBounds || inkStroke == null)
            return;

        // Update the shape
        
        Rect stroke = inkStroke.GetBounds();
        // The bounds already match the stroke, for example after SetBoundsFromStroke, so there is
        // nothing to scale.
        if (stroke == Bounds)
            return;

        double pixel = Constants.GetMillimeter(MeasureUnit);
        // Bounds of a millimetre or less in either dimension are skipped, so the stroke is never
        // squashed flat and later divided by a zero size.
        if (Bounds.Width > pixel
            && Bounds.Height > pixel)
        {
            Point center = GetCenter();
            Matrix scale = new Matrix();
            // Scaling about the centre does not line up the corners, so a translate follows. For
            // example, a 100 x 50 stroke in 200 x 50 bounds scales by 2 and 1, then its top-left
            // is moved onto Bounds.
            scale.ScaleAt(Bounds.Width / stroke.Width, Bounds.Height / stroke.Height,
                center.X, center.Y);
            inkStroke.Transform(scale, false);

            Matrix translate = new Matrix();
            stroke = inkStroke.GetBounds();
            translate.Translate(Bounds.X - stroke.X, Bounds.Y - stroke.Y);
            inkStroke.Transform(translate, false);
        }
    }

	/// <summary>
	/// Draws the node using a specified graphics context.
	/// </summary>
	/// <param name="graphics">The graphics context.</param>
	/// <param name="options">Specifies which elements to draw.</param>
	public override void DrawLocal(DrawingContext graphics, RenderOptions options)
    {
        if (inkStroke == null)
            return;
        
        Rect rect = inkStroke.GetBounds();
		// Points are stored in diagram coordinates, so they are shifted to the stroke's top-left
		// to draw locally.
		graphics.PushTransform(new TranslateTransform(-rect.X, -rect.Y));

        DrawingAttributes da = new DrawingAttributes();

        // The fill is drawn before the ink, so the outline stays on top.
        if (Closed && inkStroke.GetGeometry(da) is StreamGeometry)
        {
            PathSegmentCollection psc = new PathSegmentCollection();
            foreach (var point in Points)
            {
                psc.Add(new LineSegment(point.ToPoint(), false));
            }

            var figure = new PathFigure(Points[0].ToPoint(), psc, true);
			figure.IsFilled = true;

			var geometry = new PathGeometry();
			geometry.Figures.Add(figure);
            
			graphics.DrawGeometry(Brush, null, geometry);
        }

        SolidColorBrush scb = Stroke as SolidColorBrush;
        inkStroke.DrawingAttributes.Color = scb == null ? Colors.Black : scb.Color;
        inkStroke.DrawingAttributes.Width =
            inkStroke.DrawingAttributes.Height = StrokeThickness;
        inkStroke.Draw(graphics);

        // The transform is popped before the text, which is laid out in local bounds.
        graphics.Pop();
        if (options.Scale > 1 && Text.Length > 0 && options.EnableText)
            DrawingHelpers.DrawTextInRect(graphics, Text, this, TextBrush, GetLocalBounds(), false, false);
    }

	/// <summary>
	/// Draws the adjustment handles of the node.
	/// </summary>
	/// <param name="graphics">The graphics context.</param>
	/// <param name="hstyle">The visual style for the handles.</param>
	public override void DrawHandles(DrawingContext graphics, HandlesVisualStyle hstyle)
    {
        base.DrawHandles(graphics, hstyle);

        double size = Parent.AdjustmentHandlesSize;
        Pen pen = new Pen(System.Windows.Media.Brushes.Black, Constants.GetPixel(MeasureUnit));
        Brush brush = hstyle.ControlPointBrush;
		
        foreach (var point in Points)
        {
            Point label = point.ToPoint();
            // Handles are drawn relative to the node's top-left, with a radius of a quarter of the
            // handle size.
            label.Offset(-Bounds.X, -Bounds.Y);
            graphics.DrawEllipse(brush, pen, label, size / 4, size / 4);
        }
    }

	/// <summary>
	/// Determines if the specified point hits any adjustment handle.
	/// </summary>
	/// <param name="point">Location to test.</param>
	/// <param name="distance">Tolerance distance for the test.</param>
	/// <returns>The adjustment handle hit by the point.</returns>
	public override AdjustmentHandle HitTestHandle(Point point, double distance)
    {
        // Check for hit of control points first
        int? hit = HitTestPoint(point, 4 * Constants.GetMillimeter(MeasureUnit));
        if (hit != null)
        {
            return new FreeFormHandle
            {
                PointIndex = hit.Value
            };
        }

        return base.HitTestHandle(point, distance);
    }

    private int? HitTestPoint(Point point, double tolerance)
    {
        if (RotationAngle != 0)
            point = InternalUtils.RotatePointAt(point, GetCenter(), -RotationAngle);

        double minDist = double.MaxValue;
        int? result = null;

        for (int i = 0; i < points.Count; i++)
		{
			StylusPoint control = points[i];

			// A cheap box test rejects far points before the exact distance. The nearest point
			// within tolerance is returned, or null if none is.
			if (Math.Abs(control.X - point.X) > tolerance
				|| Math.Abs(control.Y - point.Y) > tolerance)
                continue;

            double dist = Utilities.Distance(point, control.ToPoint());
            if (dist < minDist)
            {
                result = i;
                minDist = dist;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the points relative to the bounds' top-left, the same space MatchShape uses for
    /// shape outlines.
    /// </summary>
    internal override PointCollection GetLocalOutline()
    {
        Rect bounds = Bounds;
        var result = new PointCollection(0);

        foreach (var point in Points)
        {
            Point p = point.ToPoint();
            p.Offset(-bounds.X, -bounds.Y);
            result.Add(p);
        }

        return result;
    }

    internal ShapeNode MatchShape(Shape[] shapes, Shape defaultShape)
    {
        Rect rect = Bounds;
        Shape minShape = null;

        double minDist = double.MaxValue;
        // The best average distance must be under 20 mm, or defaultShape is used.
        double threshold = 20 * Constants.GetMillimeter(MeasureUnit);

        // A single ShapeNode is reused for every candidate shape. The returned node has the
        // current bounds and is not added to the diagram here.
        ShapeNode shapeNode = new ShapeNode(Parent);
        shapeNode.Bounds = rect;
        
        foreach (var s in shapes)
        {
            shapeNode.Shape = s;
            PointCollection points = shapeNode.GetLocalOutline();

            double avgDist = 0;
            foreach (var point in Points)
            {
                Point p = point.ToPoint();
                p.Offset(-rect.X, -rect.Y);

                double dist = Utilities.DistToPolyline(p, points, points.Count);
                avgDist += dist;
            }
        
			// With no points this gives NaN, which never beats minDist, so defaultShape is chosen.
			// An empty shapes array also gives defaultShape.
			avgDist /= Points.Count;
			if (avgDist < minDist)
			{
				minShape = s;
				minDist = avgDist;
			}
		}
        
		shapeNode.Shape = minDist < threshold ? minShape : defaultShape;
		return shapeNode;
    }

    /// <summary>
    /// Saves the diagram node into a specified XML document.
    /// </summary>
    /// <param name="xmlElement">The node's XML definition.</param>
    /// <param name="context">Holds information about the current state of the saving operation.</param>
    protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
    {
        base.SaveToXml(xmlElement, context);

		context.WriteBool(closed, "Closed", xmlElement);
		context.WritePointCoordinates(points, "Points", xmlElement);
	}

	/// <summary>
	/// Loads the diagram node from a specified XML element.
	/// </summary>
	/// <param name="xmlElement">The node's XML definition.</param>
	/// <param name="context">Holds information about the current state of the loading operation.</param>
	protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
	{
		base.LoadFromXml(xmlElement, context);

		// The field is set directly, so the loaded points are kept as saved, with no closing point
		// added or removed.
		closed = context.ReadBool("Closed", xmlElement);

		inkStroke = null;
		points = context.ReadPointCoordinates("Points", xmlElement);
		EnsureStroke();
	}

	/// <summary>
	/// Saves the diagram node into a JSON object.
	/// </summary>
	/// <param name="obj">The node's JSON representation.</param>
	/// <param name="context">Holds information about the current state of the saving operation.</param>
	protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
	{
		base.SaveToJson(obj, context);

		obj.Add("Points", context.WritePointString(Points));
		obj.Add("Closed", Closed);
	}

	/// <summary>
	/// Loads the diagram node from a JSON object.
	/// </summary>
	/// <param name="obj">The node's JSON representation.</param>
	/// <param name="context">Holds information about the current state of the loading operation.</param>
	protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
	{
		base.LoadFromJson(obj, context);

		// Points are loaded before Closed, so the Closed setter adds or removes the closing point
		// on the loaded points.
		if (obj.GetValue("Points") != null)
			Points = context.ReadPointString(obj["Points"]);

		if (obj.GetValue("Closed") != null)
			Closed = (bool)obj["Closed"];

		if (obj.GetValue("Style") != null)
			Style = context.ReadStyle(obj["Style"], typeof(FreeFormNode));
	}

	/// <summary>
	/// Creates a state object for the free-form node.
	/// </summary>
	/// <returns>An InkNodeState object.</returns>
	protected internal override DiagramItemState CreateState()
    {
        return new InkNodeState();
    }

    /// <summary>
    /// Saves the current state of the diagram node into a specified state object.
    /// </summary>
    /// <param name="state">An InkNodeState object holding the item's state.</param>
    protected internal override void SaveState(DiagramItemState state)
    {
        base.SaveState(state);

		((InkNodeState)state).Stroke = inkStroke != null ? inkStroke.Clone() : null;
    }

    /// <summary>
    /// Restores the state of the diagram node from a specified state object.
    /// </summary>
    /// <param name="state">An InkNodeState object holding the item's saved state.</param>
    protected internal override void RestoreState(DiagramItemState state)
    {
        base.RestoreState(state);

        InkNodeState freeFormState = (InkNodeState)state;
		inkStroke = freeFormState.Stroke != null ? freeFormState.Stroke.Clone() : null;
        // points is taken from the restored stroke, so both again refer to one collection.
        points = inkStroke != null ? inkStroke.StylusPoints : new StylusPointCollection();
    }
}
