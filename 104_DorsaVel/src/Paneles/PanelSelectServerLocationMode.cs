namespace DorsaVel.Paneles
{
  /// <summary>
  /// Display mode of the server list panel for the save operations
  /// </summary>
  public enum PanelSelectServerLocationMode
  {
    /// <summary>
    /// The same server list panel serves both saving and opening documents.
    /// </summary>
    Save = 0,
    Open = 1
  }
}
