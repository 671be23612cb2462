using System;
using System.Collections.Generic;
using System.Linq;
using Drarotro.Look.Domain;
using Drarotro.Look.Constants;
using Drarotro.Look.Infrastructure.Utilities;
using Drarotro.Look.Infrastructure;
using System.Windows.Data;
using Drarotro.Look.Components.Artifacts;
using System.Windows;
using Drarotro.Look.BusinessProcesses.Interfaces;
using System.Windows.Controls;
using System.ComponentModel;

namespace Drarotro.Look.BusinessProcesses.ActivityOrganize
{
    /// <summary>
    /// Assigns each activity bar a lane index so that bars sharing a lane never overlap or touch
    /// within the tolerance.
    /// </summary>
    public class ActivityArrangementRules : IActivityArrangementRules
    {
        /// <summary>
        /// When positive, a bar may only search the last MaxLanesToMoveUp lanes, so a bar never
        /// lands far above the newest lane. Zero or negative means no limit.
        /// </summary>
        public int MaxLanesToMoveUp { get; set; }

		/// <summary>
		/// Returns activity id mapped to lane. In OneActivityPerRow placement every bar gets its own lane
		/// in view order; otherwise bars share lanes where they fit.
		/// </summary>
		public System.Collections.Generic.IDictionary<int, int?> GetActivityLaneAssignments(ICollectionView elementsCollection, PlacementMethod placement, double tolarance)
		{
			var retValue = new System.Collections.Generic.Dictionary<int, int?>();

			var laneCollection = new System.Collections.Generic.List<System.Collections.Generic.List<Point>>();
			int minLane = 0;

			// no groupings
			if (elementsCollection.Groups == null)
			{
				foreach (IBarNodeAdapter element in elementsCollection)
				{
					if (placement == PlacementMethod.OneActivityPerRow)
					{
						// One lane per activity, counting up from 0 in view order.
						retValue.Add(element.ActivityId.Value, minLane++);
					}
					else
					{
						// Successors are placed right after their predecessor, so the loop skips
						// ids already assigned by that recursion.
						ArrangeActivityAndRelationships(element, retValue, laneCollection, elementsCollection, tolarance);
					}
				}
			}
			else
			{
				foreach (CollectionViewGroup group in elementsCollection.Groups)
				{
					ArrangeGroup(group, retValue, laneCollection, ref minLane, placement, tolarance);
				}
			}

			return retValue;
		}


		/// <summary>
		/// Each group, and each nesting level, starts with an empty lane and bumps minLane, so bars
		/// of a group never share a lane with earlier groups.
		/// </summary>
		private void ArrangeGroup(CollectionViewGroup aGroup, System.Collections.Generic.Dictionary<int, int?> retValue, System.Collections.Generic.List<System.Collections.Generic.List<Point>> laneCollection, ref int minLane, PlacementMethod placement, double tolarance)
		{
			laneCollection.Add(new System.Collections.Generic.List<Point>());
			minLane++;

			if (!aGroup.IsBottomLevel)
			{
				foreach (CollectionViewGroup subGroup in aGroup.Items)
				{
					ArrangeGroup(subGroup, retValue, laneCollection, ref minLane, placement, tolarance);
				}
			}

			// bottom level, no subgroups
			else
			{
				// localMax tracks one past the lowest lane used in this group, and it becomes the
				// floor for the next group.
				int localMax = minLane;

				foreach (IBarNodeAdapter element in aGroup.Items)
				{
					// always move down
					if (placement == PlacementMethod.OneActivityPerRow)
					{
						retValue.Add(element.ActivityId.Value, localMax++);
					}
					else
					{
						// minLane keeps the search from reaching back into lanes of earlier
						// groups.
						int lane = GetAvailableLane(element, laneCollection, minLane, tolarance);
						// Example: minLane 3 and bars placed in lanes 3, 5 and 4 leave localMax at
						// 6.
						localMax = Math.Max(lane + 1, localMax);
						retValue.Add(element.ActivityId.Value, lane);
					}
				}
				// The next group or header lane begins below every lane this group used.
				minLane = localMax;
			}
		}


		private void ArrangeActivityAndRelationships(IBarNodeAdapter anElement,
												System.Collections.Generic.Dictionary<int, int?> retValue,
												System.Collections.Generic.List<System.Collections.Generic.List<Point>> laneCollection,
												ICollectionView elementsView,
												double tolarance)
		{
			// no id - can't arrange
			if (anElement.ActivityId == null) 
				return;

			// retValue contains the raw data - ie. activity id and the lane assignment - once an assignment
			// is made it will not change.
			if (retValue.ContainsKey(anElement.ActivityId.Value))	
				return;

			// Search starts at lane 0, so a bar can reuse any earlier lane where it fits.
			retValue.Add(anElement.ActivityId.Value, GetAvailableLane(anElement, laneCollection, 0, tolarance));

			if (anElement.Successors.Count == 0)
				return;

			// Successors are sorted by the same SortDescriptions as the main view, so their
			// placement order matches the chart's sort.
			var successors = CollectionViewSource.GetDefaultView(anElement.Successors.Select(x => x.Key));

			foreach (SortDescription sort in elementsView.SortDescriptions)
			{
				successors.SortDescriptions.Add(sort);
			}

			foreach (IBarNodeAdapter successor in successors)
			{
				ArrangeActivityAndRelationships(successor, retValue, laneCollection, elementsView, tolarance);
			}
		}


		private int GetAvailableLane(IBarNodeAdapter anActivityNode,
						System.Collections.Generic.List<System.Collections.Generic.List<Point>> laneCollection,
						int minLane,
						double tolarance)
		{

			// X holds the bar's left edge and Y its right edge, that is left plus TotalWidth,
			// rather than a 2D point.
			Point point = new Point((double)anActivityNode.Bar.GetValue(Canvas.LeftProperty), (double)anActivityNode.Bar.GetValue(Canvas.LeftProperty) + anActivityNode.TotalWidth);

			// don't go up above [MaxLanesToMoveUp ] lanes from the current lane
			if (this.MaxLanesToMoveUp > 0)
			{
				// Example: 10 lanes and MaxLanesToMoveUp 3 give a search from lane 7 unless
				// minLane is already higher.
				minLane = Math.Max(minLane, laneCollection.Count - this.MaxLanesToMoveUp);
			}

			// The first lane with no overlapping interval wins, so lower lanes fill first.
			for (int currentLane = minLane; currentLane < laneCollection.Count; currentLane++)
			{
				System.Collections.Generic.List<Point> currentLaneCollections = laneCollection[currentLane];
				bool intersects = false;
				foreach (Point point2 in currentLaneCollections)
				{
					if (LineUtils.IntersectsOrTouches(point2, point, tolarance))
					{
						intersects = true;
						break;
					}
				}
				if (!intersects)
				{
					currentLaneCollections.Add(point);
					return currentLane;
				}
			}

			// need a new lane
			System.Collections.Generic.List<Point> newLaneCollection = new System.Collections.Generic.List<Point>();
			newLaneCollection.Add(point);
			laneCollection.Add(newLaneCollection);
			// A new lane is appended last, so its index is Count - 1.
			return laneCollection.Count - 1;
		}

    }
}
