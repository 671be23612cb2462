// AutoScale ported from 045_Export/src/IxvoTran/Diagramming/Export/Enums.cs (the MAUI export's
// enums), the one enum of that file PdfExporter uses. That file is not linked whole: its
// PageOrientation and PageSize would hide IxvoTran.Pdf's in this namespace, and PdfExporter's
// fields and PageSize.Scaling need IxvoTran.Pdf's.
namespace IxvoTran.Diagramming.Export

{

    /// <summary>
    /// Every member has an explicit value, so adding or reordering members never changes the
    /// numbers stored for existing ones.
    /// </summary>
    public enum AutoScale

    {

        None = 0,

        FitToPage = 1,

        FitToPageNoUpScale = 2,

        FitToWidth = 3

    }

}
