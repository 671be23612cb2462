namespace DorsaVel.Controls
{
  /// <summary>
  /// Cualquier panel que se abra desde el ribbon tiene que implementar IPanelAbrir
  /// </summary>
  public interface IPanelAbrir
  {
    /// <summary>
    /// Command that reopens an entry from the recent files list.
    /// </summary>
    Comando AbrirRecienteCommand { get; set; }
  }

  /// <summary>
  /// Panels opened from the ribbon that also keep a typed recent files list.
  /// </summary>
  public interface IOpenPanel<T> : IPanelAbrir where T : Common.RecentFile
  {
    Common.RecentFileCollection<T> RecentFileCollection { get; }
  }

  public static class ExtensionesDePanelAbrir
  {
    /// <summary>
    /// Each time the panel is shown (loaded) its bindings read the panel again: the recent files
    /// and servers may have changed while it was hidden.
    /// </summary>
    public static void RegisterLoadedEvent(IPanelAbrir panel) =>
      ((System.Windows.FrameworkElement)panel).Loaded += (s, e) => ((System.Windows.FrameworkElement)s).NotifySomePropertiesMightHaveChanged();
  }
}
