/*
 * A ribbon split-check button whose SuperTypes holds only PointsXY, so it shows checked while the
 * bound PanelType falls in the scatter family.
 */
using System.Collections.Generic;
using ValmeZo;

namespace BellaLin.View
{
    public partial class BotonGraficosDispersion : BotonesPanelType
    {
        public BotonGraficosDispersion()
        {
            InitializeComponent();
        }

        protected override IEnumerable<PanelSuperType> SuperTypes
        {
            get
            {
                return new PanelSuperType[] { PanelSuperType.PointsXY };
            }
        }
    }
}
