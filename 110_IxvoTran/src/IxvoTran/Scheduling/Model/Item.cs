// The abstract schedule item. Joined from the WebForms copy (116_IxvoTran/src/IxvoTran/Scheduling/Item.cs):
// the recurrence handling and the binary and XML persistence of the base data are ported from
// there; the view-state support is left out and the members the WinForms files call (the
// selected and pointed styles, JSON persistence, state snapshots for undo, the occurrence hooks
// Recurrence calls) are written from their callers.
using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
#if WPF
using IxvoTran.Json.Wpf;
#else
using IxvoTran.Json;
#endif

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents a calendar item.
	/// </summary>
#if WPF
	public abstract class Item : ICloneable, INotifyPropertyChanged
#else
	public abstract class Item : ICloneable
#endif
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
				if (!string.Equals(this.Id, item.Id))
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
			return (Id != null ? Id.GetHashCode() : 0) ^ occurrenceIndex;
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
				// data, and attaching does not drop the exceptions it reads.
				this.Recurrence = recurrence;
				recurrence.LoadFrom(reader, context);
			}

			// Streams with a file version below 6 have no priority, so the value from the
			// constructor is kept.
			if (context.FileVersion >= 6)
				priority = context.ReadInt(reader);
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

			context.WriteInt(this.priority, "priority", element);
		}

		/// <summary>
		/// Loads the object from XML element.
		/// </summary>
		public virtual void LoadFrom(XmlElement element, XmlSerializationContext context)
		{
			XmlElement recurrenceElem = ScheduleHelpers.SelectSingleElement(element, "recurrence");
			if (recurrenceElem != null && !recurrenceElem.IsEmpty)
			{
				Recurrence recurrence = new Recurrence();
				this.Recurrence = recurrence;
				recurrence.LoadFrom(recurrenceElem, context);
			}

			if (context.FileVersion >= 6 && ScheduleHelpers.SelectSingleElement(element, "priority") != null)
				this.priority = context.ReadInt("priority", element);
		}

		/// <summary>
		/// Saves the object to a JSON object.
		/// </summary>
		public virtual void SaveTo(JsonObject obj, JsonSerializationContext context)
		{
			// Only a master writes its recurrence, as in the binary and XML forms.
			if (this.recurrenceState == RecurrenceState.Master)
			{
				JsonObject recurrenceObj = new JsonObject();
				this.recurrence.SaveTo(recurrenceObj, context);
				obj.Add("recurrence", recurrenceObj);
			}

			obj.Add("priority", this.priority);
		}

		/// <summary>
		/// Loads the object from a JSON object.
		/// </summary>
		public virtual void LoadFrom(JsonObject obj, JsonSerializationContext context)
		{
			JsonObject recurrenceObj = obj.GetValue("recurrence") as JsonObject;
			if (recurrenceObj != null)
			{
				Recurrence recurrence = new Recurrence();
				this.Recurrence = recurrence;
				recurrence.LoadFrom(recurrenceObj, context);
			}

			if (obj.GetValue("priority") != null)
				this.priority = (int)obj["priority"];
		}

		/// <summary>
		/// Binds this item to the recurrence as its occurrence with the specified index. The
		/// recurrence is not told about the item, and no event is raised.
		/// </summary>
		internal void SetOccurrence(Recurrence recurrence, int occurrenceIndex)
		{
			this.recurrence = recurrence;
			this.recurrenceState = RecurrenceState.Occurrence;
			this.occurrenceIndex = occurrenceIndex;
		}

		/// <summary>
		/// Copies into this newly generated occurrence the values it takes over from the master,
		/// without binding it to the master's recurrence.
		/// </summary>
		internal void SetMasterWeak(Item master)
		{
			restoringState = true;
			try
			{
				CopyOccurrence(master);
			}
			finally
			{
				restoringState = false;
			}
		}

		/// <summary>
		/// Turns this occurrence into an exception of its recurrence.
		/// </summary>
		internal void RaiseApply()
		{
			// Marking twice is ignored so that ExceptionCreated fires once per item.
			if (recurrenceState == RecurrenceState.Exception)
				return;
			recurrenceState = RecurrenceState.Exception;
			if (exceptionCreated != null)
				exceptionCreated(this, EventArgs.Empty);
			// The master is the item the schedule holds, so the schedule hears of the new
			// exception through it.
			if (recurrence != null && recurrence.Master != null && recurrence.Master != this &&
				recurrence.Master.exceptionCreated != null)
				recurrence.Master.exceptionCreated(this, EventArgs.Empty);
		}

		/// <summary>
		/// Records this occurrence (or exception) as an exception of its recurrence.
		/// </summary>
		internal void MarkRecurrenceException(bool deleted)
		{
			if (recurrence == null)
				return;
			recurrence.MarkOccurrenceException(this, deleted);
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
			this.Tag = master.Tag;

			foreach (Contact contact in master.Contacts)
				this.Contacts.Add(contact);

			foreach (Resource resource in master.Resources)
				this.Resources.Add(resource);
		}

		/// <summary>
		/// Takes a snapshot of the values of this item.
		/// </summary>
		internal ItemState SaveState()
		{
			return new ItemState(this);
		}

		/// <summary>
		/// Puts back the values of a snapshot taken by SaveState. While the values are restored,
		/// RestoringState is true, so the changes do not turn an occurrence into an exception.
		/// </summary>
		internal void RestoreState(ItemState state)
		{
			restoringState = true;
			try
			{
				state.Apply(this);
			}
			finally
			{
				restoringState = false;
			}
		}

		/// <summary>
		/// Gets whether the item is having its values put back from a snapshot.
		/// </summary>
		protected bool RestoringState
		{
			get { return restoringState; }
		}

		private void OnRecurrenceReset(object sender, EventArgs e)
		{
			OnRecurrenceReset(EventArgs.Empty);
		}

		private void OnRecurrenceReset(EventArgs e)
		{
			if (recurrenceReset != null)
				recurrenceReset(this, e);
		}

		/// <summary>
		/// Raises the event that tells the schedule the start time of this item changed.
		/// </summary>
		protected void OnStartTimeDragged(ItemTimeEventArgs e)
		{
			if (startTimeChanged != null)
				startTimeChanged(this, e);
#if WPF
			OnPropertyChanged("StartTime");
#endif
		}

		/// <summary>
		/// Raises the event that tells the schedule the end time of this item changed.
		/// </summary>
		protected void OnEndTimeDragged(ItemTimeEventArgs e)
		{
			if (endTimeChanged != null)
				endTimeChanged(this, e);
#if WPF
			OnPropertyChanged("EndTime");
#endif
		}

		/// <summary>
		/// Raises the event that tells the schedule the resources, contacts, location or task of
		/// this item changed.
		/// </summary>
		protected void OnResourcesChanged(EventArgs e)
		{
			if (resourcesChanged != null)
				resourcesChanged(this, e);
#if WPF
			OnPropertyChanged("Resource");
#endif
		}

		/// <summary>
		/// Raises the event that tells the schedule a property affecting the visuals of this item
		/// changed.
		/// </summary>
		protected void OnAppearanceChanged(EventArgs e)
		{
			if (appearanceChanged != null)
				appearanceChanged(this, e);
#if WPF
			OnPropertyChanged("Settings");
#endif
		}

		/// <summary>
		/// Raises the appearance event for a visual property of a derived item.
		/// </summary>
		protected void OnVisualsChanged()
		{
			OnAppearanceChanged(EventArgs.Empty);
		}

