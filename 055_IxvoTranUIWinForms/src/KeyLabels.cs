namespace IxvoTran.UI.WinForms
{
    // Ported from the WPF keyboard's KeyLabels (090), which its platforms fill per culture.
    /// <summary>
    /// The texts one key types in a culture: without modifiers (Lower), with Shift, with AltGr
    /// (Alt) and with Caps Lock. Set for a culture with VirtualKeyboard.SetKeyLabels; they
    /// replace the labels the system layout gives for that key.
    /// </summary>
    public class KeyLabels
    {
        /// <summary>Gets or sets the virtual key code the labels belong to.</summary>
        public int VirtualKey { get; set; }

        /// <summary>Gets or sets the text typed without modifiers.</summary>
        public string Lower { get; set; }

        /// <summary>Gets or sets the text typed with Shift.</summary>
        public string Shift { get; set; }

        /// <summary>Gets or sets the text typed with AltGr.</summary>
        public string Alt { get; set; }

        /// <summary>Gets or sets the text typed while Caps Lock is on.</summary>
        public string Caps { get; set; }
    }
}
