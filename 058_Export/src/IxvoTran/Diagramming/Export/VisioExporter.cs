using System;
using System.Collections.Generic;
#if MAUI
using IxvoTran.Drawing;
#else
using System.Drawing;
#endif

namespace IxvoTran.Diagramming.Export
{
    /// <summary>
    /// Written from its caller (Visio2013Exporter), which stands nowhere else for this platform:
    /// the Visio cell values shared by the Visio exporters. Only the members the 2013 exporter
    /// uses are here. The MAUI flavour's exporter (045) calls the same two members.
    /// </summary>
    internal static class VisioExporter
    {
        /// <summary>
        /// Maps a text alignment to the value of a Visio HorzAlign cell: 0 left, 1 centre, 2 right.
        /// </summary>
        internal static string AlignmentToXmlString(StringAlignment alignment)
        {
            switch (alignment)
            {
                case StringAlignment.Center: return "1";
                case StringAlignment.Far: return "2";
            }

            return "0";
        }

        /// <summary>
        /// Maps arrowhead shapes to the Visio line-end codes of the BeginArrow / EndArrow cells; a
        /// shape missing here takes the exporter's default.
        /// </summary>
        internal static readonly Dictionary<Shape, string> ShapeToHeadStyle = new Dictionary<Shape, string>()
        {
            { ArrowHeads.BowArrow, "1" },
            { ArrowHeads.Arrow, "4" },
            { ArrowHeads.Triangle, "4" },
            { ArrowHeads.Circle, "10" }
        };
    }
}
