using System.Drawing;
using IxvoTran.Drawing;

namespace IxvoTran.Charting.Components
{
	/// <summary>
	/// Represents a component consisting of a rectangular image.
	/// </summary>
	public class ImageComponent : Component
	{
		private Image image;
		private string location = string.Empty;
		private ImageAlign imageAlign = ImageAlign.Stretch;
		private bool autoSize;

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageComponent"/> class.
		/// </summary>
		public ImageComponent()
		{
		}

		/// <inheritdoc/>
		public override void Measure(double maxWidth, double maxHeight,
			RenderContext context)
		{
			// Without AutoSize, or without an image, the desired size is left as it was.
			if (AutoSize)
				if (image != null)
				{
					DesiredWidth = image.Width;
					DesiredHeight = image.Height;
				}
		}

		/// <inheritdoc/>
		public override void Draw(RenderContext context)
		{
			// The image is drawn into the arranged size truncated to whole pixels, placed
			// according to ImageAlign.
			if (image != null)
#if MAUI || XAMARIN
				context.Graphics.DrawImage(image,
					new RectD(0, 0, (int)ActualWidth, (int)ActualHeight),
					ImageAlign, 0, new PointD());
#else
				Utilities.DrawImage(context.Graphics, image, 
					new Rectangle(0, 0, (int)ActualWidth, (int)ActualHeight), 
					ImageAlign);
#endif
		}

		/// <summary>
		/// Gets or sets the image.
		/// </summary>
		public Image Image
		{
			get { return image; }
			set
			{
				if (image != value)
				{
					image = value;
					Invalidate();

					// The layout changes only with AutoSize on, because only then does the image
					// size drive the component size.
					if (autoSize)
						InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the location of the image on the disk.
		/// If the image cannot be loaded, the <see cref="ImageComponent.Image"/>
		/// property becomes <c>null</c> and the exception is rethrown.
		/// </summary>
		public string Location
		{
			get { return location; }
			set
			{
				if (location != value)
				{
					try
					{
						// The new location is stored before loading, so it stays set even if
						// loading fails.
						location = value;
						image = Image.FromFile(location);
					}
					catch (System.IO.IOException e)
					{
						// The image is cleared so the component never shows an image from the
						// previous location after a failed load. Exceptions other than IOException
						// leave the old image in place.
						image = null;
						throw e;
					}
					Invalidate();
					if (autoSize)
						InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Specifies whether the size of the component is adjusted to be equal to the image size.
		/// </summary>
		public bool AutoSize
		{
			get { return autoSize; }
			set
			{
				if (autoSize != value)
				{
					autoSize = value;
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Controls how the image component is rendered.
		/// </summary>
		public ImageAlign ImageAlign
		{
			get { return imageAlign; }
			set
			{
				if (imageAlign != value)
				{
					imageAlign = value;
					InvalidateLayout();
				}
			}
		}
	}
}
