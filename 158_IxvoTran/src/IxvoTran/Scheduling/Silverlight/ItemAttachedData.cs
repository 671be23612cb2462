using System;
using System.Xml.Linq;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Layout data kept for each item. Only listLane and forcePriority are saved; the snapshots and
	/// creation time are lost on a save and load.
	/// </summary>
	internal sealed class ItemAttachedData
	{
		DateTime startTimeSnap;
		DateTime endTimeSnap;
		int listLane;
		int forcePriority;
		int actualListLane;
		DateTime? creationTime;

		public ItemAttachedData()
		{
			// A value of -1 marks a lane not yet assigned.
			listLane = -1;
			forcePriority = 0;
			actualListLane = 0;
		}

		public void InitializeFrom(ItemAttachedData data)
		{
			ListLane = data.ListLane;
			ForcePriority = data.ForcePriority;
			ActualListLane = data.ActualListLane;
		}

		public void SaveTo(System.Xml.Linq.XElement element, XmlSerializationContext context)
		{
			context.WriteInt(listLane, "listLane", element);
			context.WriteInt(forcePriority, "forcePriority", element);
			// The actual lane is always written as 0 and is ignored on load. It is kept only so
			// the XML layout stays the same.
			context.WriteInt(0, "actualListLane", element);
		}

		public void LoadFrom(System.Xml.Linq.XElement element, XmlSerializationContext context)
		{
			listLane = context.ReadInt("listLane", element);
			forcePriority = context.ReadInt("forcePriority", element);
			context.ReadInt("actualListLane", element);//Just for backward compatibility
		}

		/// <summary>
		/// Gets or sets a lane in the time matrix in list view.
		/// </summary>
		public int ListLane
		{
			get 
			{ 
				return listLane; 
			}
			set 
			{ 
				listLane = value; 
			}
		}

		/// <summary>
		/// Gets or sets priority values, usually applied by the list view free drag code.
		/// </summary>
		public int ForcePriority
		{
			get
			{
				return forcePriority;
			}
			set
			{
				forcePriority = value;
			}
		}

		/// <summary>
		/// Gets or sets a lane in the time matrix in list view when the item has
		/// minimized position.
		/// </summary>
		public int ActualListLane
		{
			get 
			{ 
				return actualListLane; 
			}
			set 
			{ 
				actualListLane = value; 
			}
		}

		/// <summary>
		/// Gets or sets start time of the underlying item the last time it was rendered.
		/// </summary>
		public DateTime StartTimeSnap
		{
			get
			{
				return startTimeSnap;
			}
			set
			{
				startTimeSnap = value;
			}
		}

		/// <summary>
		/// Gets or sets end time of the underlying item the last time it was rendered.
		/// </summary>
		public DateTime EndTimeSnap
		{
			get
			{ 
				return endTimeSnap; 
			}
			set
			{ 
				endTimeSnap = value; 
			}
		}

        /// <summary>
        /// Gets or sets the last known time item was created.
        /// </summary>
        public DateTime? CreationTime
        {
            get => creationTime;
            set => creationTime = value;
        }
	}
}
