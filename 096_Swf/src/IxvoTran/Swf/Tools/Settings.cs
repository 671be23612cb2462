namespace IxvoTran.Swf.Tools;

using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
///    The state of the movie being written; <see cref="SwfGraphics"/> sets it before each call
///    into the movie, and the tags read it while they are built.
/// </summary>
internal static class Settings
{
	/// <summary>The movie that new tags register with.</summary>
	public static SwfMovie current;

	/// <summary>The frame of the movie, in pixels.</summary>
	public static RectangleF size;

	/// <summary>Whether saving the movie also writes an HTML page beside it.</summary>
	public static bool writeHtml;

	/// <summary>The GDI+ surface that keeps the transform, clip and resolution.</summary>
	public static System.Drawing.Graphics rotateTransform;

	/// <summary>The drawing surface the movie is made through.</summary>
	public static SwfGraphics Graphics;

	/// <summary>
	///    Gets whether the current transform rotates, skews or scales; text is then drawn as a
	///    bitmap.
	/// </summary>
	public static bool IsRotatedOrScaled
	{
		get
		{
			using (Matrix matrix = rotateTransform.Transform)
			{
				float[] e = matrix.Elements;
				return e[0] != 1 || e[1] != 0 || e[2] != 0 || e[3] != 1;
			}
		}
	}

	/// <summary>
	///    Gets the pixels per world unit of the surface (page unit and page scale).
	/// </summary>
	public static float GraphicsFactor
	{
		get
		{
			return Units.Convert(rotateTransform.PageScale, rotateTransform.PageUnit, GraphicsUnit.Pixel, rotateTransform.DpiY);
		}
	}

	/// <summary>
	///    Gets the vertical resolution of the surface.
	/// </summary>
	public static float DpiY
	{
		get
		{
			return rotateTransform.DpiY;
		}
	}
}
