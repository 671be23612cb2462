/*
 * A docking-hint overlay that tells which of its drop targets the mouse is over. The constructor
 * takes its style from the owning DockControl. OnApplyTemplate then looks up nine named Border
 * parts and sets a flag, and GetHoveredZone tests those borders against the current mouse position
 * in a fixed order. The result is a zone key string, or an empty string when no target is hovered
 * or the template has not been applied. Whether the four outer targets are considered depends on
 * TabDockVisibility.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IxvoTran.UI.Wpf;

/// <summary>
/// Represents a control for docking hints.
/// </summary>	
[TemplatePart(Name = "PART_DockCenter", Type = typeof(Border))]
[TemplatePart(Name = "PART_DockSideLeft", Type = typeof(Border))]
[TemplatePart(Name = "PART_DockSideTop", Type = typeof(Border))]
[TemplatePart(Name = "PART_DockSideRight", Type = typeof(Border))]
[TemplatePart(Name = "PART_DockSideBottom", Type = typeof(Border))]
[TemplatePart(Name = "PART_DockLeft", Type = typeof(Border))]
[TemplatePart(Name = "PART_DockTop", Type = typeof(Border))]
[TemplatePart(Name = "PART_DockRight", Type = typeof(Border))]
[TemplatePart(Name = "PART_DockBottom", Type = typeof(Border))]
internal class InnerHandlersPopup : ContentControl
{
    /// <summary>
    /// The defaults are true, Visible and Visible. The constructor overrides VerticalTabVisibility
    /// to Collapsed.
    /// </summary>
    public static readonly DependencyProperty TabDockVisibilityProperty = DependencyProperty.Register(StringTable.vu(34450), typeof(bool), typeof(InnerHandlersPopup), new PropertyMetadata(true));
    public static readonly DependencyProperty HorizontalTabVisibilityProperty = DependencyProperty.Register(StringTable.vu(34317), typeof(Visibility), typeof(InnerHandlersPopup), new PropertyMetadata(Visibility.Visible));
    public static readonly DependencyProperty VerticalTabVisibilityProperty = DependencyProperty.Register(StringTable.vu(34358), typeof(Visibility), typeof(InnerHandlersPopup), new PropertyMetadata(Visibility.Visible));

    private DockControl dockControl;
    /// <summary>
    /// These Border fields stay null until OnApplyTemplate runs, and they are also null for any
    /// part the template lacks or that is not a Border.
    /// </summary>
    private Border dockCenter;
    private Border dockSideLeft;
    private Border dockSideTop;
    private Border dockSideRight;
    private Border dockSideBottom;
    private Border dockLeft;
    private Border dockTop;
    private Border dockRight;
    private Border dockBottom;
    /// <summary>
    /// This flag stops GetHoveredZone from testing borders before the template parts have been
    /// looked up.
    /// </summary>
    private bool templateApplied;

    /// <summary>
    /// Constructs InnerHandlersPopup.
    /// </summary>
    public InnerHandlersPopup(DockControl dock, Window parentWindow)
    {
        // The setter stores dock in the dockControl field, which the Style assignment below reads.
        // A null dock therefore throws there.
        DockControl = dock;

        VerticalAlignment = VerticalAlignment.Top;
        HorizontalAlignment = HorizontalAlignment.Left;

        Style = dockControl.InnerHandlersStyle;

        // Vertical tabs start collapsed, overriding the registered default of Visible.
        VerticalTabVisibility = Visibility.Collapsed;
    }

    /// <inheritdoc/>	
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // The `as` cast leaves a field null instead of throwing when a part is missing or has
        // another type.
        dockCenter = GetTemplateChild(StringTable.vu(32992)) as Border;
        dockSideLeft = GetTemplateChild(StringTable.vu(32956)) as Border;
        dockSideTop = GetTemplateChild(StringTable.vu(32846)) as Border;
        dockSideRight = GetTemplateChild(StringTable.vu(32857)) as Border;
        dockSideBottom = GetTemplateChild(StringTable.vu(32874)) as Border;
        dockLeft = GetTemplateChild(StringTable.vu(32886)) as Border;
        dockTop = GetTemplateChild(StringTable.vu(32794)) as Border;
        dockRight = GetTemplateChild(StringTable.vu(32809)) as Border;
        dockBottom = GetTemplateChild(StringTable.vu(32830)) as Border;

        // The flag is set only after all nine lookups, so GetHoveredZone always sees a completed
        // set of assignments.
        templateApplied = true;
    }

    internal string GetHoveredZone()
    {
        // The checks run from the center, through the four side targets, to the four outer
        // targets, and the first hit wins, so in overlapping regions the earlier checks take
        // priority.
        if (templateApplied)
        {
            if (IsMouseInside(dockCenter))
            {
                return StringTable.vu(33230);
            }

            if (IsMouseInside(dockSideLeft))
            {
                return StringTable.vu(33234);
            }

            if (IsMouseInside(dockSideTop))
            {
                return StringTable.vu(33166);
            }

            if (IsMouseInside(dockSideRight))
            {
                return StringTable.vu(33183);
            }

            if (IsMouseInside(dockSideBottom))
            {
                return StringTable.vu(33184);
            }

            // When TabDockVisibility is false, the outer targets are never reported, even if their
            // borders are visible.
            if (TabDockVisibility)
            {
                if (IsMouseInside(dockLeft))
                {
                    return StringTable.vu(33206);
                }

                if (IsMouseInside(dockTop))
                {
                    return StringTable.vu(33095);
                }

                if (IsMouseInside(dockRight))
                {
                    return StringTable.vu(33111);
                }

                if (IsMouseInside(dockBottom))
                {
                    return StringTable.vu(34503);
                }
            }
        }

        // An empty string means no zone: either no target contains the mouse or the template has
        // not been applied.
        return "";
    }

    private bool IsMouseInside(FrameworkElement element)
    {
        // The position is relative to the element's top-left corner. For example, (10, 5) inside a
        // 24×24 border passes every bound.
        Point position = Mouse.GetPosition(element);
        // The bounds come from Width and Height, the explicitly set sizes, so a border needs
        // explicit dimensions. With an unset (NaN) size every comparison is false, and a Hidden or
        // Collapsed border never counts as hovered.
        if (position.X >= 0 && position.X <= element.Width && position.Y >= 0 && position.Y <= element.Height && element.Visibility == Visibility.Visible)
        {
            return true;
        }

        return false;
    }

    public bool TabDockVisibility 
    { 
        get => (bool)GetValue(TabDockVisibilityProperty); 
        set => SetValue(TabDockVisibilityProperty, value); 
    }

    public Visibility HorizontalTabVisibility 
    { 
        get => (Visibility)GetValue(HorizontalTabVisibilityProperty); 
        set => SetValue(HorizontalTabVisibilityProperty, value); 
    }

    public Visibility VerticalTabVisibility
    {
        get => (Visibility)GetValue(VerticalTabVisibilityProperty);
        set => SetValue(VerticalTabVisibilityProperty, value);
    }

    internal DockControl DockControl
    {
        get { return dockControl; }
        set { dockControl = value; }
    }
}
