namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Where the keyboard popup is shown for its target control.
    /// </summary>
    public enum PopupPlacement
    {
        /// <summary>Below the target, or above it when there is no room below.</summary>
        Bottom,
        /// <summary>Above the target, or below it when there is no room above.</summary>
        Top,
        /// <summary>Left of the target.</summary>
        Left,
        /// <summary>Right of the target.</summary>
        Right,
        /// <summary>Centred at the bottom of the target's form.</summary>
        FormBottom,
        /// <summary>Centred at the bottom of the screen.</summary>
        ScreenBottom
    }
}
