using Xamarin.Forms;

namespace IxvoTran.Diagramming.Android
{
	/// <summary>
	/// Package protected class wrapping a menu item.
	/// </summary>
	class AndroidMenuItem : Image, IMenuItem
	{
		private IxvoTran.Drawing.Pen strokeColor = null;

		public AndroidMenuItem(ImageSource source, Size itemSize, IxvoTran.Drawing.Pen strokeColor,
			IxvoTran.Drawing.Brush fillBrush, Size imageSize)
		{
			this.Image = source;
			this.ItemSize = itemSize;
			this.ImageSize = imageSize;
			this.StrokeColor = strokeColor;
			this.FillBrush = fillBrush;
		}

		/// <summary>
		/// Gets or sets the size of the image in pixels.
		/// </summary>
		public Size ImageSize { get; set; }

		/// <summary>
		/// Gets or sets the image of the menu item.
		/// </summary>
		public new ImageSource Image
		{
			// Forwards to the inherited Source bindable property, so setting Image reloads what
			// the base Image view displays.
			get { return this.Source; }
			set { this.Source = value; }
		}

		/// <summary>
		/// Gets or sets the size of the item in device independent pixels.
		/// </summary>
		public Size ItemSize { get; set; }

		/// <summary>
		/// Gets or sets the pen used for drawing the border of the shape.
		/// </summary>
		public IxvoTran.Drawing.Pen StrokeColor
		{
			get { return this.strokeColor; }
			set
			{
				this.strokeColor = value;
				// Raised on every assignment, even when the new pen equals the current one, so
				// listeners may see repeated notifications for the same value.
				this.OnPropertyChanged("StrokeColor");
			}
		}

		/// <summary>
		/// Gets or sets the brush used for filling the shape.
		/// </summary>
		public IxvoTran.Drawing.Brush FillBrush { get; set; }

		/// <summary>
		/// Gets a value indicating the dimensions of the menu item image.
		/// </summary>
		public new Rectangle Bounds
		{
			// Read-only; the layout system sets the base bounds, so callers cannot resize the item
			// through this property.
			get { return base.Bounds; }
		}

		public void RaiseClicked(MenuItemEventArgs e)
		{
			// With no subscribers the event field is null and the tap is ignored instead of
			// throwing.
			if (this.Clicked != null)
				this.Clicked(this, e);
		}

		/// <summary>
		/// Occurs when the user clicks the menu item.
		/// </summary>
		public event System.EventHandler<MenuItemEventArgs> Clicked;
	}
}
