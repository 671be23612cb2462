using System.Collections.Generic;
using IxvoTran.Diagramming.Wpf;
using Drarotro.Look.Components.Artifacts;
using Drarotro.Look.Components.Panels;
using Drarotro.Look.Domain;
using Relationship = Drarotro.Look.Domain.Relationship;

namespace Drarotro.Look.Components.Diagram
{
    /// <summary>
    /// Represents an adapter of a <see cref="BarContainerPanel"/> into a <see cref="DiagramItem"/>.
    /// </summary>
    public class BarNodeAdapter : DiagramNodeAdapter, IBarNodeAdapter
    {
        #region Fields
        private LabelContainerPanel _bottomLabelPanel;
        private LabelContainerPanel _topLabelPanel;
        /// <summary>
        /// A list of pairs is used, so one successor can appear more than once with different
        /// relationships, and insertion order is kept.
        /// </summary>
        private IList<KeyValuePair<IBarNodeAdapter, Relationship>> _successorDictionary = new List<KeyValuePair<IBarNodeAdapter, Relationship>>();
        #endregion

        /// <summary>
        /// Creates a new instance of <c>BarNodeAdapter</c>.
        /// </summary>
        /// <param name="aDiagram"></param>
        /// <param name="aContainer"></param>
        public BarNodeAdapter(IxvoTran.Diagramming.Wpf.Diagram aDiagram, BarContainerPanel aContainer) : base(aDiagram, aContainer)
        {
        }

        #region Properties
        /// <summary>
        /// Returns the <see cref="BarContainerPanel"/>
        /// </summary>
        public BarContainerPanel Bar
        {
            // Returns null if the wrapped element is not a BarContainerPanel.
            get { return (this.UIElement as BarContainerPanel); }
        }

        /// <summary>
        /// Gets or sets the bottom <see cref="LabelContainerPanel"/>.
        /// </summary>
        public LabelContainerPanel BottomLabelPanel
        {
            get { return this._bottomLabelPanel; }
            set { this._bottomLabelPanel = value; }
        }

        /// <summary>
        /// Gets or sets the top <see cref="LabelContainerPanel"/>.
        /// </summary>
        public LabelContainerPanel TopLabelPanel
        {
            get { return this._topLabelPanel; }
            set { this._topLabelPanel = value; }
        }

        /// <summary>
        /// Gets or sets the total height of this <see cref="BarNodeAdapter"/>.
        /// </summary>
        public double TotalHeight { get; set; }

        /// <summary>
        /// Gets or sets the total width of this <see cref="BarNodeAdapter"/>.
        /// </summary>
        public double TotalWidth { get; set; }

        /// <summary>
        /// Gets or sets the top panel's height.
        /// </summary>
        public double TopPanelHeight { get; set; }

        /// <summary>
        /// Gets a list of successor <see cref="BarNodeAdapter"/>s target by a link with a specified <see cref="Relationship"/>.
        /// </summary>
        public IList<KeyValuePair<IBarNodeAdapter, Relationship>> Successors
        {
            get { return _successorDictionary; } 
        }

        /// <summary>
        /// Gets the database identifier for the associated Activity, if any.
        /// </summary>
        public int? ActivityId
        {
            // Tag holds the activity id only when it is a boxed int; any other Tag, or null, gives
            // no id.
            get { return (Tag is int) ? ((int) Tag) : (int?) null; }
        }
        #endregion
    }
}
