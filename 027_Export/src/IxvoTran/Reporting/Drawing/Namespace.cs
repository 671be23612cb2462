// The namespace of the report drawing surfaces, which ExcelExporter imports; the Excel surface of
// this part, ExcelGraphics, stands at the part's root (global namespace).
namespace IxvoTran.Reporting.Drawing
{
}
