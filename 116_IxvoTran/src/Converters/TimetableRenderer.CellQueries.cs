/*
 * Groups header cells into merged runs and supplies the small predicates and projections that the
 * renderer's cell and item queries use. MergeCell scans the cells already processed and either
 * adds the selected cell as a part of an adjacent cell that shares its column's resource, or
 * starts a new group headed by the selected cell. DelegateCache keeps static delegate fields next
 * to one shared instance whose methods filter items by visibility, recurrence and duration, and
 * read priority, start, end and header text from spans. CountTexts and CountLabels fill their
 * delegate fields on first use. The small nested classes carry a target cell index, or a date
 * range with item collections, for predicates that need per-call state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Web;
using System.Web.Compilation;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using IxvoTran.Scheduling;
using Parts = System.Web.UI.Pair;

namespace Converters
{
	internal partial class TimetableRenderer : TimetableRendererBase
	{
		/// <summary>
		/// Every adjacent processed cell overwrites the candidate, so the last adjacent cell in the
		/// list decides. If its column resource differs from the selected cell's, the result is a
		/// new group even when an earlier neighbour matched. When the selected cell's column has no
		/// resource the candidate is never set, so the cell always starts its own group.
		/// </summary>
		private void MergeCell(HeaderItem selectedCell, List<HeaderItem> processedCells, Resource resource)
		{
			HeaderItem existing = null;

			foreach (HeaderItem cell in processedCells)
				if (cell.IsAdjacent(selectedCell))
				{
					if (columns[selectedCell.ColumnIndex].Resource != null)
					{
						existing = cell;

						if (!columns[selectedCell.ColumnIndex].Resource.Equals(
							columns[cell.ColumnIndex].Resource))
							existing = null;
					}
				}

			if (existing == null)
			{
				// A new group head records itself as its own first part, so Parts lists every
				// member of a merged run, head included, as (Id, ColumnIndex) pairs.
				processedCells.Add(selectedCell);
				selectedCell.Parts.Add(new Parts(selectedCell.Id,
					selectedCell.ColumnIndex));
			}
			else
				existing.Parts.Add(new Parts(selectedCell.Id, selectedCell.ColumnIndex));
		}

		/// <summary>
		/// Holds a cell index for a per-call predicate; a cell matches only if its CellIndex equals
		/// TargetCellIndex and its item is visible in that cell.
		/// </summary>
		private sealed class CellCursor
		{
			public int TargetCellIndex;

			internal bool MatchesCellIndex(HeaderItem cell)
			{
				return cell.CellIndex == TargetCellIndex && cell.ItemVisibleInCell;
			}
		}

		/// <summary>
		/// The static fields hold delegates that are built once and reused; Instance supplies the
		/// methods they point to.
		/// </summary>
		[Serializable]
		private sealed class DelegateCache
		{
			public static Func<HeaderItem, bool> SelectedCellPredicate;
			public static Func<HeaderItem, bool> HasItemCellPredicate;
			public static Func<HeaderItem, bool> IsMergedCellPredicate;
			public static Func<HeaderItem, bool> IsLinkedCellPredicate;
			public static Func<HeaderItem, bool> IsBoundCellPredicate;
			public static Func<HeaderItem, bool> IsPrimaryCellPredicate;
			public static Func<Item, TimedItem<Item, double>> ItemDurationSelector;
			public static Func<TimedItem<Item, double>, bool> IsLongTimedItemPredicate;
			public static Func<TimedItem<Item, double>, Item> TimedItemSelector;
			public static Func<Item, TimedItem<Item, double>> ItemDurationProjection;
			public static Func<TimedItem<Item, double>, bool> IsTimedItemPredicate;
			public static Func<TimedItem<Item, double>, Item> TimedItemSource;
			public static Func<Item, bool> IsItemVisible;
			public static Func<Item, bool> IsItemAllDay;
			public static Func<Item, bool> IsItemNotRecurring;
			public static Func<Item, ItemKey<Item, DateTime>> ItemStartStampSelector;
			public static Func<ItemKey<Item, DateTime>, ItemSpan<ItemKey<Item, DateTime>, DateTime>> StampToSpanSelector;
			public static Func<ItemSpan<ItemKey<Item, DateTime>, DateTime>, int> SpanPriority;
			public static Func<ItemSpan<ItemKey<Item, DateTime>, DateTime>, DateTime> SpanStartTime;
			public static Func<ItemSpan<ItemKey<Item, DateTime>, DateTime>, DateTime> SpanEndTime;
			public static Func<ItemSpan<ItemKey<Item, DateTime>, DateTime>, string> SpanHeaderText;
			public static Func<HeaderItem, bool> IsCellInView;
			public static Func<Item, bool> IsItemInView;
			public static Func<Item, bool> IsItemShown;
			public static Func<Item, bool> IsItemRendered;
			public static Func<Item, ItemKey<Item, DateTime>> ItemEndStampSelector;
			public static Func<ItemKey<Item, DateTime>, ItemSpan<ItemKey<Item, DateTime>, DateTime>> StampToSpanSource;
			public static Func<ItemCell<ItemSpan<ItemKey<Item, DateTime>, DateTime>, DateTime>, int> NestedSpanPriority;
			public static Func<ItemCell<ItemSpan<ItemKey<Item, DateTime>, DateTime>, DateTime>, DateTime> NestedSpanStartTime;
			public static Func<ItemCell<ItemSpan<ItemKey<Item, DateTime>, DateTime>, DateTime>, string> NestedSpanHeaderText;
			public static Func<Contact, string> ContactIdSelector;
			public static Func<Contact, string> ContactIdKey;
			public static Func<Resource, string> ResourceIdSelector;
			public static Func<Resource, string> ResourceIdKey;
			public static Func<HeaderItem, bool> IsCellSelectedForMerge;
			public static Func<string, bool> IsNonNullText;
			public static Func<List<string>, int> CountNonNullTexts;
			public static Func<HeaderItem, bool> IsCellMarked;
			public static Func<string, bool> IsNonNullLabel;
			public static Func<List<string>, int> CountNonNullLabels;
			public static readonly DelegateCache Instance = new DelegateCache();

			internal bool IsCellSelected(HeaderItem cell)
			{
				return cell.ItemVisibleInCell;
			}

			internal bool IsCellFlagged(HeaderItem cell)
			{
				return cell.ItemVisibleInCell;
			}

			internal bool IsCellLinked(HeaderItem cell)
			{
				return cell.ItemVisibleInCell;
			}

			internal bool IsCellBound(HeaderItem cell)
			{
				return cell.ItemVisibleInCell;
			}

			internal bool IsCellPrimary(HeaderItem cell)
			{
				return cell.ItemVisibleInCell;
			}

			internal bool IsCellMarkedCheck(HeaderItem cell)
			{
				return cell.ItemVisibleInCell;
			}

			internal TimedItem<Item, double> ToTimedItem(Item item)
			{
				// Duration is measured in seconds, for example 09:00 to 10:30 gives 5400.
				return new TimedItem<Item, double>(item, (item.EndTime - item.StartTime).TotalSeconds);
			}

			/// <summary>
			/// All-day items always count as long; other items count as long from 86400 seconds (24
			/// hours) up, so exactly 24 hours is long and 23 hours 59 minutes is not.
			/// </summary>
			internal bool IsLongTimedItem(TimedItem<Item, double> entry)
			{
				if (!entry.item.AllDayEvent)
					return entry.diff >= 86400d;
				return true;
			}

			internal Item GetTimedItem(TimedItem<Item, double> entry)
			{
				return entry.item;
			}

			internal TimedItem<Item, double> ToDurationItem(Item item)
			{
				return new TimedItem<Item, double>(item, (item.EndTime - item.StartTime).TotalSeconds);
			}

			/// <summary>
			/// Returns the exact opposite of IsLongTimedItem for the same entry, so splitting a
			/// list with the two predicates places each item in exactly one group.
			/// </summary>
			internal bool IsShortTimedItem(TimedItem<Item, double> entry)
			{
				if (!entry.item.AllDayEvent)
					return entry.diff < 86400d;
				return false;
			}

			internal Item GetShortTimedItem(TimedItem<Item, double> entry)
			{
				return entry.item;
			}

			internal bool IsItemHidden(Item item)
			{
				return !item.Visible;
			}

			internal bool IsItemNonRecurring(Item item)
			{
				return item.RecurrenceState == RecurrenceState.None;
			}

			/// <summary>
			/// True for occurrences and exceptions of a series; items with RecurrenceState.None are
			/// excluded.
			/// </summary>
			internal bool IsItemOccurrenceOrException(Item item)
			{
				if (item.RecurrenceState != RecurrenceState.Occurrence)
					return item.RecurrenceState == RecurrenceState.Exception;
				return true;
			}

			internal ItemKey<Item, DateTime> ToStartStamp(Item item)
			{
				return new ItemKey<Item, DateTime>(item, item.StartTime);
			}

			/// <summary>
			/// Pairs the start-time key with the item's end time so spans can be tested against a
			/// date range.
			/// </summary>
			internal ItemSpan<ItemKey<Item, DateTime>, DateTime> ToSpanWithEnd(ItemKey<Item, DateTime> entry)
			{
				return new ItemSpan<ItemKey<Item, DateTime>, DateTime>(entry, entry.item.EndTime);
			}

			/// <summary>
			/// Priority, start and header text are read through the span's key, so each one
			/// reflects the item the key wraps.
			/// </summary>
			internal int GetSpanPriority(ItemSpan<ItemKey<Item, DateTime>, DateTime> span)
			{
				return span.GetKey().item.Priority;
			}

			internal DateTime GetSpanStart(ItemSpan<ItemKey<Item, DateTime>, DateTime> span)
			{
				return span.GetKey().itemStart;
			}

			internal DateTime GetSpanEnd(ItemSpan<ItemKey<Item, DateTime>, DateTime> span)
			{
				return span.itemEnd;
			}

			internal string GetSpanHeaderText(ItemSpan<ItemKey<Item, DateTime>, DateTime> span)
			{
				return span.GetKey().item.HeaderText;
			}

			internal bool IsCellItemVisible(HeaderItem cell)
			{
				return cell.Item.Visible;
			}

			internal bool IsItemInvisible(Item item)
			{
				return !item.Visible;
			}

			internal bool IsItemSingleOccurrence(Item item)
			{
				return item.RecurrenceState == RecurrenceState.None;
			}

			internal bool IsItemRecurringInstance(Item item)
			{
				if (item.RecurrenceState != RecurrenceState.Occurrence)
					return item.RecurrenceState == RecurrenceState.Exception;
				return true;
			}

			internal ItemKey<Item, DateTime> ToStartStampOf(Item item)
			{
				return new ItemKey<Item, DateTime>(item, item.StartTime);
			}

			internal ItemSpan<ItemKey<Item, DateTime>, DateTime> ToSpanWithEndOf(ItemKey<Item, DateTime> entry)
			{
				return new ItemSpan<ItemKey<Item, DateTime>, DateTime>(entry, entry.item.EndTime);
			}

			/// <summary>
			/// Same reads as the span accessors above, one level deeper through the cell's span.
			/// </summary>
			internal int GetNestedSpanPriority(ItemCell<ItemSpan<ItemKey<Item, DateTime>, DateTime>, DateTime> cell)
			{
				return cell.GetSpan().GetKey().item.Priority;
			}

			internal DateTime GetNestedSpanStart(ItemCell<ItemSpan<ItemKey<Item, DateTime>, DateTime>, DateTime> cell)
			{
				return cell.GetSpan().GetKey().itemStart;
			}

			internal string GetNestedSpanHeaderText(ItemCell<ItemSpan<ItemKey<Item, DateTime>, DateTime>, DateTime> cell)
			{
				return cell.GetSpan().GetKey().item.HeaderText;
			}

			/// <summary>
			/// The Id and Key variants return the same value, so lookups and groupings by either
			/// delegate use the contact or resource Id.
			/// </summary>
			internal string GetContactId(Contact contact)
			{
				return contact.Id;
			}

			internal string GetContactKey(Contact contact)
			{
				return contact.Id;
			}

			internal string GetResourceId(Resource resource)
			{
				return resource.Id;
			}

			internal string GetResourceKey(Resource resource)
			{
				return resource.Id;
			}

			internal bool IsCellActive(HeaderItem cell)
			{
				return cell.ItemVisibleInCell;
			}

			/// <summary>
			/// Stores the predicate in the static field on the first call so later calls reuse it.
			/// Only null entries are skipped; empty strings are counted, so {"a", null, ""} gives
			/// 2.
			/// </summary>
			internal int CountTexts(List<string> texts)
			{
				Func<string, bool> predicate = IsNonNullText;
				if (predicate == null)
				{
					predicate = new Func<string, bool>(Instance.IsTextPresent);
					IsNonNullText = predicate;
				}
				return texts.Where(predicate).Count();
			}

			internal bool IsTextPresent(string text)
			{
				return text != null;
			}

			internal bool IsCellEnabled(HeaderItem cell)
			{
				return cell.ItemVisibleInCell;
			}

			/// <summary>
			/// Built like CountTexts but with its own cached field; {null, "x"} gives 1.
			/// </summary>
			internal int CountLabels(List<string> labels)
			{
				Func<string, bool> predicate = IsNonNullLabel;
				if (predicate == null)
				{
					predicate = new Func<string, bool>(Instance.IsLabelPresent);
					IsNonNullLabel = predicate;
				}
				return labels.Where(predicate).Count();
			}

			internal bool IsLabelPresent(string label)
			{
				return label != null;
			}
		}

		/// <summary>
		/// Same matching rule as CellCursor: the index must match and the item must be visible in
		/// the cell.
		/// </summary>
		private sealed class CellIndexFilter
		{
			public int TargetCellIndex;

			internal bool MatchesIndexedCell(HeaderItem cell)
			{
				return cell.CellIndex == TargetCellIndex && cell.ItemVisibleInCell;
			}
		}

		/// <summary>
		/// Shared state for ColumnContext: the owning renderer, the date range to test, and two
		/// collections whose members the NotIn predicates exclude.
		/// </summary>
		private sealed class ItemFilterContext
		{
			public ItemCollection<Item> FirstItems;
			public TimetableRenderer Owner;
			public DateTime RangeStart;
			public DateTime RangeEnd;
			public ItemCollection<Item> SecondItems;
			public Func<Item, bool> FirstFilter;
			public Func<Item, bool> SecondFilter;

			internal bool NotInFirstCollection(Item item)
			{
				return !FirstItems.Contains(item);
			}

			internal bool NotInSecondCollection(Item item)
			{
				return !SecondItems.Contains(item);
			}
		}

		private sealed partial class ColumnContext
		{
			public int ColumnIndex;
			public ItemFilterContext Context;

			/// <summary>
			/// Checks run in order: visible item, then a date overlap with the context's range,
			/// then the group filter against this column's resource. Each later check runs only
			/// when the earlier ones pass, so hidden items never reach the overlap or filter calls.
			/// </summary>
			internal bool IsVisibleInRange(ItemSpan<ItemKey<Item, DateTime>, DateTime> span)
			{
				if (span.GetKey().item.Visible)
				{
					if (Context.Owner.RangesOverlap(span.GetKey().itemStart, span.itemEnd,
						Context.RangeStart, Context.RangeEnd))
						return Context.Owner.MatchesGroupFilter(span.GetKey().item,
							Context.Owner.columns[ColumnIndex].Resource);
				}
				// Reached when the item is hidden or outside the range; a failed group filter
				// returns false from the call above.
				return false;
			}
		}
	}
}
