using Android.Graphics;
using IxvoTran.Drawing;
using Xamarin.Forms.Platform.Android;

namespace IxvoTran.Common.Android
{
	/// <summary>
	/// Makes the 8 by 8 pattern tiles of the hatch styles.
	/// </summary>
	internal static class HatchStyles
	{
		private const int Size = 8;

		public static Bitmap GetBitmap(HatchStyle style, Xamarin.Forms.Color foreground, Xamarin.Forms.Color background)
		{
			var bitmap = Bitmap.CreateBitmap(Size, Size, Bitmap.Config.Argb8888);
			int fore = foreground.ToAndroid().ToArgb();
			bitmap.EraseColor(background.ToAndroid().ToArgb());

			for (int y = 0; y < Size; y++)
			{
				for (int x = 0; x < Size; x++)
				{
					if (IsForeground(style, x, y))
						bitmap.SetPixel(x, y, fore);
				}
			}

			return bitmap;
		}

		private static bool IsForeground(HatchStyle style, int x, int y)
		{
			switch (style)
			{
				case HatchStyle.Horizontal:
					return y == 0;
				case HatchStyle.Vertical:
					return x == 0;
				case HatchStyle.ForwardDiagonal:
					return x == y;
				case HatchStyle.BackwardDiagonal:
					return x == Size - 1 - y;
				case HatchStyle.Cross:
					return x == 0 || y == 0;
				case HatchStyle.DiagonalCross:
					return x == y || x == Size - 1 - y;
				default:
					return false;
			}
		}
	}
}
