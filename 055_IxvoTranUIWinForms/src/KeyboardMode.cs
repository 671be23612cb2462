namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// The layout the virtual keyboard shows.
    /// </summary>
    public enum KeyboardMode
    {
        /// <summary>The main keyboard block.</summary>
        Default,
        /// <summary>The main block with the navigation keys and the numeric keypad.</summary>
        Extended,
        /// <summary>A small block of letters, space and backspace.</summary>
        Compact,
        /// <summary>A 3x4 digit pad.</summary>
        Numeric3x4,
        /// <summary>A 4x4 pad of digits and arithmetic keys.</summary>
        Numeric4x4,
        /// <summary>The keyboard's TemplateLayout, or a layout file of the input language.</summary>
        Custom
    }
}
