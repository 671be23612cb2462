/*
 * A ribbon split-check button whose SuperTypes holds only Table, so it shows checked while the
 * bound PanelType falls in that family.
 */
using System.Collections.Generic;
using ValmeZo;

namespace BellaLin.View
{
    public partial class BotonTablas : BotonesPanelType
    {
        public BotonTablas()
        {
            InitializeComponent();
        }

        protected override IEnumerable<PanelSuperType> SuperTypes
        {
            get
            {
                return new PanelSuperType[] { PanelSuperType.Table };
            }
        }
    }
}
