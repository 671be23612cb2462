using System.Collections.Generic;
using ValmeZo;

namespace BellaLin.View
{
    public partial class BotonVisualizacionAvanzada : BotonesPanelType
    {
        /// <summary>
        /// All of its checking and restore behavior comes from BotonesPanelType.
        /// </summary>
        public BotonVisualizacionAvanzada()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The families that no other button of the ribbon group takes: gauges, funnels, stock
        /// charts, maps, selectors and the scheduler.
        /// </summary>
        protected override IEnumerable<PanelSuperType> SuperTypes
        {
            get
            {
                return new PanelSuperType[] { PanelSuperType.Gauge, PanelSuperType.Funnel, PanelSuperType.Stock, PanelSuperType.Map, PanelSuperType.Selector, PanelSuperType.Scheduler };
            }
        }
    }
}
