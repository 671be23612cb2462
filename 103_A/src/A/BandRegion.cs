/*
 * Represents a cell region as MGZ bands. Each band covers a half-open row interval O (from O.O up
 * to O.U) and holds BandEdge positions read in pairs, each pair a half-open column span. QA sorts
 * the bands by top row, drops empty bands, merges touching bands and rebuilds Bounds; the scans in
 * K, OA, RA, JA and IA rely on that order to stop early. Static methods return new regions for
 * union, intersection, difference and translation, or with rows or columns shifted at a position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace A
{
	internal class BandRegion
	{
		private List<MGZ> scanLines;

		private LGZ bounds;

		private object data;

		private object tag;

		private static Comparison<MGZ> scanLineComparison;

		private static Comparison<BandEdge> edgeComparison;

		public BandRegion()
		{
			scanLines = new List<MGZ>();
		}

		/// <summary>
		/// Prints each span as top row, last row, first column and last column, subtracting 1 from
		/// the exclusive ends, so rows [2,4) with span [5,8) print 2, 3, 5, 7 between ERZ
		/// separators.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (MGZ item in scanLines)
			{
				int i = 0;
				while (i < item.U.Count)
				{
					stringBuilder.Append(item.O.O);
					stringBuilder.Append(ERZ.U(2939));
					stringBuilder.Append(item.O.U - 1);
					stringBuilder.Append(ERZ.U(2939));
					stringBuilder.Append(item.U[i].O);
					stringBuilder.Append(ERZ.U(2939));
					stringBuilder.Append(item.U[i + 1].O - 1);
					if (i != item.U.Count - 2)
					{
						stringBuilder.Append(ERZ.U(3876));
					}
					i += 2;
				}
				stringBuilder.Append(ERZ.U(39224));
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Bands are copied with MGZ.I(); Tag and Data are assigned, so the copy shares the same
		/// objects with the source.
		/// </summary>
		public BandRegion P()
		{
			BandRegion copy = new BandRegion();
			copy.scanLines = new List<MGZ>(scanLines.Count);
			for (int i = 0; i < scanLines.Count; i++)
			{
				copy.scanLines.Add(scanLines[i].I());
			}
			copy.Tag = Tag;
			copy.Bounds = Bounds;
			copy.Data = Data;
			return copy;
		}

		/// <summary>
		/// A cell is inside when a band has top &lt;= row &lt; bottom and one of its pairs has
		/// start &lt;= column &lt; end; span [3,6) holds column 5 but not 6. The scan stops at the
		/// first band that starts below the row and, within a band, at the first span that starts
		/// right of the column, stepping one pair at a time.
		/// </summary>
		public bool K(int column, int row)
		{
			if (!Bounds.AA(column, row))
			{
				return false;
			}
			foreach (MGZ item in scanLines)
			{
				if (item.O.O > row)
				{
					break;
				}
				if (item.O.U <= row)
				{
					continue;
				}
				List<BandEdge> edges = item.U;
				for (int i = 0; i < edges.Count; i++)
				{
					if (item.U[i].O > column)
					{
						break;
					}
					if (item.U[i + 1].O > column)
					{
						return true;
					}
					i++;
				}
			}
			return false;
		}

		public void QA()
		{
			Bounds = LGZ.O;
			foreach (MGZ item in scanLines)
			{
				item.W();
			}
			List<MGZ> list = scanLines;
			if (scanLineComparison == null)
			{
				scanLineComparison = CompareScanLines;
			}
			list.Sort(scanLineComparison);
			// Runs backwards so that RemoveAt does not shift the bands still to be visited.
			for (int num = scanLines.Count - 1; num >= 0; num--)
			{
				MGZ line = scanLines[num];
				if (line.U.Count == 0)
				{
					scanLines.RemoveAt(num);
				}
			}
			for (int i = 0; i < scanLines.Count - 1; i++)
			{
				MGZ current = scanLines[i];
				MGZ next = scanLines[i + 1];
				// Touching bands (bottom equals the next top) merge when MGZ.QA accepts them, and
				// i-- retests the grown band, so accepted rows [0,2), [2,4) and [4,6) become one
				// band [0,6). This relies on the earlier sort and the removal of empty bands.
				if (current.O.U == next.O.O && current.QA(next))
				{
					current.O.U = next.O.U;
					scanLines.RemoveAt(i + 1);
					i--;
				}
			}
			// The first band seen while Bounds is empty replaces it; later bands are unioned in
			// with LGZ.IA.
			foreach (MGZ item2 in scanLines)
			{
				if (Bounds.IsEmpty)
				{
					Bounds = item2.RA();
				}
				else
				{
					Bounds = LGZ.IA(Bounds, item2.RA());
				}
			}
		}

		public static BandRegion AA(BandRegion region, int rangeStart, int rangeEnd, int position, int count)
		{
			return AA(region, rangeStart, rangeEnd, position, count, MCA.J);
		}

		/// <summary>
		/// Returns a copy with rows at or after position moved down by count, with tops capped at
		/// maximum - 1 and bottoms at maximum. Only bands whose source passes ZA(rangeStart,
		/// rangeEnd) move. With position 5 and count 3, [5,8) becomes [8,11) and [2,6) becomes
		/// [2,9). Bounds follows the same rule instead of being recomputed.
		/// </summary>
		public static BandRegion AA(BandRegion region, int rangeStart, int rangeEnd, int position, int count, int maximum)
		{
			BandRegion result = new BandRegion();
			foreach (MGZ scanLine in region.ScanLines)
			{
				MGZ line = scanLine.I();
				result.ScanLines.Add(line);
				if (!scanLine.ZA(rangeStart, rangeEnd))
				{
					continue;
				}
				if (line.O.O >= position)
				{
					line.O.O = Math.Min(line.O.O + count, maximum - 1);
				}
				if (line.O.U >= position)
				{
					line.O.U = Math.Min(line.O.U + count, maximum);
				}
			}
			LGZ regionBounds = region.Bounds;
			int num = regionBounds.Top;
			int num2 = regionBounds.Bottom;
			if (num >= position)
			{
				num = Math.Min(num + count, maximum - 1);
			}
			if (num2 >= position)
			{
				num2 = Math.Min(num2 + count, maximum);
			}
			result.Bounds = LGZ.W(regionBounds.Left, num, regionBounds.Right, num2);
			result.Data = region.Data;
			return result;
		}

		public static BandRegion ZA(BandRegion region, int rangeStart, int rangeEnd, int position, int count)
		{
			return ZA(region, rangeStart, rangeEnd, position, count, MCA.O);
		}

		/// <summary>
		/// Column counterpart of AA for bands that pass MGZ.AA: span edges at or after position
		/// move right by count, with starts capped at maximum - 1 and ends at maximum. With
		/// position 4 and count 2, [4,7) becomes [6,9), [2,5) becomes [2,7) and [1,3) stays.
		/// </summary>
		public static BandRegion ZA(BandRegion region, int rangeStart, int rangeEnd, int position, int count, int maximum)
		{
			BandRegion result = new BandRegion();
			foreach (MGZ scanLine in region.ScanLines)
			{
				MGZ line = scanLine.I();
				result.ScanLines.Add(line);
				if (!scanLine.AA(rangeStart, rangeEnd))
				{
					continue;
				}
				for (int i = 0; i < line.U.Count; i += 2)
				{
					int num = line.U[i].O;
					int num2 = line.U[i + 1].O;
					if (num >= position)
					{
						num = Math.Min(num + count, maximum - 1);
					}
					if (num2 >= position)
					{
						num2 = Math.Min(num2 + count, maximum);
					}
					line.U[i].O = num;
					line.U[i + 1].O = num2;
				}
			}
			LGZ regionBounds = region.Bounds;
			int left = regionBounds.Left;
			int right = regionBounds.Right;
			if (left >= position)
			{
				left = Math.Min(left + count, maximum - 1);
			}
			if (right >= position)
			{
				right = Math.Min(right + count, maximum);
			}
			result.Bounds = LGZ.W(left, regionBounds.Top, right, regionBounds.Bottom);
			result.Data = region.Data;
			return result;
		}

		public static BandRegion XA(BandRegion region, int rangeStart, int rangeEnd, int position, int count)
		{
			return XA(region, rangeStart, rangeEnd, position, count, MCA.J);
		}

		/// <summary>
		/// Removes count rows starting at position. In a band that passes ZA and whose bottom is
		/// greater than position, a top inside the removed rows becomes position and a later top
		/// moves up by count. A bottom inside or at the end of the removed rows becomes position, a
		/// later bottom moves up by count, and a bottom equal to maximum stays. With position 5 and
		/// count 3, [6,12) becomes [5,9), and [6,8) becomes [5,5) and is dropped.
		/// </summary>
		public static BandRegion XA(BandRegion region, int rangeStart, int rangeEnd, int position, int count, int maximum)
		{
			BandRegion result = new BandRegion();
			foreach (MGZ scanLine in region.ScanLines)
			{
				MGZ line = scanLine.I();
				if (line.ZA(rangeStart, rangeEnd))
				{
					if (line.O.U > position)
					{
						if (line.O.O >= position)
						{
							line.O.O = ((line.O.O >= position + count) ? (line.O.O - count) : position);
						}
						line.O.U = ((line.O.U <= position + count) ? position : ((line.O.U != maximum) ? (line.O.U - count) : line.O.U));
						if (line.O.U <= line.O.O)
						{
							continue;
						}
					}
				}
				result.ScanLines.Add(line);
			}
			LGZ regionBounds = region.Bounds;
			int num = regionBounds.Top;
			int num2 = regionBounds.Bottom;
			if (num >= position)
			{
				num = ((num >= position + count) ? (num - count) : position);
			}
			// A bounds bottom not greater than position is kept; if no rows remain between top and
			// bottom, null is returned.
			num2 = ((num2 <= position + count) ? ((num2 <= position) ? num2 : position) : ((num2 != maximum) ? (num2 - count) : num2));
			if (num2 <= num)
			{
				return null;
			}
			result.Bounds = LGZ.W(regionBounds.Left, num, regionBounds.Right, num2);
			result.Data = region.Data;
			return result;
		}

		public static BandRegion GA(BandRegion region, int rangeStart, int rangeEnd, int position, int count)
		{
			return GA(region, rangeStart, rangeEnd, position, count, MCA.O);
		}

		/// <summary>
		/// Removes count columns starting at position in bands that pass MGZ.AA. The copy's edges
		/// go through MGZ.GA for that range, a band left with no edges is dropped, and edges right
		/// of position, other than those equal to maximum, move left by count.
		/// </summary>
		public static BandRegion GA(BandRegion region, int rangeStart, int rangeEnd, int position, int count, int maximum)
		{
			BandRegion result = new BandRegion();
			foreach (MGZ scanLine in region.ScanLines)
			{
				MGZ line = scanLine.I();
				if (line.AA(rangeStart, rangeEnd))
				{
					line.GA(position, position + count);
					if (line.U.Count == 0)
					{
						continue;
					}
					for (int i = 0; i < line.U.Count; i++)
					{
						int num = line.U[i].O;
						if (num > position && num != maximum)
						{
							line.U[i].O -= count;
						}
					}
					// From index 1, each span's end is compared with the next span's start. Equal
					// values mean the spans now touch, so both edges are removed and the spans
					// join: edges 2,5,5,7 become 2,7. j does not advance after a removal, so the
					// joined span is tested again.
					for (int j = 1; j < line.U.Count - 1; )
					{
						if (line.U[j].O == line.U[j + 1].O)
						{
							line.U.RemoveAt(j);
							line.U.RemoveAt(j);
						}
						else
						{
							j += 2;
						}
					}
				}
				result.ScanLines.Add(line);
			}
			LGZ regionBounds = region.Bounds;
			int num2 = regionBounds.Left;
			int num3 = regionBounds.Right;
			if (num2 >= position)
			{
				num2 = ((num2 >= position + count) ? (num2 - count) : position);
			}
			num3 = ((num3 <= position + count) ? ((num3 <= position) ? num3 : position) : ((num3 != maximum) ? (num3 - count) : num3));
			if (num3 <= num2)
			{
				return null;
			}
			result.Bounds = LGZ.W(num2, regionBounds.Top, num3, regionBounds.Bottom);
			result.Data = region.Data;
			return result;
		}

		/// <summary>
		/// Union. When no rows are shared, copies of both band lists are concatenated and
		/// normalized. Otherwise bands outside the shared rows are copied, and each first-region
		/// band inside them is split against every second-region band it shares rows with. Pieces
		/// in that band's rows receive its edges from other.P(), sorted by position, and
		/// UncoveredParts supplies the rows no second band covers. QA then sorts and merges the
		/// pieces.
		/// </summary>
		public static BandRegion OA(BandRegion first, BandRegion second)
		{
			IntInterval overlap = IntInterval.W(first.TA(), second.TA());
			if (overlap == null)
			{
				BandRegion union = new BandRegion();
				foreach (MGZ item in first.scanLines)
				{
					union.scanLines.Add(item.I());
				}
				foreach (MGZ item2 in second.scanLines)
				{
					union.scanLines.Add(item2.I());
				}
				union.Data = first.Data;
				union.QA();
				return union;
			}
			BandRegion result = new BandRegion();
			for (int i = 0; i < first.scanLines.Count; i++)
			{
				MGZ line = first.scanLines[i];
				if (line.O.U <= overlap.O || line.O.O >= overlap.U)
				{
					result.scanLines.Add(line.I());
					continue;
				}
				for (int j = 0; j < second.scanLines.Count; j++)
				{
					MGZ other = second.scanLines[j];
					if (other.O.U <= overlap.O)
					{
						continue;
					}
					if (other.O.O >= overlap.U)
					{
						break;
					}
					if (!line.O.I(other.O))
					{
						continue;
					}
					foreach (MGZ item3 in line.V(other))
					{
						if (item3.O.I(other.O))
						{
							item3.U.AddRange(other.P());
							List<BandEdge> edges = item3.U;
							if (edgeComparison == null)
							{
								edgeComparison = CompareEdges;
							}
							edges.Sort(edgeComparison);
							result.scanLines.Add(item3);
						}
					}
				}
				result.scanLines.AddRange(UncoveredParts(line, second));
			}
			for (int k = 0; k < second.scanLines.Count; k++)
			{
				MGZ line2 = second.scanLines[k];
				if (line2.O.U <= overlap.O || line2.O.O >= overlap.U)
				{
					result.scanLines.Add(line2.I());
					continue;
				}
				// Rows of the second region inside the overlap that a band of the first region
				// covers were merged in the first loop; the uncovered rows are added here.
				if (overlap.V(line2.O))
				{
					result.scanLines.AddRange(UncoveredParts(line2, first));
					continue;
				}
				// A band only partly inside the shared rows is split at them: the outside piece is
				// added as it is, and the inside piece contributes only its uncovered rows.
				foreach (MGZ item4 in line2.V(overlap))
				{
					if (!overlap.V(item4.O))
					{
						result.scanLines.Add(item4);
					}
					else
					{
						result.scanLines.AddRange(UncoveredParts(item4, first));
					}
				}
			}
			result.Data = first.Data;
			result.QA();
			return result;
		}

		// The parts of the band's rows that no band of the region covers.
		private static List<MGZ> UncoveredParts(MGZ line, BandRegion region)
		{
			// Each region band that shares rows with the original band leaves only the pieces
			// outside its rows. Columns are never compared, so any row overlap removes those rows.
			List<MGZ> parts = new List<MGZ> { line.I() };
			foreach (MGZ other in region.scanLines)
			{
				if (!other.O.I(line.O))
				{
					continue;
				}
				List<MGZ> rest = new List<MGZ>();
				foreach (MGZ part in parts)
				{
					foreach (MGZ piece in part.V(other))
					{
						if (!piece.O.I(other.O))
						{
							rest.Add(piece);
						}
					}
				}
				parts = rest;
			}
			return parts;
		}

		public void FA(int offsetX, int offsetY)
		{
			foreach (MGZ item in scanLines)
			{
				item.O.O += offsetY;
				item.O.U += offsetY;
				for (int i = 0; i < item.U.Count; i++)
				{
					item.U[i].O += offsetX;
				}
			}
			// LGZ is a value type, so Bounds returns a copy; the copy goes through HA in a local
			// and is stored back.
			LGZ shifted = Bounds;
			shifted.HA(offsetX, offsetY);
			Bounds = shifted;
		}

		/// <summary>
		/// Returns a translated copy, optionally intersected with a one-band region built from the
		/// clip rectangle; null when clipping leaves nothing. Bounds is then set to the source
		/// bounds shifted by the offsets, replacing the value QA computed in RA.
		/// </summary>
		public static BandRegion UA(BandRegion region, int offsetX, int offsetY, LGZ? clip)
		{
			BandRegion result = new BandRegion();
			foreach (MGZ item in region.scanLines)
			{
				MGZ line = item.I();
				line.O.O += offsetY;
				line.O.U += offsetY;
				for (int i = 0; i < line.U.Count; i++)
				{
					line.U[i].O += offsetX;
				}
				result.scanLines.Add(line);
			}
			if (clip.HasValue)
			{
				BandRegion clipRegion = new BandRegion();
				clipRegion.HA(clip.Value);
				result = RA(result, clipRegion);
				if (result == null)
				{
					return null;
				}
			}
			result.Tag = region.Tag;
			result.Data = region.Data;
			LGZ shifted = region.Bounds;
			shifted.HA(offsetX, offsetY);
			result.Bounds = shifted;
			return result;
		}

		/// <summary>
		/// Intersection, or null when the row extents are disjoint or no piece survives. Pieces of
		/// a first-region band that lie in a second-region band's rows are combined with that band
		/// by MGZ.OA and kept unless MGZ.FA holds; other pieces are dropped. Both band lists must
		/// be in top order, because each loop stops at the first band starting below the shared
		/// rows.
		/// </summary>
		public static BandRegion RA(BandRegion first, BandRegion second)
		{
			IntInterval overlap = IntInterval.W(first.TA(), second.TA());
			if (overlap == null)
			{
				return null;
			}
			BandRegion result = new BandRegion();
			for (int i = 0; i < first.scanLines.Count; i++)
			{
				MGZ line = first.scanLines[i];
				if (line.O.U <= overlap.O)
				{
					continue;
				}
				if (line.O.O >= overlap.U)
				{
					break;
				}
				for (int j = 0; j < second.scanLines.Count; j++)
				{
					MGZ other = second.scanLines[j];
					if (other.O.U <= overlap.O)
					{
						continue;
					}
					if (other.O.O >= overlap.U)
					{
						break;
					}
					foreach (MGZ item in line.V(other))
					{
						if (item.O.I(other.O))
						{
							item.OA(other);
							if (!item.FA())
							{
								result.scanLines.Add(item);
							}
						}
					}
				}
			}
			if (result.scanLines.Count == 0)
			{
				return null;
			}
			result.Data = first.Data;
			result.QA();
			return result;
		}

		/// <summary>
		/// Complement for SA: full-width bands from int.MinValue to the first top, across each
		/// vertical gap and from the last bottom to int.MaxValue, with each band replaced by
		/// MGZ.UA(). Needs at least one band, because scanLines[0] throws on an empty list.
		/// </summary>
		private BandRegion CreateComplement()
		{
			List<MGZ> list = new List<MGZ>();
			MGZ item = MGZ.K(LGZ.W(int.MinValue, int.MinValue, int.MaxValue, scanLines[0].O.O));
			list.Add(item);
			foreach (MGZ line in scanLines)
			{
				if (list.Last().O.U != line.O.O)
				{
					MGZ item2 = MGZ.K(LGZ.W(int.MinValue, list.Last().O.U, int.MaxValue, line.O.O));
					list.Add(item2);
				}
				list.Add(line.UA());
			}
			MGZ item3 = MGZ.K(LGZ.W(int.MinValue, scanLines.Last().O.U, int.MaxValue, int.MaxValue));
			list.Add(item3);
			return new BandRegion
			{
				scanLines = list
			};
		}

		/// <summary>
		/// False unless both bounds, each passed through XA(1, 1) on a local copy, pass LGZ.JA.
		/// With disjoint row extents it holds only for two single-band regions whose row intervals
		/// share an endpoint and whose edge positions are equal. Otherwise it walks the edge lists
		/// of bands with identical rows in step, advancing the smaller position, and holds once a
		/// position occurs in both with different U flags.
		/// </summary>
		public bool JA(BandRegion other)
		{
			BandRegion self = this;
			LGZ selfBounds = self.Bounds;
			LGZ otherBounds = other.Bounds;
			selfBounds.XA(1, 1);
			otherBounds.XA(1, 1);
			if (!selfBounds.JA(otherBounds))
			{
				return false;
			}
			IntInterval overlap = IntInterval.W(self.TA(), other.TA());
			if (overlap == null)
			{
				if (self.scanLines.Count == 1 && other.scanLines.Count == 1)
				{
					MGZ line = self.scanLines[0];
					MGZ otherLine = other.scanLines[0];
					if (!line.O.J(otherLine.O))
					{
						return false;
					}
					if (line.U.Count != otherLine.U.Count)
					{
						return false;
					}
					for (int i = 0; i < line.U.Count; i++)
					{
						if (line.U[i].O != otherLine.U[i].O)
						{
							return false;
						}
					}
					return true;
				}
				return false;
			}
			for (int j = 0; j < self.scanLines.Count; j++)
			{
				MGZ line2 = self.scanLines[j];
				if (line2.O.U <= overlap.O)
				{
					continue;
				}
				if (line2.O.O >= overlap.U)
				{
					break;
				}
				for (int k = 0; k < other.scanLines.Count; k++)
				{
					MGZ otherLine2 = other.scanLines[k];
					if (otherLine2.O.U <= overlap.O)
					{
						continue;
					}
					if (otherLine2.O.O >= overlap.U)
					{
						break;
					}
					if (line2.O.O != otherLine2.O.O || line2.O.U != otherLine2.O.U)
					{
						continue;
					}
					int num = 0;
					int num2 = 0;
					while (num < line2.U.Count && num2 < otherLine2.U.Count)
					{
						int num3 = line2.U[num].O;
						int num4 = otherLine2.U[num2].O;
						if (num3 < num4)
						{
							num++;
							continue;
						}
						if (num3 > num4)
						{
							num2++;
							continue;
						}
						if (line2.U[num].U != otherLine2.U[num2].U)
						{
							return true;
						}
						num++;
						num2++;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Bands that share rows are compared through their MGZ.RA() rectangles with LGZ.JA, not
		/// span by span, and the first overlapping pair returns true.
		/// </summary>
		public bool IA(BandRegion other)
		{
			BandRegion self = this;
			if (!self.Bounds.JA(other.Bounds))
			{
				return false;
			}
			IntInterval overlap = IntInterval.W(self.TA(), other.TA());
			if (overlap == null)
			{
				return false;
			}
			for (int i = 0; i < self.scanLines.Count; i++)
			{
				MGZ line = self.scanLines[i];
				if (line.O.U <= overlap.O)
				{
					continue;
				}
				if (line.O.O >= overlap.U)
				{
					break;
				}
				for (int j = 0; j < other.scanLines.Count; j++)
				{
					MGZ otherLine = other.scanLines[j];
					if (otherLine.O.U <= overlap.O)
					{
						continue;
					}
					if (otherLine.O.O >= overlap.U)
					{
						break;
					}
					if (!line.O.I(otherLine.O))
					{
						continue;
					}
					LGZ lineBounds = line.RA();
					if (lineBounds.JA(otherLine.RA()))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Difference: first intersected with the complement of second, or null when nothing is
		/// left.
		/// </summary>
		public static BandRegion SA(BandRegion first, BandRegion second)
		{
			BandRegion result = RA(first, second.CreateComplement());
			if (result == null)
			{
				return null;
			}
			result.QA();
			return result;
		}

		public void HA(LGZ rect)
		{
			Bounds = rect;
			scanLines.Clear();
			scanLines.Add(MGZ.K(rect));
		}

		/// <summary>
		/// Works only for a single band one row high and returns 0 otherwise. It sums each span's
		/// length clipped to [start, end): spans [2,6) and [8,12) with start 4 and end 10 give 2 +
		/// 2 = 4.
		/// </summary>
		public int YA(int start, int end)
		{
			if (scanLines.Count != 1)
			{
				return 0;
			}
			MGZ line = scanLines[0];
			if (line.O.O != line.O.U - 1)
			{
				return 0;
			}
			int num = 0;
			for (int i = 0; i < line.U.Count; i += 2)
			{
				int num2 = line.U[i].O;
				int num3 = line.U[i + 1].O;
				if (num3 > start && num2 < end)
				{
					num += Math.Min(num3, end) - Math.Max(num2, start);
				}
			}
			return num;
		}

		/// <summary>
		/// Rows from the first band's top to the last band's bottom; this is the full extent only
		/// while bands are in top order. Null when there are no bands.
		/// </summary>
		private IntInterval TA()
		{
			if (scanLines.Count == 0)
			{
				return null;
			}
			return new IntInterval
			{
				O = scanLines[0].O.O,
				U = scanLines.Last().O.U
			};
		}

		public LGZ Bounds
		{
			get
			{
				return bounds;
			}
			set
			{
				bounds = value;
			}
		}

		public object Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
			}
		}

		public List<MGZ> ScanLines
		{
			get
			{
				return scanLines;
			}
		}

		public object Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		/// <summary>
		/// Orders by top row only; List.Sort is unstable, so bands with equal tops get no fixed
		/// order.
		/// </summary>
		private static int CompareScanLines(MGZ first, MGZ second)
		{
			return first.O.O.CompareTo(second.O.O);
		}

		private static int CompareEdges(BandEdge first, BandEdge second)
		{
			return first.O.CompareTo(second.O);
		}
	}
}
