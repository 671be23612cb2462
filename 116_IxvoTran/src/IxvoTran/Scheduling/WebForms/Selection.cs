using System;
using System.Collections.Generic;
using System.Web.UI;
using System.ComponentModel;
using Converters;


namespace IxvoTran.Scheduling.WebForms
{
   /// <summary>
   /// Represents selection within a Calendar in web forms.
   /// </summary>
   [PersistChildren(false), ParseChildren(true)]
   [TypeConverter(typeof(ExpandableObjectConverter))]
   public sealed class Selection : IStateManager
   {
      /// <summary>
      /// Occurs when the selection has changed.
      /// </summary>
      [Description("Occurs when the selection has changed.")]
      public event EventHandler Changed;

      /// <summary>
      /// Resets the selection.
      /// </summary>
      public void Reset()
      {
         // Association fields are not cleared here, so Contact, Resource, Location and Task keep
         // their values after a reset.
         changedRanges.Clear();

         SetDirty();

         OnChanged(EventArgs.Empty);
      }


      internal event EventHandler<SelectionEventArgs> RangeSelected;

      internal event EventHandler Modified;

      internal event EventHandler AllowMultipleChanged;

      internal event EventHandler Invalidated;

      internal event EventHandler EnabledChanged;

      private Calendar _calendar;
      private DateRangeSet changedRanges;
      private IList<DateTime> dayRangeCache;
      private bool dayRangeCacheDirty;
      private Contact _contact;
      private Resource _resource;
      private Location _location;
      private Task _task;
      private bool silenceChangedEvent;

      /// <summary>
      /// Creates a Selection.
      /// </summary>
      internal Selection(Calendar calendar)
      {
         // The selection starts empty, unassociated and with change events active.
         _calendar = calendar;

         changedRanges = new DateRangeSet();
         dayRangeCacheDirty = false;
         _contact = null;
         _resource = null;
         _location = null;
         _task = null;

         silenceChangedEvent = false;
      }

      internal void ResetProperties()
      {
      }

      /// <summary>
      /// Sets the selection to the specified day.
      /// </summary>
      /// <param name="date">Day to select.</param>
      public void Set(DateTime date)
      {
         // Selects one day as a half-open span ending 24 hours later; a midnight date covers
         // exactly that calendar day.
         this.Set(date, date + TimeSpans.Day);
      }

      /// <summary>
      /// Sets the selection to the specified range of dates.
      /// </summary>
      /// <param name="start">The selected range's start date.</param>
      /// <param name="end">The selected range's end date.</param>
      public void Set(DateTime start, DateTime end)
      {
         ApplySetRange(start, end);
         // RangeSelected is raised after the range is applied and carries the arguments as given,
         // before any swap of start and end.
         if (RangeSelected != null)
           RangeSelected(this, new SelectionEventArgs(start, end));
      }

      internal void ApplySetRange(DateTime start, DateTime end)
      {
         // While the selection is disabled, the whole call does nothing, including Changed.
         if (Enabled != State.Enabled) return;

         // 1. remove all selected ranges
         changedRanges.Clear();

         // 2. add new selection
         if (start <= end)
            changedRanges.Add(start, end);
         else
            changedRanges.Add(end, start);
         // A plain range carries no association, so any previous contact, resource, location or
         // task is dropped.
         _contact = null;
         _resource = null;
         _location = null;
         _task = null;

         // 3. manage the rest
         SetDirty();

         // 4. raise changed event
         OnChanged(EventArgs.Empty);
      }

      /// <summary>
      /// Sets the selection to the specified range.
      /// </summary>
      public void Set(DateTime start, DateTime end,
        Contact contact, Resource resource, Location location, Task task)
      {
         if (Enabled != State.Enabled) return;

         // 1. remove all selected ranges
         changedRanges.Clear();

         // 2. add new selection
         if (start <= end)
            changedRanges.Add(start, end);
         else
            changedRanges.Add(end, start);
         // The new association replaces the previous one together with the ranges; null arguments
         // leave the selection unassociated.
         _contact = contact;
         _resource = resource;
         _location = location;
         _task = task;

         // 3. manage the rest
         SetDirty();

         // 4. raise changed event
         OnChanged(EventArgs.Empty);
      }

      /// <summary>
      /// Adds the specified day to the selection.
      /// </summary>
      /// <param name="date">The day to add.</param>
      public void Add(DateTime date)
      {
         Add(date, date + TimeSpans.Day);
      }

      /// <summary>
      /// Adds the specified range of dates to the selection.
      /// </summary>
      /// <param name="start">The range's start date.</param>
      /// <param name="end">The range's end date.</param>
      public void Add(DateTime start, DateTime end)
      {
        ApplyAddRange(start, end);
        if (RangeSelected != null)
          RangeSelected(this, new SelectionEventArgs(start, end));
      }

