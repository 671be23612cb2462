namespace DorsaVel.Paneles
{
    /// <summary>
    /// The views of the emergency start panel.
    /// </summary>
    public enum PanelEmergencyStartViews
    {
    }
}
