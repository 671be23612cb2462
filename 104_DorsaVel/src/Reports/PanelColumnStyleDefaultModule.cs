using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// The format page of a column's properties, which a program extends with the settings of its
    /// own (BellaLin's PanelSydadexColumnStyleModule). It has no setting of its own to save.
    /// </summary>
    public class PanelColumnStyleDefaultModule : PanelColumnModuleBase
    {
        public QueryColumn Column { get; }

        public PanelColumnStyleDefaultModule(QueryColumn col)
        {
            Column = col;
        }

        public override VistasPropiedadesColumna LinkedView => VistasPropiedadesColumna.Format;

        public override void SaveChanges()
        {
        }
    }
}
