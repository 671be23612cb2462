using Microsoft.Maui.Graphics;
namespace IxvoTran
{
	/// <summary>
	/// Provides empty values for common MAUI primitive data types.
	/// </summary>
	public static class Empty
	{
		/// <summary>
		/// Gets the transparent color.
		/// </summary>
		public static Color Color
		{
			// Each getter builds a new value, so callers can change the result without affecting
			// later reads.
			get { return Color.FromRgba(0, 0, 0, 0); }
		}


		/// <summary>
		/// Gets the <see cref="Point"/> structure at Point(0, 0).
		/// </summary>
		public static Point Point
		{
			// A new struct is returned on every read.
			get { return new Point(0, 0); }
		}


		/// <summary>
		/// Gets the <see cref="Size"/> structure at Size(0, 0).
		/// </summary>
		public static Size Size
		{
			get { return new Size(0, 0); }
		}


		/// <summary>
		/// Gets the <see cref="Rect"/> structure at Rect(0, 0, 0, 0).
		/// </summary>
		public static Rect Rect
		{
			// A zero-size rectangle at the origin.
			get { return new Rect(0, 0, 0, 0); }
		}
	}
}
