/*
 * Packs rectangles, each paired with an object, into a preferred area to keep the footprint small.
 * Each padded rect, in MaxBoundsComparer order, goes into a free rectangle from emptySpaces, and
 * the free rectangles it covers are split by Obstacle and re-sorted top to bottom. Rects that fit
 * nowhere are stacked in a column right of everything placed. Results are new CoupleObjectBounds
 * values with moved Bounds, placed ones first.
 */
using System.Linq;
using System.Windows;
using System.Collections;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	internal static class MinimalArea
	{
		public static bool Arrange(Size margins,
			ArrayList graphBounds, out ArrayList newGraphBounds)
		{
			newGraphBounds = new ArrayList();

			// Empty input gives an empty result; the method returns true in every case.
			if (graphBounds.Count == 0)
			{
				return true;
			}

			ArrayList bounds = new ArrayList();
			ArrayList objects = new ArrayList();
			foreach (CoupleObjectBounds couple in graphBounds)
			{
				// Each rect grows by half a margin on each side, and the top-left offset is added
				// back later. For a 100x50 block with 20x10 margins, the packed cell is 120x60.
				Size boundsSize = new Size(
					couple.Bounds.Width + margins.Width,
					couple.Bounds.Height + margins.Height);
				Point boundsLocation = new Point(
					couple.Bounds.X,
					couple.Bounds.Y);
				Rect newRectBound = new Rect(
					boundsLocation,
					boundsSize);
				bounds.Add(newRectBound);
				objects.Add(couple);
			}

			AdditionalGraphProperty addGraphProp = new AdditionalGraphProperty();
			addGraphProp.CalculAddtnlGraphProp(bounds,
				margins.Width, margins.Height);
			// objects and bounds are sorted separately with the same comparers, and later
			// newBounds[i] is paired with objects[i], so both lists must end in the same order.
			objects.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DescendingWidth));
			objects.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DescendingHeight));
			bounds.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DescendingWidth));
			bounds.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DescendingHeight));
			Rect prefArea = addGraphProp.PreferedArea;
			ArrayList emptySpaces = new ArrayList();
			emptySpaces.Add(prefArea);
			// areaAvoid is the right half of the preferred area at full height; it steers wide
			// blocks toward one edge of a narrow space.
			Size sizeAvoidArea = new Size(
				addGraphProp.PreferedArea.Width / 2,
				addGraphProp.PreferedArea.Height);
			Point pointAvoidArea = new Point(
				addGraphProp.PreferedArea.X + addGraphProp.PreferedArea.Width / 2,
				addGraphProp.PreferedArea.Y);
			Rect areaAvoid = new Rect(
				pointAvoidArea,
				sizeAvoidArea);
			ArrayList newBounds = new ArrayList();
			ArrayList nodeThatExceedsUsableArea = new ArrayList();
			for (int i = 0; i < bounds.Count; i++)
			{
				Rect actBound = (Rect)bounds[i];
				Size actSize = new Size(
					actBound.Width,
					actBound.Height);
				ArrayList possibleEmptySpaces = new ArrayList();
				// A space qualifies if it is at least as big as the padded block with MovedOffset
				// of slack, so a 59.99-wide space still takes a 60-wide block.
				foreach (Rect emptySpace in emptySpaces)
				{
					if (emptySpace.Width + MovedOffset >= actSize.Width &&
						emptySpace.Height + MovedOffset >= actSize.Height)
					{
						possibleEmptySpaces.Add(emptySpace);
					}
				}
				Rect emptySpaceToPut = Rect.Empty;
				InfoArray infoArrLenBefore = new InfoArray();
				infoArrLenBefore.InfoArrayList = newBounds;
				if (possibleEmptySpaces.Count > 0)
				{
					emptySpaceToPut = ReturnCloserEmptySpace(actSize,
						possibleEmptySpaces,
						infoArrLenBefore.Bounds, addGraphProp);
				}
				if (!emptySpaceToPut.IsEmpty)
				{
					double y = emptySpaceToPut.Y;
					double x = 0;
					// For a wide block in a space narrower than areaAvoid: a space from 100 to 180
					// overlapping areaAvoid from 120 overlaps by 60, more than half of 80, so the
					// block is right-aligned at 180 minus its width; less overlap keeps it at the
					// left edge.
					if (actSize.Width > actSize.Height &&
						emptySpaceToPut.Width < areaAvoid.Width &&
						emptySpaceToPut.IntersectsWith(areaAvoid))
					{
						Rect intersRect = emptySpaceToPut;
						intersRect.Intersect(areaAvoid);
						if (intersRect.Width > emptySpaceToPut.Width / 2)
						{
							x = emptySpaceToPut.Right - actSize.Width;
						}
						else
						{
							x = emptySpaceToPut.X;
						}
					}
					else
					{
						x = emptySpaceToPut.X;
					}
					Point p = new Point(x, y);
					actBound = new Rect(p, actSize);
					newBounds.Add(actBound);
					Obstacle newObstacle = new Obstacle();
					newObstacle.Bounds = actBound;
					newObstacle.EmptySpace = emptySpaceToPut;
					// Rect compares by value, so Remove and Contains match equal rects. The chosen
					// space gives way to Obstacle's pieces, and RecalculEmptySpaces then splits
					// every other space the block overlaps.
					emptySpaces.Remove(newObstacle.EmptySpace);
					ArrayList newBufOutput = newObstacle.RecalculEmptySpaces();
					foreach (Rect outRect in newBufOutput)
					{
						if (!emptySpaces.Contains(outRect))
						{
							emptySpaces.Add(outRect);
						}
					}
					emptySpaces = RecalculEmptySpaces(
						emptySpaces, newObstacle.Bounds);
				}
				else
				{
					// A block with no fitting space keeps its sorted position here and is recorded
					// by index for the overflow column.
					newBounds.Add(actBound);
					nodeThatExceedsUsableArea.Add(i);
				}
			}

			Rect rectNodeMaxRight = Rect.Empty;
			for (int i = 0; i < newBounds.Count; i++)
			{
				if (!nodeThatExceedsUsableArea.Contains(i))
				{
					Rect actBound = (Rect)newBounds[i];
					// actObject is an unboxed struct copy, so the new Bounds go only into
					// newGraphBounds and graphBounds keeps its values. The half-margin shift
					// undoes the padding, centring the object in its cell.
					CoupleObjectBounds actObject = (CoupleObjectBounds)objects[i];
					Size actSize = new Size(
						actObject.Bounds.Width,
						actObject.Bounds.Height);
					Point p = new Point(
						actBound.X + margins.Width / 2,
						actBound.Y + margins.Height / 2);
					actObject.Bounds = new Rect(p, actSize);
					newGraphBounds.Add(actObject);
					if (rectNodeMaxRight.IsEmpty)
					{
						rectNodeMaxRight = actObject.Bounds;
					}
					else
					{
						rectNodeMaxRight.Union(actObject.Bounds);
					}
				}
			}
			// With 20x10 margins the first overflow block starts at y 10, half a margin right of
			// the placed union, and each next one sits 10 below the previous bottom.
			double actGlobHeight1 = margins.Height / 2;
			for (int i = 0; i < nodeThatExceedsUsableArea.Count; i++)
			{
				int index = (int)nodeThatExceedsUsableArea[i];
				CoupleObjectBounds actObject = (CoupleObjectBounds)objects[index];
				Size actSize = new Size(
						actObject.Bounds.Width,
						actObject.Bounds.Height);
				Point p = new Point(
					rectNodeMaxRight.Right + margins.Width / 2,
					actGlobHeight1 + margins.Height / 2);
				actObject.Bounds = new Rect(p, actSize);
				newGraphBounds.Add(actObject);
				actGlobHeight1 = actGlobHeight1 + actObject.Bounds.Height + margins.Height;
			}
			return true;
		}

		/// <summary>
		/// Slack added to a space's width and height when testing whether a block fits.
		/// </summary>
		const double MovedOffset = 0.02;

		/// <summary>
		/// Starts from the first candidate in list order. For a block over 1.5 times as wide as
		/// tall it switches to the leftmost candidate if its height is within half of MinNodeHeight
		/// of the first's, else tries the rightmost the same way. Sorts the caller's list in place.
		/// </summary>
		static Rect ReturnCloserEmptySpace(
			Size size, ArrayList possibleEmptySpaces,
			Rect CurrentBounds, AdditionalGraphProperty addGraphProp)
		{
			Rect possible = (Rect)possibleEmptySpaces[0];
			possibleEmptySpaces.Sort(
				new XBoundsComparer(XBoundsComparer.SortOrder.Ascending));
			Rect newBase = (Rect)possibleEmptySpaces[0];
			if ((size.Width / size.Height > 1.5) &&
				(System.Math.Abs(newBase.Height - possible.Height) <=
				addGraphProp.MinNodeHeight / 2))
			{
				possible = newBase;
			}
			else
			{
				possibleEmptySpaces.Sort(
					new XBoundsComparer(XBoundsComparer.SortOrder.Descending));
				newBase = (Rect)possibleEmptySpaces[0];
				if ((size.Width / size.Height > 1.5) &&
					(System.Math.Abs(newBase.Height - possible.Height) <=
					addGraphProp.MinNodeHeight / 2))
				{
					possible = newBase;
				}
			}

			return possible;
		}

		/// <summary>
		/// Iterates the old list while editing a clone, since a list cannot change under its own
		/// foreach. Each overlapped space is swapped for Obstacle's pieces without value
		/// duplicates, and ascending Y puts top spaces first for ReturnCloserEmptySpace.
		/// </summary>
		static ArrayList RecalculEmptySpaces
			(ArrayList emptySpacesOld, Rect placedNodeBounds)
		{
			ArrayList emptySpacesNew =
				(emptySpacesOld.Clone() as ArrayList);
			foreach (Rect rect in emptySpacesOld)
			{
				if (placedNodeBounds.IntersectsWith(rect))
				{
					Rect overlapArea = placedNodeBounds;
					overlapArea.Intersect(rect);
					Obstacle obs = new Obstacle();
					obs.Bounds = overlapArea;
					obs.EmptySpace = rect;
					emptySpacesNew.Remove(obs.EmptySpace);
					ArrayList ret = obs.RecalculEmptySpaces();
					foreach (Rect addRect in ret)
					{
						if (!emptySpacesNew.Contains(addRect))
						{
							emptySpacesNew.Add(addRect);
						}
					}
				}
			}
			emptySpacesNew.Sort(new YBoundsComparer(YBoundsComparer.SortOrder.Ascending));
			return emptySpacesNew;
		}
	}
}
