/*
 * A ribbon split-check button whose SuperTypes holds only Pie, so it shows checked while the bound
 * PanelType falls in the pie family.
 */
using System.Collections.Generic;
using ValmeZo;

namespace BellaLin.View
{
    public partial class BotonGraficosCircular : BotonesPanelType
    {
        public BotonGraficosCircular()
        {
            InitializeComponent();
        }

        protected override IEnumerable<PanelSuperType> SuperTypes
        {
            get
            {
                return new PanelSuperType[] { PanelSuperType.Pie };
            }
        }
    }
}