#if WPF
		/// <summary>
		/// Raised when a property of the item changes, so the item presenters of the WPF calendar
		/// refresh it.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Gets whether the item is an all-day event or lasts a day or more, so the timetable
		/// shows it among the day items.
		/// </summary>
		internal bool IsAllDayItem
		{
			get { return AllDayEvent || EndTime - StartTime >= TimeSpan.FromDays(1); }
		}

		/// <summary>
		/// Set while an interactive modification of the item is canceled.
		/// </summary>
		internal bool CancelInteract;

#endif
		private EventHandler exceptionCreated;
		internal event EventHandler ExceptionCreated
		{
			add { exceptionCreated += value; }
			remove { exceptionCreated -= value; }
		}

		private EventHandler recurrenceReset;
		internal event EventHandler RecurrenceReset
		{
			add { recurrenceReset += value; }
			remove { recurrenceReset -= value; }
		}

		private EventHandler<ItemTimeEventArgs> startTimeChanged;
		internal event EventHandler<ItemTimeEventArgs> StartTimeChanged
		{
			add { startTimeChanged += value; }
			remove { startTimeChanged -= value; }
		}

		private EventHandler<ItemTimeEventArgs> endTimeChanged;
		internal event EventHandler<ItemTimeEventArgs> EndTimeChanged
		{
			add { endTimeChanged += value; }
			remove { endTimeChanged -= value; }
		}

		private EventHandler resourcesChanged;
		internal event EventHandler ResourcesChanged
		{
			add { resourcesChanged += value; }
			remove { resourcesChanged -= value; }
		}

		private EventHandler appearanceChanged;
		internal event EventHandler AppearanceChanged
		{
			add { appearanceChanged += value; }
			remove { appearanceChanged -= value; }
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
					// Guards against re-entry when AttachMaster or a reset handler sets
					// Recurrence again while this change is still in progress.
					if (this.settingRecurrence)
						return;

					this.settingRecurrence = true;
					try
					{
						// Detaches the old recurrence before replacing it so that it no longer
						// points back to this item or raises resets here.
						Recurrence old = this.recurrence;
						this.recurrence = null;
						if (old != null)
						{
							old.Reset -= OnRecurrenceReset;
							if (old.MasterInternal == this)
								old.MasterInternal = null;
						}

						this.recurrence = value;
						if (this.recurrence != null)
						{
							this.recurrence.Reset += OnRecurrenceReset;
							this.recurrence.AttachMaster(this);
						}

						if (this.recurrence != null)
							this.recurrenceState = RecurrenceState.Master;
						else
							this.recurrenceState = RecurrenceState.None;
						// Raised on every real change, including removal, so listeners can
						// rebuild occurrences.
						OnRecurrenceReset(EventArgs.Empty);
					}
					finally
					{
						this.settingRecurrence = false;
					}
				}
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
		private bool restoringState;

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

		/// <summary>
		/// Gets or sets the data a calendar view keeps for the item (its lane state).
		/// </summary>
		internal object ViewData
		{
			get { return viewData; }
			set { viewData = value; }
		}

		private object viewData;

		/// <summary>
		/// Gets whether the item takes part in the layout of the items around it: the other
		/// items make room for it. The drag proxies of the calendar do not.
		/// </summary>
		internal virtual bool AffectsLayout
		{
			get { return true; }
		}

		/// <summary>
		/// Gets whether the item is placed by the layout, or keeps the bounds it is given.
		/// </summary>
		internal virtual bool IsAffectedByLayout
		{
			get { return true; }
		}

		/// <summary>
		/// Gets whether the item is drawn over the other items.
		/// </summary>
		internal virtual bool AlwaysOnTop
		{
			get { return false; }
		}

		/// <summary>
		/// Gets whether the item is drawn without its shadow.
		/// </summary>
		internal virtual bool HideShadow
		{
			get { return false; }
		}

		/// <summary>
		/// Gets whether the item is drawn without its adornments (resize bands, icons).
		/// </summary>
		internal virtual bool HideAdornments
		{
			get { return false; }
		}

		/// <summary>
		/// Creates a new object that is a copy of this item.
		/// </summary>
		public abstract object Clone();

		/// <summary>
		/// Gets the collection of contacts related to this item.
		/// </summary>
		public abstract ContactCollection Contacts { get; }

		/// <summary>
		/// Gets the collection of resources related to this item.
		/// </summary>
		public abstract ResourceCollection Resources { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the item is locked.
		/// </summary>
		public abstract bool Locked { get; set; }

		/// <summary>
		/// Gets or sets the location related to this item.
		/// </summary>
		public abstract Location Location { get; set; }

		/// <summary>
		/// Gets or sets the task related to this item.
		/// </summary>
		public abstract Task Task { get; set; }

		/// <summary>
		/// Gets or sets item start DateTime.
		/// </summary>
		public abstract DateTime StartTime { get; set; }

		/// <summary>
		/// Gets or sets item end DateTime.
		/// </summary>
		public abstract DateTime EndTime { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether user is allowed to change item start time.
		/// </summary>
		public abstract bool AllowChangeStart { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether user is allowed to change item end time.
		/// </summary>
		public abstract bool AllowChangeEnd { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether user is allowed to move the item.
		/// </summary>
		public abstract bool AllowMove { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this item is an all day event.
		/// </summary>
		public abstract bool AllDayEvent { get; set; }

		/// <summary>
		/// Gets or sets the text which is displayed in the item header.
		/// </summary>
		public abstract string HeaderText { get; set; }

		/// <summary>
		/// Gets or sets the text which is displayed in the item main panel.
		/// </summary>
		public abstract string DescriptionText { get; set; }

		/// <summary>
		/// Gets or sets the identifier of this item.
		/// </summary>
		public abstract string Id { get; set; }

		/// <summary>
		/// Gets or sets the reminder of this item.
		/// </summary>
		public abstract Reminder Reminder { get; set; }

#if !WPF && !XAMARIN
		/// <summary>
		/// Gets or sets the style of this item.
		/// </summary>
		public abstract Style Style { get; set; }

		/// <summary>
		/// Gets or sets the style of this item when it is selected.
		/// </summary>
		public abstract Style SelectedStyle { get; set; }

		/// <summary>
		/// Gets or sets the style of this item when it is pointed with the mouse.
		/// </summary>
		public abstract Style PointedStyle { get; set; }

		/// <summary>
		/// Gets or sets the style of this item when it is pointed with the mouse and selected.
		/// </summary>
		public abstract Style PointedSelectedStyle { get; set; }

#endif
		/// <summary>
		/// Gets or sets a value indicating whether this item is visible.
		/// </summary>
		public abstract bool Visible { get; set; }

		/// <summary>
		/// Gets or sets user-defined data associated with this item.
		/// </summary>
		public abstract object Tag { get; set; }
	}
}
