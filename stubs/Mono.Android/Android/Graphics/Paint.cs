// Stand-in for Android.Graphics.Paint with its shaders, path effects and typefaces: plain holders
// of the values a canvas draws with. Text is measured with plain metrics: a glyph is 0.6 of the
// text size wide.
using System;

namespace Android.Graphics
{
	[Flags]
	public enum PaintFlags { AntiAlias = 1, FilterBitmap = 2, Dither = 4 }

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	public class Paint : Java.Lang.Object
	{
		public enum Style { Fill, Stroke, FillAndStroke }

		public enum Align { Left, Center, Right }

		public enum Join { Miter, Round, Bevel }

		Style style;

		public Paint()
		{
			Reset();
		}

		public Paint(Paint paint)
		{
			Set(paint);
		}

		public PaintFlags Flags { get; set; }
		public Color Color { get; set; }
		public bool Dither { get; set; }
		public float StrokeWidth { get; set; }
		public Join StrokeJoin { get; set; }
		public float StrokeMiter { get; set; }
		public Align TextAlign { get; set; }
		public float TextSize { get; set; }
		public Shader Shader { get; private set; }
		public PathEffect PathEffect { get; private set; }
		public Typeface Typeface { get; private set; }

		public bool AntiAlias
		{
			get => (Flags & PaintFlags.AntiAlias) != 0;
			set => Flags = value ? Flags | PaintFlags.AntiAlias : Flags & ~PaintFlags.AntiAlias;
		}

		public void Reset()
		{
			Flags = 0;
			Color = Color.Black;
			style = Style.Fill;
			Dither = false;
			StrokeWidth = 0;
			StrokeJoin = Join.Miter;
			StrokeMiter = 4;
			TextAlign = Align.Left;
			TextSize = 12;
			Shader = null;
			PathEffect = null;
			Typeface = null;
		}

		public void Set(Paint src)
		{
			Flags = src.Flags;
			Color = src.Color;
			style = src.style;
			Dither = src.Dither;
			StrokeWidth = src.StrokeWidth;
			StrokeJoin = src.StrokeJoin;
			StrokeMiter = src.StrokeMiter;
			TextAlign = src.TextAlign;
			TextSize = src.TextSize;
			Shader = src.Shader;
			PathEffect = src.PathEffect;
			Typeface = src.Typeface;
		}

		public Style GetStyle() => style;
		public void SetStyle(Style value) => style = value;
		public Shader SetShader(Shader shader) => Shader = shader;
		public PathEffect SetPathEffect(PathEffect effect) => PathEffect = effect;
		public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;

		public float MeasureText(string text) => text == null ? 0 : 0.6f * TextSize * text.Length;
	}

	public class Typeface : Java.Lang.Object
	{
		Typeface(string familyName, TypefaceStyle style)
		{
			FamilyName = familyName;
			Style = style;
		}

		public string FamilyName { get; }
		public TypefaceStyle Style { get; }

		public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName, style);
	}

	public class PathEffect : Java.Lang.Object
	{
	}

	public class DashPathEffect : PathEffect
	{
		public DashPathEffect(float[] intervals, float phase)
		{
			Intervals = intervals;
			Phase = phase;
		}

		public float[] Intervals { get; }
		public float Phase { get; }
	}

	public class Shader : Java.Lang.Object
	{
		public enum TileMode { Clamp, Repeat, Mirror }

		public Matrix LocalMatrix { get; private set; }

		public void SetLocalMatrix(Matrix localM) => LocalMatrix = localM == null ? null : new Matrix(localM);
	}

	public class LinearGradient : Shader
	{
		public LinearGradient(float x0, float y0, float x1, float y1, Color color0, Color color1, TileMode tile)
			: this(x0, y0, x1, y1, new[] { color0.ToArgb(), color1.ToArgb() }, null, tile)
		{
		}

		public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, TileMode tile)
		{
			if (positions != null && positions.Length != colors.Length)
				throw new ArgumentException("color and position arrays must be of equal length");
			X0 = x0; Y0 = y0; X1 = x1; Y1 = y1;
			Colors = colors;
			Positions = positions;
			Tile = tile;
		}

		public float X0 { get; }
		public float Y0 { get; }
		public float X1 { get; }
		public float Y1 { get; }
		public int[] Colors { get; }
		public float[] Positions { get; }
		public TileMode Tile { get; }
	}

	public class RadialGradient : Shader
	{
		public RadialGradient(float centerX, float centerY, float radius, Color centerColor, Color edgeColor, TileMode tile)
			: this(centerX, centerY, radius, new[] { centerColor.ToArgb(), edgeColor.ToArgb() }, null, tile)
		{
		}

		public RadialGradient(float centerX, float centerY, float radius, int[] colors, float[] stops, TileMode tile)
		{
			if (stops != null && stops.Length != colors.Length)
				throw new ArgumentException("color and position arrays must be of equal length");
			CenterX = centerX; CenterY = centerY; Radius = radius;
			Colors = colors;
			Positions = stops;
			Tile = tile;
		}

		public float CenterX { get; }
		public float CenterY { get; }
		public float Radius { get; }
		public int[] Colors { get; }
		public float[] Positions { get; }
		public TileMode Tile { get; }
	}

	public class BitmapShader : Shader
	{
		public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY)
		{
			Bitmap = bitmap;
			TileX = tileX;
			TileY = tileY;
		}

		public Bitmap Bitmap { get; }
		public TileMode TileX { get; }
		public TileMode TileY { get; }
	}
}
