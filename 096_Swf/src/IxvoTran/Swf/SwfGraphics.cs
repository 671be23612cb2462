namespace IxvoTran.Swf;

using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxvoTran.Swf.Tools;

/// <summary>
///    Draws text, images and paths into a one-frame SWF movie file, GDI+ style.
/// </summary>
/// <remarks>
///    <para>
///       Coordinates are pixels; the movie is written when the instance is disposed. Text under a
///       rotating or scaling <see cref="Transform"/> is written as a bitmap.
///    </para>
///    <para>
///       The movie's state is kept in <see cref="Settings"/>, which every call points at this
///       instance, so one movie is built at a time.
///    </para>
/// </remarks>
public class SwfGraphics : IDisposable
{
	private readonly RectangleF bounds;
	private readonly Bitmap surfaceImage;
	private readonly System.Drawing.Graphics surface;
	private readonly SwfMovie movie;
	private bool writeHtml;
	private bool disposed;

	/// <summary>
	///    Initializes a new instance of the <see cref="SwfGraphics"/> class that writes a movie
	///    of the given frame to a file.
	/// </summary>
	/// <param name="bounds">The frame of the movie, in pixels.</param>
	/// <param name="filePath">The SWF file to create.</param>
	public SwfGraphics(RectangleF bounds, string filePath)
	{
		this.bounds = bounds;
		// Transform, clip and resolution are kept by a GDI+ surface, which also measures text.
		surfaceImage = new Bitmap(1, 1);
		surface = System.Drawing.Graphics.FromImage(surfaceImage);
		// The writer reads the frame size from the settings while it writes the header.
		Activate();
		movie = new SwfMovie(filePath);
		Activate();
	}

	/// <summary>
	///    Gets or sets whether an HTML page showing the movie is written beside it.
	/// </summary>
	public bool WriteHtml
	{
		get { return writeHtml; }
		set { writeHtml = value; }
	}

	/// <summary>
	///    Gets or sets a copy of the world transform.
	/// </summary>
	public Matrix Transform
	{
		get { return surface.Transform; }
		set { surface.Transform = value; }
	}

	/// <summary>
	///    Gets or sets the clip region, which limits the images drawn.
	/// </summary>
	public Region Clip
	{
		get { return surface.Clip; }
		set { surface.Clip = value; }
	}

	/// <summary>
	///    Gets the bounds of the clip region.
	/// </summary>
	public RectangleF ClipBounds
	{
		get { return surface.ClipBounds; }
	}

	/// <summary>
	///    Gets the GDI+ surface that keeps the state.
	/// </summary>
	internal System.Drawing.Graphics Graphics
	{
		get { return surface; }
	}

	public void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
	{
		Activate();
		movie.AddText(s, font, brush, layoutRectangle, format);
	}

	public void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle)
	{
		Activate();
		movie.AddText(s, font, brush, layoutRectangle);
	}

	public void DrawString(string s, Font font, Brush brush, PointF point, StringFormat format)
	{
		Activate();
		movie.AddText(s, font, brush, point, format);
	}

	public void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format)
	{
		Activate();
		movie.AddText(s, font, brush, x, y, format);
	}

	public void DrawString(string s, Font font, Brush brush, PointF point)
	{
		Activate();
		movie.AddText(s, font, brush, point);
	}

	public void DrawString(string s, Font font, Brush brush, float x, float y)
	{
		Activate();
		movie.AddText(s, font, brush, x, y);
	}

	public void DrawImage(Image image, PointF point)
	{
		Activate();
		movie.AddImage(image, point);
	}

	public void DrawImage(Image image, float x, float y)
	{
		Activate();
		movie.AddImage(image, x, y);
	}

	public void DrawImage(Image image, float x, float y, float width, float height)
	{
		Activate();
		movie.AddImage(image, x, y, width, height);
	}

	public void DrawImage(Image image, RectangleF rect)
	{
		Activate();
		movie.AddImage(image, rect);
	}

	/// <summary>
	///    Draws the outline of a path.
	/// </summary>
	public void DrawPath(Pen pen, GraphicsPath path)
	{
		Activate();
		movie.AddPath(path, pen);
	}

	/// <summary>
	///    Fills the inside of a path.
	/// </summary>
	public void FillPath(Brush brush, GraphicsPath path)
	{
		Activate();
		movie.AddPath(path, brush);
	}

	/// <summary>
	///    Writes the movie (and its HTML page when asked) and closes the file.
	/// </summary>
	public void Dispose()
	{
		if (disposed)
		{
			return;
		}
		disposed = true;

		Activate();
		movie.Dispose();
		surface.Dispose();
		surfaceImage.Dispose();
	}

	private void Activate()
	{
		Settings.current = movie;
		Settings.size = bounds;
		Settings.writeHtml = writeHtml;
		Settings.rotateTransform = surface;
		Settings.Graphics = this;
	}
}
