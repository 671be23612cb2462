// AutoScale ported from 065_IxvoTranDiagrammingExport/src/AutoScale.cs (the GDI+ PDF export's),
// for the WPF PdfExporter's AutoScale property.
namespace IxvoTran.Diagramming.Wpf.Export
{
	/// <summary>
	/// Specifies how a diagram is scaled to the exported page.
	/// </summary>
	public enum AutoScale
	{
		None = 0,
		FitToPage = 1,
		FitToPageNoUpScale = 2,
		FitToWidth = 3
	}
}
