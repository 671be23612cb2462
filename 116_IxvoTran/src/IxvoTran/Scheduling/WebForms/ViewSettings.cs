namespace IxvoTran.Scheduling.WebForms
{
    using System;
    using System.ComponentModel;
    using System.Web.UI;
    using Converters;

    /// <summary>
    /// Base class for calendar view settings objects.
    /// </summary>
    public abstract class ViewSettings : IStateManager
    {
        event EventHandler SettingsChanged_;
        private event EventHandler<CellSettingsChangedEventArgs> ViewChanged_;
        private bool IsTrackingViewState_;
        private StateBag viewState;

        Calendar _calendar = null;
        /// <summary>
        /// Initializes a new instance of the ViewSettings class.
        /// </summary>
        /// <param name="calendar">The calendar to which the views setting belong.</param>
        internal ViewSettings(Calendar calendar)
        {
            _calendar = calendar;
        }

        internal Calendar Calendar
        {
            get
            {
                return _calendar;
            }
        }

        /// <summary>
        /// Occurs when some of the calendar view settings has been changed.
        /// </summary>
        public event EventHandler SettingsChanged
        {
            add
            {
                SettingsChanged_ += value;
            }
            remove
            {
                SettingsChanged_ -= value;
            }
        }

        /// <summary>
        /// Settings changes reach listeners only through OnViewChanged.
        /// </summary>
        void OnSettingChanged()
        {
            if (SettingsChanged_ != null)
                SettingsChanged_(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when some of the calendar views change.
        /// </summary>
        internal event EventHandler<CellSettingsChangedEventArgs> ViewChanged
        {
            add
            {
                ViewChanged_ += value;
            }
            remove
            {
                ViewChanged_ -= value;
            }
        }

        internal virtual void OnViewChanged(ChangeSources source, UpdateKind kind)
        {
            // SettingsChanged is raised before ViewChanged on every view change, so listeners of
            // both see the general notice first.
            OnSettingChanged();

            if (ViewChanged_ != null)
            {
                ViewChanged_(this, new CellSettingsChangedEventArgs(source, kind));
            }
        }        

        /// <summary>
        /// Gets the style applied to the calendar view.
        /// </summary>
        public abstract Style Style { get; }


        /// <summary>
        /// Gets the state information of the settings object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        protected StateBag ViewState
        { 
            get
            {
                // The bag is created lazily; if tracking already started before the first access,
                // the new bag must start tracking too, or changes made to it now would not be
                // saved.
                if (viewState == null)
                {
                    // The bag is created as case-sensitive, so keys must match exactly.
                    viewState = new StateBag(false);
                    if (IsTrackingViewState_)
                        ((IStateManager)viewState).TrackViewState();
                }
                return viewState;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the server is tracking changes in a page to save the changes as view state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsTrackingViewState
        {
            get
            {
                return IsTrackingViewState_;
            }
        }

        /// <summary>
        /// Restores view-state information from a previous page request that was saved by the SaveViewState method.
        /// </summary>
        /// <param name="state"> An Object that represents the control state to be restored.</param>
        public virtual void LoadViewState( object state )
        {
            // A null state means nothing was saved, and the current values are left unchanged.
            if (state != null)
            {
                ((IStateManager)ViewState).LoadViewState( state );
                // Style state is stored inside this bag under its own key, so it is restored only
                // after the bag itself has been loaded from the saved state.
                if (ViewState[StringTable.GetString(46735)] != null)
                    ((IStateManager)Style).LoadViewState( ViewState[StringTable.GetString(46735)] );
            }
        }

        /// <summary>
        /// Saves any state that has been modified after the TrackViewState method was invoked.
        /// </summary>
        /// <returns>An object that contains the current view state of the control.</returns>
        public virtual object SaveViewState()
        {
            // Style state is copied into the bag first so that it is included in what the bag
            // saves below; with no Style, the bag saves only its own entries.
            if (Style != null)
                ViewState[StringTable.GetString(46735)] = ((IStateManager)Style).SaveViewState();

            // Is there an object in view state to save yet?
            if( viewState != null )
                return ((IStateManager)viewState).SaveViewState();

            // Nothing was ever read or written through ViewState, so there is no state for this
            // request.
            return null;
        }

        /// <summary>
        /// Instructs the calendar control to track changes made to its state after the call to TrackViewState.
        /// </summary>
        public virtual void TrackViewState()
        {
            IsTrackingViewState_ = true;
            // If the bag is not created yet, the ViewState getter starts tracking on it when it is
            // first created, using the flag set above.
            if (viewState != null)
                ((IStateManager)viewState).TrackViewState();
            if (Style != null)
                ((IStateManager)Style).TrackViewState();
        }
    }
}
