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

            // s1 is the text after the last separator with the final four characters dropped;
            // s2 is everything before the separator.
            int id1 = filePath.LastIndexOf(ZOA.U(35078));
            int boo = filePath.Length;
            string s1 = filePath.Substring(id1 + 1, boo - (id1 + 5));
            string s2 = id1 < 0 ? string.Empty : filePath.Substring(0, id1);
            DxfWriter conv = new DxfWriter(filePath, diagram, exportTextAsMultiline, exportImages, s1, s2);

            if (!conv.IsInitialized())
            {
                throw new Exception(string.Format(ZOA.U(35321), conv.GetLastError()));
            }

            // If the diagram has no items, the maximum stays at Int32.MinValue and ids start
            // at MinValue+1.
            int num1 = Int32.MinValue;
            foreach (DiagramItem currItem in diagram.Items)
            {
                num1 = Math.Max(num1, currItem.RuntimeIndex);
            }
            conv.SetCurrentId(num1 + 1);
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
