/// <summary>
/// What a change of settings or data requires from the view (Calendar.RefreshView): nothing, a
/// redraw, a new layout, or rebuilding the marked elements. The files of this part name the same
/// requirement in several ways; each of those names is kept here as an alias.
/// </summary>
internal enum UpdateType
{
    /// <summary>The change does not affect what is shown.</summary>
    None = 0,
    /// <summary>The view is drawn again.</summary>
    Redraw = 1,
    /// <summary>The elements are laid out again and the view is drawn.</summary>
    Layout = 2,
    /// <summary>The marked elements are rebuilt, laid out and drawn.</summary>
    Rebuild = 3,
    /// <summary>As Rebuild, and also while lane updates are deferred.</summary>
    ForceRebuild = 4,

    Repaint = Redraw,
    Paint = Redraw,
    Invalidate = Redraw,
    Appearance = Redraw,
    Style = Redraw,
    Full = Rebuild,
    Dates = Rebuild,
    Range = Rebuild,
    Exclusive = Rebuild,
    Interaction = None,
    Behavior = None,
    Scroll = None,
    NoRedraw = None
}
