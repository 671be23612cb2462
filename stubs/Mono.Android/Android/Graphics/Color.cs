// Stand-in for Android.Graphics.Color: a 32-bit ARGB colour.
namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;

		public Color(int argb)
		{
			this.argb = argb;
		}

		public Color(byte r, byte g, byte b, byte a)
		{
			argb = (a << 24) | (r << 16) | (g << 8) | b;
		}

		public byte A => (byte)(argb >> 24);
		public byte R => (byte)(argb >> 16);
		public byte G => (byte)(argb >> 8);
		public byte B => (byte)argb;

		public int ToArgb() => argb;

		public static Color Black => new Color(unchecked((int)0xFF000000));
		public static Color White => new Color(unchecked((int)0xFFFFFFFF));
		public static Color Transparent => new Color(0);

		public override string ToString() => $"#{argb:X8}";
	}
}
