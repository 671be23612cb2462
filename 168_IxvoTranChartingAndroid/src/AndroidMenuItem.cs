using System;
using IxvoTran.Drawing;
using Xamarin.Forms;

using Pen = IxvoTran.Drawing.Pen;
using Brush = IxvoTran.Drawing.Brush;

namespace IxvoTran.Charting.Android
{
	/// <summary>
	/// An implementation for Android of the <see cref="IMenuItem"/> interface.
	/// </summary>
	/// <remarks>
	/// This class extends the Xamarin.Forms <see cref="Image" /> class, while
	/// providing additional customization options.
	/// </remarks>
	class AndroidMenuItem : Image, IMenuItem
	{
		/// <summary>
		/// Backing field for StrokeColor, so that setting the pen also raises a property change
		/// notification for "StrokeColor".
		/// </summary>
		IxvoTran.Drawing.Pen strokeColor;

		/// <summary>
		/// Initializes a new instance of the <see cref="AndroidMenuItem"/> class.
		/// </summary>
		/// <param name="source">Contains the 32x32 PNG image source.</param>
		/// <param name="itemSize">Switching value image size.</param>
		/// <param name="strokeColor">The stroke color to be used.</param>
		/// <param name="fillBrush">The background color to be used.</param>
		/// <param name="imageSize">The image size.</param>
		public AndroidMenuItem(ImageSource source, Size itemSize, Pen strokeColor, Brush fillBrush, Size imageSize)
		{
			// Image forwards to the inherited Image.Source, so assigning it here sets what the
			// base image control displays.
			Image = source;
			ItemSize = itemSize;
			ImageSize = imageSize;

			// Assigned through the property, which raises a "StrokeColor" change notification from
			// inside the constructor.
			StrokeColor = strokeColor;
			FillBrush = fillBrush;
		}

		/// <summary>
		/// Occurs when the menu item is clicked.
		/// </summary>
		public event EventHandler<MenuItemEventArgs> Clicked;

		/// <summary>
		/// Raises the click event.
		/// </summary>
		/// <param name="e">The <see cref="MenuItemEventArgs"/> instance containing the event data.</param>
		public void RaiseClicked(MenuItemEventArgs e)
		{
			// Raising is a no-op when no handler is attached.
			if (Clicked != null)
				Clicked(this, e);
		}

		/// <summary>
		/// Gets or sets the image dimension.
		/// </summary>
		/// <value>
		/// The image size.
		/// </value>
		public Size ImageSize { get; set; }

		/// <summary>
		/// Gets or sets the image source.
		/// </summary>
		/// <value>
		/// The image.
		/// </value>
		public ImageSource Image
		{
			// No separate storage is kept; the source lives only in the base Image element.
			get { return base.Source; }
			set { base.Source = value; }
		}

		/// <summary>
		/// Gets or sets the switching value item size.
		/// </summary>
		/// <value>
		/// The item size.
		/// </value>
		public Size ItemSize { get; set; }

		/// <summary>
		/// Gets or sets the color of the stroke.
		/// </summary>
		/// <value>
		/// The color of the stroke.
		/// </value>
		public Pen StrokeColor
		{
			get { return strokeColor; }
			set
			{
				strokeColor = value;
				// Only StrokeColor notifies; changing FillBrush, ItemSize or ImageSize raises no
				// property change.
				OnPropertyChanged("StrokeColor");
			}
		}

		/// <summary>
		/// Gets or sets the color of the background.
		/// </summary>
		/// <value>
		/// The color of the background.
		/// </value>
		public Brush FillBrush { get; set; }

		/// <summary>
		/// Gets the bounds of the menu item.
		/// </summary>
		/// <value>
		/// The bounds.
		/// </value>
		public new Rectangle Bounds
		{
			get
			{
				// Hides the inherited Bounds with a get-only view of the same rectangle, so
				// IMenuItem callers cannot set it.
				return base.Bounds;
			}
		}
	}
}
