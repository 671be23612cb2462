/*
 * Describes one bar node in a chart: a bar panel with label panels above and below it, a settable
 * overall size, and outgoing links to other nodes.
 */
using Drarotro.Look.Domain;
using Drarotro.Look.Data.Interfaces;
using System.Collections.Generic;
using Drarotro.Look.Components.Panels;

namespace Drarotro.Look.Components.Artifacts
{
    public interface IBarNodeAdapter
    {
        BarContainerPanel Bar { get; }
        LabelContainerPanel TopLabelPanel { get; }
        LabelContainerPanel BottomLabelPanel { get; }
        double TotalHeight { get; set; }
        double TotalWidth { get; set; }
        /// <summary>
        /// Each successor is paired with the Relationship that links it to this node.
        /// </summary>
        IList<KeyValuePair<IBarNodeAdapter, Relationship>> Successors { get; }
        /// <summary>
        /// Nullable, so a node may carry no activity id.
        /// </summary>
        int? ActivityId { get; }
    }
}
