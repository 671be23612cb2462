/*
 * Places timetable items into columns. The column context wraps an item span in a cell that ends a
 * fixed number of cell lengths after the column start. It then tests whether the item overlaps
 * that window and passes the resource group filter, and builds header items for the column's
 * resource and index. The placement contexts compare a header item's Id with one entry of a shared
 * Id list.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Scheduling;
namespace Converters
{
    internal partial class TimetableRenderer : TimetableRendererBase
    {
        private sealed partial class ColumnContext
        {
            internal HeaderItem ResolveItem(ItemSpan<ItemKey<Item, DateTime>, DateTime> span)
            {
                // Unlike FindItemInRange, this uses the whole context range rather than the column
                // window.
                return Context.Owner.BuildGroupedItemCell(span.GetKey().item, Context.RangeStart, Context.RangeEnd, Context.Owner.columns[ColumnIndex].Resource, ColumnIndex);
            }
            internal ItemCell<ItemSpan<ItemKey<Item, DateTime>, DateTime>, DateTime> OffsetItemStart(ItemSpan<ItemKey<Item, DateTime>, DateTime> span)
            {
                var itemSpan = span;
                var columnStart = Context.Owner.columns[ColumnIndex].StartTime;
                // The end is the column start plus cellCount times CellTime, read back later as
                // colEnd; for example, 4 cells of 15 minutes from 09:00 give 10:00.
                return new ItemCell<ItemSpan<ItemKey<Item, DateTime>, DateTime>, DateTime>(itemSpan, columnStart.AddTicks(Context.Owner.cellCount * Context.Owner.settings.CellTime.Ticks));
            }
            internal bool ContainsItemInRange(ItemCell<ItemSpan<ItemKey<Item, DateTime>, DateTime>, DateTime> cell)
            {
                // The group filter is consulted only when the item overlaps the column window.
                if (Context.Owner.RangesOverlap(cell.GetSpan().GetKey().itemStart, cell.GetSpan().itemEnd, Context.Owner.columns[ColumnIndex].StartTime, cell.colEnd))
                {
                    return Context.Owner.MatchesGroupFilter(cell.GetSpan().GetKey().item, Context.Owner.columns[ColumnIndex].Resource);
                }

                return false;
            }
            internal HeaderItem FindItemInRange(ItemCell<ItemSpan<ItemKey<Item, DateTime>, DateTime>, DateTime> cell)
            {
                return Context.Owner.BuildItemCell(cell.GetSpan().GetKey().item, Context.Owner.columns[ColumnIndex].StartTime, cell.colEnd, Context.Owner.columns[ColumnIndex].Resource, ColumnIndex);
            }
        }

        private sealed class ColumnGroupState
        {
            public List<string> Ids;
        }

        private sealed class ItemPlacementContext
        {
            #pragma warning disable 649
            public int IdIndex;
            #pragma warning restore 649
            public ColumnGroupState Context;
            internal bool MatchesResourceId(HeaderItem item)
            {
                // IdIndex must be a valid position in Ids; the == comparison is ordinal string
                // equality.
                return item.Id == Context.Ids[IdIndex];
            }
        }

        private sealed class LaneGroupState
        {
            public List<string> Ids;
        }

        private sealed class ItemPlacementContextAlt
        {
            #pragma warning disable 649
            public int IdIndex;
            #pragma warning restore 649
            public LaneGroupState Context;
            internal bool MatchesSelectedId(HeaderItem item)
            {
                // Same rule as the column variant, but the list comes from the lane group state.
                return item.Id == Context.Ids[IdIndex];
            }
        }
    }
}