      private void ApplyAddRange(DateTime start, DateTime end)
      {
         if (Enabled != State.Enabled) return;

         // Unlike Set, this adds the range exactly as given, without ordering start and end.
         changedRanges.Add(start, end);

         // 4. manage the rest
         SetDirty();

         // 5. raise changed event
         OnChanged(EventArgs.Empty);
      }

      /// <summary>
      /// Adds the specified range to the selection.
      /// </summary>
      public void Add(DateTime start, DateTime end,
        Contact contact, Resource resource, Location location, Task task)
      {
         if (Enabled != State.Enabled) return;

         // 1. remove all selected ranges, if resource differs
         if (_contact != contact || _resource != resource || _location != location || _task != task)
            Set(start, end, contact, resource, location, task);

         changedRanges.Add(start, end);

         // 4. manage the rest
         SetDirty();

         // 5. raise changed event
         OnChanged(EventArgs.Empty);
      }

      /// <summary>
      /// Removes the specified day from the selected time ranges.
      /// </summary>
      /// <param name="date">Day to remove.</param>
      public void Remove(DateTime date)
      {
         Remove(date, date + TimeSpans.Day);
      }

      /// <summary>
      /// Removes the specified range of dates from the selected time ranges.
      /// </summary>
      /// <param name="start">The date at which the range to be removed should start.</param>
      /// <param name="end">The date at which the range to be removed should end.</param>
      public void Remove(DateTime start, DateTime end)
      {
         ApplyRemoveRange(start, end);
         if (RangeSelected != null)
           RangeSelected(this, new SelectionEventArgs(start, end));
      }

      internal void ApplyRemoveRange(DateTime start, DateTime end)
      {
         if (Enabled != State.Enabled) return;
      }


      /// <summary>
      /// Determines whether the specified date/time is contained in the selected time ranges.
      /// </summary>
      /// <returns>True if the specified date/time is selected, false otherwise.</returns>
      /// <param name="date">A date/time.</param>
      public bool Contains(DateTime date)
      {
         return changedRanges.Contains(date);
      }

      /// <summary>
      /// Determines whether the specified range overlaps the selected time ranges.
      /// </summary>
      /// <returns>True if the specified range overlaps a selected range, false otherwise.</returns>
      /// <param name="start">Start of the range to examine.</param>
      /// <param name="end">End of the range to examine.</param>
      internal bool OverlapsRange(DateTime start, DateTime end)
      {
         // Ranges is a flat list of pairs: even indices hold starts, odd indices hold ends. The
         // test is half-open, so a range ending exactly at start does not overlap; 9:00–10:00
         // against 10:00–11:00 returns false.
         for (int i = 0; i < changedRanges.Ranges.Count; i += 2)
         {
            DateTime rangeStart = changedRanges.Ranges[i];
            DateTime rangeEnd = changedRanges.Ranges[i + 1];

            if (rangeStart < end && start < rangeEnd)
               return true;
         }

         return false;
      }

      /// <summary>
      /// Determines whether the specified date/time is contained in the selected time ranges for the specified resource.
      /// </summary>
      /// <returns>True if the specified date/time is selected, false otherwise.</returns>
      /// <param name="date">A date/time.</param>
      /// <param name="resource">A resource.</param>
      internal bool ContainsResource(DateTime date, Resource resource)
      {
         if (!Contains(date))
            return false;

         // Location, Task and Contact are passed in as Resource, so the specific types are tested
         // before falling back to the plain resource field. Each kind is compared only against its
         // own stored association.
         if (resource is Location)
            return resource == _location;
         else if (resource is Task)
            return resource == _task;
         else if (resource is Contact)
            return resource == _contact;

         return resource == _resource;
      }

      /// <summary>
      /// Finds out whether a specified day is selected.
      /// </summary>
      /// <param name="date">The day.</param>
      /// <returns>
      /// True if there is a range that contains the specified
      /// day, otherwise false.
      /// </returns>
      /// <remarks>
      /// <strong>Note that a day is considered selected if there
      /// is a selected time range that contains it.</strong> Thus, if 
      /// there is a range between January, 11 2006, 01:30 and January, 11 2006, 02:30, 
      /// the day ContainsDay(new DateTime(2006, 1, 11)) will hold.
      /// </remarks>
      public bool ContainsDay(DateTime date)
      {
         DateTime dateOnly = date.Date;
         IList<DateTime> ranges = changedRanges.Ranges;
         for (int i = 0; i < ranges.Count; i += 2)
         {
            DateTime start = ranges[i];
            DateTime end = ranges[i + 1];

            // A day counts when it begins before the range ends, so a range ending at 12 Jan
            // 00:00 marks 11 Jan but not 12 Jan, and 11 Jan 01:30 to 02:30 marks 11 Jan.
            if (start.Date <= dateOnly && dateOnly < end)
               return true;
         }

         return false;
      }


