namespace DorsaVel.Paneles
{
    public partial class PanelActionLog
    {
    }
}
