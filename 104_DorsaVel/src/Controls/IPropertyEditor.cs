using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Bars;

namespace DorsaVel.Controls
{
  #region IPropertyEditor

  /// <summary>
  /// interface to implement a property editor in the pgctrl
  /// </summary>
  public interface IPropertyEditor
  {
    /// <summary>
    /// Return null when no editor is available
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    Object ShowEditor(Type t);

    /// <summary>
    /// Returns the actual (or the new) value of the editor
    /// </summary>
    /// <returns></returns>
    Object GetValue();

    /// <summary>
    /// Text to show when is required
    /// </summary>
    String Text { get; }

    /// <summary>
    /// Actions from the property editor
    /// </summary>
    IEnumerable<BarItem> Actions { get; }

    /// <summary>
    /// Called when the user double-clicks the edited property; implementations may start editing
    /// from here.
    /// </summary>
    void OnDoubleClick();
  }

  #endregion
}
