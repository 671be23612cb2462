/*
 * A ribbon split-check button whose SuperTypes holds only Line, so it shows checked while the
 * bound PanelType falls in the line family.
 */
using System.Collections.Generic;
using ValmeZo;

namespace BellaLin.View
{
    public partial class BotonGraficosLineas : BotonesPanelType
    {
        public BotonGraficosLineas()
        {
            InitializeComponent();
        }

        protected override IEnumerable<PanelSuperType> SuperTypes
        {
            get
            {
                return new PanelSuperType[] { PanelSuperType.Line };
            }
        }
    }
}
