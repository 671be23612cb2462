using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Represents a UI element that displays resizing handles around another element.
	/// </summary>
	/// <remarks>
	/// Use this class to wrap any content that shall be resized, for example a 
	/// picture or a nested spreadsheet.
	/// </remarks>
	internal class HandleDecorator : Decorator
	{
		public HandleDecorator()
		{
		}

		/// <summary>
		/// Renders the resizing handles around the element.
		/// </summary>
		/// <param name="drawingContext">Drawing context.</param>
		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);

			// The eight handles sit on the corners and edge midpoints of the element's own bounds.
			// A 100 by 50 element gets handles at x = 0, 50 and 100, and at y = 0, 25 and 50.
			Point[] handles = new Point[]
			{
				new Point(0, 0),
				new Point(0, ActualHeight / 2),
				new Point(0, ActualHeight),

				new Point(ActualWidth / 2, 0),
				new Point(ActualWidth / 2, ActualHeight),

				new Point(ActualWidth, 0),
				new Point(ActualWidth, ActualHeight / 2),
                new Point(ActualWidth, ActualHeight),
			};

			// Each handle is centered on its point, so with the default size of 7 it spans 3.5
			// units on each side, and half of it lies outside the element.
			double hs2 = HandleSize / 2;
			// A new one-unit pen is built on every render from the current border brush, so
			// changes to the brush show on the next render.
			Pen pn = new Pen(HandleBorderBrush, 1);
			foreach (Point center in handles)
			{
				drawingContext.DrawRectangle(HandleBackground, pn,
					new Rect(center.X - hs2, center.Y - hs2, HandleSize, HandleSize));
			}
		}

		/// <summary>
		/// Gets or sets the size of the resizing handles sides.
		/// </summary>
		public double HandleSize
		{
			get { return (double)GetValue(HandleSizeProperty); }
			set { SetValue(HandleSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the handles' background brush.
		/// </summary>
		public Brush HandleBackground
		{
			get { return (Brush)GetValue(HandleBackgrounProperty); }
			set { SetValue(HandleBackgrounProperty, value); }
		}

		/// <summary>
		/// Gets or sets the handles' border brush.
		/// </summary>
		public Brush HandleBorderBrush
		{
			get { return (Brush)GetValue(HandleBorderBrushProperty); }
			set { SetValue(HandleBorderBrushProperty, value); }
		}

        /// <summary>
        /// Identifies the <see cref="HandleSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HandleSizeProperty =
            DependencyProperty.Register("HandleSize",
                typeof(double),
                typeof(HandleDecorator),
                new FrameworkPropertyMetadata(7.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="HandleBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HandleBackgrounProperty =
            DependencyProperty.Register("HandleBackground",
                typeof(Brush),
                typeof(HandleDecorator),
                new FrameworkPropertyMetadata(Brushes.White, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="HandleBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HandleBorderBrushProperty =
            DependencyProperty.Register("HandleBorderBrush",
                typeof(Brush),
                typeof(HandleDecorator),
                new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));
    }
}
