using System;
using System.Drawing;

namespace IxvoTran.Reporting.Export
{
	/// <summary>
	/// Provides data for the ProcessImage event of the HTML export: a handler may store the image
	/// itself and give the URL the page links it by; otherwise the image is embedded.
	/// </summary>
	public class ImageEventArgs : EventArgs
	{
		public ImageEventArgs(Image image)
		{
			this.Image = image;
		}

		/// <summary>
		/// The image being exported.
		/// </summary>
		public Image Image { get; private set; }

		/// <summary>
		/// Set by a handler that stored the image; Url then gives its location.
		/// </summary>
		public bool IsProcessed { get; set; }

		/// <summary>
		/// The URL that the page links the stored image by.
		/// </summary>
		public string Url { get; set; }
	}
}
