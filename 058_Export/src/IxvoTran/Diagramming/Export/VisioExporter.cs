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
    /// uses are here. The MAUI flavour's exporter (045) calls the same two members by other names.
    /// </summary>
    internal static class VisioExporter
    {
        /// <summary>
        /// Maps a text alignment to the value of a Visio HorzAlign cell: 0 left, 1 centre, 2 right.
        /// </summary>
#if MAUI
        internal static string AlignmentToXmlString(StringAlignment alignment)
#else
        internal static string lp(StringAlignment alignment)
#endif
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
#if MAUI
        internal static readonly Dictionary<Shape, string> shape_to_head_style = new Dictionary<Shape, string>()
#else
        internal static readonly Dictionary<Shape, string> jz = new Dictionary<Shape, string>()
#endif
        {
            { ArrowHeads.BowArrow, "1" },
            { ArrowHeads.Arrow, "4" },
            { ArrowHeads.Triangle, "4" },
            { ArrowHeads.Circle, "10" }
        };
    }
}
