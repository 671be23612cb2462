/*
 * Holds a link end at a stored point instead of on a node's border. The constructor and
 * SaveEndRelative set that point, and most geometry queries return it or their input unchanged.
 * Saving writes the base data followed by X and Y as doubles, and loading reads them back in the
 * same order. Adding the link to a node or removing it does nothing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using IxvoTran.Diagramming;

/// <summary>
/// A connection point at a fixed location, not attached to a node.
/// </summary>
internal class FixedConnectionPoint : ConnectionPoint
{
	/// <summary>
	/// The base receives no node, so every position comes from the stored point.
	/// </summary>
	public FixedConnectionPoint(
		DiagramLink link, 
		bool incoming,
		PointF point) 
		: base(null, link, incoming)
	{
		position = point;
	}

	protected internal override int GetClassId()
	{
		return 42;
	}

	protected internal override void SaveTo(
		BinaryWriter writer, 
		PersistContext context)
	{
		base.SaveTo (writer, context);
		// LoadFrom must read these two doubles in this same order, X then Y, after the base data.
		writer.Write((double)position.X);
		writer.Write((double)position.Y);
	}

	protected internal override void LoadFrom(
		BinaryReader reader, 
		PersistContext context)
	{
		base.LoadFrom (reader, context);
		float x = (float)reader.ReadDouble();
		float y = (float)reader.ReadDouble();
		position = new PointF(x, y);
	}

	public override bool SameNode(
		ConnectionPoint cp)
	{
		return false;
	}

	public override bool LinkChanges(
		DiagramItem item, 
		PointF startPoint)
	{
		return true;
	}

	public override PointF GetIntersection(PointF p0, PointF p1)
	{
		// With no border to clip against, the segment start is returned unchanged.
		return p0;
	}
	
	public override RectangleF GetNodeRect(bool inflate)
	{
		// The result is a 0.001 by 0.001 rectangle whose corner is the point; inflate is ignored.
		return new RectangleF(position, size);
	}

	public override void AddLinkToNode()
	{
	}

	public override void RemoveLinkFromNode()
	{
	}

	/// <summary>
	/// Attaches connection point to the same location as the link's end.
	/// </summary>
	public override void SaveEndRelative() 
	{
		// An incoming end takes the last control point and an outgoing end takes the first, so
		// with three points an incoming end uses index 2.
		if (Incoming) 
			position = Link.ControlPoints[Link.ControlPoints.Count-1];
		else
			position = Link.ControlPoints[0];
	}

	/// <summary>
	/// Gets the location as absolute coordinates.
	/// </summary>
	public override PointF GetEndPoint()
	{
		return position;
	}

	public override PointF GetInitialPoint()
	{
		return position;
	}

	public override bool CanMoveLink(PointF startPoint)
	{
		return true;
	}

	public override bool CalculateIntersections() { return false; }

	internal override PointF GetFixedPoint(
		IxvoTran.Diagramming.Priority priority,
		bool ignoreRules)
	{
		return position;
	}

	internal override PointF ResolvePoint(
		PointF pt, 
		bool startFromNodeCenter,
		bool adjustGradient)
	{
		return pt;
	}

	internal override IEnumerable<PointF> GetRegularConnectionPoints()
	{
		// Exactly one candidate is offered: the stored point.
		yield return position;
	}

	#region Properties

	protected internal override DiagramNode Node
	{
		get 
		{
			return Link.GetNode();
		}
	}

	private PointF position;

	private static readonly SizeF size = new SizeF(0.001f, 0.001f);

	#endregion
}
