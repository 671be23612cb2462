using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using IxvoTran;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
#if !MAUI
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;
#endif
#if MAUI
using GdiGraphicsPath = IxvoTran.Drawing.MauiGraphicsPath;
#else
using GdiGraphicsPath = System.Drawing.Drawing2D.GraphicsPath;
#endif

/// <summary>
/// Defines a type converter that returns instances of the supported link router types.
/// </summary>
internal class RouterTypeConverter : TypeConverter
{
	/// <summary>
	/// Returns true for string conversions.
	/// </summary>
	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
		return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
	}

	/// <summary>
	/// Returns true for string conversion and instance descriptor conversions.
	/// </summary>
	public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
	{
		if (destinationType == typeof(string) || destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			return true;

		return base.CanConvertTo(context, destinationType);
	}

	/// <summary>
	/// Attempts to create the instance of a router type.
	/// </summary>
	public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
	{
		if (value is string name)
		{
			if (name == "RouterTypeQuick" || name == "QuickRouter")
				return new QuickRouter();
			else if (name == "RouterTypeGrid" || name == "GridRouter")
				return new GridRouter();
			else if (name == "RouterTypePattern" || name == "PatternRouter")
				return new PatternRouter();
			else if (name == "RouterTypeComposite" || name == "CompositeRouter")
				return new CompositeRouter();

			return null;
		}

		return base.ConvertFrom(context, culture, value);
	}

	/// <summary>
	/// Converts an instance of the supported router types to a string or an instance descriptor.
	/// </summary>
	public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
		object value, Type destinationType)
	{
		if (destinationType == typeof(string))
		{
			if (value is QuickRouter)
				return "QuickRouter";
			else if (value is GridRouter)
				return "GridRouter";
			else if (value is PatternRouter)
				return "PatternRouter";
			else if (value is CompositeRouter)
				return "CompositeRouter";
		}

		if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value != null)
			return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
				value.GetType().GetConstructor(Type.EmptyTypes), null, true);

		return base.ConvertTo(context, culture, value, destinationType);
	}

	/// <summary>
	/// Returns true.
	/// </summary>
	public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
	{
		return true;
	}

	/// <summary>
	/// Returns the supported values used in the Visual Studio properties. 
	/// </summary>
	public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
	{
		var routers = new ILinkRouter[]
		{
			new QuickRouter(),
			new GridRouter(),
			new PatternRouter(),
			new CompositeRouter()
		};
		return new StandardValuesCollection(routers);
	}

	/// <summary>
	/// Returns true.
	/// </summary>
	public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
	{
		return true;
	}
}

internal class RouteState
{
	public PointCollection Points;
	public bool IsClosed;
}

/// <summary>
/// Implements a Bezier curve link appearance.
/// </summary>
internal class BezierLinkBehavior : LinkBehavior
{
	/// <summary>
	/// Shared instance of the BezierLinkBehavior class.
	/// </summary>
	public static BezierLinkBehavior Instance = new BezierLinkBehavior();

	/// <summary>
	/// Handles a new control point at the specified location.
	/// </summary>
	public override void OnPointDragged(DiagramLink link, int index, PointF pos, InteractionState state) 
	{
		PointCollection points = link.ControlPoints;

		// Control points come in groups of three per segment: indices divisible by 3 are anchors,
		// the rest are curve handles. This handle is the incoming handle of the anchor at index +
		// 1, so the outgoing handle at index + 2 is mirrored through that anchor to keep the join
		// smooth.
		if ((index + 1) % 3 == 0)
		{
			if (index < points.Count - 3)
				points[index + 2] = InternalUtils.MirrorPoint(points[index], points[index + 1]);
		}
		// This is the outgoing handle of the anchor at index - 1. Its incoming partner at index -
		// 2 is mirrored to match. The handles next to the first anchor are left alone because they
		// have no partner.
		if ((index - 1) % 3 == 0 && index > 3)
			points[index - 2] =  InternalUtils.MirrorPoint(points[index], points[index - 1]);

		// When an inner anchor moves, both of its handles shift by the same drag delta, so the
		// curve's tangent at that anchor stays the same.
		if (index % 3 == 0 && index > 0 && index < points.Count - 1)
		{
			points[index - 1] = new PointF(
				points[index - 1].X + link.deltaX,
				points[index - 1].Y + link.deltaY);
			points[index + 1] = new PointF(
				points[index + 1].X + link.deltaX,
				points[index + 1].Y + link.deltaY);
		}
	}

	/// <summary>
	/// Handles removal of a control point.
	/// </summary>
	public override bool TryRemovePoint(DiagramLink link, int index)
	{
		int s = index % 3;

		// Only a handle of an inner joint can be removed, and only when more than one segment
		// remains. The two outermost handles always stay.
		if (link.SegmentCount > 1 && 
            s != 0 && index > 1 && index < link.ControlPoints.Count - 2) 
		{
			PointCollection points = link.Points;

			PointF pt = points[index];
            int in1 = (s == 1 ? index - 1 : index + 1);
			int del = s == 1 ? index - 2 : index;
            // The handle counts as removable only when it has been dragged back onto its anchor,
            // at index - 1 or index + 1.
            if (link.Parent.ArePointsClose(pt, points[in1]))
			{
				// Three removals at the same index drop the anchor and both of its handles. This
				// merges two segments into one and keeps the count at 3n + 1.
				points.RemoveAt(del);
				points.RemoveAt(del);
				points.RemoveAt(del);

				if (link.SubordinateGroup != null)
					link.SubordinateGroup.UpdatePointIndices(false, del, 3);

				return true;
			}
		}

		return false;
	}

