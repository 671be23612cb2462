/*
 * Describes the main Gantt panel. It holds artifacts, points back to its owning GanttBase, and can
 * refresh, print, save, preview into a stream and route all links.
 */
using Drarotro.Look.Components.Artifacts;
using Drarotro.Look.Constants;
using Drarotro.Look.Data.Interfaces;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Drarotro.Look.Components
{
    public interface IGanttMainPanel
    {
        /// <summary>
        /// A non-generic IList, so its items are not typed as IArtifact.
        /// </summary>
        IList Artifacts { get; }
        GanttBase ParentGantt { get; set; }
        bool AdjustPageBreaks { get; set; }
        void Refresh();
        void Print(string title, bool doShow);
        void Save(string filename);
        void PrintPreview(string title, bool doShow, System.IO.Stream stream);
        /// <summary>
        /// A System.Drawing float size, unlike the WPF types used elsewhere.
        /// </summary>
        System.Drawing.SizeF PrintableSize { get; }
        void RouteAllLinks();
    }
}
