using System.Windows;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// What the password window shows: its title, the text above the field and its start size.
    /// </summary>
    public class PanelPasswordFieldOptions
    {
        public string WindowTitle { get; set; }
        public string Information { get; set; }
        public Size StartSize { get; set; } = Size.Empty;
    }
}