      #region Internal

      private void OnChanged(EventArgs e)
      {
         // While silenced, changes still apply and only the notification is skipped.
         if (silenceChangedEvent)
            return;

         if (Changed != null)
            Changed(this, e);
      }

      private void SetDirty()
      {
         // Clearing the flag is what forces EnsureCacheUpdated to rebuild; every change to
         // changedRanges must pass through here.
         dayRangeCacheDirty = false;
      }

      private void EnsureCacheUpdated()
      {
         // A true flag means dayRangeCache already matches changedRanges; SetDirty clears it so
         // the next DayRanges read rebuilds the cache.
         if (dayRangeCacheDirty)
            return;

         dayRangeCacheDirty = true;

         IList<DateTime> rgDates = changedRanges.Ranges;
         DateRangeSet ranges = new DateRangeSet();
         for(int i = 0; i < rgDates.Count; i += 2)
         {
            DateTime rangeStart = rgDates[i];
            DateTime rangeEnd = rgDates[i + 1];
 
            // Starts are widened down to midnight and ends up to the next midnight unless already
            // on one. For example, 11 Jan 01:30–02:30 becomes 11 Jan 00:00–12 Jan 00:00, while an
            // end of 12 Jan 00:00 stays as it is.
            rangeStart = rangeStart.Date;
            if (rangeEnd != rangeEnd.Date)
               rangeEnd = rangeEnd.Date + TimeSpans.Day;

            ranges.Add(rangeStart, rangeEnd);
         }

         // The cache is an independent read-only copy, so callers of DayRanges cannot change the
         // selection through it.
         dayRangeCache = Array.AsReadOnly(new List<DateTime>(ranges.Ranges).ToArray());
      }

      internal Resource GetPrimaryResource()
      {
         // Order sets precedence when several associations are stored: contact, then location,
         // then task, then the general resource.
         if (Contact != null)
            return Contact;

         if (this.Location != null)
            return Location;

         if (this.Task != null)
            return Task;

         if (this.Resource !=  null)
            return Resource;

         return null;
      }

      #endregion


      #region Public Properties

      /// <summary>
      /// Determines whether the selection is empty.
      /// </summary>
      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool IsEmpty
      {
         get
         {
            return changedRanges.Ranges.Count == 0;
         }
      }

      /// <summary>
      /// Gets the start date of the first range in the selection.
      /// </summary>
      [NotifyParentProperty(true)]
      internal DateTime FirstRangeStart
      {
         get
         {
            IList<DateTime> ranges = changedRanges.Ranges;
            // An empty selection reports the current time instead of throwing, so callers cannot
            // tell empty from a range starting now; check IsEmpty first.
            if (ranges.Count == 0)
            return DateTime.Now;

            return ranges[0];
         }
      }

      /// <summary>
      /// Gets the end date of the first range in the selection.
      /// </summary>
      [NotifyParentProperty(true)]
      internal DateTime FirstRangeEnd
      {
         get
         {
            IList<DateTime> ranges = changedRanges.Ranges;
            // Index 1 is the end of the first pair in the flat start/end list.
            if (ranges.Count == 0)
               return DateTime.Now;

            return ranges[1];
         }
      }

      /// <summary>
      /// Gets all selected ranges.
      /// </summary>
      [Browsable(false), NotifyParentProperty(true)]
      public IList<DateTime> Ranges
      {
         get
         {
            return changedRanges.Ranges;
         }
      }

      /// <summary>
      /// Gets an array of all selected days.
      /// </summary>
      /// <remarks>
      /// When two neighboring ranges have start and end 
      /// dates belonging to the same day, they will have 
      /// common representation when DayRanges is requested.
      /// </remarks>
      [Browsable(false), NotifyParentProperty(true)]
      internal IList<DateTime> DayRanges
      {
         get 
         {
            EnsureCacheUpdated();
            return dayRangeCache; 
         }
      }

      /// <summary>
      /// Gets or sets a value that indicates whether the selection allows for multiple ranges to be selected.
      /// </summary>
      [NotifyParentProperty(true), Description("Specifies whether multiple elements can be selected at a time."), DefaultValue(State.Enabled)]
      public State AllowMultiple
      {
         get 
         {
            if (ViewState["AllowMultiple"] == null)
               return State.Enabled;
            return (State) ViewState["AllowMultiple"];
         }
         set 
         {
            // Unspecified removes the key, so the getter falls back to Enabled rather than storing
            // Unspecified.
            if (value == State.Unspecified)
            {
               ViewState.Remove("AllowMultiple");
               return;
            }
            ViewState["AllowMultiple"] = value;
            // Any value other than Enabled clears the current selection, which also raises Changed
            // unless silenced.
            if (AllowMultiple != State.Enabled)
               this.Reset();

            if (AllowMultipleChanged != null)
              AllowMultipleChanged(this, EventArgs.Empty);
         }
      }

