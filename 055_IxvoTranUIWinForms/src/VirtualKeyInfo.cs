namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// What a virtual key types in the current input language without modifiers (Translated),
    /// or its name when it types no character.
    /// </summary>
    internal struct VirtualKeyInfo
    {
        public int VirtualKey;
        public string Translated;
    }
}
