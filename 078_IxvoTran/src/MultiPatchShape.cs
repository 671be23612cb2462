/*
 * Declares a MultiPatch shape type whose hit test always returns false and which returns null for
 * its center and bounding box.
 */
using IxvoTran.Mapping;
using System.IO;

internal class MultiPatchShape : Shape
{
	public MultiPatchShape(int id, BinaryReader reader)
		: base(id)
	{
	}

	protected internal override bool HitTest(Point mousePosition, ITransform transform)
	{
		return false;
	}

	public override Point GetCenter()
	{
		return null;
	}

	public override Rect GetBoundingBox()
	{
		return null;
	}

	public override ShapeType Type
	{
		get { return ShapeType.MultiPatch; }
	}
}
