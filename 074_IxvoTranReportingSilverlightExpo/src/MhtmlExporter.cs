/*
 * Lays out a report with the configured page size, orientation and margins. It then renders every
 * page into a new MhtmlRenderTarget and saves that target as MHTML, to either a file path or a
 * stream.
 */
using System.IO;
using System.Windows;

namespace IxvoTran.Reporting.Silverlight.Export
{
	public class MhtmlExporter
	{
		public MhtmlExporter()
		{
			this.PageSize = new Size(816, 1056); //8.5"x11"@96dpi
			this.PageOrientation = PageOrientation.Portrait;
			this.Margins = new Thickness(48); //0.5"@96dpi
		}

		public void Export(Report report, string filePath)
		{
			ReportLayout layout = report.Layout(this.PageSize, this.Margins, this.PageOrientation);

			// The file name without its extension becomes the title, which Save writes as the
			// Subject header; the stream overload leaves Title unset.
			MhtmlRenderTarget target = new MhtmlRenderTarget
			{
				Title = Path.GetFileNameWithoutExtension(filePath)
			};

			layout.RenderAllPages(target);
			target.Save(filePath);
		}

		public void Export(Report report, Stream stream)
		{
			ReportLayout layout = report.Layout(this.PageSize, this.Margins, this.PageOrientation);

			MhtmlRenderTarget target = new MhtmlRenderTarget();

			layout.RenderAllPages(target);
			target.Save(stream);
		}

		public Size PageSize { get;set; }

		public PageOrientation PageOrientation { get;set; }

		public Thickness Margins { get;set; }
	}
}
