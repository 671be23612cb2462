using System;
using System.IO;
using System.Runtime.InteropServices;
using SysDrawing = System.Drawing;
using SysImaging = System.Drawing.Imaging;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.Export
{
	/// <summary>
	/// Used to export a Diagram to a Windows Meta File.
	/// </summary>
	public class WmfExporter
	{
		[DllImport("gdi32.dll")]
		private static extern UInt32 GetEnhMetaFileBits (IntPtr hemf, UInt32 cbBuffer, [Out] byte[] lpbBuffer);

		[DllImport("gdi32.dll")]
		private static extern bool DeleteEnhMetaFile (IntPtr hemf);

		/// <summary>
		/// Initializes a new instance of the WmfExporter class.
		/// </summary>
		public WmfExporter()
		{
			description = "";			
			options = new RenderOptions();
			// Controls are painted by default; callers can change this through RenderOptions
			// before exporting.
			options.PaintControls = true;
		}

		/// <summary>
		/// Exports a Diagram to a file.
		/// </summary>
		/// <param name="diagram">The Diagram to export.</param>
		/// <param name="filePath">The fully qualified file path.</param>
		public void Export (Diagram diagram, string filePath)
		{			
			// File.Create overwrites an existing file at this path.
			using (var fs = File.Create(filePath))
			{
				Export(diagram, fs);
			}
		}

		SysImaging.MetafileFrameUnit ToSysMetafileUnit(System.Drawing.GraphicsUnit unit)
        {
			switch (unit)
			{
				case System.Drawing.GraphicsUnit.Document: return SysImaging.MetafileFrameUnit.Document;
				case System.Drawing.GraphicsUnit.Inch: return SysImaging.MetafileFrameUnit.Inch;
				case System.Drawing.GraphicsUnit.Millimeter: return SysImaging.MetafileFrameUnit.Millimeter;
				case System.Drawing.GraphicsUnit.Pixel: return SysImaging.MetafileFrameUnit.Pixel;
				case System.Drawing.GraphicsUnit.Point: return SysImaging.MetafileFrameUnit.Point;
				// Units with no frame-unit equivalent, such as World or Display, fall back to
				// points.
				default: return SysImaging.MetafileFrameUnit.Point;
			}
		}
			
		/// <summary>
		/// Export a diagram image to a stream.
		/// </summary>
		/// <param name="diagram">A Diagram object.</param>
		/// <param name="stream">A stream to put the metafile image.</param>
		public void Export (Diagram diagram, Stream stream)
		{						
			// Creates a screen-compatible metafile DC
			SysDrawing.Bitmap bmp = new SysDrawing.Bitmap(32, 32, SysDrawing.Imaging.PixelFormat.Format32bppRgb);
			SysDrawing.Graphics graphics = SysDrawing.Graphics.FromImage(bmp);
			IntPtr hdc = graphics.GetHdc();
			// The first metafile is only a probe: its header gives the metafile's DPI, which is
			// compared with the drawing surface's DPI to rescale the bounds for the real metafile
			// below.
			SysImaging.Metafile metafile = new SysImaging.Metafile(hdc, diagram.Bounds, ToSysMetafileUnit(diagram.MeasureUnit.ToGraphicsUnit()), 
				SysImaging.EmfType.EmfPlusDual, this.description);
			options.VisibleRect = diagram.Bounds;
			GdiGraphics g1 = new GdiGraphics(SysDrawing.Graphics.FromImage(metafile));
			SysImaging.MetafileHeader  m1 = metafile.GetMetafileHeader();
			float m1_ScaleX = g1.DpiX / m1.DpiX;
			float m1_ScaleY = g1.DpiY / m1.DpiY;
			// Each edge is rounded up so the frame never cuts off a fractional part of the
			// diagram; e.g. Width 100.2 at scale 1.5 gives 151.
			SysDrawing.Rectangle newsize = new SysDrawing.Rectangle((int)Math.Ceiling(diagram.Bounds.X * m1_ScaleX), (int)Math.Ceiling(diagram.Bounds.Y * m1_ScaleY), 
				(int)Math.Ceiling(diagram.Bounds.Width * m1_ScaleX), (int)Math.Ceiling(diagram.Bounds.Height * m1_ScaleY));			
			metafile.Dispose();
			g1.Dispose();
			
			// Create New Metafile
			metafile = new SysImaging.Metafile(hdc, newsize, ToSysMetafileUnit(diagram.MeasureUnit.ToGraphicsUnit()), SysImaging.EmfType.EmfPlusDual, this.description);
			g1 = new GdiGraphics(SysDrawing.Graphics.FromImage(metafile));
			diagram.MeasureUnit.ApplyTo(g1);
			g1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			diagram.Draw(g1, options, diagram.Bounds, false);						
			g1.Dispose();
						
			SaveMetafile(metafile, stream);

			metafile.Dispose();
            // The screen DC stays borrowed until both metafiles are done, since each one was
            // created against it.
            graphics.ReleaseHdc(hdc);
            graphics.Dispose();
            bmp.Dispose();
        }

        [System.Security.SecuritySafeCritical]
        void SaveMetafile(SysImaging.Metafile m1, Stream s)
		{						
			// GetHenhmetafile leaves the Metafile object unusable for drawing, so this runs only
			// after all drawing is finished and its graphics disposed.
			IntPtr m_E = m1.GetHenhmetafile();
			// Called first with a zero size and null buffer, GetEnhMetaFileBits returns the byte
			// count needed, so the buffer can be sized exactly before the second call fills it.
			uint m_B  = GetEnhMetaFileBits(m_E, 0, null); 
			byte[] wmfByte = new byte[m_B];
			GetEnhMetaFileBits(m_E, m_B, wmfByte);
			try
			{
				s.Write(wmfByte, 0, (int) m_B);
			}
			finally
			{
				DeleteEnhMetaFile(m_E);
			}
		}

		private string description;
		/// <summary>
		/// Image description in paint.
		/// </summary>
		public string Description
		{		
			get { return description; }
			set { description = value; }		
		}

		private RenderOptions options;
		/// <summary>
		/// Used to set various options when rendering.
		/// </summary>
		public RenderOptions RenderOptions
		{
			get { return options; }
		}
	}
}
