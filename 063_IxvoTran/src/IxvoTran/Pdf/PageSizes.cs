#if MAUI
// 045's MAUI PdfExporter takes these sizes as MAUI sizes (built into IxvoTran.Diagramming.Export, net10.0).
using SizeF = Microsoft.Maui.Graphics.Size;
#else
using System.Drawing;
#endif

namespace IxvoTran.Pdf
{
	/// <summary>
	/// Contains the sizes of common pages in point units (1/72 inch), portrait orientation.
	/// Joined from the Silverlight copy in 150 (Const.PageSizes).
	/// </summary>
	public sealed class PageSizes
	{
		public static readonly SizeF Letter = new SizeF(612, 792);
		public static readonly SizeF Note = new SizeF(540, 720);
		public static readonly SizeF Legal = new SizeF(612, 1008);
		public static readonly SizeF A0 = new SizeF(2380, 3368);
		public static readonly SizeF A1 = new SizeF(1684, 2380);
		public static readonly SizeF A2 = new SizeF(1190, 1684);
		public static readonly SizeF A3 = new SizeF(842, 1190);
		public static readonly SizeF A4 = new SizeF(595, 842);
		public static readonly SizeF A5 = new SizeF(421, 595);
		public static readonly SizeF A6 = new SizeF(297, 421);
		public static readonly SizeF B0 = new SizeF(2836, 4008);
		public static readonly SizeF B1 = new SizeF(2004, 2836);
		public static readonly SizeF B2 = new SizeF(1418, 2004);
		public static readonly SizeF B3 = new SizeF(1002, 1418);
		public static readonly SizeF B4 = new SizeF(709, 1002);
		public static readonly SizeF B5 = new SizeF(501, 709);

		private PageSizes()
		{
		}
	}
}
