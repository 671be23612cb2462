using System.Windows;
using System.Windows.Media.Imaging;

#if SILVERLIGHT
namespace IxvoTran.Mapping.Silverlight
#else
namespace IxvoTran.Mapping.Wpf
#endif
{
	/// <summary>
	/// Represents an image that is drawn on a geographical location.
	/// </summary>
	public class DecorationImage : Decoration
	{
		BitmapImage image;
		BitmapImage highlightImage;
		int pivotX;
		int pivotY;

		/// <summary>
		/// Initializes a new instance of the <b>DecorationImage</b> class.
		/// </summary>
		public DecorationImage()
			:
			base(0, 0)
		{ }

		/// <summary>
		/// Initializes a new instance of the <b>DecorationImage</b> class.
		/// </summary>
		/// <param name="image">Image object.</param>
		/// <param name="latitude">Latitude coordinate.</param>
		/// <param name="longitude">Longitude coordinate.</param>
		public DecorationImage(
			BitmapImage image, double latitude, double longitude)
			: base(latitude, longitude)
		{
			this.Image = image;
			// Without an explicit pivot the image is centred on the location; integer division
			// rounds odd sizes down, e.g. 33 wide gives 16.
			this.PivotX = image.PixelWidth / 2;
			this.PivotY = image.PixelHeight / 2;
		}

		/// <summary>
		/// Initializes a new instance of the <b>DecorationImage</b> class.
		/// </summary>
		/// <param name="image">Image object.</param>
		/// <param name="pivotX">X-coordinate of the bitmap point that should be in the latitude-longitude</param>
		/// <param name="pivotY">Y-coordinate of the bitmap point that should be in the latitude-longitude</param>
		/// <param name="latitude">Latitude coordinate.</param>
		/// <param name="longitude">Longitude coordinate.</param>
		public DecorationImage(
			BitmapImage image, int pivotX, int pivotY, double latitude, double longitude)
			: base(latitude, longitude)
		{
			this.Image = image;
			this.PivotX = pivotX;
			this.PivotY = pivotY;
		}

		#region Implementation

		/// <summary>
		/// Draws the decoration on the map.
		/// </summary>
		/// <param name="canvas">Canvas on which to draw.</param>
		protected override void Draw(ICanvas canvas)
		{
			DrawImage(canvas, this.Image);
		}

		/// <summary>
		/// Draws a highlighted representation of the decoration
		/// </summary>
		/// <param name="canvas"> Canvas on which to draw the highlight. </param>
		protected override void Highlight(ICanvas canvas)
		{
			DrawImage(canvas, this.HighlightImage);
		}

		void DrawImage(ICanvas canvas, BitmapImage img)
		{
            if (img == null) return;

            LayerPresenter presenter = canvas as LayerPresenter;
            if (presenter == null) return;

            // Longitude is passed as X and latitude as Y, matching the world coordinates the
            // canvas uses.
            presenter.DrawImageUnscaled(
                img,
                new Point(this.Longitude, this.Latitude),
                this.PivotX,
                this.PivotY);
		}

		/// <summary>
		/// Draws decoration label.
		/// </summary>
		/// <param name="canvas">Canvas on which to draw.</param>
		protected override void DrawLabel(ICanvas canvas)
		{
            LayerPresenter presenter = canvas as LayerPresenter;

            if (presenter == null || this.Image == null) return;
            
            // wait for the bitmap to be loaded silverlight
            if (this.Image.PixelWidth == 0)
            {
                this.Image.DownloadCompleted += (s, e) => this.DrawLabel(canvas);
            }
            else
            {
                var pos = presenter.ToViewPoint(new Point(this.Longitude, this.Latitude));
                // Places the label horizontally on the image centre and three pixels below its
                // bottom edge, in device pixels, before converting back to world.
                pos.X += this.Image.PixelWidth / 2 - this.PivotX;
                pos.Y += this.Image.PixelHeight - this.PivotY + 3;

                canvas.SetTextAlignment(
                   TextAlignment.Center,
                   TextAlignment.Near);

                canvas.DrawString(
                    this.Label.Text,
                    presenter.ToMapPoint(pos),
                    null,
                    this.Label.FontName,
                    this.Label.FontSize);
            }    
		}

		/// <summary>
		/// Evaluates whether the point specified hit the decoration
		/// </summary>
		/// <param name="point"> Point to test. </param>
		/// <param name="transform"> Map view transformation parameters. </param>
		/// <returns> true if the image is not null and the point lies within its bounds. </returns>
		protected override bool HitTest(Point point, ITransform transform)
		{
			if (Image == null) return false;

			Point basePoint = new Point(Longitude, Latitude);
			basePoint = transform.WorldToDevice(basePoint);
			// The pivot is in image pixels, so it is subtracted in device space to find the
			// image's top-left corner.
			basePoint.X -= PivotX;
			basePoint.Y -= PivotY;

			Point p = transform.WorldToDevice(point);

			return
				basePoint.X <= p.X && p.X <= basePoint.X + Image.PixelWidth &&
				basePoint.Y <= p.Y && p.Y <= basePoint.Y + Image.PixelHeight;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets an image to be drawn on the map.
		/// </summary>
		public BitmapImage Image
		{
			get { return image; }
			set { image = value; }
		}

		/// <summary>
		/// Gets or sets an image to be drawn on the map when the image is highlighted.
		/// </summary>
		public BitmapImage HighlightImage
		{
			get { return highlightImage; }
			set { highlightImage = value; }
		}

		/// <summary>
		/// Gets or sets the X-coordinate of the pivot - the point that coincides with the base point.
		/// </summary>
		public int PivotX
		{
			get { return pivotX; }
			set { pivotX = value; }
		}

		/// <summary>
		/// Gets or sets the Y-coordinate of the pivot - the point that coincides with the base point.
		/// </summary>
		public int PivotY
		{
			get { return pivotY; }
			set { pivotY = value; }
		}
		#endregion
	}
}
