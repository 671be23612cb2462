/*
 * Drives a DiagramExporter for one diagram: after null checks and a refresh of runtime indices, it
 * splits the path at the last occurrence of a resource separator, builds the exporter with both
 * parts and the two flags held here, exports every item in list order, then calls Complete.
 */
using System;
using System.Linq;

namespace IxvoTran.Diagramming.Export
{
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
            // Defaults: text goes out as multiline, and images are skipped unless ExportImages is
            // set.
            exportTextAsMultiline = true;
            exportImages = false;
        }

        // Methods

        public void Export(Diagram diagram, string filePath)
        {
            DiagramExporter conv = null;
            try
            {
                if (null == diagram)
                {
                    throw new Exception(ResourceStrings.es(35156));
                }
                if (null == filePath)
                {
                    throw new Exception(ResourceStrings.es(35110));
                }
                diagram.UpdateRuntimeIndices();

                int id1 = filePath.LastIndexOf(ResourceStrings.es(35078));
                int boo = filePath.Length;
                // The part after the last separator loses its final four characters; e.g. a
                // separator at index 10 in a 20-character path gives start 11 and length 5. With
                // no separator it starts at 0. A path too short for this makes Substring throw.
                string s1 = filePath.Substring(id1 + 1, boo - (id1 + 5));
                string s2 = id1 < 0 ? string.Empty : filePath.Substring(0, id1);
                conv = new DiagramExporter(filePath, diagram, exportTextAsMultiline, exportImages, s1, s2);

                if (!conv.IsReady())
                {
                    throw new Exception(string.Format(ResourceStrings.es(35321), conv.GetLastError()));
                }

                // Ids handed out by the exporter begin one past the highest runtime index, so
                // indices 0, 3 and 7 give 8; with no items this passes Int32.MinValue + 1.
                int maxRuntimeIndex = Int32.MinValue;
                foreach (DiagramItem currItem in diagram.Items)
                {
                    maxRuntimeIndex = Math.Max(maxRuntimeIndex, currItem.RuntimeIndex);
                }
                conv.SetCurrentId(maxRuntimeIndex + 1);
                foreach (DiagramItem currItem in diagram.Items)
                {
                    conv.ExportItem(currItem);
                }
                conv.Complete();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Properties

        public bool ExportImages
        {
            get
            {
                return exportImages;
            }
            set
            {
                exportImages = value;
            }
        }
    }
}
