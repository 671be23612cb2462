using Android.Graphics;
using IxvoTran.Drawing;
using Xamarin.Forms;
using Layout = Android.Text.Layout;

namespace IxvoTran.Common.Android
{
	/// <summary>
	/// Conversions between the Xamarin.Forms and IxvoTran.Drawing types and the Android ones.
	/// </summary>
	public static class AndroidUtilities
	{
		public static RectF ToRectF(double x, double y, double width, double height)
		{
			return new RectF((float)x, (float)y, (float)(x + width), (float)(y + height));
		}

		public static RectF ToRectF(this Rectangle rect)
		{
			return ToRectF(rect.X, rect.Y, rect.Width, rect.Height);
		}

		public static Rectangle ToRectangle(this RectF rect)
		{
			return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
		}

		public static Layout.Alignment ToLayoutAlignment(HorizontalAlignment alignment)
		{
			switch (alignment)
			{
				case HorizontalAlignment.Center:
					return Layout.Alignment.AlignCenter;
				case HorizontalAlignment.Right:
					return Layout.Alignment.AlignOpposite;
				default:
					return Layout.Alignment.AlignNormal;
			}
		}

		public static Paint.Join ToStrokeJoin(LineJoin lineJoin)
		{
			switch (lineJoin)
			{
				case LineJoin.Round:
					return Paint.Join.Round;
				case LineJoin.Bevel:
					return Paint.Join.Bevel;
				default:
					return Paint.Join.Miter;
			}
		}
	}
}
