using System;
using System.Collections;
using System.Drawing;

/// <summary>
/// Measures the rectangles RectanglePacker places and works out the area a square grid of them
/// would need (PreferedArea).
/// </summary>
/// <remarks>Ported from 047's GridArranger (the MAUI copy), with the members RectanglePacker uses.</remarks>
internal class PackingArea
{
	private float minNodeHeight;
	private RectangleF preferedArea = RectangleF.Empty;

	/// <summary>
	/// A square grid has ceil(sqrt(n)) cells a side, each of the average size plus the gaps; the
	/// area is at least as wide and high as the largest rectangle, and its height is doubled.
	/// </summary>
	public void Compute(ArrayList rects, float xGap, float yGap)
	{
		if (rects.Count <= 0)
			return;

		RectangleF first = (RectangleF)rects[0];
		float maxWidth = first.Width;
		float maxHeight = first.Height;
		minNodeHeight = first.Height;
		float totalWidth = 0;
		float totalHeight = 0;
		foreach (RectangleF rect in rects)
		{
			totalWidth += rect.Width + xGap;
			totalHeight += rect.Height + yGap;
			maxWidth = Math.Max(maxWidth, rect.Width);
			maxHeight = Math.Max(maxHeight, rect.Height);
			minNodeHeight = Math.Min(minNodeHeight, rect.Height);
		}

		float cellsPerSide = (float)Math.Ceiling(Math.Sqrt(rects.Count));
		float gridWidth = (totalWidth / rects.Count + xGap) * cellsPerSide + xGap;
		float gridHeight = (totalHeight / rects.Count + yGap) * cellsPerSide + yGap;
		preferedArea = new RectangleF(xGap, yGap, Math.Max(maxWidth, gridWidth), Math.Max(maxHeight, gridHeight) * 2);
	}

	public RectangleF PreferedArea
	{
		get { return preferedArea; }
	}

	public float MinNodeHeight
	{
		get { return minNodeHeight; }
	}
}
