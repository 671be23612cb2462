/*
 * Converts WPF drawing objects (rectangles, colors, points, brushes, pens, matrices and
 * geometries) into their GDI+ counterparts, and renders clipped, masked bitmaps from GDI+ images.
 * The shared static scale is set by callers and read by MaskWithRegion, which samples at twice
 * that factor. Geometry conversion walks each path figure segment by segment, uses
 * ConvertEllipseArc to turn endpoint-form arcs into the center, start angle and sweep that AddArc
 * needs, and applies the transform through Matrix. Pen and brush conversion call each other: a
 * DrawingBrush takes its color from a converted pen, and a pen with a non-solid brush is built
 * from a converted brush.
 */
namespace A
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.Collections;
	using System.Windows;
	using System.Windows.Markup;
	using System.Windows.Media;
	using System.Drawing.Drawing2D;
	using IxvoTran.Pdf;
	using System.Linq;

	static class Extensions
	{
		/// <summary>
		/// Backing value for scale; it starts at 0, so MaskWithRegion would compute a zero-sized
		/// sample area until scale is assigned.
		/// </summary>
		static double scaleValue = 0.0;
		/// <summary>
		/// Kept in step with scaleValue only by the scale setter; until scale is first assigned it
		/// stays Identity while scale reads 0.
		/// </summary>
		static System.Windows.Media.Transform scaleTransformValue = System.Windows.Media.Transform.Identity;

		/// <summary>
		/// Visuals that are not UIElements count as visible; for UIElements, both Hidden and
		/// Collapsed give false.
		/// </summary>
		static public Boolean IsVisible( Visual visual )
		{
			Boolean result = true;
			if (visual is UIElement)
			{
				UIElement element = visual as UIElement; 
				result = (element.Visibility == Visibility.Visible);
			}
			return result;
		}

        /// <summary>
        /// Serializes the visual's drawing content to XAML; any exception while getting or saving
        /// the drawing yields an empty string rather than propagating.
        /// </summary>
        public static string GetXaml(Visual visual)
        {
            string xaml = "";
            try
            {
                xaml = XamlWriter.Save(VisualTreeHelper.GetDrawing(visual));
            }
            catch (Exception)
            {
                xaml = "";
            }
            return xaml;
        }

		/// <summary>
		/// Wraps the path in a temporary Region that is disposed after masking; because
		/// MaskWithRegion scales and moves the region in place, the caller's path is not changed.
		/// </summary>
		static public System.Drawing.Image MaskWithGraphicsPath( System.Drawing.Image sourceImage, 
			System.Drawing.Drawing2D.GraphicsPath path, RectangleF bounds, System.Drawing.Color inputColor )
		{
			using( Region region = new Region( path ) )
				return MaskWithRegion( sourceImage, region, bounds, inputColor );
		}

		/// <summary>
		/// Draws sourceImage stretched over the scaled bounds, clipped to the region, into a new
		/// 32-bit ARGB bitmap, then clears inputColor and partially transparent pure-black pixels.
		/// The region passed in is transformed in place and keeps that change after the call.
		/// </summary>
		static public System.Drawing.Image MaskWithRegion( System.Drawing.Image sourceImage, 
			System.Drawing.Region region, RectangleF bounds, System.Drawing.Color inputColor )
		{
			Bitmap bitmap = null;
			RectangleF sampleBounds = new RectangleF();
			System.Drawing.Color color = System.Drawing.Color.Empty;
			
			#region Validate

			// Every exit returns a new Image, either a clone here or the new bitmap, so the caller
			// owns the result in each case.
			if( region == null )
				return sourceImage.Clone() as Image;

			if( bounds.IsEmpty )
				return (sourceImage.Clone() as Image);

			#endregion
 
			// The sample area is bounds scaled by twice scale; with scale 1 and bounds
			// (10,20,30,40) this gives LTRB (20,40,80,120), a 60 by 80 bitmap.
			sampleBounds = CalcOutputBounds( (float)scale * 2f, bounds );
			
			// Casting to int truncates, so a sample width of 60.7 gives a bitmap 60 pixels wide.
			bitmap = new Bitmap( (int)(sampleBounds.Width), (int)(sampleBounds.Height), 
				System.Drawing.Imaging.PixelFormat.Format32bppArgb );
			bitmap.SetResolution(sourceImage.HorizontalResolution, sourceImage.VerticalResolution);

			#region Draw Onto Temp Bitmap

			using( Graphics g = Graphics.FromImage( bitmap ) )
			using( System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix() )
			{
				m.Scale( (float)scale*2f, (float)scale*2f );

				// Scaling must come before the translation, because sampleBounds is already in
				// scaled coordinates; translating first would shift the region by the wrong
				// amount.
				region.Transform( m );
				region.Translate( -sampleBounds.Left, -sampleBounds.Top );
				g.SetClip( region, System.Drawing.Drawing2D.CombineMode.Intersect );				
				// The whole source image is stretched to fill the bitmap; the clip limits painting
				// to the region, so pixels outside it keep the new bitmap's initial content.
				g.DrawImage( sourceImage, 0, 0, sampleBounds.Width, sampleBounds.Height ); 
			}

			#endregion

            // Pixels of exactly inputColor become transparent before the half-tone pass below.
            bitmap.MakeTransparent(inputColor);
			#region Mask Half Tones Colors

			// Visits every pixel with GetPixel/SetPixel, column by column; pixels with alpha below
			// 255 and R, G and B all 0 are replaced with Color.Transparent.
			for( int indexWidth = 0; indexWidth < bitmap.Width; indexWidth ++ )
				for( int indexHeight = 0; indexHeight < bitmap.Height; indexHeight ++ )
				{
					color = bitmap.GetPixel( indexWidth, indexHeight );
					if( color.A < 255 ) //  we don't touch pixels which are opaque
						if( color.R == 0 && color.G == 0 && color.B == 0 )
							bitmap.SetPixel( indexWidth, indexHeight, System.Drawing.Color.Transparent );
				}
			
			#endregion

			return bitmap;
		}

		/// <summary>
		/// Setting scale also rebuilds scaleTransform as a uniform ScaleTransform, so both
		/// properties describe the same factor afterwards.
		/// </summary>
		static public double scale
		{
			get
			{
				return scaleValue;
			}
			set
			{
				scaleValue = value;
				scaleTransformValue = new ScaleTransform(scaleValue, scaleValue);
			}
		}

		/// <summary>
		/// Read-only; it changes only through the scale setter.
		/// </summary>
		static public System.Windows.Media.Transform scaleTransform
		{
			get
			{
				return scaleTransformValue;
			}
		}

		/// <summary>
		/// Scales the top-left and bottom-right corners by factor about the origin; factor 2 on
		/// (10,20,30,40) gives corners (20,40) and (80,120), i.e. a 60 by 80 rectangle at (20,40).
		/// </summary>
		static public System.Drawing.RectangleF CalcOutputBounds( float factor, System.Drawing.RectangleF bounds )
		{
			PointF[] points = null;
			using( System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix() )
			{
				matrix.Scale( factor, factor );
				points = new PointF[] { new PointF( bounds.Left, bounds.Top ), new PointF( bounds.Right, bounds.Bottom ) };
				matrix.TransformPoints( points );
			}
			return System.Drawing.RectangleF.FromLTRB( points[0].X, points[0].Y, points[1].X, points[1].Y );
		}

		/// <summary>
		/// Same masking as MaskWithRegion, but clipped by the graphics object's current clip,
		/// sampled at the given scale and using black as the transparency key.
		/// </summary>
		static public System.Drawing.Image MaskWithGraphics(System.Drawing.Image img, 
			RectangleF bounds, System.Drawing.Graphics graphics, float scale)
		{
			using Region clip = graphics.Clip;
			System.Drawing.Color color = System.Drawing.Color.Empty;
			Bitmap bitmap = null;

			#region Validate

			if( clip == null )
				return (img.Clone() as Image);

			// An infinite clip masks nothing, so a plain clone is returned.
			if( clip.IsInfinite(graphics) )
				return (img.Clone() as Image);
				
			if( bounds.IsEmpty )
				return (img.Clone() as Image);

			#endregion
 
			// Unlike MaskWithRegion, the factor is used as given, not doubled.
			RectangleF sampleBounds = CalcOutputBounds( scale, bounds );
			
			bitmap = new Bitmap( (int)(sampleBounds.Width), (int)(sampleBounds.Height), 
				System.Drawing.Imaging.PixelFormat.Format32bppArgb );
			bitmap.SetResolution(img.HorizontalResolution, img.VerticalResolution);
				
			#region Draw Onto Temp Bitmap

			using( Graphics g = Graphics.FromImage( bitmap ) )
			{
                using System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix();
                m.Scale(scale, scale);

				clip.Transform( m );
				clip.Translate( -sampleBounds.Left, -sampleBounds.Top );
				g.SetClip( clip, System.Drawing.Drawing2D.CombineMode.Intersect );				
				g.DrawImage( img, 0, 0, sampleBounds.Width, sampleBounds.Height ); 
			}

			#endregion

			// Opaque black pixels become transparent here, and the loop below also clears
			// partially transparent black pixels.
			bitmap.MakeTransparent( System.Drawing.Color.Black );
			#region Mask Half Tones Colors

			for( int indexWidth = 0; indexWidth < bitmap.Width; indexWidth ++ )
				for( int indexHeight = 0; indexHeight < bitmap.Height; indexHeight ++ )
				{
					color = bitmap.GetPixel( indexWidth, indexHeight );
					if( color.A < 255 ) //  we don't touch pixels which are opaque
						if( color.R == 0 )
							if( color.G == 0 )
								if( color.B == 0 )
									bitmap.SetPixel( indexWidth, indexHeight, System.Drawing.Color.Transparent );
				}
			
			#endregion

			return bitmap;
		}

		/// <summary>
		/// Stretches the whole source into exactly width by height without keeping the aspect
		/// ratio; a 200 by 100 source into 50 by 50 shrinks four times horizontally and twice
		/// vertically. The result is 24-bit RGB, so it has no alpha channel.
		/// </summary>
		static public System.Drawing.Image GetGoodThumbnailImage( System.Drawing.Image sourceImage, int width, int height )
		{
			//  a high quality thumbnail image
			int originalWidth = sourceImage.Width;
			int originalHeight = sourceImage.Height;

			Bitmap thumbnail = new Bitmap( width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb ); 
			thumbnail.SetResolution(sourceImage.HorizontalResolution, sourceImage.VerticalResolution);
			Graphics graphicsImage = Graphics.FromImage( thumbnail );
			
			// The red fill can show only where the stretched source has transparent or
			// semi-transparent pixels, since the source covers the whole rectangle.
			graphicsImage.Clear( System.Drawing.Color.Red );
			graphicsImage.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic; 

			// Blt into our Bitmap at the correct position
			graphicsImage.DrawImage( sourceImage, new Rectangle( 0, 0, width, height ), 
				new Rectangle( 0, 0, originalWidth, originalHeight ), GraphicsUnit.Pixel );

			graphicsImage.Dispose();

			return (Image)thumbnail;
		}

		/// <summary>
		/// Maps the page-size enum to the PageSizes table and swaps width and height for landscape.
		/// </summary>
		static public System.Drawing.SizeF GetPageSize( IxvoTran.Pdf.PageSize pageSize, IxvoTran.Pdf.PageOrientation orientation )
		{
			System.Drawing.SizeF size;
			switch( pageSize )
			{
				case ( PageSize.Letter ): size = PageSizes.Letter; break;
				case ( PageSize.Note ): size = PageSizes.Note; break;
				case ( PageSize.Legal ): size = PageSizes.Legal; break;
				case ( PageSize.A0 ): size = PageSizes.A0; break;
				case ( PageSize.A1 ): size = PageSizes.A1; break;
				case ( PageSize.A2 ): size = PageSizes.A2; break;
				case ( PageSize.A3 ): size = PageSizes.A3; break;
				case ( PageSize.A4 ): size = PageSizes.A4; break;
				case ( PageSize.A5 ): size = PageSizes.A5; break;
				case ( PageSize.A6 ): size = PageSizes.A6; break;
				case ( PageSize.B0 ): size = PageSizes.B0; break;
				case ( PageSize.B1 ): size = PageSizes.B1; break;
				case ( PageSize.B2 ): size = PageSizes.B2; break;
				case ( PageSize.B3 ): size = PageSizes.B3; break;
				case ( PageSize.B4 ): size = PageSizes.B4; break;
				case ( PageSize.B5 ): size = PageSizes.B5; break;
				// Any size not listed above falls back to A4.
				default: size = PageSizes.A4; break;
			}

			// Landscape swaps the dimensions, so a (w, h) size becomes (h, w).
			if( orientation == PageOrientation.Landscape )
				size = new System.Drawing.SizeF( size.Height, size.Width );

			return size;
		}

		/// <summary>
		/// Finds the circle center for an arc of the given radius through p1 and p2, then returns
		/// the start angle and the angular span, both in degrees.
		/// </summary>
		static public void ConvertArc(
			System.Windows.Point p1, System.Windows.Point p2, bool sweep, bool large,
			double radius, double R, double angle,
			out System.Windows.Point center, out double start, out double end)
		{
			System.Windows.Point middle = new System.Windows.Point((p1.X + p2.X) / 2.0, (p1.Y + p2.Y) / 2.0);
			Vector vec = p2 - p1;
			double mag = vec.Length / 2.0;

			Vector other;
			// Picks one of the two perpendiculars to the chord; which side the center lies on
			// depends on whether sweep differs from large.
			if (sweep == !large)
				other = new Vector(-vec.Y, vec.X);
			else
				other = new Vector(vec.Y, -vec.X);

			other.Normalize();
			// Distance from chord midpoint to center by Pythagoras; if radius is smaller than half
			// the chord this is NaN, and so are the results.
			double dist = Math.Sqrt(radius * radius - mag * mag);

			center = middle + dist * other;

			start = Math.Atan2(p1.Y - center.Y, p1.X - center.X);
			end = Math.Atan2(p2.Y - center.Y, p2.X - center.X);

			// Mirrors both angles for the sweep case before converting to degrees.
			if (sweep)
			{
				start = 2.0 * Math.PI - start;
				end = 2.0 * Math.PI - end;
			}

			start = start * 180.0 / Math.PI;
			// After this, end holds the span rather than an end angle, e.g. start 30 and end 120
			// give end 90.
			end = Math.Abs(end * 180.0 / Math.PI) - Math.Abs(start);
		}

		/// <summary>
		/// Works on an ellipse arc by mapping it to a circle, finding the center and angles there,
		/// then mapping the center back. GraphicsPath passes IsLargeArc as sweep and the
		/// counterclockwise flag as large, radius is the arc's Size.Width and R its Size.Height.
		/// </summary>
		static public void ConvertEllipseArc(
			System.Windows.Point p1, System.Windows.Point p2, bool sweep, bool large,
			double radius, double R, double angle,
			out System.Windows.Point center, out double start, out double end)
		{
			System.Windows.Media.Matrix matrix = new System.Windows.Media.Matrix();
			// Undoes the rotation and scales x by R/radius so the ellipse becomes a circle of
			// radius R; Size 20 by 10 scales x by 0.5, making a circle of radius 10.
			matrix.Rotate(-angle);
			matrix.Scale(R / radius, 1.0);
			p1 = matrix.Transform(p1);
			p2 = matrix.Transform(p2);

			// Compute the center of the ellipse
			System.Windows.Point middle = new System.Windows.Point((p1.X + p2.X) / 2.0, (p1.Y + p2.Y) / 2.0);

			Vector vec = p2 - p1;
			double mag = vec.Length / 2.0;

			Vector other;
			// Chooses the perpendicular side for the center; the test here is sweep == large, not
			// sweep == !large as in ConvertArc.
			if (sweep == large)
				other = new Vector(-vec.Y, vec.X);
			else
				other = new Vector(vec.Y, -vec.X);

			other.Normalize();
			
			double mmag = R * R - mag * mag;
			// When the chord is longer than the diameter the distance is clamped to 0, placing the
			// center at the chord midpoint instead of giving NaN.
			double dist = mmag > 0.0 ? Math.Sqrt(mmag) : 0.0;

			center = middle + dist * other;

			double newStart = Math.Atan2(p1.Y - center.Y, p1.X - center.X);
			double newFinish = Math.Atan2(p2.Y - center.Y, p2.X - center.X);

			// Adjust the angles if the angle was computed backwards...
			if (sweep == Math.Abs(newFinish - newStart) < Math.PI)
			{
				if (newStart < newFinish)
					newStart += 2.0 * Math.PI;
				else
					newFinish += 2.0 * Math.PI;
			}

			// Start is taken in degrees now, before the large branch rewrites newStart, and kept
			// within (-360, 360) by the remainder.
			start = (newStart * 180.0 / Math.PI) % 360.0;

			if (large)
			{
				// Negative Atan2 results are moved into [0, 2pi); for example -pi/2 becomes 3pi/2.
				newStart = (newStart < 0) ? 2.0 * Math.PI - Math.Abs(newStart) : newStart;
				newFinish = (newFinish < 0) ? 2.0 * Math.PI - Math.Abs(newFinish) : newFinish;
			}
			
			end = ((newFinish - newStart) * 180.0 / Math.PI) % 360.0;

			// With sweep true a span under 180 degrees is replaced by its complement with opposite
			// sign, e.g. 90 becomes -270; with sweep false a span over 180 is replaced the same
			// way, e.g. 270 becomes -90.
			if (sweep)
			{
				if (Math.Abs(end) < 180)
				{
					end = -(360 - Math.Abs(end)) * Math.Sign(end);
				}
			}
			else
			{
				if (Math.Abs(end) > 180)
				{
					end = -(360 - Math.Abs(end)) * Math.Sign(end);
				}
			}

			// Start is wrapped into [0, 360), and when large is false a negative span is also
			// wrapped, e.g. -90 becomes 270.
			start = (start < 0) ? 360.0 - Math.Abs(start) : start;
			if (!large)
				end = (end < 0) ? 360.0 - Math.Abs(end) : end;

			// The center was found in circle space, so the inverse matrix maps it back to the
			// original coordinates.
			matrix.Invert();
			center = matrix.Transform(center);
		}

		/// <summary>
		/// Converts the input WPF's rectangle into GDI's one.
		/// </summary>
		static public RectangleF RectangleF( Rect rectangle ) 
		{ 
			// Each value is rounded to 15 decimal places before narrowing to float.
			return new RectangleF( 
				(float)Math.Round(rectangle.Left, 15), 
				(float)Math.Round(rectangle.Top, 15), 
				(float)Math.Round(rectangle.Width, 15), 
				(float)Math.Round(rectangle.Height, 15) ); 
		} 

		/// <summary>
		/// Converts the input WPF' color into GDI' one.
		/// </summary>
		static public System.Drawing.Color Color( System.Windows.Media.Color color )
		{
			return System.Drawing.Color.FromArgb( color.A, color.R, color.G, color.B );
		}

		/// <summary>
		/// Converts the input WPF' point into GDI' one.
		/// </summary>
		static public System.Drawing.Point Point( System.Windows.Point point )
		{
			// The int casts truncate toward zero, so (2.7, -2.7) becomes (2, -2).
			return new System.Drawing.Point( (int)point.X, (int)point.Y );
		}

		/// <summary>
		/// Converts the input WPF' point into GDI' one.
		/// </summary>
		static public PointF PointF( System.Windows.Point point )
		{
			return new PointF( (float)Math.Round(point.X, 15), (float)Math.Round(point.Y, 15) );
		}
		
		/// <summary>
		/// Converts the input WPF' points into GDI' one.
		/// </summary>
		static public System.Drawing.Point[] Points( System.Windows.Point[] points )
		{
			// Converts each point with Point, so the same truncation applies element by element.
			ArrayList result = new ArrayList();
			foreach( System.Windows.Point point in points )
				result.Add( Point( point ) );
			return (result.ToArray( typeof( System.Drawing.Point ) ) as System.Drawing.Point[]);
		}

		/// <summary>
		/// Converts the input WPF' points into GDI' one.
		/// </summary>
		static public PointF[] PointsF( System.Windows.Point[] points )
		{
			ArrayList result = new ArrayList();
			foreach( System.Windows.Point point in points )
				result.Add( PointF( point ) );
			return (result.ToArray( typeof( PointF ) ) as PointF[]);
		}

		/// <summary>
		/// Converts the input WPF' brush into GDI' one.
		/// </summary>
		static public System.Drawing.Brush Brush( System.Windows.Media.Brush brush )
		{
			// Converts without bounds or transform; for a linear gradient the empty bounds become
			// the 100 by 100 box in Convert.
			return Convert( brush, Rect.Empty, Transform.Identity ); 
		}

		/// <summary>
		/// Converts the input WPF' brush into GDI' one.
		/// </summary>
		/// <exception cref="System.Exception">Unknown transformation to GDI+ mode.</exception>
		/// <exception cref="System.Exception">Unknown brush.</exception>
		static public System.Drawing.Brush Convert(System.Windows.Media.Brush brushObject, Rect bounds, 
			System.Windows.Media.Transform transform)
		{
			// Null input gives null; solid, linear gradient, radial gradient and drawing brushes
			// are handled, and any other type throws an Exception with the localized unknown-mode
			// message.
			if (brushObject == null) 
				return null;

			System.Drawing.Brush gdiBrush = null;

			if (brushObject is SolidColorBrush) 
			{
				// Solid brushes keep their color including alpha.
				gdiBrush = new SolidBrush(Color((brushObject as System.Windows.Media.SolidColorBrush).Color));
			}
			else if (brushObject is System.Windows.Media.LinearGradientBrush) 
			{
				System.Windows.Media.LinearGradientBrush brush = brushObject as System.Windows.Media.LinearGradientBrush;
				if (brush != null) 
				{
                    // Absolute mapping uses StartPoint and EndPoint as given, without bounds or
                    // transform; relative mapping places them inside the transformed bounds.
                    bool isAbsolute = brush.MappingMode == System.Windows.Media.BrushMappingMode.Absolute;

                    System.Windows.Media.Matrix matrix = transform.Value;
                    // Empty bounds are replaced with a 100 by 100 box.
                    if (bounds.IsEmpty)
                        bounds = new Rect(0, 0, 100, 100);
                    // Transforms the box by the transform's matrix, so a scale of 2 turns
                    // (0,0,100,100) into (0,0,200,200).
                    bounds.Transform(matrix);

                    // Relative points are fractions of the box; with bounds (0,0,100,100) a
                    // StartPoint of (0, 0.5) maps to (0, 50).
                    System.Windows.Point startPoint = isAbsolute ? brush.StartPoint : new System.Windows.Point(bounds.X + brush.StartPoint.X * bounds.Width, bounds.Y + brush.StartPoint.Y * bounds.Height);
                    System.Windows.Point endPoint = isAbsolute ? brush.EndPoint : new System.Windows.Point(bounds.X + brush.EndPoint.X * bounds.Width, bounds.Y + brush.EndPoint.Y * bounds.Height);

                    // Only the first and last gradient stops are used, blended linearly from 0 to
                    // 1; intermediate stops are not carried over, and a brush with no stops throws
                    // here.
                    gdiBrush = new System.Drawing.Drawing2D.LinearGradientBrush(PointF(startPoint), PointF(endPoint),
						Color(brush.GradientStops[0].Color), Color(brush.GradientStops[brush.GradientStops.Count-1].Color));

					(gdiBrush as System.Drawing.Drawing2D.LinearGradientBrush).Blend = new System.Drawing.Drawing2D.Blend(2) { Factors = new float[] { 0f, 1f }, Positions = new float[] { 0f, 1f } };
				}
			}
			else if (brushObject is System.Windows.Media.RadialGradientBrush) 
			{
                // Radial gradients become a solid brush of the first stop's color.
                System.Windows.Media.RadialGradientBrush brush = brushObject as System.Windows.Media.RadialGradientBrush;
				//  we don't support gradients here
				return new SolidBrush(Color(brush.GradientStops[0].Color));
			}
			else if (brushObject is System.Windows.Media.DrawingBrush) // hatch brush our shape -ellipse or line
			{
				// Black is used when no pen is found in the drawing.
				System.Drawing.Color objColor = System.Drawing.Color.Black;
				System.Windows.Media.DrawingBrush brush = brushObject as System.Windows.Media.DrawingBrush;
				if (brush.Drawing is System.Windows.Media.GeometryDrawing)
				{
					if ((brush.Drawing as System.Windows.Media.GeometryDrawing).Pen != null)
						using (System.Drawing.Pen gdiPen = Pen(((brush.Drawing as System.Windows.Media.GeometryDrawing).Pen)))
							objColor = gdiPen.Color;
				}
				else if (brush.Drawing is System.Windows.Media.DrawingGroup)
				{
					// Takes the color from the first child GeometryDrawing that has a pen and
					// stops there; other child types are skipped.
					foreach (System.Windows.Media.Drawing drawing in (brush.Drawing as System.Windows.Media.DrawingGroup).Children)
					{
						if (drawing is System.Windows.Media.GeometryDrawing)
						{
                            System.Windows.Media.Pen pen = (drawing as System.Windows.Media.GeometryDrawing).Pen;
							if (pen != null)
							{
								using (System.Drawing.Pen gdiPen = Pen(pen))
									objColor = gdiPen.Color;
								break;
							}
						}
					}
				}
				else
					throw new System.Exception(
						String.Format(Localization.UnknownTransformationMode, brushObject.GetType()));

				//  we support hatch with half-transparent color only
				objColor = System.Drawing.Color.FromArgb( 50, objColor );
				// The found color is replaced with alpha 50 while keeping its RGB, giving a
				// half-transparent solid fill.
				gdiBrush = new SolidBrush( objColor );
			}
			else 
				throw new System.Exception(
					String.Format(Localization.UnknownTransformationMode, brushObject.GetType()));

			return gdiBrush;
		}

		/// <summary>
		/// Converts the input WPF' Pen into GDI' one.
		/// </summary>
		/// <exception cref="System.Exception">Unknown brush.</exception>
		static public System.Drawing.Pen Pen( System.Windows.Media.Pen pen ) 
		{
			// Null gives null; a pen without a brush becomes a transparent GDI+ pen, and the width
			// is copied from Thickness without any scaling.
			if (pen == null)
				return null;

			System.Drawing.Pen result = null;

			if (pen.Brush == null)
			{
				result = new System.Drawing.Pen(System.Drawing.Color.Transparent);
			}
			else if (!(pen.Brush is SolidColorBrush))
			{
				// The converted brush is temporary and is disposed once the GDI+ pen has been
				// built from it.
				using (System.Drawing.Brush gdiBrush = Brush(pen.Brush))
					result = new System.Drawing.Pen(gdiBrush);
			}
			else
			{
				result = new System.Drawing.Pen(Color((pen.Brush as SolidColorBrush).Color));
			}

			result.Width = (float)pen.Thickness; 
			
			return result;
		}

		/// <summary>
		/// Like Pen(pen), but a non-solid brush is converted using bounds and transform, and the
		/// width is scaled by the transform.
		/// </summary>
		static public System.Drawing.Pen Pen(System.Windows.Media.Pen pen, Rect bounds, System.Windows.Media.Transform transform)
		{
			if (pen == null)
				return null;

			System.Drawing.Pen result = null;

			if (pen.Brush == null)
			{
				result = new System.Drawing.Pen(System.Drawing.Color.Transparent);
			}
			else if (!(pen.Brush is SolidColorBrush))
			{
				using (System.Drawing.Brush gdiBrush = Convert(pen.Brush, bounds, transform))
					result = new System.Drawing.Pen(gdiBrush);
			}
			else
			{
            	result = new System.Drawing.Pen(Color((pen.Brush as SolidColorBrush).Color));
			}

			// The width is multiplied by GetMatrixScale; a ScaleTransform(2, 3) maps a thickness
			// of 1 to 3.
			result.Width = (float)(pen.Thickness*(GetMatrixScale(transform)));


			return result;
		}
		
		/// <summary>
		/// Returns the length of the transformed unit vector (0,1), i.e. the vertical scale;
		/// rotation does not change it and horizontal scaling is ignored.
		/// </summary>
		static double GetMatrixScale(System.Windows.Media.Transform matrix)
		{
            System.Windows.Point pt = matrix.Transform(new System.Windows.Point(0, 0));
            System.Windows.Point pt1 = matrix.Transform(new System.Windows.Point(0, 1));
            double dx = pt.X - pt1.X;
            double dy = pt.Y - pt1.Y;
            return Math.Sqrt( dx*dx + dy*dy );
		}

		/// <summary>
		/// Converts the input WPF' matrix into GDI' one.
		/// </summary>
		static public System.Drawing.Drawing2D.Matrix Matrix( System.Windows.Media.Matrix matrix ) 
		{ 
			// WPF and GDI+ matrices use the same element order (M11, M12, M21, M22, OffsetX,
			// OffsetY), so each value is copied directly with a float cast.
			return new System.Drawing.Drawing2D.Matrix( 
				(float)matrix.M11, (float)matrix.M12, (float)(float)matrix.M21, (float)matrix.M22, 
				(float)matrix.OffsetX, (float)matrix.OffsetY ); 
		}

		/// <summary>
		/// Converts the input WPF' matrix into GDI' one.
		/// </summary>
		static public System.Drawing.Drawing2D.Matrix Matrix( System.Windows.Media.Transform transform ) 
		{ 
			// A null transform is treated as the identity matrix.
			return Extensions.Matrix( transform == null ? System.Windows.Media.Matrix.Identity : transform.Value ); 
		}

		/// <summary>
		/// Converts the input WPF' drawing into GDI' graphics path.
		/// </summary>
		static public System.Drawing.Drawing2D.GraphicsPath[] GraphicsPath( System.Windows.Media.GeometryDrawing drawing, System.Windows.Media.Transform transform )
		{
			// Uses only the drawing's geometry; the drawing's brush and pen play no part.
			return GraphicsPath( drawing.Geometry, transform );
		}

		/// <summary>
		/// Converts the input WPF' geometry into GDI' graphics path.
		/// </summary>
		/// <exception cref="System.Exception">Unknown/not supported geometry type.</exception>
		static public System.Drawing.Drawing2D.GraphicsPath[] GraphicsPath( System.Windows.Media.Geometry geometry, 
			System.Windows.Media.Transform transform )
		{
			// Holds the figure being built; for path geometries a fresh path replaces it after
			// each figure is stored.
			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
			System.Windows.Point lastPoint = new System.Windows.Point( 0, 0 ), currentPoint = new System.Windows.Point( 0, 0 );
			ArrayList pathList = new ArrayList();

			// A rectangle is flattened to a path geometry so it goes through the figure branch
			// below.
			if (geometry is System.Windows.Media.RectangleGeometry)
            {
                geometry = geometry.GetFlattenedPathGeometry();
            }

			if( geometry is System.Windows.Media.EllipseGeometry )
			{
				EllipseGeometry ellipse = geometry as EllipseGeometry;	
				// The ellipse is added through its Bounds rectangle, then the optional transform
				// is applied to the whole path.
				path.AddEllipse( RectangleF( ellipse.Bounds ) );

				if( transform != null )
					using( System.Drawing.Drawing2D.Matrix gdiMatrix = Extensions.Matrix( transform ) )
						path.Transform( gdiMatrix );

				pathList.Add( path );	
			}
			else if( geometry is System.Windows.Media.LineGeometry )
			{
				LineGeometry line = geometry as LineGeometry;	

				path.AddLine( PointF( line.StartPoint ), PointF( line.EndPoint ) );

				if( transform != null )
					using( System.Drawing.Drawing2D.Matrix gdiMatrix = Extensions.Matrix( transform ) )
						path.Transform( gdiMatrix );

				pathList.Add( path );
			}
			else if( geometry is System.Windows.Media.PathGeometry || geometry is System.Windows.Media.StreamGeometry )
			{
				PathFigureCollection collection;

				// A StreamGeometry exposes no figures, so its invariant-culture text form is
				// parsed back into a figure collection.
				if( geometry is System.Windows.Media.PathGeometry )
					collection = ( geometry as System.Windows.Media.PathGeometry).Figures;
				else
					collection = System.Windows.Media.PathFigureCollection.Parse(geometry.ToString(CultureInfo.InvariantCulture));
				
				// Each figure becomes its own GraphicsPath, so the result holds one path per
				// figure.
				foreach ( System.Windows.Media.PathFigure pathFigure in collection )
				{
					// lastPoint tracks the current pen position; every segment starts from it and
					// updates it.
					lastPoint = pathFigure.StartPoint;
					foreach( System.Windows.Media.PathSegment pathSegment in pathFigure.Segments )
					{
						//  line segment  	
						if( pathSegment is System.Windows.Media.LineSegment )
						{
							currentPoint = ( pathSegment as System.Windows.Media.LineSegment ).Point;
							path.AddLine( PointF( lastPoint ), PointF( currentPoint ) ); 
							
							lastPoint = currentPoint;
						}
						else  //  poly-line segment
						if( pathSegment is System.Windows.Media.PolyLineSegment )
						{
							// The current point is placed first so the polyline joins the previous
							// segment.
							ArrayList list = new ArrayList();
							list.Add( lastPoint );
							list.AddRange( (pathSegment as System.Windows.Media.PolyLineSegment).Points );
							PointF[] points = PointsF(list.ToArray( typeof( System.Windows.Point ) ) as System.Windows.Point[]);
							// AddLines continues the current figure and leaves the polyline open.
							path.AddLines( points );
							
							// The polyline's last point becomes the new current point; an empty
							// point collection would throw here.
							lastPoint = (pathSegment as System.Windows.Media.PolyLineSegment).Points[(pathSegment as System.Windows.Media.PolyLineSegment).Points.Count-1];
						}
						else  //  arc segment
						if( pathSegment is System.Windows.Media.ArcSegment )
						{
							System.Windows.Point center = new System.Windows.Point( 0, 0 );
							double start = 0.0, end = 0.0;
							
							// Arguments are passed in this order: IsLargeArc fills the sweep
							// parameter and the counterclockwise test fills the large parameter.
							ConvertEllipseArc( 
								lastPoint, 
								(pathSegment as System.Windows.Media.ArcSegment).Point, 
								(pathSegment as System.Windows.Media.ArcSegment).IsLargeArc, 
								(pathSegment as System.Windows.Media.ArcSegment).SweepDirection == System.Windows.Media.SweepDirection.Counterclockwise, 
								(pathSegment as System.Windows.Media.ArcSegment).Size.Width, 
								(pathSegment as System.Windows.Media.ArcSegment).Size.Height, 
								(pathSegment as System.Windows.Media.ArcSegment).RotationAngle, out center, out start, out end );

							// The box is the unrotated ellipse's bounding rectangle around the
							// computed center; a Size of 20 by 10 at center (50,50) gives
							// (30,40,40,20).
							Rect rectangle = new Rect( 
								center.X-(pathSegment as System.Windows.Media.ArcSegment).Size.Width,
								center.Y-(pathSegment as System.Windows.Media.ArcSegment).Size.Height, 
								(pathSegment as System.Windows.Media.ArcSegment).Size.Width*2, 
								(pathSegment as System.Windows.Media.ArcSegment).Size.Height*2 );

							// start and end go to AddArc as start angle and sweep angle in
							// degrees.
							path.AddArc( RectangleF( rectangle ), (float)start, (float)end );
							
							lastPoint = ( pathSegment as System.Windows.Media.ArcSegment).Point;
						} 
						else  //  bezier segment
						if( pathSegment is System.Windows.Media.BezierSegment )
						{
							path.AddBezier( PointF( lastPoint ),
								PointF( ( pathSegment as System.Windows.Media.BezierSegment ).Point1 ),
								PointF( ( pathSegment as System.Windows.Media.BezierSegment ).Point2 ),
								PointF( ( pathSegment as System.Windows.Media.BezierSegment ).Point3 ) );

							lastPoint = ( pathSegment as System.Windows.Media.BezierSegment ).Point3;
						}
						else  //  poly bezier segment
						if( pathSegment is System.Windows.Media.PolyBezierSegment )
						{
							System.Windows.Media.PointCollection points = ( pathSegment as System.Windows.Media.PolyBezierSegment ).Points;
							// Points are taken in groups of three as control, control and end
							// point; with seven points only indices 0 to 5 are used and the last
							// point is dropped.
							for( int index = 0; index < points.Count-2; index += 3 )
							{
								path.AddBezier( PointF( lastPoint ),
									PointF( points[ index ] ),
									PointF( points[ index+1 ] ),
									PointF( points[ index+2 ] ) );

								lastPoint = points[ index+2 ];
							}
						}
						else
							throw new System.Exception( Localization.UnknownWPFPathId );
					}

					// Closes the figure only when WPF marks it closed; otherwise it stays open.
					if( pathFigure.IsClosed )
						path.CloseFigure();

					// The transform is applied to each figure's path separately, after the figure
					// is complete.
					if( transform != null )
						using( System.Drawing.Drawing2D.Matrix gdiMatrix = Extensions.Matrix( transform ) )
							path.Transform( gdiMatrix );

					pathList.Add( path );
					// A new path is started so later figures are not added to the stored one.
					path = new System.Drawing.Drawing2D.GraphicsPath();
				}
			}
			else
				throw new System.Exception(
					String.Format(Localization.UnknownGeometryType, geometry.GetType()));

			// An unknown geometry type throws before this point, so any returned array comes from
			// a handled case.
			return (System.Drawing.Drawing2D.GraphicsPath[])pathList.ToArray( typeof( System.Drawing.Drawing2D.GraphicsPath ) );
		}
	}
}
