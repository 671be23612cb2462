using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using ValmeZo;
using Sydadex.Sql;

namespace DorsaVel
{
    /// <summary>
    /// Prints a view, or exports it to a file the user chooses: as an image it is drawn as it is
    /// shown; the other kinds come from the view itself (IPrintableWithCustomExport) or from its
    /// printable document (IPrintable).
    /// </summary>
    public static class Exportacion
    {
        public static void Imprimir(FrameworkElement element, string documentName)
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
                dialog.PrintVisual(element, documentName);
        }

        /// <summary>
        /// The file written, opened afterwards when abrir is true; null when the user cancelled.
        /// </summary>
        public static FileInfo Exportar(FrameworkElement element, ExportTypes type, string documentName, bool abrir)
        {
            var extension = (FileExtensions)Enum.Parse(typeof(FileExtensions), type.ToString().ToLowerInvariant());
            var file = SaveFileDialog.SelectFile(new SaveFileDialogOptions { Extensions = new[] { extension }, DefaultFileName = documentName + extension.DefaultExtension() });
            if (file == null)
                return null;
            if (element is IPrintableWithCustomExport custom && custom.IsCustomPrintableForType(type))
                custom.CustomExport(type, file);
            else if (type == ExportTypes.PNG)
                element.ObtenerImagen().SaveInto(file);
            else
                Exportar(((IPrintable)element).PrintableLink(), type, file.FullName);
            if (abrir)
                file.Start();
            return file;
        }

        private static void Exportar(DevExpress.Xpf.Printing.LinkBase link, ExportTypes type, string path)
        {
            switch (type)
            {
                case ExportTypes.PDF: link.ExportToPdf(path); break;
                case ExportTypes.RTF: link.ExportToRtf(path); break;
                case ExportTypes.CSV: link.ExportToCsv(path); break;
                case ExportTypes.HTML: link.ExportToHtml(path); break;
                case ExportTypes.XLSX: link.ExportToXlsx(path); break;
                case ExportTypes.XPS: link.ExportToXps(path); break;
            }
        }
    }
}
