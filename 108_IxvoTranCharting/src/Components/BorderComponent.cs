using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
#if !MAUI && !XAMARIN
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using Pen = System.Drawing.Pen;
#endif

namespace IxvoTran.Charting.Components
{
	/// <summary>
	/// Surrounds its content with curvy border.
	/// </summary>
	public class BorderComponent : Component
	{
		/// <summary>
		/// Creates a new instance of the BorderComponent class.
		/// </summary>
		public BorderComponent()
		{
			_borderBrush = new SolidBrush(Color.Black);
		}

		/// <summary>
		/// Determines the content's desired size.
		/// </summary>
		public override void Measure(
			double maxWidth,
			double maxHeight,
			RenderContext context)
		{
			// Padding and border take up space on both sides, e.g. padding 4 and border 2 leave
			// the content 12 less than maxWidth.
			maxWidth -= 2 * _padding + 2 * _borderThickness;
			maxHeight -= 2 * _padding + 2 * _borderThickness;

			if (_content != null && _content.Visibility != Visibility.Collapsed)
			{
				_content.Measure(maxWidth, maxHeight, context);
				DesiredWidth = 2 * _padding + 2 * _borderThickness +
				  _content.GetOuterDesiredWidth();
				DesiredHeight = 2 * _padding + 2 * _borderThickness +
				  _content.GetOuterDesiredHeight();
			}
			else
			{
				// Without visible content the border still asks for its padding and thickness,
				// e.g. 2*4 + 2*2 = 12 in each direction.
				DesiredWidth = 2 * _padding + 2 * _borderThickness;
				DesiredHeight = 2 * _padding + 2 * _borderThickness;
			}
		}

		/// <summary>
		/// Arranges the border and its content.
		/// </summary>
		public override void Arrange(
			double x, double y,
			double w, double h,
			RenderContext context)
		{
			base.Arrange(x, y, w, h, context);

			if (_content != null && _content.Visibility != Visibility.Collapsed)
			{
				// The content is placed at the inner offset and gets the size left after padding
				// and border on both sides.
				ArrangeInRect(
					_content, context,
					_padding + _borderThickness,
					_padding + _borderThickness,
					w - 2 * _padding - 2 * _borderThickness,
					h - 2 * _padding - 2 * _borderThickness);
			}
		}

		/// <summary>
		/// Draws the border and its contents.
		/// </summary>
		public override void Draw(RenderContext context)
		{
			IGraphics graphics = context.Graphics;
			RectD clip = context.GetClipRect(this);

			// Draw the content
			if (_content != null)
				if (_content.Visibility == Visibility.Visible &&
				  _content.RectInParent.Intersects(clip))
				{
					// The content draws in its own coordinates, so the transform is shifted to its
					// position and restored afterwards.
					var state = graphics.Save();
					graphics.TranslateTransform(
						(float)_content.XInParent, (float)_content.YInParent);
					_content.Draw(context);
					graphics.Restore(state);
				}

			// Draw the border
			if (_borderBrush != null)
			{
				// Compute the path
#if MAUI || XAMARIN
				var path = ChartGeometry.CreateRoundedRectPath(
				  0, 0, ActualWidth, ActualHeight,
				  _cornerRadiusTopLeft, _cornerRadiusTopRight,
				  _cornerRadiusBottomRight, _cornerRadiusBottomLeft);
				{
					// Stroke it - once using the brush and once with a dark outline; a MAUI pen
					// has no inset alignment and strokes along the path's centre.
					graphics.DrawPath(new Pen(_borderBrush, _borderThickness), path);
					graphics.DrawPath(new Pen(Color.FromArgb(28, 38, 50), 0.0f), path);
				}
#else
				using (var path = ChartGeometry.CreateRoundedRectPath(
				  0, 0, ActualWidth, ActualHeight,
				  _cornerRadiusTopLeft, _cornerRadiusTopRight,
				  _cornerRadiusBottomRight, _cornerRadiusBottomLeft))
				{
					RectangleF rect = new RectangleF(
					  0, 0, (float)ActualWidth, (float)ActualHeight);

					// Stroke it - once using the brush and once with a dark outline
					using (var brush = _borderBrush.CreateGdiBrush(rect))
					using (var pen = new Pen(brush, (float)_borderThickness))
					{
						// Inset keeps the whole border thickness within the component bounds,
						// where Arrange reserved room for it.
						pen.Alignment = PenAlignment.Inset;
						graphics.DrawPath(pen, path);
					}

					// A pen width of zero draws the thinnest line the device supports, giving a
					// fixed dark outline.
					using (Pen pen =
					  new Pen(Color.FromArgb(28, 38, 50), 0.0f))
						graphics.DrawPath(pen, path);
				}
#endif
			}
		}

