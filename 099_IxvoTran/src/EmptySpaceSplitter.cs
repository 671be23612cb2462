using System;
using System.Collections;
using System.Drawing;

/// <summary>
/// Splits a free space (EmptySpace) around a rectangle placed in it (Bounds) into the strips of
/// the space that lie beyond the rectangle's edges (RectanglePacker).
/// </summary>
/// <remarks>Ported from 047's RectSplitter (the MAUI copy).</remarks>
internal class EmptySpaceSplitter
{
	private RectangleF bounds = RectangleF.Empty;
	private RectangleF emptySpace = RectangleF.Empty;

	/// <summary>
	/// Returns the right, bottom, left and top strips of EmptySpace beyond the edges of Bounds;
	/// they overlap at the corners, and a side where Bounds meets EmptySpace adds none.
	/// </summary>
	public ArrayList getRectanglesFromQuadrants()
	{
		ArrayList result = new ArrayList();
		RectangleF right = new RectangleF(bounds.Right, emptySpace.Y,
			Math.Max(0.01f, Math.Abs(emptySpace.Right - bounds.Right)), emptySpace.Height);
		if (right.Width > 0.01f)
			result.Add(right);
		RectangleF bottom = new RectangleF(emptySpace.X, bounds.Bottom,
			emptySpace.Width, Math.Max(0.01f, Math.Abs(emptySpace.Bottom - bounds.Bottom)));
		if (bottom.Height > 0.01f)
			result.Add(bottom);
		RectangleF left = new RectangleF(emptySpace.X, emptySpace.Y,
			Math.Max(0.01f, Math.Abs(bounds.Left - emptySpace.X)), emptySpace.Height);
		if (left.Width > 0.01f)
			result.Add(left);
		RectangleF top = new RectangleF(emptySpace.X, emptySpace.Y,
			emptySpace.Width, Math.Max(0.01f, Math.Abs(bounds.Top - emptySpace.Y)));
		if (top.Height > 0.01f)
			result.Add(top);
		return result;
	}

	public RectangleF Bounds
	{
		get { return bounds; }
		set { bounds = value; }
	}

	public RectangleF EmptySpace
	{
		get { return emptySpace; }
		set { emptySpace = value; }
	}
}
