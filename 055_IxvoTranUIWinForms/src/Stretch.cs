namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Specifies how the keyboard's layout is fitted into the control.
    /// </summary>
    public enum Stretch
    {
        /// <summary>The layout keeps its size and is centred.</summary>
        None,
        /// <summary>The layout is stretched over the whole control.</summary>
        Fill,
        /// <summary>The layout is scaled to fit, keeping its proportions, and centred.</summary>
        Uniform,
        /// <summary>The layout is scaled to fill the control, keeping its proportions; the rest is clipped.</summary>
        UniformToFill
    }
}
