using System;
using A;

namespace IxvoTran.Diagramming.Wpf.DxfExport
{
    /// <summary>
    /// Exports a diagram to an AutoCAD DXF file. Ported from 101's DxfExporter (the GDI+ copy;
    /// the WPF one stood in no part) onto the WPF DXF writer (A.DxfWriter); its texts are looked
    /// up, as in 101, in a hidden table: the part's ZOA, under 101's ids.
    /// </summary>
    public class DxfExporter
    {
        private bool exportTextAsMultiline;
        private bool exportImages;

        public bool ExportTextAsMultiline
        {
            get { return exportTextAsMultiline; }
            set { exportTextAsMultiline = value; }
        }

        // Constructor

        public DxfExporter()
        {
            exportTextAsMultiline = true;
            exportImages = false;
        }

        // Methods

        public void Export(Diagram diagram, string filePath)
        {
            if (null == diagram)
            {
                throw new Exception(ZOA.U(35156));
            }
            if (null == filePath)
            {
                throw new Exception(ZOA.U(35110));
            }
            diagram.UpdateRuntimeIndices();

            // baseName is the text after the last separator with the final four characters dropped;
            // directory is everything before the separator.
            int separatorIndex = filePath.LastIndexOf(ZOA.U(35078));
            int pathLength = filePath.Length;
            string baseName = filePath.Substring(separatorIndex + 1, pathLength - (separatorIndex + 5));
            string directory = separatorIndex < 0 ? string.Empty : filePath.Substring(0, separatorIndex);
            DxfWriter conv = new DxfWriter(filePath, diagram, exportTextAsMultiline, exportImages, baseName, directory);

            if (!conv.IsInitialized())
            {
                throw new Exception(string.Format(ZOA.U(35321), conv.GetLastError()));
            }

            // If the diagram has no items, the maximum stays at Int32.MinValue and ids start
            // at MinValue+1.
            int maxIndex = Int32.MinValue;
            foreach (DiagramItem currItem in diagram.Items)
            {
                maxIndex = Math.Max(maxIndex, currItem.RuntimeIndex);
            }
            conv.SetCurrentId(maxIndex + 1);
            foreach (DiagramItem currItem in diagram.Items)
            {
                conv.ExportItem(currItem);
            }
            // Close writes the file, only after every item has been exported.
            conv.Close();
        }

        // Properties

        public bool ExportImages
        {
            get { return exportImages; }
            set { exportImages = value; }
        }
    }
}