    /// <summary>
    /// Inserts a new control point on the link  at the specified spot.
    /// </summary>
    public override int InsertPoint(DiagramLink link, int index, PointF pos)
	{
        // The four control points of the segment being split: two anchors and their two handles.
        PointF[] pts = link.ControlPoints.GetArray().Skip(index * 3).Take(4).ToArray();

        // The search resolution is roughly one step per millimetre of segment length, with a
        // minimum of 5 steps. For example, a 40 mm segment uses 40 steps.
        int ct = (int) (GetSegmentLength(link, index) / MeasureUnit.Millimeter.Convert(1, link.MeasureUnit, null));
        ct = Math.Max(5, ct);
        PointF[][] subds = InternalUtils.SplitBezier(pts, InternalUtils.FindBezierParameter(pts, pos, ct));
        index *= 3;

        PointF[] firstHalf = subds[0];
        PointF[] secondHalf = subds[1];

        PointCollection controlPoints = link.ControlPoints;
        // The end anchor is saved first because the next line overwrites that slot with the new
        // anchor, and the saved value is re-inserted after the new segment's handles.
        PointF lastOne = controlPoints[index + 3];

        controlPoints[index + 1] = firstHalf[1];
        controlPoints[index + 2] = firstHalf[2];
        controlPoints[index + 3] = pos;

        controlPoints.Insert(index + 4, secondHalf[1]);
		controlPoints.Insert(index + 5, secondHalf[2]);
        controlPoints.Insert(index + 6, lastOne);

        // The new anchor's outgoing handle is mirrored from its incoming handle, so the split
        // point becomes a smooth joint.
        controlPoints[index + 4] = InternalUtils.MirrorPoint(controlPoints[index + 2], controlPoints[index + 3]);
		// If another segment follows, the next anchor's outgoing handle is mirrored so that joint
		// stays smooth too.
		if (index + 7 < controlPoints.Count)
		    controlPoints[index + 5] = InternalUtils.MirrorPoint(controlPoints[index + 7], controlPoints[index + 6]);

        if (link.SubordinateGroup != null)
            link.SubordinateGroup.UpdatePointIndices(true, index + 4, 3);

        // Returns the index of the newly inserted anchor.
        return index + 3;
    }

	/// <summary>
	/// Draws the link in its final form.
	/// </summary>
	public override void DrawLink(DiagramLink link, PointCollection points, IGraphics g, Pen pen)
	{
		g.DrawBeziers(pen, points.GetArray());
	}

    /// <summary>
    /// Draws the link label.
    /// </summary>
    public override void DrawSegmentArrow(IGraphics g, Shape label, float shear,
        DiagramLink link, PointCollection points, int index, Pen pen,
        IxvoTran.Drawing.Brush rb, Brush br, bool highQuality)
    {
        // These two nearby points on the curve, at t = 0.5 and t = 0.45, give the tangent
        // direction used to orient the shape.
        PointF pt1 = Utilities.GetBezierPt(points, index, 0.5f);
        PointF pt2 = Utilities.GetBezierPt(points, index, 0.45f);

		DiagramLink.DrawSegmentShape(g, pen, rb, br, label, pt1, pt2, shear, highQuality);
	}

    /// <summary>
    /// Draws a control point.
    /// </summary>
    public override void DrawBox(IGraphics g, Brush brush, Pen pen, RectangleF rect, int index)
    {
        // Handles are drawn as squares and anchors as circles.
        if ((index % 3) > 0)
        {
            g.FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
            g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
        }
        else
        {
            g.FillEllipse(brush, rect.X, rect.Y, rect.Width, rect.Height);
            g.DrawEllipse(pen, rect.X, rect.Y, rect.Width, rect.Height);
        }
    }

	/// <summary>
	/// Evaluates the closest point on the link to the specified location.
	/// </summary>
	public override float GetDistanceToLink(DiagramLink link, PointF pos)
	{
		PointCollection pts = link.ControlPoints;
		return Utilities.DistToBezier(pos, pts, pts.Count);
	}

	/// <summary>
	/// Evaluates the closest point on the link to the specified location that belongs to the
	/// specified segment.
	/// </summary>
	public override float GetDistanceToLink(DiagramLink link, PointF pos, ref int segment)
	{
		PointCollection points = link.ControlPoints;
		float result =  (float)InternalUtils.DistanceToBezier(pos, points, out segment);

        return result;
	}

