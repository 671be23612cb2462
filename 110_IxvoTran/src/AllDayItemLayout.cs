/*
 * Lays out all-day calendar items by setting up the shared ItemLayout processor for a fixed-size,
 * colliding, all-day-only arrangement and then handing off to ArrangeItems. It returns null when
 * there are no cells or when items are not enabled in the item settings.
 */
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Scheduling.WinForms;

internal class AllDayItemLayout :
	ItemRenderer
{
	public AllDayItemLayout(
		Calendar calendar,
		Orientation orientation) :
		base(calendar, orientation, false)
	{
	}

	protected override IList<ItemLayout2<ScheduledItemEntry>> Process(
		IList<ScheduledItemEntry> source,
		IList<CellItem> dates,
		bool enableSnapping,
		bool isRenderPass)
	{
		if (dates.Count == 0)
			return null;

		if (Calendar.ItemSettings.ItemsVisible != State.Enabled)
			return null;

		if (Processor is ItemLayout)
		{
			ItemLayout processor =
				Processor as ItemLayout;

			processor.EnableCollisions = true;
			processor.FixedItemSize = true;
			processor.ProcessAllDayItems = true;
			processor.ProcessNonAllDayItems = false;
			processor.RightToLeft = this.Calendar.IsRightToLeft;
			// Selected items are arranged last only on a render pass. Snapping is forced on here
			// whatever the enableSnapping argument says.
			processor.SelectedLast = isRenderPass;
			processor.EnableSnapping = true;
			processor.ItemScroll = 0;
			processor.ItemSize = this.Calendar.ItemSettings.Size;
			processor.ItemSpacing = this.Calendar.ItemSettings.Spacing;
			processor.MinItemSize = 0;
			processor.MaxItems =
				this.Calendar.TimetableSettings.MaxAllDayItems;
		}

		return Processor.ArrangeItems(source, dates);
	}
}
