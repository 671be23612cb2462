// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
namespace DevExpress.Xpf.Printing
{
    public abstract class LinkBase { }

    public enum ExportTypes { Pdf, Xls, Xlsx, Csv, Html, Image, Rtf, Text, Mht, Xps, Docx }
}

namespace DevExpress.XtraPrinting { internal static class NamespaceAnchor { } }

namespace DevExpress.XtraPrintingLinks { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraExport { internal static class NamespaceAnchor { } }
