/*
 * Carries a bitmap met during rendering, so a handler can assign it a URL and mark it processed.
 */
using System;
using System.Windows.Media.Imaging;

namespace IxvoTran.Reporting.Silverlight.Export
{
	public class ImageEventArgs : EventArgs
	{
		public ImageEventArgs(BitmapSource image)
		{
			this.Image = image;
		}

		public BitmapSource Image { get; private set; }

		public bool IsProcessed { get;set; }

		public string Url { get;set; }
	}
}
