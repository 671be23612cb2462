namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Partial class containing the extender property backing store.
    /// </summary>
    public partial class VirtualKeyboardExtender
    {
        private class ExtenderProperties
        {
            /// <summary>
            /// Nullable so that "not set" differs from false and the value can fall back to the
            /// parent form.
            /// </summary>
            public bool? AutoShow { get; set; }
            public KeyboardMode? LayoutMode { get; set; }
            public PopupPlacement? Placement { get; set; }
            public KeyboardLayout CustomLayout { get; set; }
        }
    }
}
