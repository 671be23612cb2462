namespace DorsaVel.Paneles
{
    /// <summary>
    /// How PanelTexto shows its text.
    /// </summary>
    public class PanelTextOptions
    {
        public string Title { get; set; }
        public bool UseTextWrap { get; set; }
        public bool ShowHorizontalScrollBar { get; set; } = true;
        /// <summary>
        /// Whether the text is shown in a monospaced font (code, logs, stack traces).
        /// </summary>
        public bool Monospaced { get; set; }
    }
}
