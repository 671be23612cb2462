namespace IxvoTran.Scheduling
{
	using System;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using System.Web.UI;
	using System.IO;
	using System.Xml;

	using Converters;
	using IxvoTran.Scheduling.WebForms;

	/// <summary>
	/// Represents a calendar item.
	/// </summary>
	[System.Serializable]
	public abstract class Item : ICloneable, IStateManager
	{
		/// <summary>
		/// Initializes a new instance of Item class.
		/// </summary>
		protected Item()
		{
			recurrence = null;
			this.recurrenceState = RecurrenceState.None;
			this.occurrenceIndex = -1;
			this.settingRecurrence = false;

			priority = 0;
		}
		
		/// <summary>
		/// Checks whether specified object is the same as this object.
		/// </summary>
		/// <param name="obj">Item object to compare with this object.</param>
		/// <returns>True, if specified object is the same as this object.</returns>
		public override bool Equals(object obj)
		{
			// Equality uses identity within a series: occurrences copy the master's Id, so the
			// state and the index tell them apart.
			Item item = obj as Item;		
			
			if (item != null)
			{
				if (!this.Id.Equals(item.Id))
					return false;

				if (this.RecurrenceState != item.RecurrenceState)
					return false;

				if (this.OccurrenceIndex != item.OccurrenceIndex)
					return false;

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Gets an item hash code.
		/// </summary>
		/// <returns>Hash code of this object.</returns>
		public override int GetHashCode()
		{
			// Matches Equals: items that are equal have the same Id and index, so they get the
			// same hash.
			return Id.GetHashCode() ^ occurrenceIndex;
		}

		/// <summary>
		/// Saves the object to specified stream, in binary format.
		/// </summary>
		public virtual void SaveTo(BinaryWriter writer, BinarySerializationContext context)
		{
			// Only a master writes its recurrence; every other state writes an empty entry so that
			// LoadFrom reads a fixed layout.
			if (recurrenceState == RecurrenceState.Master)
				context.WriteRecurrence(this.recurrence, writer);
			else
				context.WriteRecurrence(null, writer);

			context.WriteInt(priority, writer);
		}
		
		/// <summary>
		/// Loads the object from stream, saved in binary format.
		/// </summary>
		public virtual void LoadFrom(BinaryReader reader, BinarySerializationContext context)
		{
			// Reads the presence flag written by WriteRecurrence.
			if (context.ReadBool(reader))	
			{
				Recurrence recurrence = new Recurrence();
				// Attached before loading so that the recurrence has its master while it reads its
				// data.
				this.Recurrence = recurrence;
				recurrence.LoadFrom(reader, context);
			}

			// Streams with a file version below 6 have no priority, so the value from the
			// constructor is kept.
			if (context.FileVersion >= 6)
			{
				priority = context.ReadInt(reader);
			}
		}

		/// <summary>
		/// Saves the object to XML element.
		/// </summary>
		public virtual void SaveTo(XmlElement element, XmlSerializationContext context)
		{
			// The element is always written, and left empty for non-masters; LoadFrom skips an
			// empty element.
			XmlElement recurrenceElement = context.AddChildElement("recurrence", element);
			if (this.recurrenceState == RecurrenceState.Master)
				this.recurrence.SaveTo(recurrenceElement, context);
			
			XmlElement priorityElem = context.WriteInt(this.priority, "priority", element);
		}

		/// <summary>
		/// Loads the object from XML element.
		/// </summary>
		public virtual void LoadFrom(XmlElement element, XmlSerializationContext context)
		{
			XmlElement recurrenceElem = ScheduleDateHelpers.SelectSingleElement(element, "recurrence");
			if (recurrenceElem != null && !recurrenceElem.IsEmpty)
			{
				Recurrence recurrence = new Recurrence();
				this.Recurrence = recurrence;
				recurrence.LoadFrom(recurrenceElem, context);
			}
			
			if (context.FileVersion >= 6)
				this.priority = context.ReadInt("priority", element);
		}

		/// <summary>
		/// Links this item to the series without touching the recurrence's master or its events.
		/// </summary>
		internal void AttachAsOccurrence(Recurrence recurrence, int occurrenceIndex)
		{
			this.recurrence = recurrence;
			this.recurrenceState = RecurrenceState.Occurrence;
			this.occurrenceIndex = occurrenceIndex;
		}

		internal void MarkAsException()
		{
			// Marking twice is ignored so that ExceptionCreated fires once per item.
			if (recurrenceState == RecurrenceState.Exception)
				return;
			recurrenceState = RecurrenceState.Exception;
			// The item is expected to be attached to a recurrence that has a master at this point.
			if (recurrence.Master.ExceptionCreated != null)
				recurrence.Master.ExceptionCreated(this, EventArgs.Empty);
		}

		internal void CopyOccurrenceFrom(Item master)
		{
			CopyOccurrence(master);
		}

		/// <summary>
		/// Copies all instance fields which are inherited from a parent item. 
		/// </summary>
		protected virtual void CopyOccurrence(Item master)
		{
			this.Id = master.Id;
			this.HeaderText = master.HeaderText;
			this.DescriptionText = master.DescriptionText;
			this.Task = master.Task;
			this.Location = master.Location;
			this.Locked = master.Locked;
			this.Visible = master.Visible;
			this.AllDayEvent = master.AllDayEvent;
			this.AllowChangeEnd = master.AllowChangeEnd;
			this.AllowChangeStart = master.AllowChangeStart;
			this.AllowMove = master.AllowMove;
			this.Priority = master.Priority;
			this.CssClass = master.CssClass;
						
			foreach(Contact contact in master.Contacts)
				this.Contacts.Add(contact);

			foreach (Resource resource in master.Resources)
				this.Resources.Add(resource);
		}

		private void OnRecurrenceReset(object sender, EventArgs e)
		{
			OnRecurrenceReset(EventArgs.Empty);
		}

		private void OnRecurrenceReset(EventArgs e)
		{
			if (RecurrenceReset != null)
				RecurrenceReset(this, e);
		}

		private EventHandler ExceptionCreated;

		internal event EventHandler ExceptionCreatedEvent
		{
			add { ExceptionCreated += value; }
			remove { ExceptionCreated -= value; }
		}

		private EventHandler RecurrenceReset;
		internal event EventHandler RecurrenceResetEvent
		{
			add { RecurrenceReset += value; }
			remove { RecurrenceReset -= value; }
		}

		internal void RaiseStartTimeChanged(ItemTimeEventArgs e)
		{
			if (StartTimeChanged != null)
				StartTimeChanged(this, e);
		}
		private EventHandler<ItemTimeEventArgs> StartTimeChanged;		
		internal event EventHandler<ItemTimeEventArgs> StartTimeChangedEvent
		{
			add { StartTimeChanged += value; }
			remove { StartTimeChanged -= value; }
		}

		internal void RaiseEndTimeChanged(ItemTimeEventArgs e)
		{
			if (EndTimeChanged != null)
				EndTimeChanged(this, e);
		}
		private EventHandler<ItemTimeEventArgs> EndTimeChanged;		
		internal event EventHandler<ItemTimeEventArgs> EndTimeChangedEvent
		{
			add { EndTimeChanged += value; }
			remove { EndTimeChanged -= value; }
		}

		internal void RaiseVisualsChanged(EventArgs e)
		{
			if (VisualsChanged != null)
				VisualsChanged(this, e);
		}
		private EventHandler VisualsChanged;		
		internal event EventHandler VisualsChangedEvent
		{
			add { VisualsChanged += value; }
			remove { VisualsChanged -= value; }
		}

		/// <summary>
		/// Unlike CopyOccurrence, this also copies times, reminder, style and tag, and assigns the
		/// collections rather than adding to them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void CopyExceptionInternal(Item item)
		{
			Priority = item.Priority;

			AllDayEvent = item.AllDayEvent;
			AllowChangeEnd = item.AllowChangeEnd;
			AllowChangeStart = item.AllowChangeStart;
			AllowMove = item.AllowMove;
			Contacts = item.Contacts;
			CssClass = item.CssClass;
			DescriptionText = item.DescriptionText;
			EndTime = item.EndTime;
			HeaderText = item.HeaderText;
			Location = item.Location;
			Locked = item.Locked;
			Reminder = item.Reminder;
			Resources = item.Resources;
			StartTime = item.StartTime;
			Style = item.Style;
			Tag = item.Tag;
			Task = item.Task;
			Visible = item.Visible;
		}

		protected void OnVisualsChanged()
		{
			RaiseVisualsChanged(EventArgs.Empty);
		}

		private Recurrence recurrence;
		/// <summary>
		/// Gets or sets a recurrence for this item.
		/// </summary>
		/// <remarks>Setting this property to null will remove the recurrence.</remarks>
		[Browsable(false)]
		public virtual Recurrence Recurrence
		{
			get
			{
				return this.recurrence;
			}

			set
			{
				// A null value always clears the state, even when the field is already null and
				// the method returns early.
				if (value == null)
					this.recurrenceState = RecurrenceState.None;

				if (this.recurrence == value)
					return;

				if (this.recurrenceState == RecurrenceState.Occurrence ||
					this.recurrenceState == RecurrenceState.Exception)
					recurrence.Master.Recurrence = value;
				else
				{
					// Guards against re-entry when SetMasterInternal or a reset handler sets
					// Recurrence again while this change is still in progress.
					if (this.settingRecurrence)
						return;

					this.settingRecurrence = true;
					// Detaches the old recurrence before replacing it so that it no longer points
					// back to this item or raises resets here.
					if (this.recurrence != null)
						recurrence.SetMasterInternal(null);
					
					if (this.recurrence != null)
						recurrence.RecurrenceResetInternal -= OnRecurrenceReset;
					this.recurrence = value;
					if (this.recurrence != null)
					{
						// A recurrence attached after tracking has started must track too, or its
						// later changes are left out of view state.
						if (IsTrackingViewState)
						{
							((IStateManager)recurrence).TrackViewState();
						}
					}
					if (this.recurrence != null)
						recurrence.RecurrenceResetInternal += OnRecurrenceReset;

					if (this.recurrence != null)
						recurrence.SetMasterInternal(this);
					
					if (this.recurrence != null)
						this.recurrenceState = RecurrenceState.Master;
					else
						this.recurrenceState = RecurrenceState.None;
					// Raised on every real change, including removal, so listeners can rebuild
					// occurrences.
					OnRecurrenceReset(EventArgs.Empty);
					this.settingRecurrence = false;
				}
			}
		}


		/// <summary>
		/// Same steps as the Recurrence setter except that the new recurrence is not put into view
		/// state tracking.
		/// </summary>
		public void SetRecurrence(Recurrence value)
		{
			if (value == null)
				this.recurrenceState = RecurrenceState.None;

			if (this.recurrence == value)
				return;

			if (this.recurrenceState == RecurrenceState.Occurrence ||
				this.recurrenceState == RecurrenceState.Exception)
				recurrence.Master.Recurrence = value;
			else
			{
				if (this.settingRecurrence)
					return;

				this.settingRecurrence = true;
				if (this.recurrence != null)
					recurrence.SetMasterInternal(null);

				if (this.recurrence != null)
					recurrence.RecurrenceResetInternal -= OnRecurrenceReset;
				this.recurrence = value;
				if (this.recurrence != null)
					recurrence.RecurrenceResetInternal += OnRecurrenceReset;

				if (this.recurrence != null)
					recurrence.SetMasterInternal(this);

				if (this.recurrence != null)
					this.recurrenceState = RecurrenceState.Master;
				else
					this.recurrenceState = RecurrenceState.None;
				OnRecurrenceReset(EventArgs.Empty);
				this.settingRecurrence = false;
			}
		}

		internal Recurrence RecurrenceInternal
		{
			get { return Recurrence; }
			// Sets the field only: no master link, no state change, no event and no re-entry
			// guard.
			set { this.recurrence = value; }
		}

		private bool settingRecurrence;

		private RecurrenceState recurrenceState;
		/// <summary>
		/// Gets or sets the recurrence state of this item.
		/// </summary>
		[Browsable(false)]
		public RecurrenceState RecurrenceState
		{
			get { return recurrenceState; }
			set { recurrenceState = value; }
		}

		private int occurrenceIndex;
		/// <summary>
		/// Gets or sets the index of this occurrence.
		/// </summary>
		[Browsable(false)]
		public int OccurrenceIndex
		{
			get { return occurrenceIndex; }
			set { occurrenceIndex = value; }
		}

		private int priority;
		/// <summary>
		/// Gets or sets the priority of the item.
		/// </summary>
		[Description("The priority of this item.")]
		[DefaultValue(0)]
		public int Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		public abstract object Clone();		

		/// <summary>
		/// Gets the collection of contacts related to this item.
		/// </summary>
		public abstract ResourceCollection<Contact> Contacts {get; set;}

		/// <summary>
		/// Gets the collection of resources related to this item.
		/// </summary>
		public abstract ResourceCollection<Resource> Resources {get; set;}

		/// <summary>
		/// Gets or sets a value indicating whether item statis is locked.
		/// </summary>
		public abstract bool Locked{get; set;}

		/// <summary>
		/// Gets or sets the location related to this item.
		/// </summary>
		public abstract Location Location{get; set;}

		public abstract Task Task { get; set; }

		/// <summary>
		/// Gets or sets the CSS class name for this item.
		/// </summary>
		public abstract string CssClass{get; set;}

		/// <summary>
		/// Gets or sets item start DateTime.
		/// </summary>
		public abstract DateTime StartTime{get; set;}

		/// <summary>
		/// Gets or sets item end DateTime.
		/// </summary>
		public abstract DateTime EndTime{get; set;}

		/// <summary>
		/// Gets or sets a value indicating whether user is allowed to change item start time.
		/// </summary>
		public abstract bool AllowChangeStart{get; set;}

		/// <summary>
		/// Gets or sets a value indicating whether user is allowed to change item end time.
		/// </summary>
		public abstract bool AllowChangeEnd{get; set;}

		/// <summary>
		/// Gets or sets a value indicating whether user is allowed to move the item.
		/// </summary>
		public abstract bool AllowMove{get; set;}

		/// <summary>
		/// Gets or sets a value indicating whether this item is an all day event.
		/// </summary>
		public abstract bool AllDayEvent {get; set;}

		/// <summary>
		/// Gets or sets the text which is displayed in the item header.
		/// </summary>
		public abstract string HeaderText{get; set;}

		/// <summary>
		/// Gets or sets the text which is displayed in the item main panel.
		/// </summary>
		public abstract string DescriptionText{get; set;}

		/// <summary>
		/// Gets or sets the identifier of this item.
		/// </summary>
		public abstract string Id {get; set;}

		/// <summary>
		/// Gets or sets the reminder of this item.
		/// </summary>
		public abstract Reminder Reminder {get; set;}

		/// <summary>
		/// Gets or sets the style of this item.
		/// </summary>
		public abstract ItemStyle Style {get; set;}

		/// <summary>
		/// Gets or sets a value indicating whether this item is visible.
		/// </summary>
		public abstract bool Visible {get; set;}

		/// <summary>
		/// Gets or sets user-defined data associated with this item.
		/// </summary>
		public abstract object Tag {get; set;}

		#region IStateManager support
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _isTrackingViewState;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private StateBag _viewState;

		/// <summary>
		/// Gets the StateBag containing the view state for the ControlParameter object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal StateBag ViewState
		{
			get
			{
				if (_viewState == null)
				{
					_viewState = new StateBag();
					if (IsTrackingViewState)
					{
						((IStateManager)_viewState).TrackViewState();
					}
				}
				return _viewState;
			}
		}

		public bool IsTrackingViewState
		{

			get
			{
				return _isTrackingViewState;
			}
		}

		public virtual void LoadViewState(Object state)
		{
			if (state == null)
				return;

			((IStateManager)ViewState).LoadViewState(state);

			// Keys that are missing keep their current values, matching how SaveViewState leaves
			// defaults unwritten.
			object occurrence = ViewState["OccurrenceIndex"];
			if (occurrence != null)
				occurrenceIndex = (int)occurrence;

			occurrence = ViewState["Priority"];
			if (occurrence != null)
				priority = (int)occurrence;

			object rec = ViewState["Recurrence"];
			if (rec != null)
			{
				Recurrence recurrence = new Recurrence();
				if (IsTrackingViewState)
				{
					recurrence.TrackViewState();
				}
				Calendar.LoadState(recurrence, rec);

				// also copy exceptions
				RecurrenceException[] exceptions = new RecurrenceException[recurrence.Exceptions.Count];
				recurrence.Exceptions.CopyTo(exceptions, 0);
				SetRecurrence(recurrence);
				if (exceptions != null && exceptions.Length > 0)
				{
					bool deleted = false;
					foreach (RecurrenceException exception in exceptions)
					{
						// GetOccurrence takes this flag by reference and may update it, so it is
						// read again for each exception.
						deleted = exception.IsDeleted;
						var master = Recurrence.GetOccurrence(exception.Item.OccurrenceIndex, ref deleted);
						if (master != null)
						{
							Recurrence.MarkException(master, deleted);
							// Puts the restored exception's values back onto the live occurrence
							// item.
							master.CopyExceptionInternal(exception.Item);
						}
					}
				}
			}

			// Restored last because SetRecurrence above overwrites the state with Master.
			object st = ViewState["RecurrenceState"];
			if (st != null)
				recurrenceState = (RecurrenceState)st;
		}

		public virtual Object SaveViewState()
		{

			// Only values that differ from the defaults set in the constructor (-1, 0, None) are
			// written, which keeps view state small.
			if (occurrenceIndex != -1)
				ViewState["OccurrenceIndex"] = occurrenceIndex;

			if (priority != 0)
				ViewState["Priority"] = priority;
			else if (ViewState["Priority"] != null)
				ViewState.Remove("Priority");

			if (recurrenceState != RecurrenceState.None)
				ViewState["RecurrenceState"] = recurrenceState;
			else if (ViewState["RecurrenceState"] != null)
				ViewState.Remove("RecurrenceState");

			// Only the master stores the recurrence; occurrences and exceptions share the master's
			// recurrence and do not save it again.
			if (this.RecurrenceState == RecurrenceState.Master)
				if (recurrence != null)
					Calendar.SaveState(recurrence, ViewState, "Recurrence");
				else ViewState.Remove("Recurrence");
			else
				if (ViewState["Recurrence"] != null)
				ViewState.Remove("Recurrence");

			// Null when no value was ever written, so nothing is added to the page's view state.
			if (_viewState != null)
				return ((IStateManager)_viewState).SaveViewState();

			return null;
		}

		public virtual void TrackViewState()
		{
			_isTrackingViewState = true;
			// _viewState may still be null here; the ViewState getter starts tracking a bag
			// created later, because the flag is set just above.
			Calendar.TrackState(_viewState);
			if (this.RecurrenceState == RecurrenceState.Master)
				Calendar.TrackState(recurrence);
		}
		#endregion
	}
}