		/// <summary>
		/// Visits the border and its content.
		/// </summary>
		public override void Visit(
			ComponentVisitor visitor)
		{
			if (_content != null)
				_content.Visit(visitor);
		}

		/// <summary>
		/// Gets or sets the content.
		/// </summary>
		/// <remarks>
		/// The content must not already be a part of
		/// another object's components.
		/// </remarks>
		public Component Content
		{
			get { return _content; }
			set
			{
				// A component can have only one parent; it must be detached elsewhere before being
				// set here.
				if (value != null && value != _content && value.Parent != null)
					throw new InvalidOperationException(
					  "The content component is already owned by another object.");

				// Assigning the same content again changes nothing and does not invalidate layout.
				if (_content != value)
				{
					// Release old content
					if (_content != null)
						_content.Parent = null;

					_content = value;

					// Capture new content
					if (_content != null)
						_content.Parent = this;

					InvalidateLayout();
				}
			}
		}
		Component _content;
		
		/// <summary>
		/// Gets or sets the distance between the border and the content.
		/// </summary>
		public double Padding
		{
			get { return _padding; }
			set
			{
				// Padding changes the space given to the content, so layout is redone and not just
				// a repaint.
				if (_padding != value)
				{
					_padding = value;
					InvalidateLayout();
				}
			}
		}
		double _padding;

		/// <summary>
		/// Gets or sets the border's upper-left corner radius.
		/// </summary>
		public double CornerRadiusTopLeft
		{
			get { return _cornerRadiusTopLeft; }
			set
			{
				if (_cornerRadiusTopLeft != value)
				{
					// Corner radii only affect drawing, so a repaint is enough.
					_cornerRadiusTopLeft = value;
					Invalidate();
				}
			}
		}
		double _cornerRadiusTopLeft;

		/// <summary>
		/// Gets or sets the border's upper-right corner radius.
		/// </summary>
		public double CornerRadiusTopRight
		{
			get { return _cornerRadiusTopRight; }
			set
			{
				if (_cornerRadiusTopRight != value)
				{
					_cornerRadiusTopRight = value;
					Invalidate();
				}
			}
		}
		double _cornerRadiusTopRight;

		/// <summary>
		/// Gets or sets the border's lower-left corner radius.
		/// </summary>
		public double CornerRadiusBottomLeft
		{
			get { return _cornerRadiusBottomLeft; }
			set
			{
				if (_cornerRadiusBottomLeft != value)
				{
					_cornerRadiusBottomLeft = value;
					Invalidate();
				}
			}
		}
		double _cornerRadiusBottomLeft;

		/// <summary>
		/// Gets or sets the border's lower-right corner radius.
		/// </summary>
		public double CornerRadiusBottomRight
		{
			get { return _cornerRadiusBottomRight; }
			set
			{
				if (_cornerRadiusBottomRight != value)
				{
					_cornerRadiusBottomRight = value;
					Invalidate();
				}
			}
		}
		double _cornerRadiusBottomRight;

		/// <summary>
		/// Gets or sets the width of the border.
		/// </summary>
		public double BorderThickness
		{
			get { return _borderThickness; }
			set
			{
				if (_borderThickness != value)
				{
					// Thickness changes the content area like padding does, so it requires a new
					// layout.
					_borderThickness = value;
					InvalidateLayout();
				}
			}
		}
		double _borderThickness;

		/// <summary>
		/// Gets or sets the brush used to stroke the border.
		/// </summary>
		public Brush BorderBrush
		{
			get { return _borderBrush; }
			set
			{
				if (_borderBrush != value)
				{
					_borderBrush = value;
					Invalidate();
				}
			}
		}
		Brush _borderBrush;
	}
}
