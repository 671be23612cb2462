namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// The texts a virtual key types in the current input language: without modifiers, with Shift,
    /// with AltGr, with Caps Lock, and (Cases) with the modifiers that are locked now. A text is
    /// null where the key types nothing.
    /// </summary>
    internal struct KeyStates
    {
        public string NormalCase;
        public string ShiftCase;
        public string AltGrCase;
        public string CapitalCase;
        public string Cases;
    }
}
