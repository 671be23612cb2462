using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;

namespace IxvoTran.Diagramming.WinForms
{
	// Joined from 139_IxvoTran/src/Diagramming/PrintOptions.cs (Silverlight copy, a RenderOptions
	// with document name, header format and WPF margins), ported to System.Drawing.Printing: the
	// margins are those of a printed page (hundredths of an inch), and the scale in percent is
	// kept here, as PrintPreviewForm and PagedDiagramView read and reset it, rather than in the
	// core's RenderOptions, whose Scale is a factor.
	/// <summary>
	/// Settings for printing a diagram.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class PrintOptions
	{
		public PrintOptions()
		{
			Reset();
		}

		internal bool ShouldSerialize()
		{
			return Scale != 100 || DocumentName != DefaultDocName ||
				HeaderFormat != DefaultHeaderFormat || !Margins.Equals(new Margins(50, 50, 50, 50));
		}

		internal void Reset()
		{
			Scale = 100;
			DocumentName = DefaultDocName;
			HeaderFormat = DefaultHeaderFormat;
			Margins = new Margins(50, 50, 50, 50);
		}

		/// <summary>
		/// Gets or sets the size of the printed diagram, in percent.
		/// </summary>
		[DefaultValue(100f)]
		[Description("The size of the printed diagram, in percent.")]
		public float Scale { get; set; }

		/// <summary>
		/// Gets or sets the name shown in the print queue and in page headers.
		/// </summary>
		[DefaultValue(DefaultDocName)]
		[Description("This string is displayed in the print queue status window and in page headers.")]
		public string DocumentName { get; set; }

		/// <summary>
		/// Gets or sets the format of page headers: %D stands for the document name, %P for the
		/// page number; an empty format prints no header.
		/// </summary>
		[DefaultValue(DefaultHeaderFormat)]
		[Description("The format of page headers.")]
		public string HeaderFormat { get; set; }

		/// <summary>
		/// Gets or sets the margins of printed pages, in hundredths of an inch.
		/// </summary>
		[Description("The margins for printed pages, in hundredths of an inch.")]
		public Margins Margins { get; set; }

		/// <summary>
		/// Sets <see cref="Scale"/> so that the diagram fits on one page of the document.
		/// </summary>
		public void ScaleToPage(PrintDocument document)
		{
			DiagramPrintDocument diagramDocument = document as DiagramPrintDocument;
			if (diagramDocument == null)
				return;
			RectangleF area = diagramDocument.GetPrintArea();
			SizeF page = diagramDocument.GetPrintableSize();
			if (area.Width <= 0 || area.Height <= 0)
				return;
			float full = Math.Min(page.Width / area.Width, page.Height / area.Height);
			Scale = Math.Max(1, full * 100);
		}

		/// <summary>
		/// Returns the header of a page.
		/// </summary>
		internal string FormatHeader(int page)
		{
			if (string.IsNullOrEmpty(HeaderFormat))
				return "";
			return HeaderFormat.Replace("%D", DocumentName ?? "").Replace("%P", page.ToString());
		}

		internal const string DefaultDocName = " - Untitled - ";
		internal const string DefaultHeaderFormat = "%D , Page %P";
	}
}
