/*
 * Creates item and resource instances by type name while a schedule is serialized or loaded, and
 * raises a completion event. Creation first looks the name up in the schedule's static
 * registered-type table and invokes a parameterless constructor. If that yields nothing, it asks
 * the schedule's OnCreateItem or OnCreateResource method, and throws if both fail. The context
 * keeps the schedule and file version passed at construction, and SignalCompleted notifies
 * Completed handlers.
 */
using System;
using System.Reflection;
using App.MultiCalendarCells;



namespace IxvoTran.Scheduling
{
	/// <summary>Provides access to the serialization engine.</summary>
	public class SerializationContext
	{
		/// <summary>
		/// Backing delegate for Completed, which stays null until a handler is added.
		/// </summary>
		event EventHandler completedEvent;
		
		Schedule schedule;
		int fileVersion;


		/// <summary>
		/// Lets internal callers supply the version of the file being read, while the public
		/// constructor passes 7.
		/// </summary>
		internal SerializationContext(Schedule schedule, int fileVersion)
		{
			this.schedule = schedule;
			this.fileVersion = fileVersion;
		}


		/// <summary>Initializes a new instance of the SerializationContext class.</summary>
		/// <param name="schedule">Schedule component that will be serialized or loaded.</param>
		public SerializationContext(Schedule schedule) : this(schedule, 7)
		{

		}


		internal Item CreateItem(string typeName)
		{
			Item item = null;
			if (Schedule.itemTypes.ContainsKey(typeName))
			{
				RegisteredType info = Schedule.itemTypes[typeName];

				ConstructorInfo ctor = info.ClassType.GetConstructor(Type.EmptyTypes);
				// A registered type without a parameterless constructor, or one that is not an
				// Item, leaves item null, so creation falls through to the schedule callback.
				if (ctor != null)
					item = ctor.Invoke(new object[0]) as Item;
			}

			if (item == null)
				item = this.schedule.OnCreateItem(typeName);

			if (item == null)
				throw new InvalidOperationException(
					String.Format(StringResources.Item_CantCreateInstance, typeName));

			return item;
		}


		internal Resource CreateResource(string typeName)
		{
			Resource resource = null;
			if (Schedule.itemTypes.ContainsKey(typeName))
			{
				RegisteredType info = Schedule.itemTypes[typeName];

				ConstructorInfo ctor = info.ClassType.GetConstructor(Type.EmptyTypes);
				if (ctor != null)
					resource = ctor.Invoke(new object[0]) as Resource;
			}

			// Follows the same fallback order as CreateItem, trying the registration first and
			// then the schedule's callback.
			if (resource == null)
				resource = this.schedule.OnCreateResource(typeName);

			if (resource == null)
				throw new InvalidOperationException(
					String.Format(StringResources.Resource_CantCreateInstance, typeName));

			return resource;
		}


		void OnCompleted(EventArgs e)
		{
			// The delegate is null when no handler is subscribed, so raising the event is skipped.
			if (this.completedEvent != null)
				this.completedEvent(this, e);
		}


		/// <summary>Occurs when serialization operations complete.</summary>
		public event EventHandler Completed
		{
			add
			{
				this.completedEvent = (EventHandler)Delegate.Combine(this.completedEvent, value);
			}

			remove
			{
                this.completedEvent = (EventHandler)Delegate.Remove(this.completedEvent, value);
			}
		}


		/// <summary>
		/// Raises Completed with empty event arguments.
		/// </summary>
		internal void SignalCompleted()
		{
			this.OnCompleted(EventArgs.Empty);
		}


		/// <summary>Gets the version of the file being loaded.</summary>
		public int FileVersion
		{
			get { return this.fileVersion; }
		}


		/// <summary>Gets the Schedule being serialized or loaded.</summary>
		public Schedule Schedule
		{
			get { return this.schedule; }
		}
	}
}
