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

      // The Calendar listens here: a visual change repaints, a base change lays out again, a
      // date range change rebuilds the view.
      if (DateStylesChanged != null)
        DateStylesChanged(this, new ViewChangedEventArgs(
          type == ChangeType.Visual ? ViewUpdate.Redraw :
          type == ChangeType.Base ? ViewUpdate.Layout : ViewUpdate.All));
    }

    // The settings classes name their changes each in their own terms; each is passed on as the
    // change type it stands for.
    internal void OnNotification(SettingsChange change)
    {
      RaiseChanged(change == SettingsChange.Layout ? ChangeType.Base :
        change == SettingsChange.Arrangement ? ChangeType.DateRange : ChangeType.Visual);
    }

    internal void OnVisualInvalidated(InvalidationType type = InvalidationType.Layout)
    {
      RaiseChanged(type == InvalidationType.Layout ? ChangeType.Base : ChangeType.Visual);
    }

    internal void OnPropertyChanged(ViewElements elements)
    {
      // The cells raise a change of which weeks and days are laid out: a new date range.
      RaiseChanged(elements == ViewElements.Layout ? ChangeType.Base :
        elements == ViewElements.Cells ? ChangeType.DateRange : ChangeType.Visual);
    }

    internal void Invalidate(VisualPropertiesFlags flags)
    {
      RaiseChanged(flags == VisualPropertiesFlags.BaseString ? ChangeType.Base : ChangeType.Visual);
    }

    internal virtual void OnPropertyChanged(PropertyType propertyType)
    {
      RaiseChanged(propertyType == PropertyType.Layout ? ChangeType.Base :
        propertyType == PropertyType.Settings ? ChangeType.DateRange : ChangeType.Visual);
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

    /// <summary>
    /// Carries the update that the change asks of the Calendar.
    /// </summary>
    internal event EventHandler<ViewChangedEventArgs> DateStylesChanged;

    #endregion
  }
}
