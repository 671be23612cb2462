/*
 * Holds text layout data for rendering and provides small geometry and bitmap helpers.
 * RenderedText stores a string with its position, size and indent. Each of those three is paired
 * with a flag that its setter turns on, so callers can tell an assigned zero from an unset value.
 * It also carries path geometries, nested texts, two decoration geometries and bounds.
 * GeometryHelper checks points and rectangles, converts a segment to angle and length, and reads
 * single pixel colors.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;

namespace IxvoTran.Svg
{
	#region Rendered text class

	internal class RenderedText
	{
		#region Constructor

		/// <summary>
		/// Leaves Paths and RenderedTexts null and all three flags false; only the string
		/// constructor creates the lists.
		/// </summary>
		public RenderedText()
		{

		}
		public RenderedText(string text)
		{
			Text = text;

			PositionIsSet = false;
			SizeIsSet = false;

			IndentIsSet = false;

			Paths = new List<PathGeometry>();
			RenderedTexts = new List<RenderedText>();
		}

		#endregion

		#region Properties

		public string Text
		{
			get{ return text; }
			set{ text = value; }
		}

		public Point Position
		{
			get{ return position; }
			set 
			{ 
				position = value;
				PositionIsSet = true;
			}
		}

		public Size Size
		{
			get{ return size; }
			set
			{ 
				size = value;
				SizeIsSet = true;
			}
		}

		public double Indent
		{
			get{ return indent; }
			set
			{ 
				indent = value;
				IndentIsSet = true;
			}
		}

		public List<PathGeometry> Paths
		{
			get{ return paths; }
			set{ paths = value; }
		}

		public List<RenderedText> RenderedTexts
		{
			get{ return renderedTexts; }
			set{ renderedTexts = value; }
		}

		public PathGeometry DecorBack
		{
			get{ return decorationBackward; }
			set{ decorationBackward = value; }
		}

		public PathGeometry DecorFront
		{
			get{ return decorationForward; }
			set{ decorationForward = value; }
		}

		public Rect Bounds
		{
			get{ return textBounds; }
			set{ textBounds = value; }
		}
        
        public bool PositionIsSet
        {
            get{ return positionIsSet; }
            set{ positionIsSet = value; }
        }
        
        public bool SizeIsSet
        {
            get{ return sizeIsSet; }
            set{ sizeIsSet = value; }
        }

        public bool IndentIsSet 
        {
            get{ return indentIsSet; }
            set{ indentIsSet = value; }
        }

		#endregion

		#region Private fields

		List<RenderedText> renderedTexts;

		string text;

		Point position;
		Size size;

		double indent;

		List<PathGeometry> paths;
		PathGeometry decorationBackward;
		PathGeometry decorationForward;

		/// <summary>
		/// Starts as Rect.Empty rather than a zero rectangle at the origin, so unset bounds can be
		/// detected with IsEmpty.
		/// </summary>
		Rect textBounds = Rect.Empty;

        bool positionIsSet;
        
        bool sizeIsSet;
 
        bool indentIsSet;

		#endregion
	}

	#endregion

    #region Geometry Helper Class

    internal static class GeometryHelper
    {
        /// <summary>
        /// Returns true when the point is unusable, meaning either coordinate is NaN; a valid point
        /// gives false.
        /// </summary>
        internal static bool Validate(Point rectangle)
        {
            if (Double.IsNaN(rectangle.X) || Double.IsNaN(rectangle.Y))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Also returns true for an unusable rectangle, one that is empty or zero in both width and
        /// height. A zero-width rectangle with some height gives false.
        /// </summary>
        internal static bool Validate(Rect rectangle)
        {
            if (rectangle.IsEmpty)
            {
                return true;
            }
            else
            {
                if(rectangle.Width == 0)
                {
                    if(rectangle.Height == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        internal static void GetAnglesAndLength(Point start, Point end, 
            ref double angle, ref double length)
        {
            // Coincident points yield angle and length 0, which also keeps the division below from
            // computing 0/0.
            if (start == end)
            {
                angle = 0;
                length = 0;
                return;
            }

            double x = (end.X - start.X);
            double y = (end.Y - start.Y);

            length = Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2));
            // Y is negated so the angle runs counter-clockwise on a y-down surface. Example: start
            // (0,0) and end (-3,4) give length 5; atan(-4/-3) is about 53.13, and because x < 0
            // the angle becomes 233.13. With x = 0 the division gives an infinity, so atan returns
            // 90 or -90.
            angle = (Math.Atan((-y) / x) * 180 / Math.PI);

            if (x < 0)
            {
                angle = angle + 180;
            }
        }

        internal static Color GetPixelColor(System.Windows.Media.Imaging.BitmapSource bitmap, int x, int y)
        {
            Color color;
            // Rounds bits up to whole bytes: 32 bits per pixel gives 4, and 24 gives 3.
            int bytesPerPixel = (bitmap.Format.BitsPerPixel + 7) / 8;
            byte[] pixelColor = new byte[bytesPerPixel];
            Int32Rect sourceRect = new Int32Rect(x, y, 1, 1);
            // The source rectangle is one pixel wide, so the stride equals bytesPerPixel.
            bitmap.CopyPixels(sourceRect, pixelColor, bytesPerPixel, 0);

            // Bytes arrive in memory order B, G, R, then A; formats other than Bgra32 and Bgr32
            // fall back to black.
            if (bitmap.Format == PixelFormats.Bgra32)
            {
                color = Color.FromArgb(pixelColor[3], pixelColor[2], pixelColor[1], pixelColor[0]);
            }
            else if (bitmap.Format == PixelFormats.Bgr32)
            {
                color = Color.FromRgb(pixelColor[2], pixelColor[1], pixelColor[0]);
            }
            else
            {
                color = Colors.Black;
            }

            return color;
        }
	}

	#endregion
}
