/*
 * Reminder holds a reminder type, a lead interval, an exact time and a message, and persists them
 * in three ways: binary and XML through serialization contexts, and ASP.NET view state through
 * IStateManager. The public setters return early on an unchanged value and raise the internal
 * Changed event only on a real change. The binary and XML save/load pairs must read fields in the
 * same order, or under the same element names, that they write them. For view state,
 * TrackViewState sets the flag that the lazily created bag copies. SaveViewState writes only
 * non-default fields, and LoadViewState restores only the keys it finds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Web.UI;
using Converters;

namespace IxvoTran.Scheduling
{
#pragma warning disable 1591

    /// <summary>
    /// Represents a reminder of an item.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class Reminder : ICloneable, IStateManager
    {
        /// <summary>
        /// Specifies the longest supported reminder interval.
        /// </summary>
        public static readonly TimeSpan MaxInterval = TimeSpans.FromDays(2);

        /// <summary>
        /// Kept between TimeSpan.Zero and MaxInterval by the TimeInterval setter. LoadFrom and
        /// LoadViewState assign it directly and skip that check.
        /// </summary>
        private TimeSpan timeInterval;
        private DateTime exactTime;
        private string message;
        private ReminderType reminderType;
        private bool isModified;

        /// <summary>
        /// Creates and returnes a copy of the current reminder.
        /// </summary>
        public object Clone()
        {
            // Copies the four data fields into a fresh instance. Changed subscribers, the
            // view-state bag and the tracking flag are not carried over.
            return new Reminder() 
            { 
                reminderType = reminderType, 
                timeInterval = timeInterval, 
                exactTime = exactTime, 
                message = message
            };
        }

        /// <summary>
        /// Saves a Reminder to binary format.
        /// </summary>
        /// <param name="writer">Binary stream to write to.</param>
        public void SaveTo(System.IO.BinaryWriter writer, BinarySerializationContext context)
        {
            // Fields are written as enum, interval ticks, exact-time ticks, message. The binary
            // LoadFrom reads them back in exactly this order, so the two methods must change
            // together.
            context.WriteEnum(reminderType, writer);
            context.WriteLong(timeInterval.Ticks, writer);
            context.WriteLong(exactTime.Ticks, writer);
			context.WriteString(message, writer);
        }

        /// <summary>
        /// Loads a Reminder from binary format.
        /// </summary>
        /// <param name="reader">Binary stream to read from.</param>
        public void LoadFrom(System.IO.BinaryReader reader, BinarySerializationContext context)
        {
            // Assigns the fields directly, so loading raises no Changed event. A DateTime rebuilt
            // from raw ticks has Kind Unspecified.
            reminderType = (ReminderType)context.ReadEnum(reader);
            timeInterval = new TimeSpan(context.ReadLong(reader));
            exactTime = new DateTime(context.ReadLong(reader));
            message = context.ReadString(reader);
        }

        /// <summary>
        /// Saves a Reminder to xml format.
        /// </summary>
        /// <param name="element">XmlElement to write to.</param>
        public void SaveTo(XmlElement element, XmlSerializationContext context)
        {
            XmlElement e;

            // The type is stored as its enum name. The element names here must match the ones the
            // XML LoadFrom reads.
            e = context.WriteString(reminderType.ToString(), "ReminderType", element);
            e = context.WriteLong(timeInterval.Ticks, "TimeInterval", element);
            e = context.WriteLong(exactTime.Ticks, "ExactTime", element);
            e = context.WriteString(message, "Message", element);
        }

        /// <summary>
        /// Loads a Reminder from xml format.
        /// </summary>
        /// <param name="element">XmlElement to read from.</param>
        public void LoadFrom(XmlElement element, XmlSerializationContext context)
        {
            // Parses the enum name written by SaveTo back into a ReminderType value.
            reminderType = (ReminderType)ValueConverter.ParseEnum(typeof(ReminderType), 
                context.ReadString("ReminderType", element));
            timeInterval = new TimeSpan(context.ReadLong("TimeInterval", element));
            exactTime = new DateTime(context.ReadLong("ExactTime", element));
            message = context.ReadString("Message", element);
        }

        /// <summary>
        /// These defaults are the same values that SaveViewState omits and that the ShouldSerialize
        /// methods compare against.
        /// </summary>
        public Reminder()
        {
	    reminderType = ReminderType.Leading;
			        timeInterval = TimeSpan.Zero;
			        exactTime = DateTime.MinValue;
            message = "";
        }

        /// <summary>
        /// Backing delegate for Changed. It is replaced as a whole on every add or remove and is
        /// never modified in place.
        /// </summary>
        EventHandler m_event;

        /// <summary>
        /// Each accessor reads the current delegate, builds the combined or reduced list, and swaps
        /// it in only if the field still holds the value it read; otherwise it retries. If two
        /// threads add handlers at once, one compare-exchange fails and that thread retries against
        /// the updated list, so neither handler is lost.
        /// </summary>
        internal event EventHandler Changed
        {
            add
            {
                EventHandler old, init, cmpExch;
                do {
                    old = m_event;
                    init = (EventHandler)Delegate.Combine(old, value);
                    cmpExch = System.Threading.Interlocked.CompareExchange<EventHandler>(
                        ref m_event, init, old);
                } while (Object.ReferenceEquals(cmpExch, old) == false);
            }
            remove
            {
                EventHandler old, init, cmpExch;
                do
                {
                    old = m_event;
                    init = (EventHandler)Delegate.Remove(old, value);
                    cmpExch = System.Threading.Interlocked.CompareExchange<EventHandler>(
                        ref m_event, init, old);
                } while (Object.ReferenceEquals(cmpExch, old) == false);
            }
        }
        /// <summary>
        /// Invoked with this reminder as sender by each setter, only after the field has actually
        /// changed.
        /// </summary>
        private void OnModified(EventArgs ea)
        {
            if (m_event != null)
                m_event(this, ea);
        }

        
        [DefaultValue(typeof(ReminderType), "Leading")]
	    [Description("The type of this reminder.")]
	    [Category("Data")]
	    public ReminderType Type
        {
	        get { return reminderType; }
            set
            {
                // An unchanged value returns here, so assigning the current type does not notify
                // subscribers.
                if (reminderType == value)
                    return;

                reminderType = value;
                this.OnModified(EventArgs.Empty);
            }
	    }

        [Category("Data")]
	    [TypeConverter(typeof(TimeSpanJsonConverter))]
	    [Description("Specifies at how much time before the item's scheduled start time to raise the event that triggers the reminder.")]
	    public TimeSpan TimeInterval
        {
	        get { return timeInterval; }
            set
            {
                // Out-of-range values are dropped silently, with no exception. For example, three
                // days exceeds MaxInterval (two days), so the old interval stays and no event
                // fires. A negative span is dropped the same way.
                if (value < TimeSpan.Zero) return;
                if (value > MaxInterval) return;

                if (timeInterval == value)
                    return;

                timeInterval = value;
                this.OnModified(EventArgs.Empty);
            }
	    }

        [Description("The exact time when to trigger the reminder.")]
        [Category("Data")]
	    public DateTime Time 
        {
		    get { return this.exactTime; }
            set
            {
                if (exactTime == value)
                    return;

                exactTime = value;
                this.OnModified(EventArgs.Empty);
            }
	    }

        [Description("The message to display as a reminder."), Category("Data"), DefaultValue("")]
	    public string Message
        {
	        get { return message; }
            set
            {
                if (message == value)
                    return;

                message = value;
                this.OnModified(EventArgs.Empty);
            }
	    }

        /// <summary>
        /// Private ShouldSerializeX/ResetX methods are found by name through the ComponentModel
        /// convention. Time counts as set only when it differs from DateTime.MinValue.
        /// </summary>
        private bool ShouldSerializeTime()
        {
            return exactTime != DateTime.MinValue; 
        }

        /// <summary>
        /// Goes through the Time setter, so resetting a non-default time raises Changed.
        /// </summary>
        private void ResetTime()
        {
            Time = DateTime.MinValue;
        }

        /// <summary>
        /// The interval counts as set only when it is non-zero, which matches the constructor
        /// default.
        /// </summary>
        private bool ShouldSerializeTimeInterval()
        {
            return timeInterval != TimeSpan.Zero;
        }

        private void ResetTimeInterval()
        {
            TimeInterval = TimeSpan.Zero;
        }

        #region ViewState

        /// <summary>
        /// The bag is created on first use. If tracking has already started, the new bag begins
        /// tracking at once, so values written afterwards are marked dirty and included when the
        /// bag is saved.
        /// </summary>
        StateBag ViewState
        {
            get
            {
                if (_viewState == null)
                {
                    _viewState = new StateBag();
                    if (IsTrackingViewState)
                        ((IStateManager)_viewState).TrackViewState();
                }
                return _viewState;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the object is saving changes to its view state.
        /// </summary>
        public bool IsTrackingViewState
        {
            get { return isModified; }
        }

        /// <summary>
        /// Loads the saved view state.
        /// </summary>
        /// <param name="state">The saved view-state.</param>
        public void LoadViewState(object state)
        {
            // A null state leaves every field at its current value. A missing key means
            // SaveViewState left that field out because it held its default.
            if (state != null)
            {
                ((IStateManager)ViewState).LoadViewState(state);

                object savedValue;

                savedValue = ViewState[ViewStateKeys.message];
                if (savedValue != null) message = (string)savedValue;

                savedValue = ViewState[ViewStateKeys.exactTime];
                // The exact time and the interval are stored as tick counts (long) and are rebuilt
                // from them here.
                if (savedValue != null) exactTime = new DateTime((long)savedValue);

                savedValue = ViewState[ViewStateKeys.timeInterval];
                if (savedValue != null) timeInterval = new TimeSpan((long)savedValue);

                savedValue = ViewState[ViewStateKeys.rType];
                if (savedValue != null) reminderType = (ReminderType)savedValue;
            }
        }

        /// <summary>
        /// Saves any reminder view-state changes that have occurred since
        /// the time the page was posted back to the server.
        /// </summary>
        /// <returns>Returns the reminder's current view state. If there is no view state
        /// associated with the control, it returns null.</returns>
        public object SaveViewState()
        {
            // Each field is written only when it differs from its constructor default. For
            // example, a Leading reminder with an empty message, MinValue time and zero interval
            // writes nothing at all.
            if (!string.IsNullOrEmpty(message))
                ViewState[ViewStateKeys.message] = message;
            if (exactTime != DateTime.MinValue)
                ViewState[ViewStateKeys.exactTime] = exactTime.Ticks;
            if (timeInterval != TimeSpan.Zero)
                ViewState[ViewStateKeys.timeInterval] = timeInterval.Ticks;
            if (reminderType != ReminderType.Leading)
                ViewState[ViewStateKeys.rType] = reminderType;

            // The bag exists only if something touched ViewState. When every field is at its
            // default and no bag was made, this returns null.
            if (_viewState != null)
                return ((IStateManager)_viewState).SaveViewState();

            return null;
        }

        /// <summary>
        /// Marks the starting point to begin tracking and saving changes to the view state
        /// of the reminder as part of the enclosing item's ViewState
        /// property.
        /// </summary>
        public void TrackViewState()
        {
            // isModified doubles as the tracking flag that IsTrackingViewState reports, and the
            // lazily created bag checks it.
            isModified = true;
            IxvoTran.Scheduling.WebForms.Calendar.TrackState(_viewState);
        }

        StateBag _viewState;

        #endregion
    }

#pragma warning restore 1591
}
