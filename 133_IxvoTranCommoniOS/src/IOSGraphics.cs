using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CoreGraphics;
using Foundation;
using IxvoTran.Drawing;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace IxvoTran.Common.iOS
{
	/// <summary>
	/// A graphics surface on the iOS platform, drawing through a CoreGraphics context.
	/// </summary>
	public sealed class IOSGraphics : IGraphics
	{
		public IOSGraphics(CGContext context)
		{
			this.context = context;

			// The display service reports 160 dpi on both axes.
			DpiX = 160;
			DpiY = 160;
		}

		#region Save / Restore State
		public object Save()
		{
			context.SaveState();
			return context.GetCTM();
		}

		/// <summary>
		/// Pops the most recent Save, whatever state object is passed, so Save and Restore calls
		/// must be strictly nested.
		/// </summary>
		public void Restore(object state)
		{
			context.RestoreState();
		}
		#endregion

		#region Clip
		public void SetClip(IGraphicsPath path)
		{
			SetClip(path, CombineMode.Intersect);
		}

		public void SetClip(Rectangle rect)
		{
			context.ClipToRect(rect.ToCGRect());
		}

		/// <summary>
		/// A CoreGraphics clip can only shrink, so every mode but Exclude intersects; Exclude
		/// clips to the outside of the path within a large rectangle.
		/// </summary>
		public void SetClip(IGraphicsPath path, CombineMode mode)
		{
			context.BeginPath();
			if (mode == CombineMode.Exclude)
			{
				context.AddRect(new CGRect(-100000, -100000, 200000, 200000));
				context.AddPath(((IOSGraphicsPath)path).NativePath);
				context.EOClip();
			}
			else
			{
				context.AddPath(((IOSGraphicsPath)path).NativePath);
				context.Clip();
			}
		}

		public void SetClip(Rectangle rect, CombineMode mode)
		{
			var path = new IOSGraphicsPath();
			path.AddRectangle(rect);
			SetClip(path, mode);
		}
		#endregion

		#region Transformation
		public void ResetTransform()
		{
			context.ConcatCTM(context.GetCTM().Invert());
		}

		public void TranslateTransform(double dx, double dy)
		{
			context.TranslateCTM((nfloat)dx, (nfloat)dy);
		}

		public void RotateTransform(double angle)
		{
			context.RotateCTM((nfloat)Utilities.Radians(angle));
		}

		public void ScaleTransform(double sx, double sy)
		{
			context.ScaleCTM((nfloat)sx, (nfloat)sy);
		}

		public IMatrix Transform
		{
			get { return new IOSMatrix(context.GetCTM()); }
		}
		#endregion

		#region Measure
		public Size MeasureString(string text, Font font)
		{
			return MeasureString(text, font, double.MaxValue, StringFormat.Default);
		}

		/// <summary>
		/// Measures the laid-out text; it wraps at maxWidth only when the format wraps text.
		/// </summary>
		public Size MeasureString(string text, Font font, double maxWidth, StringFormat format)
		{
			if (string.IsNullOrEmpty(text))
				return new Size(0, 0);

			double width = format != null && format.WrapText ? maxWidth : double.MaxValue;
			var bounds = new NSString(text).GetBoundingRect(new CGSize(width, double.MaxValue),
				NSStringDrawingOptions.UsesLineFragmentOrigin, new UIStringAttributes { Font = font.ToUIFont() },
				new NSStringDrawingContext());

			return bounds.Size.ToSize();
		}

		public double GetFontHeight(Font font)
		{
			return font.ToUIFont().LineHeight;
		}
		#endregion

		#region Hyperlinks
		public void BeginHyperLink(string hyperlink, string target)
		{
		}

		public void EndHyperLink()
		{
		}
		#endregion

		#region Fill
		public void FillRectangle(Brush brush, double x, double y, double width, double height)
		{
			FillRectangle(brush, new Rectangle(x, y, width, height));
		}

		public void FillRectangle(Brush brush, Rectangle rect)
		{
			var path = new IOSGraphicsPath();
			path.AddRectangle(rect);
			FillPath(brush, path);
		}

		public void FillEllipse(Brush brush, double x, double y, double width, double height)
		{
			FillEllipse(brush, new Rectangle(x, y, width, height));
		}

		public void FillEllipse(Brush brush, Rectangle rect)
		{
			var path = new IOSGraphicsPath();
			path.AddEllipse(rect);
			FillPath(brush, path);
		}

		/// <summary>
		/// A solid brush fills the path; a gradient brush is drawn across the path's bounds with
		/// the path as clip.
		/// </summary>
		public void FillPath(Brush brush, IGraphicsPath path)
		{
			var native = ((IOSGraphicsPath)path).NativePath;
			var bounds = path.GetBounds();

			context.SaveState();
			context.BeginPath();
			context.AddPath(native);

			var linear = brush as LinearGradientBrush;
			var radial = brush as PathGradientBrush;
			if (linear != null)
			{
				context.Clip();
				// The gradient runs through the centre of the bounds at the brush angle, from edge
				// to edge of the bounds' circumscribed circle.
				var center = bounds.Center;
				double radius = Math.Sqrt(bounds.Width * bounds.Width + bounds.Height * bounds.Height) / 2;
				double angle = Utilities.Radians(linear.Angle);
				var start = new Point(center.X - Math.Cos(angle) * radius, center.Y - Math.Sin(angle) * radius);
				var end = new Point(center.X + Math.Cos(angle) * radius, center.Y + Math.Sin(angle) * radius);
				context.DrawLinearGradient(linear.ToCGGradient(), start.ToCGPoint(), end.ToCGPoint(),
					CGGradientDrawingOptions.DrawsBeforeStartLocation | CGGradientDrawingOptions.DrawsAfterEndLocation);
			}
			else if (radial != null)
			{
				context.Clip();
				// Centred on the bounds and reaching the nearer edge.
				var center = bounds.Center.ToCGPoint();
				context.DrawRadialGradient(radial.ToCGGradient(), center, 0, center,
					(nfloat)(Math.Min(bounds.Width, bounds.Height) / 2), CGGradientDrawingOptions.DrawsAfterEndLocation);
			}
			else
			{
				context.SetFillColor(brush.ToColor().ToCGColor());
				context.FillPath();
			}

			context.RestoreState();
		}
		#endregion

		#region Stroke
		public void DrawRectangle(Pen pen, double x, double y, double width, double height)
		{
			DrawRectangle(pen, new Rectangle(x, y, width, height));
		}

		public void DrawRectangle(Pen pen, Rectangle rect)
		{
			var path = new IOSGraphicsPath();
			path.AddRectangle(rect);
			DrawPath(pen, path);
		}

		public void DrawLine(Pen pen, double x1, double y1, double x2, double y2)
		{
			DrawLine(pen, new Point(x1, y1), new Point(x2, y2));
		}

		public void DrawLine(Pen pen, Point p1, Point p2)
		{
			var path = new IOSGraphicsPath();
			path.AddLine(p1, p2);
			DrawPath(pen, path);
		}

		public void DrawLines(Pen pen, IList<Point> points)
		{
			if (points.Count < 2)
				return;

			var path = new IOSGraphicsPath();
			path.AddLines(points);
			DrawPath(pen, path);
		}

		public void DrawEllipse(Pen pen, double x, double y, double width, double height)
		{
			DrawEllipse(pen, new Rectangle(x, y, width, height));
		}

		public void DrawEllipse(Pen pen, Rectangle rect)
		{
			var path = new IOSGraphicsPath();
			path.AddEllipse(rect);
			DrawPath(pen, path);
		}

		public void DrawBezier(Pen pen, Point p1, Point p2, Point p3, Point p4)
		{
			var path = new IOSGraphicsPath();
			path.AddBezier(p1, p2, p3, p4);
			DrawPath(pen, path);
		}

		public void DrawBeziers(Pen pen, IList<Point> points)
		{
			var path = new IOSGraphicsPath();
			path.AddBeziers(points);
			DrawPath(pen, path);
		}

		public void DrawArc(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawArc(pen, new Rectangle(x, y, width, height), startAngle, sweepAngle);
		}

		public void DrawArc(Pen pen, Rectangle rect, double startAngle, double sweepAngle)
		{
			var path = new IOSGraphicsPath();
			path.AddArc(rect, startAngle, sweepAngle);
			DrawPath(pen, path);
		}

		/// <summary>
		/// Draws a point as a 1 x 1 ellipse centred on (x, y), stroked with the pen.
		/// </summary>
		public void DrawPoint(Pen pen, double x, double y)
		{
			DrawEllipse(pen, new Rectangle(x - 0.5, y - 0.5, 1, 1));
		}

		public void DrawPath(Pen pen, IGraphicsPath path)
		{
			var native = ((IOSGraphicsPath)path).NativePath;
			if (native.IsEmpty)
				return;

			context.SaveState();
			SetStroke(pen);
			context.BeginPath();
			context.AddPath(native);
			context.StrokePath();
			context.RestoreState();
		}

		/// <summary>
		/// A pen brush takes priority over the pen color and is reduced to a single color. Dash
		/// lengths are in user units, as on the other platforms.
		/// </summary>
		private void SetStroke(Pen pen)
		{
			context.SetStrokeColor((pen.Brush != null ? pen.Brush.ToColor() : pen.Color).ToCGColor());
			context.SetLineWidth((nfloat)pen.Width);
			context.SetLineJoin(pen.LineJoin.ToCGLineJoin());
			context.SetMiterLimit((nfloat)pen.MiterLimit);

			double[] dashes = null;
			switch (pen.DashStyle)
			{
				case DashStyle.Dash:
					dashes = new double[] { 5, 5 };
					break;
				case DashStyle.Dot:
					dashes = new double[] { 1, 4 };
					break;
				case DashStyle.DashDot:
					dashes = new double[] { 5, 4, 1, 4 };
					break;
				case DashStyle.DashDotDot:
					dashes = new double[] { 5, 4, 1, 4, 1, 4 };
					break;
				case DashStyle.Custom:
					dashes = pen.DashPattern;
					break;
			}

			if (dashes == null)
			{
				context.SetLineDash(0, null);
			}
			else
			{
				var lengths = new nfloat[dashes.Length];
				for (int i = 0; i < dashes.Length; i++)
					lengths[i] = (nfloat)dashes[i];
				context.SetLineDash(0, lengths);
			}
		}
		#endregion

		#region Text
		public void DrawString(string text, Font font, Brush brush, double x, double y)
		{
			DrawString(text, font, brush, new Point(x, y), StringFormat.Default);
		}

		/// <summary>
		/// The location is the anchor that the format's alignments place the text around.
		/// </summary>
		public void DrawString(string text, Font font, Brush brush, Point location, StringFormat format)
		{
			if (string.IsNullOrEmpty(text))
				return;

			if (format == null)
				format = StringFormat.Default;

			var size = MeasureString(text, font, double.MaxValue, format);

			switch (format.HorizontalAlignment)
			{
				case HorizontalAlignment.Center:
					location.X -= size.Width / 2;
					break;
				case HorizontalAlignment.Right:
					location.X -= size.Width;
					break;
			}

			switch (format.VerticalAlignment)
			{
				case VerticalAlignment.Center:
					location.Y -= size.Height / 2;
					break;
				case VerticalAlignment.Bottom:
					location.Y -= size.Height;
					break;
			}

			DrawString(text, font, brush, new Rectangle(location, size), format);
		}

		public void DrawString(string text, Font font, Brush brush, Rectangle rect)
		{
			DrawString(text, font, brush, rect, StringFormat.Default);
		}

		/// <summary>
		/// Lays the text out in the rectangle: horizontal alignment through the paragraph style,
		/// vertical alignment by moving the box; text taller than the rectangle stays at its top.
		/// Unwrapped text is laid out on unbounded lines.
		/// </summary>
		public void DrawString(string text, Font font, Brush brush, Rectangle rect, StringFormat format)
		{
			if (string.IsNullOrEmpty(text))
				return;

			if (format == null)
				format = StringFormat.Default;

			var size = MeasureString(text, font, rect.Width, format);
			var box = new Rectangle(rect.X, rect.Y, format.WrapText ? rect.Width : Math.Max(rect.Width, size.Width), size.Height);
			if (format.WrapText == false && size.Width > rect.Width)
				format = new StringFormat(format) { HorizontalAlignment = HorizontalAlignment.Left };

			switch (format.VerticalAlignment)
			{
				case VerticalAlignment.Center:
					box.Y = Math.Max(rect.Y, rect.Y + (rect.Height - size.Height) / 2);
					break;
				case VerticalAlignment.Bottom:
					box.Y = rect.Bottom - size.Height;
					break;
			}

			var attributes = new UIStringAttributes
			{
				Font = font.ToUIFont(),
				ForegroundColor = brush.ToColor().ToUIColor(),
				ParagraphStyle = new NSMutableParagraphStyle
				{
					Alignment = format.HorizontalAlignment == HorizontalAlignment.Center ? UITextAlignment.Center :
						format.HorizontalAlignment == HorizontalAlignment.Right ? UITextAlignment.Right : UITextAlignment.Left
				}
			};

			context.SaveState();
			if (format.ClipText)
				context.ClipToRect(rect.ToCGRect());

			// UIKit draws strings into the current UIGraphics context.
			UIGraphics.PushContext(context);
			new NSString(text).DrawString(box.ToCGRect(), attributes);
			UIGraphics.PopContext();

			context.RestoreState();
		}
		#endregion

		#region Image
		public void DrawImage(ImageSource image, double x, double y)
		{
			DrawImage(image, new Rectangle(new Point(x, y), GetImageSize(image)), ImageAlignment.Stretch, 0, new Point());
		}

		public void DrawImage(ImageSource image, Rectangle rect)
		{
			DrawImage(image, rect, ImageAlignment.Stretch, 0, new Point());
		}

		// The diagram's menu item renderer (138) draws its image unrotated.
		public void DrawImage(ImageSource image, Rectangle rect, ImageAlignment imageAlign)
		{
			DrawImage(image, rect, imageAlign, 0, new Point());
		}

		/// <summary>
		/// Places the image in the rectangle as the alignment says (Fit keeps its aspect ratio,
		/// Stretch fills the rectangle, Tile repeats it), rotated about the pivot.
		/// </summary>
		public void DrawImage(ImageSource image, Rectangle rect, ImageAlignment imageAlign, double rotationAngle, Point pivot)
		{
			var uiImage = ToUIImage(image);
			if (uiImage == null)
				return;

			double width = uiImage.Size.Width, height = uiImage.Size.Height;
			if (width <= 0 || height <= 0)
				return;

			double x = rect.X, y = rect.Y;
			double cx = rect.X + rect.Width / 2, cy = rect.Y + rect.Height / 2;
			int countX = 1, countY = 1;
			switch (imageAlign)
			{
				case ImageAlignment.TopLeft:
					break;
				case ImageAlignment.TopCenter:
					x = cx - width / 2;
					break;
				case ImageAlignment.TopRight:
					x = rect.Right - width;
					break;
				case ImageAlignment.MiddleLeft:
					y = cy - height / 2;
					break;
				case ImageAlignment.Center:
					x = cx - width / 2;
					y = cy - height / 2;
					break;
				case ImageAlignment.MiddleRight:
					x = rect.Right - width;
					y = cy - height / 2;
					break;
				case ImageAlignment.BottomLeft:
					y = rect.Bottom - height;
					break;
				case ImageAlignment.BottomCenter:
					x = cx - width / 2;
					y = rect.Bottom - height;
					break;
				case ImageAlignment.BottomRight:
					x = rect.Right - width;
					y = rect.Bottom - height;
					break;
				case ImageAlignment.Fit:
				case ImageAlignment.FitLeft:
				case ImageAlignment.FitTop:
				case ImageAlignment.FitRight:
				case ImageAlignment.FitBottom:
					if (DoubleUtils.IsZero(rect.Height))
						break;
					double ratio = width / height;
					if (rect.Width / rect.Height > ratio)
					{
						height = rect.Height;
						width = ratio * height;
						x = imageAlign == ImageAlignment.FitLeft ? rect.X : imageAlign == ImageAlignment.FitRight ? rect.Right - width : cx - width / 2;
					}
					else
					{
						width = rect.Width;
						height = width / ratio;
						y = imageAlign == ImageAlignment.FitTop ? rect.Y : imageAlign == ImageAlignment.FitBottom ? rect.Bottom - height : cy - height / 2;
					}
					break;
				case ImageAlignment.Tile:
					// One extra tile covers the remainder; the clip below cuts it.
					countX = (int)(rect.Width / width) + 1;
					countY = (int)(rect.Height / height) + 1;
					break;
				default:
					width = rect.Width;
					height = rect.Height;
					break;
			}

			context.SaveState();
			if (!DoubleUtils.IsZero(rotationAngle))
			{
				context.TranslateCTM((nfloat)pivot.X, (nfloat)pivot.Y);
				context.RotateCTM((nfloat)Utilities.Radians(rotationAngle));
				context.TranslateCTM(-(nfloat)pivot.X, -(nfloat)pivot.Y);
			}
			if (imageAlign == ImageAlignment.Tile)
				context.ClipToRect(rect.ToCGRect());

			for (int i = 0; i < countX; i++)
				for (int j = 0; j < countY; j++)
					context.DrawImage(new CGRect(x + i * width, y + j * height, width, height), uiImage.CGImage);

			context.RestoreState();
		}

		public Size GetImageSize(ImageSource image)
		{
			var uiImage = ToUIImage(image);
			return uiImage == null ? Size.Zero : uiImage.Size.ToSize();
		}

		/// <summary>
		/// The first request for an image starts loading it and gives null, so nothing is drawn on
		/// that pass; ImageReady is raised when the load ends, so the owner can redraw. A failed
		/// load leaves no cache entry, so a later call tries again.
		/// </summary>
		private UIImage ToUIImage(ImageSource image)
		{
			if (image == null)
				return null;

			UIImage result;
			lock (cachedImages)
			{
				if (cachedImages.TryGetValue(image, out result))
					return result;
			}

			LoadAsync(image).ContinueWith(task => ImageReady?.Invoke(this, EventArgs.Empty));
			return null;
		}

		private static async Task LoadAsync(ImageSource image)
		{
			IImageSourceHandler handler;
			if (image is FileImageSource)
				handler = new FileImageSourceHandler();
			else if (image is StreamImageSource)
				handler = new StreamImagesourceHandler();
			else if (image is UriImageSource)
				handler = new ImageLoaderSourceHandler();
			else
				return;

			var result = await handler.LoadImageAsync(image);
			if (result != null)
			{
				lock (cachedImages)
					cachedImages[image] = result;
			}
		}

		/// <summary>
		/// Occurs when an image is ready to be drawn.
		/// </summary>
		public event EventHandler<EventArgs> ImageReady;
		#endregion

		#region State
		public double DpiX { get; set; }
		public double DpiY { get; set; }

		public bool SupportsPenWidth0
		{
			get { return true; }
		}

		private readonly CGContext context;
		/// <summary>
		/// Shared by all surfaces and keyed by the ImageSource instance.
		/// </summary>
		private static readonly Dictionary<ImageSource, UIImage> cachedImages = new Dictionary<ImageSource, UIImage>();
		#endregion
	}
}
