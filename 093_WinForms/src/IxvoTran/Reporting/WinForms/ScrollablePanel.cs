using System;
using System.Drawing;

namespace IxvoTran.Reporting.WinForms
{
	/// <summary>
	/// A control whose content the ScrollViewer scrolls: it tells the size of its scrolling area
	/// and takes the scroll position.
	/// </summary>
	public interface ScrollablePanel
	{
		/// <summary>
		/// Gets the size of the scrolling area.
		/// </summary>
		Size ScrollRange { get; }

		/// <summary>
		/// Gets or sets the position of the scroll window.
		/// </summary>
		Point ScrollPosition { get; set; }

		/// <summary>
		/// Occurs when the scrolling area changes size.
		/// </summary>
		event EventHandler ScrollRangeChanged;
	}
}
