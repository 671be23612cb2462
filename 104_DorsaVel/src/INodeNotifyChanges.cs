using System;

namespace DorsaVel
{
  /// <summary>
  /// Interface para notificar solamente cambios sobre implementatoria
  /// </summary>
  public interface INodeNotifyChanges
  {
    /// <summary>
    /// Raised only to report a change in the node itself; carries no event data.
    /// </summary>
    event EventHandler NodeChanged;
    void RaiseNodeChanged();
  }
}
