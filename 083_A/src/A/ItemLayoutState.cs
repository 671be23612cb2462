/*
 * Holds per-item layout values: three integers (listLane, forcePriority and actualListLane),
 * snapped start and end times, and an optional creation time. U copies the integers from another
 * instance. O writes and IJ reads the values in XML or JSON form. Only listLane and forcePriority
 * actually round-trip. The XML form writes actualListLane as 0 and discards it on reading, and the
 * snap and creation times are never written.
 */
using IxvoTran.Scheduling;

namespace A
{
    internal sealed class ItemLayoutState
	{
        private System.Nullable<System.DateTime> creationTime;

		private System.DateTime startTimeSnap;

		private System.DateTime endTimeSnap;

		private int listLane;

		private int forcePriority;

        private int actualListLane;

		public ItemLayoutState()
		{
			// A new state starts with listLane -1 and the other integers at 0. The DateTime fields
			// stay at their default, and CreationTime stays null.
			this.listLane = -1;
			this.forcePriority = 0;
			this.actualListLane = 0;
		}

		/// <summary>
		/// Copies only the three integers, so the snap times and creation time keep their current
		/// values.
		/// </summary>
		public void U(ItemLayoutState other)
		{
			this.ListLane = other.ListLane;
			this.ForcePriority = other.ForcePriority;
			this.ActualListLane = other.ActualListLane;
        }

        public void O(System.Xml.XmlElement element, XmlSerializationContext context)
        {
            context.WriteInt(this.listLane, "listLane", element);
            context.WriteInt(this.forcePriority, "forcePriority", element);
			// The stored actualListLane is not written; 0 is written under its key instead.
			context.WriteInt(0, "actualListLane", element);
		}
        
        public void IJ(System.Xml.XmlElement element, XmlSerializationContext context)
        {
            this.listLane = context.ReadInt("listLane", element);
            this.forcePriority = context.ReadInt("forcePriority", element);
            // The value is read so the XML shape matches O, but it is not stored, so
            // actualListLane keeps its current value.
            context.ReadInt("actualListLane", element);
        }


        public void O(IxvoTran.Json.Wpf.JsonObject json, JsonSerializationContext context)
        {
            json.Add("listLane", this.listLane);
            json.Add("forcePriority", this.forcePriority);
        }

        /// <summary>
        /// Reads back only the two keys that the JSON O writes, and leaves actualListLane
        /// unchanged.
        /// </summary>
        public void IJ(IxvoTran.Json.Wpf.JsonObject json, JsonSerializationContext context)
        {
            this.listLane = (int)json["listLane"];
            this.forcePriority = (int)json["forcePriority"];
        }

        public int ListLane
		{
			get
			{
				return this.listLane;
			}
			set
			{
				this.listLane = value;
			}
		}

		public int ForcePriority
		{
			get
			{
				return this.forcePriority;
			}
			set
			{
				this.forcePriority = value;
			}
		}

		public int ActualListLane
		{
			get
			{
				return this.actualListLane;
			}
			set
			{
				this.actualListLane = value;
			}
		}

		public System.DateTime StartTimeSnap
		{
			get
			{
				return this.startTimeSnap;
			}
			set
			{
				this.startTimeSnap = value;
			}
		}

		public System.DateTime EndTimeSnap
		{
			get
			{
				return this.endTimeSnap;
			}
			set
			{
				this.endTimeSnap = value;
			}
        }

        public System.Nullable<System.DateTime> CreationTime
        {
            get
            {
                return this.creationTime;
            }
            set
            {
                this.creationTime = value;
            }
        }
    }
}
