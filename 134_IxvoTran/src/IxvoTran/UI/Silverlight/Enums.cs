/*
 * Declares the enumerations shared by controls in this namespace: editor views and update scopes,
 * color box kinds, button and window states, resize, minimize and scroll options, tick placement
 * and button types. ColorPicker switches ColorEditor between ShowBasicColors and ShowCustomColors.
 */
namespace IxvoTran.UI.Silverlight
{
    public enum ColorEditorMode
    {
        ShowBasicColors,
        ShowCustomColors,
        ShowAllColors,
    }

    public enum ColorEditorUpdateType
    {
        All,
        HslColors,
        RgbColors
    }

    public enum ColorBoxType
    {
        /// <summary>
        /// Basic is pinned to 0, and the rest follow as 1, 2 and 3.
        /// </summary>
        Basic = 0,
        Custom,
        Palette,
        Selected
    }

    /// <summary>
    /// Internal, so it can be used only within this assembly, unlike the other enums here.
    /// </summary>
    internal enum NumericValueFormat
    {
        Numeric,
        Currency,
        Percentage
    }

    public enum ButtonState
    {
        Normal,
        MouseOver,
        Pressed
    }

    public enum ResizeMode
    {
        NoResize,
        CanMinimize,
        CanResize,
        CanResizeWithGrip
    }

    public enum WindowState
    {
        Normal,
        Minimized,
        Maximized
    }

    public enum MinimizeMode
    {
        InPlace,
        HostBottom,
        HostTop
    }

    /// <summary>
    /// Bit flags that can be combined; for example, Left | Top is 0x3. Move sits at 0x100, apart
    /// from the four edge bits. The attribute hides the type from editor completion lists.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.FlagsAttribute()]
    public enum ResizeDirection
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Left
        /// </summary>
        Left = 0x1,

        /// <summary>
        /// Top
        /// </summary>
        Top = 0x2,

        /// <summary>
        /// Right
        /// </summary>
        Right = 0x4,

        /// <summary>
        /// Bottom
        /// </summary>
        Bottom = 0x8,

        /// <summary>
        /// Move
        /// </summary>
        Move = 0x100
    }

    public enum ScrollDirection
    {
        Left,
        Top,
        Right,
        Bottom
    }

    public enum TickPosition
    {
        Left,
        Right,
        Both,
        None
    }

    public enum IxvoTranButtonType
    {
        Normal,
        Repeat,
        DropDown,
        SplitDropDown
    }
}
