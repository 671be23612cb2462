using System;
using IxvoTran.Scheduling.Localization;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Contains arguments supplied to schedule loading and saving operations.
	/// </summary>
	public class SerializationContext
	{
		internal SerializationContext(Schedule schedule, int fileVersion)
		{
			this.schedule = schedule;
			this.fileVersion = fileVersion;
		}

		/// <summary>
		/// Initializes a new instance of the SerializationContext class.
		/// </summary>
		public SerializationContext(Schedule schedule) : this(schedule, 6)
		{
		}

		/// <summary>
		/// Occurs when serialization operation completes.
		/// </summary>
		public event System.EventHandler Completed;

		internal Item CreateItem(string classFullName)
		{
			Item item = null;

			// Registered classes are tried first, but only through a public parameterless
			// constructor; a class without one, or one that is not an Item, leaves item null so
			// the schedule's own factory gets a chance.
			if (Schedule.classesById.ContainsKey(classFullName))
			{
				var ctor = Schedule.classesById[classFullName].ClassType.GetConstructor(System.Type.EmptyTypes);
				if (ctor != null)
					item = ctor.Invoke(new object[] {}) as Item;
			}

			if (item == null)
				item = schedule.CreateItem(classFullName);

			// Callers never receive null: a class name neither path can build stops the load with
			// an error naming that class.
			if (item == null)
				throw new InvalidOperationException(String.Format(Strings.InvalidItemLoaded, classFullName));
			return item;
		}

		internal Resource CreateResource(string classFullName)
		{
			Resource resource = null;

			// Same lookup order as CreateItem, with a Resource cast instead.
			if (Schedule.classesById.ContainsKey(classFullName))
			{
				var ctor = Schedule.classesById[classFullName].ClassType.GetConstructor(System.Type.EmptyTypes);
				if (ctor != null)
					resource = ctor.Invoke(new object[] { }) as Resource;
			}

			if (resource == null)
				resource = schedule.CreateResource(classFullName);

			if (resource == null)
				throw new InvalidOperationException(String.Format(Strings.InvalidResourceLoaded, classFullName));
			return resource;
		}

		private void OnCompleted(System.EventArgs e)
		{
			// With no subscribers the event is null, so raising it unchecked would throw.
			if (Completed != null)
				Completed(this, e);
		}

		internal void NotifyCompleted()
		{
			this.OnCompleted(System.EventArgs.Empty);
		}

		/// <summary>
		/// Gets the version of the schedule file.
		/// </summary>
		public int FileVersion
		{
			get { return fileVersion; }
		}

		/// <summary>
		/// Gets the schedule loaded or saved.
		/// </summary>
		public Schedule Schedule
		{
			get { return schedule; }
		}

		private int fileVersion;
		private Schedule schedule;
	}
}
