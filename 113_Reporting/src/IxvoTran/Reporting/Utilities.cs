/*
 * Stateless drawing, geometry and reflection helpers for reporting. They place or tile images with
 * optional rotation, snap rectangles to device pixels, rotate point sets and shift colours. They
 * also drive property-descriptor serialization and convert IConvertible list items to numbers and
 * strings. Several overloads forward to a fuller version; for example, the point forms of
 * AlignToDevice pass a zero-size rectangle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Xml;
using IxvoTran.Drawing;
using System.Collections;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Contains internal helper functions.
	/// </summary>
	internal static class Utilities
	{
		#region Image

		public static void DrawImage(Graphics graphics, Image pict, RectangleF rect, ImageAlign ppos)
		{
			DrawImage(graphics, pict, rect, ppos, 0, Point.Empty);
		}

		/// <summary>
		/// Places pict in rect according to imageAlign, at the image's physical size in the
		/// graphics' units. When rotationAngle is non-zero, the Graphics transform is turned about
		/// pivot before drawing and turned back by the negated angle afterwards.
		/// </summary>
		public static void DrawImage(Graphics graphics, Image pict, RectangleF rect, ImageAlign imageAlign, float rotationAngle, Point pivot)
		{
			ImageAlign pictAlign = imageAlign;
			float x = 0, y = 0;
			int rowsCount = 0, colsCount = 0;

			// Natural size is image pixels divided by image DPI, which gives inches, then
			// multiplied by device DPI and PageScale. A 300-pixel image at 150 DPI on a 96 DPI
			// graphics with PageScale 1 comes out 192 wide.
			var srect = RectangleF.FromLTRB(0, 0,
				pict.Size.Width / pict.HorizontalResolution * graphics.DpiX*graphics.PageScale,
				pict.Size.Height / pict.VerticalResolution * graphics.DpiY*graphics.PageScale);
			
			float w = srect.Width;
			float h = srect.Height;
			switch (pictAlign)
			{
				case ImageAlign.TopLeft:
					x = rect.Left;
					y = rect.Top;
					break;
				case ImageAlign.BottomLeft:
					x = rect.Left;
					y = rect.Bottom - h;
					break;
				case ImageAlign.TopRight:
					x = rect.Right - w;
					y = rect.Top;
					break;
				case ImageAlign.BottomRight:
					x = rect.Right - w;
					y = rect.Bottom - h;
					break;
				// The aligned cases keep the natural size, so the image can extend past rect when
				// it is larger.
				case ImageAlign.Center:
					x = (rect.Right + rect.Left - w) / 2;
					y = (rect.Bottom + rect.Top - h) / 2;
					break;
				case ImageAlign.TopCenter:
					x = rect.X + rect.Width / 2 - w / 2;
					y = rect.Y;
					break;
				case ImageAlign.BottomCenter:
					x = rect.X + rect.Width / 2 - w / 2;
					y = rect.Bottom - h;
					break;
				case ImageAlign.MiddleLeft:
					x = rect.X;
					y = rect.Y + rect.Height / 2 - h / 2;
					break;
				case ImageAlign.MiddleRight:
					x = rect.Right - w;
					y = rect.Y + rect.Height / 2 - h / 2;
					break;
				// Fit keeps the aspect ratio and fills the limiting side, centring on the other
				// axis, with sizes truncated to whole units. For rect 200x100 and a 50x50 image, 2
				// > 1, so h = 100, w = 100 and x = rect.Left + 50.
				case ImageAlign.Fit:
					float xy = rect.Bottom - rect.Top;
					float ax = rect.Right - rect.Left;

					// With a zero-height rect nothing here changes, so x and y stay 0 and the
					// natural size is kept.
					if (xy != 0)
					{
						float yx = ax / xy;
						float box_res = w / h;
						if (yx > box_res)
						{
							h = (int)xy;
							w = (int)(box_res * h);
							y = rect.Top;
							x = (rect.Right + rect.Left - w) / 2;
						}
						else
						{
							w = (int)ax;
							if (box_res != 0)
							{
								h = (int)(w / box_res);
								x = rect.Left;
								y = (rect.Bottom + rect.Top - h) / 2;
							}
						}
					}
					break;
				case ImageAlign.Stretch:
					w = rect.Right - rect.Left;
					h = rect.Bottom - rect.Top;
					x = rect.Left;
					y = rect.Top;
					break;
				// One extra column and row are counted so tiles reach the far edges. Width 250
				// with 100-wide tiles gives 3 columns, and the last tile is not clipped here.
				case ImageAlign.Tile:
					x = rect.Left;
					y = rect.Top;
					colsCount = (int)((rect.Right - rect.Left) / w) + 1;
					rowsCount = (int)((rect.Bottom - rect.Top) / h) + 1;
					break;
			}

			var loc = new PointF(x, y);
			x = loc.X;
			y = loc.Y;

			if (pictAlign != ImageAlign.Tile)
			{
				// Translating to the pivot, rotating, and translating back makes the turn happen
				// about pivot instead of the origin.
				if (rotationAngle != 0)
				{
					graphics.TranslateTransform(pivot.X, pivot.Y);
					graphics.RotateTransform(rotationAngle);
					graphics.TranslateTransform(-pivot.X, -pivot.Y);
				}
				
				graphics.DrawImage(pict, x, y, w, h);
				if (rotationAngle != 0)
				{
					graphics.TranslateTransform(pivot.X, pivot.Y);
					graphics.RotateTransform(-rotationAngle);
					graphics.TranslateTransform(-pivot.X, -pivot.Y);
				}
			}
			else
			{
				// The tiling step uses the natural size rounded up to whole units.
				var rtt = RectangleF.FromLTRB(0, 0, 
					(float)Math.Ceiling((double)pict.Size.Width / (double)pict.HorizontalResolution * graphics.DpiX * graphics.PageScale),
					(float)Math.Ceiling((double)pict.Size.Height / (double)pict.VerticalResolution * graphics.DpiY * graphics.PageScale));
				var r = rtt;
				float imw = r.Width;
				float imh = r.Height;
				
				if (rotationAngle != 0)
				{
					graphics.TranslateTransform(pivot.X, pivot.Y);
					graphics.RotateTransform(rotationAngle);
					graphics.TranslateTransform(-pivot.X, -pivot.Y);
				}

				for (int i = 0; i < colsCount; i++)
					for (int j = 0; j < rowsCount; j++)
						graphics.DrawImage(pict, x + i * imw, y + j * imh, imw, imh);

				if (rotationAngle != 0)
				{
					graphics.TranslateTransform(pivot.X, pivot.Y);
					graphics.RotateTransform(-rotationAngle);
					graphics.TranslateTransform(-pivot.X, -pivot.Y);
				}	
			}
		}

		#endregion Image

		#region Geometry

		/// <summary>
		/// Rounds to the nearest multiple of step, with ties to even. Align(7.5, 5) and Align(12.5,
		/// 5) both give 10, because Round(1.5) and Round(2.5) both give 2. A step of 0 returns
		/// value unchanged.
		/// </summary>
		public static float Align(float value, float step)
		{
			if (step == 0)
				return value;
			else
				return (float)Math.Round(value / step, MidpointRounding.ToEven) * step;
		}

		public static PointF AlignToDevice(PointF point, Graphics g)
		{
			return AlignToDevice(new RectangleF(point, SizeF.Empty), g).Location;
		}

		/// <summary>
		/// Expands rect to whole device pixels by flooring the device top-left, ceiling the device
		/// bottom-right, and mapping both back to world space. A device span of 10.3 to 20.6
		/// becomes 10 to 21.
		/// </summary>
		public static RectangleF AlignToDevice(RectangleF rect, Graphics g)
		{
			PointF[] pts = new PointF[] { new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Bottom) };
			g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pts);

			pts[0].X = (int)Math.Floor(pts[0].X);
			pts[0].Y = (int)Math.Floor(pts[0].Y);

			pts[1].X = (int)Math.Ceiling(pts[1].X);
			pts[1].Y = (int)Math.Ceiling(pts[1].Y);

			g.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, pts);

			return new RectangleF(pts[0].X, pts[0].Y,
				pts[1].X - pts[0].X, pts[1].Y - pts[0].Y);
		}

		public static PointF AlignToDevice(PointF point, IxvoTran.Drawing.IGraphics g)
		{
			return AlignToDevice(new RectangleF(point, SizeF.Empty), g).Location;
		}

		public static RectangleF AlignToDevice(RectangleF rect, IxvoTran.Drawing.IGraphics g)
		{
			PointF[] pts = new PointF[] { new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Bottom) };
			g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pts);

			pts[0].X = (int)Math.Floor(pts[0].X);
			pts[0].Y = (int)Math.Floor(pts[0].Y);

			pts[1].X = (int)Math.Ceiling(pts[1].X);
			pts[1].Y = (int)Math.Ceiling(pts[1].Y);

			g.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, pts);

			return new RectangleF(pts[0].X, pts[0].Y,
				pts[1].X - pts[0].X, pts[1].Y - pts[0].Y);
		}

		/// <summary>
		/// A positive amount moves each channel toward 255 by that fraction of the remaining gap,
		/// and a negative amount moves it toward 0 by that fraction of the channel, with amount
		/// clamped to [-1, 1]. For R = 100, 0.5 gives 177 and -0.5 gives 50. The three-argument
		/// FromArgb returns an opaque colour, so alpha is dropped.
		/// </summary>
		public static Color BrightenColor(Color value, float amount)
		{
			float r = value.R;
			float g = value.G;
			float b = value.B;

			if (amount > 0)
			{
				if (amount > 1)
					amount = 1;

				float rBit = (255 - r) * amount;
				float gBit = (255 - g) * amount;
				float bBit = (255 - b) * amount;

				return Color.FromArgb((int)Math.Min(255, r + rBit),
					(int)Math.Min(255, g + gBit), (int)Math.Min(255, b + bBit));
			}
			else // Clamp the amount to -1 <= amount <= 0
			{
				if (amount < -1)
					amount = -1;

				float rBit = r * amount;
				float gBit = g * amount;
				float bBit = b * amount;

				return Color.FromArgb((int)Math.Max(0, r + rBit),
					(int)Math.Max(0, g + gBit), (int)Math.Max(0, b + bBit));
			}
		}

		/// <summary>
		/// Product name from AssemblyProductAttribute, or a built-in fallback when the attribute is
		/// absent.
		/// </summary>
		public static string GetExecutingAssemblyName()
		{
			System.Reflection.Assembly ass = System.Reflection.Assembly.GetExecutingAssembly();
			object[] assProduct = ass.GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
			string rtcName = "IxvoTran.Reporting for .NET";
			if (assProduct.Length > 0 &&
				assProduct[0] is System.Reflection.AssemblyProductAttribute)
				rtcName = (assProduct[0] as System.Reflection.AssemblyProductAttribute).Product;
			return rtcName;
		}
		public static string GetExecutingAssemblyCompanyName()
		{
			System.Reflection.Assembly ass = System.Reflection.Assembly.GetExecutingAssembly();
			object[] assProduct = ass.GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false);
			string rtcName = "IxvoTran LLC";
			if (assProduct.Length > 0 &&
				assProduct[0] is System.Reflection.AssemblyCompanyAttribute)
				rtcName = (assProduct[0] as System.Reflection.AssemblyCompanyAttribute).Company;
			return rtcName;
		}

		#region Rectangles

		/// <summary>
		/// Edges are compared within 0.00001 rather than by exact float equality.
		/// </summary>
		public static bool SameRectangles(RectangleF a, RectangleF b)
		{
			return Math.Abs(a.Left - b.Left) < 0.00001 && Math.Abs(a.Top - b.Top) < 0.00001
				&& Math.Abs(a.Right - b.Right) < 0.00001 && Math.Abs(a.Bottom - b.Bottom) < 0.00001;
		}

		public static PointF Center(RectangleF value)
		{
			return new PointF(value.X + value.Width / 2, value.Y + value.Height / 2);
		}

		#region Convert

		public static PointF[] RectToPoints(RectangleF rect)
		{
			PointF[] points = new PointF[]
            {
                new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top), 
                new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom)
            };

			return points;
		}

		/// <summary>
		/// Bounding box of exactly the first four points; fewer than four throws
		/// IndexOutOfRangeException.
		/// </summary>
		public static RectangleF PointsToRect(PointF[] points)
		{
			float xMin = Math.Min(points[0].X, Math.Min(points[1].X, Math.Min(points[2].X, points[3].X)));
			float yMin = Math.Min(points[0].Y, Math.Min(points[1].Y, Math.Min(points[2].Y, points[3].Y)));
			float xMax = Math.Max(points[0].X, Math.Max(points[1].X, Math.Max(points[2].X, points[3].X)));
			float yMax = Math.Max(points[0].Y, Math.Max(points[1].Y, Math.Max(points[2].Y, points[3].Y)));

			return RectangleF.FromLTRB(xMin, yMin, xMax, yMax);
		}

		#endregion

		#region Rotate

		/// <summary>
		/// PointF is a struct, so each element is copied out, shifted and written back.
		/// </summary>
		public static void OffsetPoints(PointF[] points, float dx, float dy)
		{
			for (int i = 0; i < points.Length; ++i)
			{
				var p = points[i];
				p.X += dx;
				p.Y += dy;
				points[i] = p;
			}
		}

		public static RectangleF RotateRectAt(RectangleF rect, float angle)
		{
			return RotateRectAt(rect, new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2), angle); 
		}

		/// <summary>
		/// Returns the bounding box of the rotated corners, in degrees about pivot. A 10x20 rect
		/// turned 90 degrees about its centre gives a 20x10 box.
		/// </summary>
		public static RectangleF RotateRectAt(RectangleF rect, PointF pivot, float angle)
		{
			if (angle == 0)
				return rect;

			PointF[] points = RectToPoints(rect);
			RotatePointsAt(points, pivot, angle);

			return PointsToRect(points);
		}

		public static PointF RotatePointAt(PointF point, PointF pivot, float angle)
		{
			PointF[] pts = new PointF[] { point };
			using (Matrix m = new Matrix())
			{
				m.RotateAt(angle, pivot);
				m.TransformPoints(pts);
			}

			return pts[0];
		}

		public static void RotatePointsAt(PointF[] points, PointF pivot, float angle)
		{
			using (Matrix m = new Matrix())
			{
				m.RotateAt(angle, pivot);
				m.TransformPoints(points);
			}
		}

		#endregion	// Rotate

		/// <summary>
		/// Moves every edge outward by its margin. The rectangle 0,0,100,50 with all margins 5
		/// becomes -5,-5,110,60.
		/// </summary>
		public static RectangleF AddMargins(RectangleF rect, Margins m)
		{
			rect.X -= m.Left;
			rect.Width += m.Left + m.Right;
			rect.Y -= m.Top;
			rect.Height += m.Top + m.Bottom;

			return rect;
		}

		/// <summary>
		/// Margins larger than the size give a negative width or height.
		/// </summary>
		public static RectangleF SubtractMargins(RectangleF rect, Margins m)
		{
			rect.X += m.Left;
			rect.Width -= m.Left + m.Right;
			rect.Y += m.Top;
			rect.Height -= m.Top + m.Bottom;

			return rect;
		}

		#endregion	// Rectangles

		#endregion	// Geometry

		#region Properties

		/// <summary>
		/// Determines if a complex property should be serialized.
		/// </summary>
		/// <param name="value">The value of the property</param>
		/// <returns>True if the property should be stored</returns>
		public static bool ShouldSerializeComplex(object value)
		{
			// True as soon as any browsable sub-property reports a value to serialize, and false
			// when none does.
			PropertyDescriptorCollection subProps = TypeDescriptor.GetProperties(value);
			bool subResult = false;

			foreach (PropertyDescriptor subProp in subProps)
			{
				if (subProp.IsBrowsable && subProp.ShouldSerializeValue(value))
				{
					subResult = true;
					break;
				}
			}

			return subResult;
		}

		/// <summary>
		/// Resets the property of the complex object.
		/// </summary>
		/// <param name="value">The value of the property.</param>
		public static void ResetComplex(object value)
		{
			PropertyDescriptorCollection subProps = TypeDescriptor.GetProperties(value);

			foreach (PropertyDescriptor subProp in subProps)
			{
				if (subProp.IsBrowsable && subProp.CanResetValue(value))
					subProp.ResetValue(value);
			}
		}

		#endregion

		#region XML

		/// <summary>
		/// name is an XPath query; no match, or a first match that is not an element, gives null.
		/// </summary>
		public static XmlElement SelectSingleNode(XmlNode parent, string name)
		{
			return parent.SelectSingleNode(name) as XmlElement;
		}

		public static XmlNodeList SelectNodes(XmlNode parent, string name)
		{
			return parent.SelectNodes(name);
		}

		#endregion // XML

		#region Miscellaneous

		public static bool ShouldSerializeProperty(object component, string propertyName)
		{
			// An unknown property name gives false instead of throwing.
			var pd = TypeDescriptor.GetProperties(component)[propertyName];
			if (pd == null)
				return false;

			return pd.ShouldSerializeValue(component);
		}

		/// <summary>
		/// A missing property gives false and default(T); an existing value that is not a T makes
		/// the cast throw.
		/// </summary>
		public static bool TryGetPropertyValue<T>(object component, string propertyName, out T value)
		{
			var pd = TypeDescriptor.GetProperties(component)[propertyName];
			if (pd == null)
			{
				value = default(T);
				return false;
			}

			value = (T)pd.GetValue(component);
			return true;
		}

		public static bool TrySetPropertyValue<T>(object component, string propertyName, T value)
		{
			var pd = TypeDescriptor.GetProperties(component)[propertyName];
			if (pd == null)
				return false;

			pd.SetValue(component, value);

			return true;
		}

		/// <summary>
		/// Counts as numeric any IConvertible that converts to double under invariant culture, so
		/// "3.5" and booleans pass while "abc" fails.
		/// </summary>
		public static bool IsNumeric(object value)
		{
			if (value is IConvertible)
			{
				try
				{
					((IConvertible)value).ToDouble(CultureInfo.InvariantCulture);
					return true;
				}
				catch { }
			}

			return false;
		}

		/// <summary>
		/// Lazy projection over a non-generic IList; a null list yields an empty sequence.
		/// </summary>
		public static IEnumerable<TResult> Select<TResult>(this IList list, Func<object, TResult> selector)
		{
			if (list != null)
			{
				foreach (var item in list)
					yield return selector(item);
			}
		}

		#region ToList

		/// <summary>
		/// A null list gives null, not an empty list, and every item must be IConvertible.
		/// </summary>
		public static IList<double> ToDoubleList(this IList list)
		{
			if (list == null)
				return null;

			return list.Select(item => ToDouble(item)).ToList();
		}

		public static IList<string> ToStringList(this IList list)
		{
			if (list == null)
				return null;

			return list.Select(item => ToString(item)).ToList();
		}

		#endregion	// ToList

		/// <summary>
		/// Invariant culture makes "1.5" parse the same in any locale. A non-IConvertible value
		/// throws InvalidCastException, and null throws NullReferenceException.
		/// </summary>
		public static double ToDouble(object value)
		{
			return ((IConvertible)value).ToDouble(CultureInfo.InvariantCulture);
		}

		public static float ToSingle(object value)
		{
			return ((IConvertible)value).ToSingle(CultureInfo.InvariantCulture);
		}

		public static string ToString(object value)
		{
			if (value == null)
				return null;

			return value.ToString();
		}

		#endregion
	}
}
