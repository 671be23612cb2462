/*
 * Holds four display settings (marker size, active flag, flow direction and spacing) behind plain
 * get/set properties.
 */
using Microsoft.Maui.Graphics;

internal class DefaultSettings
{
    private Size markerSize;
    private bool isActive;
    private FlowDirection displayMode;
    private double spacing;

    public DefaultSettings()
    {
        // Starting values are a 5 by 5 marker, inactive, Forward direction and spacing 20; the
        // setters accept any value without a check.
        markerSize = new Size(5, 5);
        isActive = false;
        displayMode = FlowDirection.Forward;
        spacing = 20;
    }

    public Size MarkerSize
    {
        get { return markerSize; }
        set { markerSize = value; }
    }

    public bool IsActive
    {
        get { return isActive; }
        set { isActive = value; }
    }

    public FlowDirection DisplayMode
    {
        get { return displayMode; }
        set { displayMode = value; }
    }

    public double Spacing
    {
        get { return spacing; }
        set { spacing = value; }
    }
}