	/// <summary>
	/// Returns the points of the highlight polyline.
	/// </summary>
	public override PointF[] GetPoints(DiagramLink link)
    {
        using (var path = new GdiGraphicsPath())
        {
            // The flattening tolerance is 0.75 mm, expressed in the link's measure unit.
            var flatness = 0.75f * Constants.GetMillimeter(link.MeasureUnit);

            path.AddBeziers(link.Points.GetArray());
            path.Flatten(Constants.IdentityMatrix, flatness);
#if MAUI
            return GdiPointNames.ToPointFs(path.PathPoints);
#else
            return path.PathPoints;
#endif
        }
    }

	/// <summary>
	/// Returns the points of the specified segment.
	/// </summary>
	public override PointCollection GetSegment(DiagramLink link, int segment)
	{
		PointCollection col = new PointCollection(0);
		PointF[] list = Utilities.ApproxBezier(link.Points.GetArray(), segment * 3, 30);
		col.AddRange(list);
		return col; 
	}

	/// <summary>
	/// Returns the approximate segment length.
	/// </summary>
	public override float GetSegmentLength(DiagramLink link, int segment)
	{
		double total = 0;
		PointCollection points = link.Points;
        int last = segment * 3;
        // The curve is approximated with 30 sample points. Its length is the sum of the chord
        // lengths between them, which slightly underestimates the true arc length.
        PointCollection data = InternalUtils.ApproxBezier(new PointF[]{ points[last ++], 
			points[last ++], points[last ++], points[last] }, 0, 30);

		for (int i = 0; i < data.Count - 1; i ++)
		{
			PointF p1 = data[i];
			PointF p2 = data[i + 1];
			float dx = p1.X - p2.X;
			float dy = p1.Y - p2.Y;

            total += Math.Sqrt(dx * dx + dy * dy);
		}

		return (float)total;
	}

	/// <summary>
	/// Returns the point at middle in the specified segment.
	/// </summary>
	public override PointF GetSegmentMidpoint(DiagramLink link, int segment)
	{
		PointCollection points = link.Points;
		int index = segment * 3;

        // These are the Bernstein weights at t = 0.5: 1/8, 3/8, 3/8 and 1/8. This is the
        // parametric midpoint of the segment, not the midpoint by arc length.
        const double sgm = 0.5;
        double sgmInverse = 1.0 - sgm;
        double c0 = sgmInverse * sgmInverse * sgmInverse;
        double c1 = 3.0 * sgm * sgmInverse * sgmInverse;
        double c2 = 3.0 * sgm * sgm * sgmInverse;
        double c3 = sgm * sgm * sgm;

        return new PointF((float)(c0 * points[index + 0].X + c1 * points[index + 1].X +
            c2 * points[index + 2].X + c3 * points[index + 3].X),
            (float)(c0 * points[index + 0].Y + c1 * points[index + 1].Y +
            c2 * points[index + 2].Y + c3 * points[index + 3].Y));
    }

	/// <summary>
	/// Turns a polyline into Bezier points, rounding each inner corner.
	/// </summary>
	internal override void ApplyPoints(DiagramLink link, PointCollection points, float radius)
	{
		PointCollection result = new PointCollection(0);

		result.Add(points[0]);
		// The first handle lies on the first leg, at distance radius from the start. If the leg
		// has zero length, the handle sits on the start point itself.
		Vector v1 = new Vector(points[0], points[1]);
		if (v1.Length > 0)
		{
			v1.Normalize();
			v1 *= radius;
		}

		result.Add(points[0] + v1);
		for (int i = 0; i < points.Count - 2; i ++)
		{
			PointF pt1 = points[i];
			PointF pt2 = points[i + 1];
			PointF pt3 = points[i + 2];
			Vector u = new Vector(pt2, pt1);
			Vector v = new Vector(pt2, pt3);
			double dist = radius;
			// Each rounding is limited to a quarter of each adjacent leg, so roundings at
			// neighbouring corners cannot overlap. For example, with radius 10 and a 20-unit leg,
			// dist becomes 5.
			dist = Math.Min(dist, u.Length / 4);
			dist = Math.Min(dist, v.Length / 4);
			if (u.Length > 0)
			{
				u.Normalize();
				u *= dist;
			}
			if (v.Length > 0)
			{
				v.Normalize();
				v *= dist;
			}

			// The joint anchor is at corner + u + v. Its handles lie at twice the offset along
			// each leg, so each handle is collinear with the anchor's neighbouring points along
			// that leg.
			PointF a1 = pt2 + (u + v);
			PointF cp1 = pt2 + 2 * u;
			PointF cp2 = pt2 + 2 * v;

			// append points
			result.Add(cp1);
			result.Add(a1);
			result.Add(cp2);
		}

		// The last handle mirrors the first, lying a radius back along the final leg. This gives
		// 3n + 1 points for n segments.
		int index = points.Count - 1;
		Vector v2 = new Vector(points[index], points[index - 1]);
		if (v2.Length > 0)
		{
			v2.Normalize();
			v2 *= radius;
		}

		result.Add(points[index] + v2);
		result.Add(points[index]);
		link.Points = result;
		link.UpdateFromPoints(false);
	}
}
