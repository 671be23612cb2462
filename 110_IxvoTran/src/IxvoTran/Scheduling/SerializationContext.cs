using System;
using System.Text;
namespace IxvoTran.Scheduling {
	/// <summary>
	/// Passed to schedule loading methods to supply parameters and provide some events.
	/// </summary>
	public class SerializationContext
	{
		/// <summary>
		/// Initializes a new instance of the <b>SerializationContext</b> class.
		/// </summary>
		internal SerializationContext(Schedule schedule, int version)
    {
			// The schedule is kept as given; CreateItem and CreateResource dereference it only
			// when the registered-type lookup yields no instance.
			this.schedule = schedule;
			this.fileVersion = version;
		}

		/// <summary>
		/// Initializes a new instance of the <b>SerializationContext</b> class.
		/// </summary>
		public SerializationContext(Schedule schedule) : this(schedule, 7)
		{}

    /// <summary>
    /// Restores the type of an item in the process of deserialization.
    /// </summary>
    internal Item CreateItem(string typeName)
    {
      Item result = null;

      // A registered type is tried first, through its parameterless constructor; types without
      // one, or whose instance is not an Item, fall through to the schedule's name-based factory.
      if (Schedule.itemTypes.ContainsKey(typeName))
      {
        var cons = Schedule.itemTypes[typeName].ClassType.GetConstructor(Type.EmptyTypes);
        if (cons != null)
          result = cons.Invoke(new object[0]) as Item;
      }

      if (result == null)
        result = schedule.CreateItemByName(typeName);

      // Neither path produced an item, so loading stops here rather than continuing with a missing
      // entry.
      if (result == null)
        throw new InvalidOperationException(String.Format(StringResources.GetString(13083), typeName));

      return result;
    }

    /// <summary>
    /// Restores the type of a resource in the process of deserialization.
    /// </summary>
    internal Resource CreateResource(string typeName)
    {
      Resource result = null;

      // Same order as CreateItem: registered parameterless constructor first, then the schedule's
      // factory, then an exception.
      if (Schedule.itemTypes.ContainsKey(typeName))
      {
        var cons = Schedule.itemTypes[typeName].ClassType.GetConstructor(Type.EmptyTypes);
        if (cons != null)
          result = cons.Invoke(new object[0]) as Resource;
      }

      if (result == null)
        result = schedule.CreateResourceByName(typeName);

      if (result == null)
        throw new InvalidOperationException(String.Format(StringResources.GetString(13005), typeName));

      return result;
    }

		event EventHandler complete;

		/// <summary>
		/// Occurs when the schedule is loaded.
		/// </summary>
		public event EventHandler Completed
		{
			add { complete += value; }
			remove { complete -= value; }
		}

		private void OnComplete(EventArgs args)
		{
			// The delegate is null when no handler is attached, so raising must be skipped.
			if (complete != null)
				complete(this, args);
		}

		internal void RaiseCompleted()
		{
			OnComplete(EventArgs.Empty);
		}

		/// <summary>
		/// Gets the version of the data file being deserialized.
		/// </summary>
		public int FileVersion
		{
			get { return fileVersion; }
		}
		private int fileVersion;

		/// <summary>
		/// Gets the schedule.
		/// </summary>
		public Schedule Schedule
		{
			get { return schedule; }
		}
		private Schedule schedule;
	}
}
