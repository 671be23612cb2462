using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// A print document that prints the content of a diagram at the scale of
	/// <see cref="PrintOptions"/>, over as many pages as it takes, with a header on each page.
	/// </summary>
	/// <remarks>Written for the view's Print and PrintPreview (PrintPreviewForm previews it and
	/// PrintOptions.ScaleToPage measures it).</remarks>
	internal class DiagramPrintDocument : PrintDocument
	{
		public DiagramPrintDocument(Diagram diagram, PrintOptions options)
		{
			this.diagram = diagram;
			this.options = options;
			DocumentName = options.DocumentName;
			DefaultPageSettings.Margins = options.Margins;
		}

		/// <summary>
		/// Returns the part of the diagram that is printed, in the diagram's unit.
		/// </summary>
		internal RectangleF GetPrintArea()
		{
			RectangleF area = diagram.GetContentBounds(false, false);
			return area.Width > 0 && area.Height > 0 ? area : diagram.Bounds;
		}

		/// <summary>
		/// Returns the size of the printable part of a page (without margins and header), in the
		/// diagram's unit at 100 percent.
		/// </summary>
		internal SizeF GetPrintableSize()
		{
			PageSettings settings = DefaultPageSettings;
			Rectangle bounds = GetPageBounds(settings);
			float width = bounds.Width - settings.Margins.Left - settings.Margins.Right;
			float height = bounds.Height - settings.Margins.Top - settings.Margins.Bottom - HeaderHeight;
			// Page sizes are in hundredths of an inch.
			float perInch = InternalUtils.ConvertUnits(1, MeasureUnit.Inch, diagram.MeasureUnit);
			return new SizeF(Math.Max(1, width) / 100 * perInch, Math.Max(1, height) / 100 * perInch);
		}

		private static Rectangle GetPageBounds(PageSettings settings)
		{
			PaperSize paper = settings.PaperSize;
			int width = paper != null && paper.Width > 0 ? paper.Width : 850;
			int height = paper != null && paper.Height > 0 ? paper.Height : 1100;
			return settings.Landscape ? new Rectangle(0, 0, height, width) : new Rectangle(0, 0, width, height);
		}

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			page = 0;
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			PrintPage(e);
		}

		/// <summary>
		/// Prints the next page within the margin bounds of the event: the part of the diagram
		/// that falls on it and its header.
		/// </summary>
		internal void PrintPage(PrintPageEventArgs e)
		{
			RectangleF area = GetPrintArea();
			// Margin bounds are in hundredths of an inch.
			float perInch = InternalUtils.ConvertUnits(1, MeasureUnit.Inch, diagram.MeasureUnit);
			SizeF printable = new SizeF(e.MarginBounds.Width / 100f * perInch,
				Math.Max(1, e.MarginBounds.Height - HeaderHeight) / 100f * perInch);
			float scale = Math.Max(options.Scale, 1) / 100f;
			// The part of the diagram one page holds, in the diagram's unit.
			SizeF tile = new SizeF(printable.Width / scale, printable.Height / scale);
			int columns = Math.Max(1, (int)Math.Ceiling(area.Width / tile.Width));
			int rows = Math.Max(1, (int)Math.Ceiling(area.Height / tile.Height));
			int column = page % columns, row = page / columns;
			RectangleF part = new RectangleF(area.X + column * tile.Width, area.Y + row * tile.Height,
				tile.Width, tile.Height);

			Graphics g = e.Graphics;
			GraphicsState state = g.Save();
			string header = options.FormatHeader(page + 1);
			if (header.Length > 0)
				using (Font font = new Font("Arial", 8))
					g.DrawString(header, font, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top);

			g.PageUnit = GraphicsUnit.Display;
			g.TranslateTransform(e.MarginBounds.Left, e.MarginBounds.Top + HeaderHeight);
			g.IntersectClip(new RectangleF(0, 0, e.MarginBounds.Width, e.MarginBounds.Height - HeaderHeight));
			g.ScaleTransform(100 / perInch * scale, 100 / perInch * scale);
			g.TranslateTransform(-part.X, -part.Y);

			RenderOptions renderOptions = new RenderOptions();
			renderOptions.RenderTarget = RenderTarget.Printer;
			renderOptions.VisibleRect = part;
			diagram.Draw(new GdiGraphics(g), renderOptions, part, false);
			g.Restore(state);

			page++;
			e.HasMorePages = page < columns * rows;
		}

		/// <summary>
		/// The height of the page header, in hundredths of an inch.
		/// </summary>
		private const float HeaderHeight = 20;

		private readonly Diagram diagram;
		private readonly PrintOptions options;
		private int page;
	}
}
