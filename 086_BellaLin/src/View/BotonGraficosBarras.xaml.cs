/*
 * A ribbon split-check button whose SuperTypes holds only Bar, so it shows checked while the bound
 * PanelType falls in the bar family.
 */
using System.Collections.Generic;
using ValmeZo;

namespace BellaLin.View
{
    public partial class BotonGraficosBarras : BotonesPanelType
    {
        public BotonGraficosBarras()
        {
            InitializeComponent();
        }

        protected override IEnumerable<PanelSuperType> SuperTypes
        {
            get
            {
                return new PanelSuperType[] { PanelSuperType.Bar };
            }
        }
    }
}
