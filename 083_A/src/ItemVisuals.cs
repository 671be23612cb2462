/*
 * Holds the visual elements tied to one item: a presenter, cell, resize, header and a fourth
 * element, plus a snap date and a cell view.
 */
using System;
using System.Windows;
using IxvoTran.Scheduling.Wpf;

internal class ItemVisuals
{
	internal ItemPresenter ItemElement { get; set; }

	internal FrameworkElement CellElement { get; set; }

	internal FrameworkElement ResizeElement { get; set; }

	internal FrameworkElement HeaderElement { get; set; }

	internal FrameworkElement Item4 { get; set; }

	/// <summary>
	/// Recovers the view stored in the element's Tag, or null when the Tag holds something else.
	/// </summary>
	internal CalendarViewBase CellFromElement(FrameworkElement element)
	{
		return element.Tag as CalendarViewBase;
	}

	internal DateTime SnapDate { get; set; }

	internal CalendarViewBase Cell { get; set; }
}
