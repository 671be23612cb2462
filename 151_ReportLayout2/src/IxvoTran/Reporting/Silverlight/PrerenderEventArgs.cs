using System;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Reporting.Silverlight
{
	/// <summary>
	/// Supplies information for the <see cref="Document.Prerender"/> event.
	/// </summary>
	/// <see cref="Document.Prerender"/>
	public class PrerenderEventArgs : EventArgs
	{
		/// <summary>
		/// Item and Size are set only inside the library, and handlers may change only RootVisual
		/// and SkipRender.
		/// </summary>
		private ReportItem item;
		private UIElement rootVisual;
		private bool skipRender;
		private Size cachedSize;

		/// <summary>
		/// Creates the instance of the <see cref="PrerenderEventArgs"/> class.
		/// </summary>
		public PrerenderEventArgs()
		{
		}

		/// <summary>
		/// Gets the item that is being rendered.
		/// </summary>
		public ReportItem Item
		{
			get { return item; }
			internal set { item = value; }
		}

		/// <summary>
		/// Gets or sets the root visual, which shall be rendered.
		/// </summary>
		public UIElement RootVisual
		{
			// A handler can replace this visual, and the replacement is what gets drawn.
			get { return rootVisual; }
			set { rootVisual = value; }
		}

		/// <summary>
		/// Indicates that <see cref="Document"/> will not render the item, while it is
		/// being rendered.
		/// </summary>
		public bool SkipRender
		{
			// Setting this stops the item from being drawn on the current page.
			get { return skipRender; }
			set { skipRender = value; }
		}

		/// <summary>
		/// Gets the size of the item being rendered.
		/// </summary>
		public Size Size
		{
			get { return cachedSize; }
			internal set { cachedSize = value; }
		}
	}
}
