using System.ComponentModel;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Options of printed and exported pages. Ported from 139's PrintOptions (the Silverlight
	/// copy) onto the WPF RenderOptions, with the members its WPF callers use.
	/// </summary>
	public class PrintOptions : RenderOptions
	{
		/// <summary>
		/// Initializes a new instance of the PrintOptions class.
		/// </summary>
		public PrintOptions(Diagram diagram)
		{
			this.diagram = diagram;
			// Uniform 48 on every side, matching the Margins DefaultValue.
			margins = new Thickness(48);
			documentName = " - Untitled - ";
			headerFormat = "%D , Page %P";
		}

		Diagram diagram;

		/// <summary>
		/// Creates a copy of these options for the same diagram.
		/// </summary>
		public PrintOptions Clone()
		{
			return MemberwiseClone() as PrintOptions;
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
