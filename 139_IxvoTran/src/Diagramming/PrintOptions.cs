/*
 * Holds a diagram's print settings: the scale from RenderOptions plus a document name, page-header
 * format and margins. The constructor takes defaults from LocalResources and a 48-point margin;
 * IsChanged and Reset cover scale, name and header, not Margins.
 */
using System.Windows;
using System.ComponentModel;

namespace IxvoTran.Diagramming
{
	public class PrintOptions : RenderOptions
	{
		public PrintOptions(Diagram diagram)
		{
			this.diagram = diagram;
			// Thickness(48) sets left, top, right and bottom all to 48.
			margins = new Thickness(48);
			documentName = LocalResources.DefaultDocName;
			headerFormat = LocalResources.DefaultHeaderFormat;
		}

		Diagram diagram;

		public PrintOptions Clone()
		{
			// MemberwiseClone copies fields shallowly, so the clone shares the same Diagram
			// reference.
			return MemberwiseClone() as PrintOptions;
		}

		internal bool IsChanged()
		{
			// Scale is compared exactly, so 100.5 counts as changed.
			return Scale != 100 || DocumentName != LocalResources.DefaultDocName ||
				HeaderFormat != LocalResources.DefaultHeaderFormat;
		}

		internal void Reset()
		{
			Scale = 100;
			DocumentName = LocalResources.DefaultDocName;
			HeaderFormat = LocalResources.DefaultHeaderFormat;
		}
		
		string documentName;

		[DefaultValue(" - Untitled - ")]
		[Description("This string is displayed in the print queue status window and in page headers.")]
		public string DocumentName
		{
			get { return documentName; }
			set { documentName = value; }
		}

		string headerFormat;

		[DefaultValue("%D , Page %P")]
		[Description("The format of page headers.")]
		public string HeaderFormat
		{
			get { return headerFormat; }
			set { headerFormat = value; }
		}

		Thickness margins;

		[DefaultValue(typeof(Thickness), "48")]
		[Description("The margins for printed pages, measured in WPF points")]
		public Thickness Margins
		{
			get { return margins; }
			set { margins = value; }
		}
	}
}
