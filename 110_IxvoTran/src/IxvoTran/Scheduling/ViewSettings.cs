using System;

namespace IxvoTran.Scheduling
{ 
  /// <summary>
  /// Base class for settings classes of all view styles.
  /// </summary>
  public abstract class ViewSettings
  {
    private Calendar calendar;

    /// <summary>
    /// Gets or sets a <see cref="Style" /> object containing adjustments to the 
    /// view style.
    /// </summary>
    public abstract Style Style { get; set; }

    internal ViewSettings(Calendar owner)
		{
			this.calendar = owner;
		}

    internal abstract Orientation Orientaion { get; }

    internal Calendar Owner
    {
      get { return calendar; }
      private set { calendar = value; }
    }

    private void InvokeBasicChanged()
    {
      if (SettingsChanged != null)
      {
        SettingsChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// SettingsChanged is raised before Changed, so public listeners hear of a change before the
    /// internal one that carries the change type.
    /// </summary>
    internal virtual void RaiseChanged(ChangeType type)
    {
      InvokeBasicChanged();

      if (Changed != null)
        Changed(this, new ViewSettingsChangedEventArgs(type));
    }

    #region Events

    /// <summary>
    /// Occurs when some setting of the view style has changed.
    /// </summary>
    public event EventHandler SettingsChanged;

    /// <summary>
    /// Carries the ChangeType, so internal listeners can tell whether to redraw only or to rebuild
    /// the layout or date range.
    /// </summary>
    internal event EventHandler<ViewSettingsChangedEventArgs> Changed;

    #endregion
  }
}