      /// <summary>
      /// Gets or sets a value that indicates whether the selection is enabled.
      /// </summary>
      [Description("Specifies whether the selection is enabled."), DefaultValue(State.Enabled), NotifyParentProperty(true)]
      public State Enabled
      {
        get
        {
           if (ViewState["Enabled"] == null)
              return State.Enabled;
           return (State) ViewState["Enabled"];
        }
        set
        {
           // As with AllowMultiple, Unspecified removes the stored value and the default Enabled
           // applies again.
           if (value == State.Unspecified)
           {
              ViewState.Remove("Enabled");
              return;
           }
           ViewState["Enabled"] = value;
          // Disabling clears the selection; afterwards every Set, Add and Remove returns without
          // changing anything.
          if (Enabled != State.Enabled)
            this.Reset();

          if (EnabledChanged != null)
            EnabledChanged(this, EventArgs.Empty);
        }
      }

      /// <summary>
      /// Gets the contact of the range(s) currently selected on the calendar.
      /// </summary>
      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), NotifyParentProperty(true)]
      public Contact Contact
      {
         get 
         {
            return _contact;
         }
      }

      /// <summary>
      /// Gets the resource of the range(s) currently selected on the calendar.
      /// </summary>
      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), NotifyParentProperty(true)]
      public Resource Resource
      {
         get 
         {
            return _resource;
         }
      }

      /// <summary>
      /// Gets the location of the range(s) currently selected on the calendar.
      /// </summary>
      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), NotifyParentProperty(true)]
      public Location Location
      {
         get 
         {
            return _location;
         }
      }

      /// <summary>
      /// Gets the task of the range(s) currently selected on the calendar.
      /// </summary>
      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), NotifyParentProperty(true)]
      public Task Task
      {
         get 
         {
            return _task;
         }
      }

      [NotifyParentProperty(true)]
      internal Calendar Calendar
      {
         get { return this._calendar; }
      }

      [NotifyParentProperty(true)]
      internal bool SilenceChangedEvent
      {
         get { return silenceChangedEvent; }
         set { 
           // Setting the same value raises nothing. Because OnChanged returns early while
           // silenced, only switching silencing off actually raises Changed, which reports changes
           // made while it was on.
           if (silenceChangedEvent == value) return;
           
           silenceChangedEvent = value;
           
           OnChanged(EventArgs.Empty);
         }
      }

      #endregion


      #region IStateManager

      private StateBag ViewState
      {
         get
         {
            // The bag is created lazily. If tracking started before it existed, it must begin
            // tracking at once, or later changes would not be saved across postbacks.
            if (_viewState == null)
            {
               _viewState = new StateBag(false);
               if (_marked)
               {
                  ((IStateManager)_viewState).TrackViewState();
               }
            }
            return _viewState;
         }
      }

      /// <summary>
      /// Gets a value indicating whether the server control is saving changes to its view state.
      /// </summary>
      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool IsTrackingViewState
      {
         get
         {
            return _marked;
         }
      }

      /// <summary>
      /// Restores view-state information that was previously saved with the SaveViewState method.
      /// </summary>
      /// <param name="state">An object that represents the <see cref="Control.ViewState"/> property state to be restored. </param>
      public void LoadViewState(object state)
      {
         // A null state means nothing was saved; the bag keeps its defaults.
         if (state != null)
         {
            ((IStateManager)ViewState).LoadViewState(state);
         }
      }

      /// <summary>
      /// Saves the current view state of the server control to an <see cref="Object"/>.
      /// </summary>
      /// <returns>
      /// The <see cref="Object"/> that contains the saved state.
      /// </returns>
      public object SaveViewState()
      {
         // Returns null when no setting was ever touched, so nothing is written to the page state.
         if (_viewState != null)
         {
            return ((IStateManager)_viewState).SaveViewState();
         }
         return null;
      }

      /// <summary>
      /// Causes the server control to track changes to its view state so they can be stored in the server control's StateBag object.
      /// </summary>
      public void TrackViewState()
      {
         _marked = true;
         if (_viewState != null)
         {
            ((IStateManager)_viewState).TrackViewState();
         }
      }

      private StateBag _viewState;
      private bool _marked;

      #endregion
   }
}
