/*
 * Writes one diagram as a single SVG image sized to its bounds in WpfPoint units, drawing a
 * converted clone through a translated MauiGraphics onto a SkiaSharp SVG canvas. It has no paging,
 * margins or header and footer.
 */
using System.IO;
using IxvoTran.Drawing;
using SkiaSharp;
using Rect = Microsoft.Maui.Graphics.Rect;

namespace IxvoTran.Diagramming.Export
{
  public class SvgExporter
  {
    private bool invisibleItems;
    private readonly RenderOptions renderOptions;
    private Font defaultFont = new Font("Arial", 9, FontStyle.Regular, GraphicsUnit.Point);
    private double scaleFactor = 1;

    public SvgExporter()
    {
      renderOptions = new RenderOptions {
        EnableGrid = false,
        PaintControls = true
      };
    }

    public void Export(Diagram diagram, string filePath)
    {
      // The file overload disposes the stream it creates. The Stream overload leaves the caller's
      // stream open.
      using (FileStream fileStream = File.Create(filePath))
      {
        Export(diagram, fileStream);
      }
    }

    public void Export(Diagram diagram, Stream stream)
    {
      diagram = diagram.Clone();
      diagram.ChangeUnit(MeasureUnit.WpfPoint);
      Rect bounds = diagram.Bounds;
      // scaleFactor is fixed at 1, so a diagram 800 by 600 units gives an 800 by 600 SVG.
      scaleFactor = 1;
      double width = bounds.Width * scaleFactor;
      double height = bounds.Height * scaleFactor;

      SKCanvas svgCanvas = SKSvgCanvas.Create(SKRect.Create((float)width, (float)height), stream);
      SkiaCanvasEx skiaCanvas = new SkiaCanvasEx();
      skiaCanvas.Canvas = svgCanvas;
      MauiGraphics graphics = new MauiGraphics(skiaCanvas);
      graphics.ScaleTransform(scaleFactor, scaleFactor);
      graphics.TranslateTransform(-bounds.Left, -bounds.Top);
      Rect visibleRect = bounds;
      renderOptions.VisibleRect = visibleRect;
      diagram.Draw(graphics, renderOptions, visibleRect, false);
      // Disposing the canvas completes the SVG output, so this must happen before the caller reads
      // or closes the stream.
      svgCanvas.Flush();
      svgCanvas.Dispose();
    }

    public bool InvisibleItems
    {
      get { return invisibleItems; }
      set { invisibleItems = value; }
    }

    public bool EnableBackground
    {
      get { return renderOptions.EnableBackground; }
      set { renderOptions.EnableBackground = value; }
    }

    public bool EnableGrid
    {
      get { return renderOptions.EnableGrid; }
      set { renderOptions.EnableGrid = value; }
    }

    public RenderOptions RenderOptions
    {
      get { return renderOptions; }
    }
  }
}
