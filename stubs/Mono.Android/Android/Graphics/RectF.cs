// Stand-in for Android.Graphics.RectF: a float rectangle by its edges.
namespace Android.Graphics
{
	public class RectF : Java.Lang.Object
	{
		public RectF()
		{
		}

		public RectF(float left, float top, float right, float bottom)
		{
			Set(left, top, right, bottom);
		}

		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }

		public float Width() => Right - Left;
		public float Height() => Bottom - Top;

		public void Set(float left, float top, float right, float bottom)
		{
			Left = left; Top = top; Right = right; Bottom = bottom;
		}

		public override string ToString() => $"RectF({Left}, {Top}, {Right}, {Bottom})";
	}
}
