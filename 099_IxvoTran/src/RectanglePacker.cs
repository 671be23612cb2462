/*
 * Packs PackItem rectangles, tallest first, into the preferred area computed by PackingArea. Free
 * space is tracked as a list of rectangles that EmptySpaceSplitter splits around each placed item.
 * Items that fit no free space are stacked in a column to the right of those placed. The comparer
 * classes supply the size and position orders these sorts need.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Diagramming;

internal static class RectanglePacker
{
	/// <summary>
	/// Always returns true, and an empty input gives an empty finalPlacement. Each item's bounds
	/// are rewritten, and finalPlacement lists placed items first, then overflow items.
	/// </summary>
	public static bool TryPack(SizeF target, ArrayList items, out ArrayList finalPlacement)
	{
		finalPlacement = new ArrayList();

		if (items.Count == 0) return true;

		ArrayList list = new ArrayList();
		ArrayList others = new ArrayList();

		// create a list out of the items to be placed
		foreach (PackItem info in items)
		{
			// Node sizes + margins
			SizeF size = new SizeF(info.bounds.Width + target.Width / 2, info.bounds.Height + target.Height / 2);
			PointF p = new
				PointF(info.bounds.X, info.bounds.Y);
			RectangleF rct = new RectangleF(p, size);
			// list holds padded copies at the items' current positions and others holds the items,
			// index for index; with target 20x10, a 40x30 item becomes 50x35.
			list.Add(rct);
			others.Add(info);
		}

		PackingArea comp = new PackingArea();
		// Its PreferedArea becomes the first free space, and its MinNodeHeight becomes the
		// tolerance used in getPlacement.
		comp.Compute(list, target.Width, target.Height);

		// Both lists get the same two sorts, which keeps placements[i] paired with others[i]
		// later; the final height-descending sort sets the placing order.
		others.Sort(new SizeComparer(SizeComparer.SizeComparerMode.WidthDescending));
		others.Sort(new SizeComparer(SizeComparer.SizeComparerMode.HeightDescending));
		list.Sort(new SizeComparer(SizeComparer.SizeComparerMode.WidthDescending));
		list.Sort(new SizeComparer(SizeComparer.SizeComparerMode.HeightDescending));

		RectangleF freeSpace = comp.PreferedArea;

		ArrayList availableSpaces = new ArrayList();
		availableSpaces.Add(freeSpace);

		SizeF rightHalfSize = new SizeF(comp.PreferedArea.Width / 2, comp.PreferedArea.Height);
		PointF rightHalfLocation = new
			PointF(comp.PreferedArea.X + comp.PreferedArea.Width / 2, comp.PreferedArea.Y);
		RectangleF rightHalf = new RectangleF(rightHalfLocation, rightHalfSize);

		ArrayList tmpSpaces;
		ArrayList placements = new ArrayList();
		ArrayList missingNodes = new ArrayList();

		for (int i = 0; i < list.Count; i++)
		{
			RectangleF rect = (RectangleF)list[i];
			SizeF nodeSizes = new SizeF(rect.Width, rect.Height);

			tmpSpaces = new ArrayList();
			foreach (RectangleF availableRect in availableSpaces)
			{
				// A candidate must be at least as wide and as high as the padded item, with 0.02
				// of slack.
				if (availableRect.Width + 0.02f >= nodeSizes.Width && availableRect.Height + 0.02f >= nodeSizes.Height)
					tmpSpaces.Add(availableRect);
			}

			RectangleF placement = RectangleF.Empty;

			PackNode bounds = new PackNode();
			bounds.InfoArrayList = placements;
			if (tmpSpaces.Count > 0)
			{
				placement = getPlacement(nodeSizes, tmpSpaces, bounds.Bounds, comp);
			}
			if (!placement.IsEmpty)
			{
				float cornerY = placement.Y;
				float cornerX;
				// A wide item in a space that is narrower than the area's right half and overlaps
				// it goes to the space's right edge when over half the space lies in that half.
				// Example: with area X 0..200 and space X 90..150, the overlap is 50 of 60, so a
				// 50-wide item gets X = 150 - 50 = 100.
				if (nodeSizes.Width > nodeSizes.Height &&
					placement.Width < rightHalf.Width && placement.IntersectsWith(rightHalf))
				{
					RectangleF intersection = placement;
					intersection.Intersect(rightHalf);

					if (intersection.Width > placement.Width / 2)
					{
						cornerX = placement.Right - nodeSizes.Width;
					}
					else
					{
						cornerX = placement.X;
					}
				}
				else
				{
					cornerX = placement.X;
				}


				PointF cornerPoint = new
					PointF(cornerX, cornerY);

				rect = new RectangleF(cornerPoint, nodeSizes);
				placements.Add(rect);

				// The used space is replaced by the splitter's pieces around the item. Contains
				// compares boxed RectangleF values by value, so a piece with existing coordinates
				// is not added twice.
				EmptySpaceSplitter placeData = new EmptySpaceSplitter();
				placeData.Bounds = rect;
				placeData.EmptySpace = placement;

				availableSpaces.Remove(placeData.EmptySpace);

				foreach (RectangleF r in placeData.getRectanglesFromQuadrants())
				{
					if (!availableSpaces.Contains(r))
						availableSpaces.Add(r);
				}

				availableSpaces = removeOverlapping(availableSpaces, placeData.Bounds);
			}
			else
			{
				// An unplaced item keeps its padded rect so placements stays index-aligned with
				// others, and its index is recorded for the overflow pass.
				placements.Add(rect);
				missingNodes.Add(i);
			}

		}

		RectangleF unitedRect = RectangleF.Empty;
		for (int i = 0; i < placements.Count; i++)
		{
			if (!missingNodes.Contains(i))
			{
				RectangleF rect = (RectangleF)placements[i];
				PackItem info = (PackItem)others[i];

				SizeF nodeSizes = new SizeF(info.bounds.Width, info.bounds.Height);
				// Removes the padding by shifting half the target size, so the item ends where its
				// padded rect ends: target 20x10 and a 50x35 rect at (0,0) give the 40x30 item at
				// (10,5).
				PointF cornerPoint = new
					PointF(rect.X + target.Width / 2, rect.Y + target.Height / 2);

				info.bounds = new RectangleF(cornerPoint, nodeSizes);
				finalPlacement.Add(info);

				if (unitedRect.IsEmpty)
					unitedRect = info.bounds;
				else
					unitedRect = RectangleF.Union(unitedRect, info.bounds);
			}
		}

		// Overflow items go half a target width right of the placed items' union, from Y =
		// target.Height downward, with top growing by each item's height. With target height 10,
		// items 30 and 20 high land at Y 10 and 40. With nothing placed, unitedRect is empty and
		// its Right is 0.
		float top = target.Height / 2;
		for (int i = 0; i < missingNodes.Count; i++)
		{
			int index = (int)missingNodes[i];
			RectangleF rect = (RectangleF)placements[index];
			PackItem info = (PackItem)others[index];

			SizeF nodeSizes = new SizeF(info.bounds.Width, info.bounds.Height);
			PointF cornerPoint = new
				PointF(unitedRect.Right + target.Width / 2, top + target.Height / 2);

			info.bounds = new RectangleF(cornerPoint, nodeSizes);
			finalPlacement.Add(info);

			top += info.bounds.Height;
		}

		return true;
	}

	/// <summary>
	/// The default is the first candidate, which after removeOverlapping is the highest, then
	/// leftmost, fitting space. An item more than 1.5 times as wide as high takes the leftmost
	/// candidate instead, or else the rightmost, if its height is within MinNodeHeight/2 of the
	/// default's. Sorting reorders the caller's candidate list in place.
	/// </summary>
	private static RectangleF getPlacement(SizeF nodeSizes, ArrayList emptySpaces, RectangleF bounds, PackingArea comp)
	{
		RectangleF thinRect = (RectangleF)emptySpaces[0];
		emptySpaces.Sort(new LeftTopComparer(LeftTopComparer.LeftTopSortOrder.Ascending));

		RectangleF smallestRect = (RectangleF)emptySpaces[0];

		if (nodeSizes.Width / nodeSizes.Height > 1.5f && Math.Abs(smallestRect.Height - thinRect.Height) <= comp.MinNodeHeight / 2)
			thinRect = smallestRect;
		else
		{
			emptySpaces.Sort(new LeftTopComparer(LeftTopComparer.LeftTopSortOrder.Descending));
			smallestRect = (RectangleF)emptySpaces[0];

			if (nodeSizes.Width / nodeSizes.Height > 1.5f && Math.Abs(smallestRect.Height - thinRect.Height) <= comp.MinNodeHeight / 2)
				thinRect = smallestRect;
		}


		return thinRect;
	}

	/// <summary>
	/// Works on a copy while enumerating the original. Each free space overlapping currentRect is
	/// replaced by the splitter's pieces around the overlap, skipping duplicates; IntersectsWith
	/// excludes mere edge contact. The copy comes back sorted by Y, then X.
	/// </summary>
	private static ArrayList removeOverlapping(ArrayList placedAreas, RectangleF currentRect)
	{
		RectangleF tmp = new RectangleF();
		ArrayList empty = (placedAreas.Clone() as ArrayList);

		foreach (RectangleF r in placedAreas)
		{
			if (currentRect.IntersectsWith(r))
			{
				tmp = currentRect;
				tmp.Intersect(r);

				EmptySpaceSplitter placeData = new EmptySpaceSplitter();
				placeData.Bounds = tmp;
				placeData.EmptySpace = r;

				empty.Remove(r);

				foreach (RectangleF r1 in placeData.getRectanglesFromQuadrants())
				{
					if (!empty.Contains(r1))
						empty.Add(r1);
				}
			}
		}

		empty.Sort(new TopLeftComparer(TopLeftComparer.TopLeftSortOrder.Ascending));
		return empty;
	}
};

/// <summary>
/// Sorts ShapeNode, RectangleF, PackNode or PackItem values by area, width or height, in either
/// direction, with Area as the default. Null sorts first, and any other type makes Compare return
/// -1 on either side.
/// </summary>
internal class SizeComparer : IComparer
{
	public enum SizeComparerMode
	{
		Area = 0,
		AreaDescending = 1,
		Width = 2,
		WidthDescending = 3,
		Height = 4,
		HeightDescending = 5,
	}

	private SizeComparerMode type;

	public SizeComparer()
	{
		type = SizeComparerMode.Area;
	}

	public SizeComparer(SizeComparerMode type)
	{
		this.type = type;
	}

	public int Compare(object x, object y)
	{
		if (x == y)
			return 0;
		if (x == null)
			return -1;
		if (y == null)
			return 1;
		if (!(x is ShapeNode) && !(x is RectangleF) && !(x is PackNode) && !(x is PackItem))
			return -1;
		if (!(y is ShapeNode) && !(y is RectangleF) && !(y is PackNode) && !(y is PackItem))
			return -1;

		RectangleF xBounds = x is ShapeNode || x is ShapeNode
			? (x as ShapeNode).Bounds
			: x is PackNode
				? (x as PackNode).Bounds
				: x is RectangleF
					? (RectangleF)x
					: ((PackItem)x).bounds;

		RectangleF yBounds = y is ShapeNode
			? (y as ShapeNode).Bounds
			: y is PackNode
				? (y as PackNode).Bounds
				: y is RectangleF
					? (RectangleF)y
					: ((PackItem)y).bounds;


		float xArea = xBounds.Width * xBounds.Height;
		float yArea = yBounds.Width * yBounds.Height;

		if (type == SizeComparerMode.Area)
			return Comparer.Default.Compare(xArea, yArea);
		else if (type == SizeComparerMode.AreaDescending)
			return Comparer.Default.Compare(yArea, xArea);
		else if (type == SizeComparerMode.Width)
			return Comparer.Default.Compare(xBounds.Width, yBounds.Width);
		else if (type == SizeComparerMode.WidthDescending)
			return Comparer.Default.Compare(yBounds.Width, xBounds.Width);
		else if (type == SizeComparerMode.Height)
			return Comparer.Default.Compare(xBounds.Height, yBounds.Height);
		else
			return Comparer.Default.Compare(yBounds.Height, xBounds.Height);
	}
}

internal class TopLeftComparer : IComparer
{
	public enum TopLeftSortOrder
	{
		Ascending = 0,
		Descending = 1
	}

	private TopLeftSortOrder type;

	public TopLeftComparer()
	{
		type = TopLeftSortOrder.Ascending;
	}

	public TopLeftComparer(TopLeftSortOrder type)
	{
		this.type = type;
	}

	public int Compare(object x, object y)
	{
		if (x == y)
			return 0;
		if (x == null)
			return -1;
		if (y == null)
			return 1;
		if (!(x is ShapeNode) && !(x is PackNode) && !(x is RectangleF) && !(x is PackItem))
			return -1;
		if (!(y is ShapeNode) && !(y is PackNode) && !(y is RectangleF) && !(y is PackItem))
			return -1;

		RectangleF xBounds = x is ShapeNode
			? (x as ShapeNode).Bounds
			: x is PackNode
				? (x as PackNode).Bounds
				: x is RectangleF
					? (RectangleF)x
					: ((PackItem)x).bounds;

		RectangleF yBounds = y is ShapeNode
			? (y as ShapeNode).Bounds
			: y is PackNode
				? (y as PackNode).Bounds
				: y is RectangleF
					? (RectangleF)y
					: ((PackItem)y).bounds;

		// sPosy/bPosy hold X and sPosx/bPosx hold Y, rounded to two decimals so that 10.001 and
		// 10.004 tie. Ascending orders by Y then X; Descending reverses Y but keeps X ties
		// ascending.
		float sPosy = (float)Math.Round(xBounds.X, 2);
		float bPosy = (float)Math.Round(yBounds.X, 2);
		float sPosx = (float)Math.Round(xBounds.Y, 2);
		float bPosx = (float)Math.Round(yBounds.Y, 2);

		if (type == TopLeftSortOrder.Ascending)
			if (sPosx == bPosx)
				return Comparer.Default.Compare(sPosy, bPosy);
			else
				return Comparer.Default.Compare(sPosx, bPosx);
		else
			if (sPosx == bPosx)
			return Comparer.Default.Compare(sPosy, bPosy);
		else
			return Comparer.Default.Compare(bPosx, sPosx);
	}
}

internal class LeftTopComparer : IComparer
{
	public enum LeftTopSortOrder
	{
		Ascending = 0,
		Descending = 1
	}

	private LeftTopSortOrder type;

	public LeftTopComparer()
	{
		type = LeftTopSortOrder.Ascending;
	}

	public LeftTopComparer(LeftTopSortOrder type)
	{
		this.type = type;
	}

	public int Compare(object x, object y)
	{
		if (x == y)
			return 0;
		if (x == null)
			return -1;
		if (y == null)
			return 1;
		// Only RectangleF, PackNode and PackItem pass this check; any other object, ShapeNode
		// included, makes Compare return -1.
		if (!(x is RectangleF) && !(x is PackNode) && !(x is RectangleF) &&
			!(x is PackItem))
			return -1;
		if (!(y is RectangleF) && !(y is PackNode) && !(y is RectangleF) &&
			!(y is PackItem))
			return -1;

		RectangleF xBounds = x is ShapeNode
			? (x as ShapeNode).Bounds
			: x is PackNode
				? (x as PackNode).Bounds
				: x is RectangleF
					? (RectangleF)x
					: ((PackItem)x).bounds;

		RectangleF yBounds = y is ShapeNode
			? (y as ShapeNode).Bounds
			: y is PackNode
				? (y as PackNode).Bounds
				: y is RectangleF
					? (RectangleF)y
					: ((PackItem)y).bounds;

		// Here sPosy/bPosy hold Y and sPosx/bPosx hold X. Ascending orders by X then Y; Descending
		// reverses X with Y ties ascending, giving getPlacement its leftmost and rightmost
		// candidates.
		float sPosy = (float)Math.Round(xBounds.Y, 2);
		float bPosy = (float)Math.Round(yBounds.Y, 2);
		float sPosx = (float)Math.Round(xBounds.X, 2);
		float bPosx = (float)Math.Round(yBounds.X, 2);

		if (type == LeftTopSortOrder.Ascending)
			if (sPosx == bPosx)
				return Comparer.Default.Compare(sPosy, bPosy);
			else
				return Comparer.Default.Compare(sPosx, bPosx);
		else
			if (sPosx == bPosx)
			return Comparer.Default.Compare(sPosy, bPosy);
		else
			return Comparer.Default.Compare(bPosx, sPosx);
	}
}
