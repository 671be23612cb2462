/*
 * A ribbon split-check button whose SuperTypes holds only Area, so it shows checked while the
 * bound PanelType falls in the area family.
 */
using System.Collections.Generic;
using ValmeZo;

namespace BellaLin.View
{
    public partial class BotonGraficosAreas : BotonesPanelType
    {
        public BotonGraficosAreas()
        {
            InitializeComponent();
        }

        protected override IEnumerable<PanelSuperType> SuperTypes

        {
            get
            {
                return new PanelSuperType[] { PanelSuperType.Area };
            }
        }
    }
}
