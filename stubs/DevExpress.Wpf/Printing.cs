// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
namespace DevExpress.Xpf.Printing
{
    /// <summary>
    /// A printable document of a control. The stand-in renders no document, so its exports write nothing.
    /// </summary>
    public abstract class LinkBase
    {
        public void ExportToPdf(string filePath) { }
        public void ExportToRtf(string filePath) { }
        public void ExportToCsv(string filePath) { }
        public void ExportToHtml(string filePath) { }
        public void ExportToXlsx(string filePath) { }
        public void ExportToXps(string filePath) { }
    }
}

namespace DevExpress.XtraPrinting { internal static class NamespaceAnchor { } }

namespace DevExpress.XtraPrintingLinks { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraExport { internal static class NamespaceAnchor { } }
