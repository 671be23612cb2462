/*
 * Holds per-item layout state: flow direction, visibility, weight, bounds, offset and angle, as
 * plain read/write properties over backing fields.
 */
using Microsoft.Maui.Graphics;

class LayoutItemState
{
    FlowDirection m_style;
    bool m_isVisible;
    double m_weight;
    Rect m_bounds;
    double m_offset;
    double m_angle;

    /// <summary>
    /// New items start visible, with Forward style and weight 1. Bounds, Offset and Angle keep
    /// their default zero values.
    /// </summary>
    public LayoutItemState()
    {
        IsVisible = true;
        Style = FlowDirection.Forward;
        Weight = 1;
    }

    public FlowDirection Style
    {
        get { return m_style; }
        set { m_style = value; }
    }

    public bool IsVisible
    {
        get { return m_isVisible; }
        set { m_isVisible = value; }
    }

    public double Weight
    {
        get { return m_weight; }
        set { m_weight = value; }
    }

    public Rect Bounds
    {
        get { return m_bounds; }
        set { m_bounds = value; }
    }

    public double Offset
    {
        get { return m_offset; }
        set { m_offset = value; }
    }

    public double Angle
    {
        get { return m_angle; }
        set { m_angle = value; }
    }
}
