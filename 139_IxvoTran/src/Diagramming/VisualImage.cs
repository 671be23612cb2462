using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

using System.Windows.Media.Imaging;
using System.Windows.Markup;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// VisualImage is a helper  class that represents a readonly copy of a control.
	/// </summary>
	public class VisualImage : System.Windows.Controls.Control
	{
		#region Constructor

		public VisualImage()
		{
		}
		#endregion

		#region Methods

		/// <summary>
		/// Creates a bitmap of the specified size.
		/// </summary>
		public void Prepare(int width, int height)
		{
			// A zero or negative size drops the bitmap. Invalidate then does nothing until Prepare
			// gets a positive size.
			if (width > 0 && height > 0)
			{
				Bitmap = new WriteableBitmap(width, height);
				Invalidate();
			}
			else
				Bitmap = null;
		}

		/// <summary>
		/// Requests a redraw of the zoomed bitmap representation of Visual.
		/// </summary>
		public void Invalidate()
		{
			// Rendering is skipped until a bitmap, a visual and a viewbox with nonzero width and
			// height are all present.
			if (Bitmap != null && Visual != null &&
				Viewbox.Width != 0 && Viewbox.Height != 0)
			{
				// Render draws over the existing pixels, so the previous frame is wiped first.
				System.Array.Clear(Bitmap.Pixels, 0, Bitmap.Pixels.Length);

				// Translating first moves the viewbox origin to 0,0, and scaling then happens
				// about the viewbox centre. With Viewbox (100,50,200,100) and ScaleFactor 2, the
				// centre (200,100) lands at (100,50) and stays there. The top-left (100,50) lands
				// at (-100,-50).
				TransformGroup transform = new TransformGroup();
				transform.Children.Add(
					new TranslateTransform() { X = -Viewbox.X, Y = -Viewbox.Y });
				transform.Children.Add(
					new ScaleTransform() { ScaleX = ScaleFactor, ScaleY = ScaleFactor,
						CenterX = Viewbox.Width / 2, CenterY = Viewbox.Height / 2 });
				Bitmap.Render(this.Visual, transform);
				// Pushes the rendered pixels to the screen; rendering alone does not refresh the
				// display.
				Bitmap.Invalidate();
			}
		}
		#endregion

		/// <summary>
		/// Identifies the Visual dependency property.
		/// </summary>
		public static readonly DependencyProperty VisualProperty;

		/// <summary>
		/// Gets or sets a visual this overview shows.
		/// </summary>
		public FrameworkElement Visual
		{
			get { return (FrameworkElement)GetValue(VisualProperty); }
			set { SetValue(VisualProperty, value); }
		}

		// Called when the Visual property changes.
		private static void OnVisualChanged(
			DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			VisualImage image = obj as VisualImage;
			image.OnVisualChanged(args);
		}

		private void OnVisualChanged(DependencyPropertyChangedEventArgs args)
		{
			// Detaching from the replaced element stops its resizes from redrawing this image.
			if (args.OldValue != null)
				((FrameworkElement)args.OldValue).SizeChanged -= OnVisualSizeChanged;

			// Setting Visual to null only detaches, and the bitmap keeps its last contents.
			if (args.NewValue != null)
			{
				FrameworkElement element = (FrameworkElement)args.NewValue;
				element.SizeChanged += OnVisualSizeChanged;
				Invalidate();
			}
		}

		// Called when the size of the Visual changes.
		private void OnVisualSizeChanged(object sender, SizeChangedEventArgs e)
		{
			Invalidate();
		}

		/// <summary>
		/// Identifies the Bitmap dependency property.
		/// </summary>
		public static readonly DependencyProperty BitmapProperty;

		/// <summary>
		/// Gets a bitmap representation of the Visual that is used for display purposes.
		/// </summary>
		public WriteableBitmap Bitmap
		{
			get { return (WriteableBitmap)GetValue(BitmapProperty); }
			set { SetValue(BitmapProperty, value); }
		}

		/// <summary>
		/// Identifies the Viewbox dependency property.
		/// </summary>
		public static readonly DependencyProperty ViewboxProperty;

		/// <summary>
		/// Gets or sets the part of the Visual that will be displayed in the control.
		/// </summary>
		public Rect Viewbox
		{
			get { return (Rect)GetValue(ViewboxProperty); }
			set { SetValue(ViewboxProperty, value); }
		}

		// Called when the Viewbox property changes.
		private static void OnViewboxChanged(
			DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			(obj as VisualImage).Invalidate();
		}

		/// <summary>
		/// Identifies the ScaleFactor dependency property.
		/// </summary>
		public static readonly DependencyProperty ScaleFactorProperty;

		/// <summary>
		/// Gets or sets the rate of scaling.
		/// </summary>
		public double ScaleFactor
		{
			get { return (double)GetValue(ScaleFactorProperty); }
			set { SetValue(ScaleFactorProperty, value); }
		}

		// Called when the ScaleFactor property changes.
		private static void OnScaleFactorChanged(
			DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			(obj as VisualImage).Invalidate();
		}

		// Initializes dependency properties.
		static VisualImage()
		{
			VisualProperty = DependencyProperty.Register(
				"Visual", typeof(FrameworkElement), typeof(VisualImage),
				new PropertyMetadata(new
					PropertyChangedCallback(OnVisualChanged)));

			// Has no change callback. Only Prepare sets it.
			BitmapProperty = DependencyProperty.Register(
				"Bitmap", typeof(WriteableBitmap), typeof(VisualImage), null);

			// Defaults to Rect.Empty.
			ViewboxProperty = DependencyProperty.Register(
				"Viewbox", typeof(Rect), typeof(VisualImage),
				new PropertyMetadata(Rect.Empty,
					new PropertyChangedCallback(OnViewboxChanged)));

			// The default of 1.0 leaves the viewbox unscaled.
			ScaleFactorProperty = DependencyProperty.Register(
				"ScaleFactor", typeof(double), typeof(VisualImage),
				new PropertyMetadata(1.0,
					new PropertyChangedCallback(OnScaleFactorChanged)));
		}
	}
}
