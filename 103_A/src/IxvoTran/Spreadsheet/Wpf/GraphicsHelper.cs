/*
 * Draws eight square handles over the element it decorates, at the four corners and four edge
 * midpoints of its actual size, after the base rendering. Handle size, fill and border brush are
 * dependency properties marked AffectsRender, so changing any of them redraws the handles. The
 * defaults are 7, white and black.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	/// @cond EXCLUDED

	internal class GraphicsHelper : Decorator
	{
		public static readonly DependencyProperty HandleSizeProperty = DependencyProperty.Register("HandleSize",
			typeof(double), typeof(GraphicsHelper), new FrameworkPropertyMetadata(7d, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty HandleBackgroundProperty = DependencyProperty.Register("HandleBackground",
			typeof(Brush), typeof(GraphicsHelper), new FrameworkPropertyMetadata(Brushes.White, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty HandleBorderBrushProperty = DependencyProperty.Register("HandleBorderBrush",
			typeof(Brush), typeof(GraphicsHelper), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));

		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);

			// The points run down the left edge, then the top and bottom of the middle column,
			// then down the right edge; each point is a handle's center.
			Point[] handlePositions = new Point[]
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

			// Each square is shifted by half its size so it is centered on its point, e.g. the
			// default 7 spans −3.5 to 3.5 around a corner; the border pen is 1 unit wide.
			var halfHandleSize = HandleSize / 2.0;
			var handlePen = new Pen(HandleBorderBrush, 1.0);
			foreach (var position in handlePositions)
			{
				drawingContext.DrawRectangle(
					HandleBackground,
					handlePen,
					new System.Windows.Rect(
						position.X - halfHandleSize,
						position.Y - halfHandleSize,
						HandleSize,
						HandleSize
					));
			}
		}

		public double HandleSize
		{
			get
			{
				return (double)GetValue(HandleSizeProperty);
			}
			set
			{
				SetValue(HandleSizeProperty, value);
			}
		}

		public Brush HandleBackground
		{
			get
			{
				return (Brush)GetValue(HandleBackgroundProperty);
			}
			set
			{
				SetValue(HandleBackgroundProperty, value);
			}
		}

		public Brush HandleBorderBrush
		{
			get
			{
				return (Brush)GetValue(HandleBorderBrushProperty);
			}
			set
			{
				SetValue(HandleBorderBrushProperty, value);
			}
		}
	}
	/// @endcond
}
