/*
 * Renders diagrams to PDF through SkiaSharp, one PDF per Export call and one or more pages per
 * diagram. The Export overloads create an SKDocument and pass each diagram, or each page of a
 * DiagramDocument in order, to ExportDiagram. ExportDiagram converts a clone to WpfPoint units,
 * picks a scale, and cuts the diagram bounds into tiles sized to the area inside the margins. Each
 * tile becomes a PDF page, with optional header and footer text whose page numbers restart at 1
 * for each diagram. The per-diagram scale values live in fields that DrawHeaderFooter reads, and
 * the shared RenderOptions receives Scale and VisibleRect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IxvoTran.Drawing;
using IxvoTran.Pdf;
using SkiaSharp;
using Rect = Microsoft.Maui.Graphics.Rect;
using Size = Microsoft.Maui.Graphics.Size;

namespace IxvoTran.Diagramming.Export
{
  public class PdfExporter
  {
    private string headerFormat;
    private Font headerFont;
    private string footerFormat;
    private Font footerFont;
    private bool invisibleItems;
    private PageOrientation pageOrientation;
    private AutoScale autoScale;
    private Thickness margins;
    private double scale;
    private readonly RenderOptions renderOptions;
    private PageSize pageSize = PageSize.DiagramSize;
    private Font defaultFont = new Font("Arial", 9, FontStyle.Regular, GraphicsUnit.Point);
    /// <summary>
    /// These four are recomputed at the start of every ExportDiagram call, so values from an
    /// earlier diagram never carry over; DrawHeaderFooter divides by scaleFactor, so it must only
    /// run after ExportDiagram has set it.
    /// </summary>
    private double pointUnit = 1;
    private double scaleFactor = 1;
    private double pageScale = 1;
    private Size paperSize = Empty.Size;

    public PdfExporter()
    {
      // Margins are page coordinates around the content rectangle, and the top and bottom margins
      // are also the space the header and footer text is laid out in.
      margins = new Thickness(48, 48, 48, 48);
      invisibleItems = false;
      // Scale is a percentage: CalculateScale and the DiagramSize branch divide it by 100, so 100
      // draws the diagram 1:1.
      scale = 100.0;

      renderOptions = new RenderOptions {
        EnableGrid = false,
        PaintControls = true
      };
    }

    public void Export(DiagramDocument diagramDoc, string filePath)
    {
      // An empty document returns before the file is opened, so no file is created.
      if (diagramDoc.Pages.Count == 0)
        return;

      SKWStream fileStream = SKFileWStream.OpenStream(filePath);
      SKDocument document = SKDocument.CreatePdf(fileStream);
      foreach (DiagramPage page in diagramDoc.Pages)
        ExportDiagram(page, document);
      // Close must come before Dispose so the PDF is finished while the file stream is still open.
      document.Close();
      fileStream.Dispose();
    }

    public void Export(DiagramDocument diagramDoc, Stream stream)
    {
      if (diagramDoc.Pages.Count == 0)
        return;

      // The caller's stream is written to but not disposed by this method.
      SKDocument document = SKDocument.CreatePdf(stream);
      foreach (DiagramPage page in diagramDoc.Pages)
        ExportDiagram(page, document);
      document.Close();
    }

    public void Export(Diagram diagram, string filePath)
    {
      SKWStream fileStream = SKFileWStream.OpenStream(filePath);
      SKDocument document = SKDocument.CreatePdf(fileStream);
      ExportDiagram(diagram, document);
      document.Close();
      fileStream.Dispose();
    }

    public void Export(Diagram diagram, Stream stream)
    {
      SKDocument document = SKDocument.CreatePdf(stream);
      ExportDiagram(diagram, document);
      document.Close();
    }

    private void ExportDiagram(Diagram diagram, SKDocument document)
    {
      // Unit conversion runs on the clone rather than on the caller's instance.
      diagram = diagram.Clone();
      diagram.ChangeUnit(MeasureUnit.WpfPoint);
      Rect bounds = diagram.Bounds;
      pointUnit = diagram.MeasureUnit.Convert(1, MeasureUnit.Point, null);
      // For PageSize.DiagramSize this falls through to the A4 default, but the page size is
      // replaced further down by the diagram's own extent.
      paperSize = GetPaperSize(PageSize, PageOrientation);
      // The bounds are converted to points before fitting, so they can be compared with the paper
      // size minus the margins.
      scaleFactor = CalculateScale(ScaleRect(pointUnit, bounds),
        paperSize.Width - margins.Width, paperSize.Height - margins.Height);
      renderOptions.Scale = (float)(scaleFactor * 100);
      // With DiagramSize the page grows to fit the diagram, so AutoScale is ignored and only the
      // Scale percentage applies.
      if (PageSize == PageSize.DiagramSize)
      {
        scaleFactor = Scale / 100;
        renderOptions.Scale = (float)Scale;
      }

      int pageNumber = 1;
      // Page points per diagram unit. Example: pointUnit 0.75 and scaleFactor 0.5 give 0.375.
      pageScale = pointUnit * scaleFactor;
      double pageWidth = paperSize.Width;
      double pageHeight = paperSize.Height;
      if (PageSize == PageSize.DiagramSize)
      {
        // Example: bounds 800 wide with pageScale 0.375 and 48 margins on each side give a page
        // 300 + 96 = 396 points wide.
        pageWidth = bounds.Width * pageScale;
        pageHeight = bounds.Height * pageScale;
        pageWidth += margins.Width;
        pageHeight += margins.Height;
      }

      SKRect contentRect = new SKRect(
        (float)margins.Left, (float)margins.Top,
        (float)(pageWidth - margins.Right), (float)(pageHeight - margins.Bottom));
      // Tile size is the content area converted back to diagram units. Example: a 600-point page
      // with 48 margins leaves 504, and 504 / 0.375 gives tiles 1344 units wide.
      double tileWidth = contentRect.Width / pageScale;
      double tileHeight = contentRect.Height / pageScale;

      foreach (Rect tile in GetPageRects(bounds, tileWidth, tileHeight))
      {
        SKCanvas pageCanvas = document.BeginPage((float)pageWidth, (float)pageHeight, contentRect);
        SkiaCanvasEx skiaCanvas = new SkiaCanvasEx();
        skiaCanvas.Canvas = pageCanvas;
        MauiGraphics graphics = new MauiGraphics(skiaCanvas);
        graphics.GraphicsType = GraphicsType.PDF;
        // Scaling and then translating by the tile's negated corner maps that corner to the canvas
        // origin, so only the tile's part of the diagram falls on this page.
        graphics.ScaleTransform(pageScale, pageScale);
        graphics.TranslateTransform(-tile.Left, -tile.Top);
        Rect visibleRect = tile;
        DrawHeaderFooter(graphics, visibleRect, diagram, pageNumber);
        // VisibleRect is overwritten for every tile, so anything set on RenderOptions.VisibleRect
        // by the caller does not survive an export.
        renderOptions.VisibleRect = visibleRect;
        diagram.Draw(graphics, renderOptions, visibleRect, false);
        pageNumber++;
        document.EndPage();
      }
    }

    /// <summary>
    /// Any value without its own case, including DiagramSize, falls back to A4. Landscape swaps
    /// width and height.
    /// </summary>
    private static Size GetPaperSize(PageSize pageSize, PageOrientation orientation)
    {
      Size size;
      switch (pageSize)
      {
        case PageSize.Letter:
          size = PageSizes.Letter;
          break;
        case PageSize.Note:
          size = PageSizes.Note;
          break;
        case PageSize.Legal:
          size = PageSizes.Legal;
          break;
        case PageSize.A0:
          size = PageSizes.A0;
          break;
        case PageSize.A1:
          size = PageSizes.A1;
          break;
        case PageSize.A2:
          size = PageSizes.A2;
          break;
        case PageSize.A3:
          size = PageSizes.A3;
          break;
        case PageSize.A4:
          size = PageSizes.A4;
          break;
        case PageSize.A5:
          size = PageSizes.A5;
          break;
        case PageSize.A6:
          size = PageSizes.A6;
          break;
        case PageSize.B0:
          size = PageSizes.B0;
          break;
        case PageSize.B1:
          size = PageSizes.B1;
          break;
        case PageSize.B2:
          size = PageSizes.B2;
          break;
        case PageSize.B3:
          size = PageSizes.B3;
          break;
        case PageSize.B4:
          size = PageSizes.B4;
          break;
        case PageSize.B5:
          size = PageSizes.B5;
          break;
        default:
          size = PageSizes.A4;
          break;
      }

      if (orientation == PageOrientation.Landscape)
        size = new Size(size.Height, size.Width);

      return size;
    }

    private void DrawHeaderFooter(MauiGraphics graphics, Rect pageRect, Diagram diagram, int pageNumber)
    {
      // One millimetre in diagram units is divided by scaleFactor, so after the page scale the
      // padding stays about one millimetre on paper.
      double padding = Constants.GetMillimeter(diagram.MeasureUnit) / scaleFactor;

      if (!string.IsNullOrEmpty(HeaderFormat))
      {
        // The margin height is converted back to diagram units, because this text is drawn through
        // the same scaled graphics as the diagram.
        double headerHeight = margins.Top / scaleFactor / graphics.UnitScale;
        Rect headerRect = pageRect;
        // The header box sits directly above the tile, in the top margin, and is bottom-aligned so
        // its text sits next to the diagram.
        headerRect.Y -= headerHeight;
        headerRect.Height = headerHeight;
        headerRect = headerRect.Inflate(-padding, -padding);

        StringFormat format = new StringFormat
        {
          Alignment = StringAlignment.Center,
          LineAlignment = StringAlignment.Far
        };
        Font font = HeaderFont ?? defaultFont;
        // The font size is divided by scaleFactor so that, after scaling, the printed text keeps
        // its nominal size.
        font = new Font(font.Name, font.Size / scaleFactor, font.Style, font.Unit);
        // Every "%P" in the format is replaced with the page number.
        string text = HeaderFormat.Replace("%P", pageNumber.ToString());
        graphics.DrawString(text, font, Brushes.Black, headerRect, format);
      }

      if (!string.IsNullOrEmpty(FooterFormat))
      {
        double footerHeight = margins.Bottom / scaleFactor / graphics.UnitScale;
        Rect footerRect = pageRect;
        // The footer box starts at the tile's bottom edge and is top-aligned.
        footerRect.Y = footerRect.Bottom;
        footerRect.Height = footerHeight;
        footerRect = footerRect.Inflate(-padding, -padding);

        StringFormat format = new StringFormat
        {
          Alignment = StringAlignment.Center,
          LineAlignment = StringAlignment.Near
        };
        Font font = FooterFont ?? defaultFont;
        font = new Font(font.Name, font.Size / scaleFactor, font.Style, font.Unit);
        string text = FooterFormat.Replace("%P", pageNumber.ToString());
        graphics.DrawString(text, font, Brushes.Black, footerRect, format);
      }
    }

    private IEnumerable<Rect> GetPageRects(Rect bounds, double tileWidth, double tileHeight)
    {
      if (PageSize == PageSize.DiagramSize)
      {
        yield return bounds;
        yield break;
      }

      // Rounding to three decimals before the ceiling keeps a ratio like 2.0000001 from adding a
      // nearly empty third column, while 2.01 still gives 3.
      int columns = (int)Math.Ceiling(Math.Round(bounds.Width / tileWidth * 1000) / 1000);
      int rows = (int)Math.Ceiling(Math.Round(bounds.Height / tileHeight * 1000) / 1000);
      // Tiles are produced row by row, left to right, which is the order in which pages and their
      // numbers are assigned.
      for (int row = 0; row < rows; row++)
      {
        for (int column = 0; column < columns; column++)
        {
          double x = bounds.X + column * tileWidth;
          double y = bounds.Y + row * tileHeight;
          yield return new Rect(x, y, tileWidth, tileHeight);
        }
      }
    }

    private static Rect ScaleRect(double factor, Rect rect)
    {
      // A uniform scale multiplies every coordinate by factor. Example: a rect 1000 wide with
      // factor 0.75 comes back 750 wide.
      using (MauiMatrix matrix = new MauiMatrix())
      {
        matrix.Scale(factor, factor);
        return matrix.TransformRect(rect);
      }
    }

    private double CalculateScale(Rect bounds, double availableWidth, double availableHeight)
    {
      double result = 1;
      switch (AutoScale)
      {
        case AutoScale.None:
          result = Scale / 100;
          break;
        case AutoScale.FitToWidth:
          // FitToWidth only shrinks: a diagram 1000 wide in 500 available points gets 0.5, and a
          // narrower one keeps 1.
          result = bounds.Width > availableWidth ? availableWidth / bounds.Width : 1;
          break;
        case AutoScale.FitToPage:
        {
          double scaleX = availableWidth / bounds.Width;
          double scaleY = availableHeight / bounds.Height;
          // Example: 1000 by 500 in 500 by 700 available gives scaleX 0.5 and scaleY 1.4, so 0.5
          // is used and the whole diagram fits on one page.
          result = scaleX < scaleY ? scaleX : scaleY;
          break;
        }
        case AutoScale.FitToPageNoUpScale:
        {
          double scaleX = availableWidth / bounds.Width;
          double scaleY = availableHeight / bounds.Height;
          double fit = scaleX < scaleY ? scaleX : scaleY;
          // A fit of 1 or more leaves result at 1, so small diagrams are never enlarged.
          if (fit < 1)
            result = fit;
          break;
        }
      }
      return result;
    }

    public Thickness Margins
    {
      get { return margins; }
      set { margins = value; }
    }

    public AutoScale AutoScale
    {
      get { return autoScale; }
      set { autoScale = value; }
    }

    public double Scale
    {
      get { return scale; }
      set { scale = value; }
    }

    public bool InvisibleItems
    {
      get { return invisibleItems; }
      set { invisibleItems = value; }
    }

    public PageOrientation PageOrientation
    {
      get { return pageOrientation; }
      set { pageOrientation = value; }
    }

    public PageSize PageSize
    {
      get { return pageSize; }
      set { pageSize = value; }
    }

    /// <summary>
    /// These properties pass straight through to the shared RenderOptions instance.
    /// </summary>
    public HyperLinkStyle HyperLinkStyle
    {
      get { return renderOptions.HyperLinkStyle; }
      set { renderOptions.HyperLinkStyle = value; }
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

    /// <summary>
    /// This is the live instance used for drawing; its Scale and VisibleRect are overwritten during
    /// each export.
    /// </summary>
    public RenderOptions RenderOptions
    {
      get { return renderOptions; }
    }

    public string HeaderFormat
    {
      get { return headerFormat; }
      set { headerFormat = value; }
    }

    public Font HeaderFont
    {
      get { return headerFont; }
      set { headerFont = value; }
    }

    public string FooterFormat
    {
      get { return footerFormat; }
      set { footerFormat = value; }
    }

    public Font FooterFont
    {
      get { return footerFont; }
      set { footerFont = value; }
    }
  }
}
