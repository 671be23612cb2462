using DevExpress.Xpf.Bars;

namespace DorsaVel.Controls
{
    /// <summary>
    /// The help menu: about, the global options, then the diagnostic items (session information,
    /// garbage collector).
    /// </summary>
    public class RibbonButtonAyuda : BarSubItem
    {
        public RibbonButtonAyuda()
        {
            Content = Common.Language.Literals.Help;
            Items.Add(HelpOptions.AboutCommand.CrearBarItem());
            Items.Add(HelpOptions.GlobalOptionsCommand.CrearBarItem());
            Items.Add(new BarItemSeparator());
            Items.Add(HelpOptions.SessionInfoCommand.CrearBarItem());
            Items.Add(HelpOptions.RunGarbageCollectorCommand.CrearBarItem());
        }
    }
}
