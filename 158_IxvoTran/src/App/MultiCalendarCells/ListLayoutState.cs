/*
 * Holds list-layout values for one item: a requested lane, a forced priority and the lane actually
 * used, plus start and end snapshots and an optional creation time. InitializeFrom copies only the
 * three integers. The XML round trip stores only the requested lane and the priority, so the lane
 * in use, the snapshots and the creation time keep whatever values they already had.
 */
using System;
using System.Xml.Linq;
using IxvoTran.Scheduling;

namespace App.MultiCalendarCells
{
	internal sealed class ListLayoutState
	{
		/// <summary>
		/// -1 is the starting lane value, unlike the 0 that the other two integers start with.
		/// </summary>
		public ListLayoutState()
		{
			this.listLane = -1;
			this.forcePriority = 0;
			this.actualListLane = 0;
		}

		public void InitializeFrom(ListLayoutState data)
		{
			this.ListLane = data.ListLane;
			this.ForcePriority = data.ForcePriority;
			this.ActualListLane = data.ActualListLane;
		}

		public void SaveTo(XElement element, XmlSerializationContext context)
		{
			context.WriteInt(this.listLane, StringResources.GetString(7047), element);
			context.WriteInt(this.forcePriority, StringResources.GetString(7064), element);
			// The third key always gets 0 rather than a field value, and LoadFrom reads it back
			// and discards the result.
			context.WriteInt(0, StringResources.GetString(7091), element);
		}

		public void LoadFrom(XElement element, XmlSerializationContext context)
		{
			this.listLane = context.ReadInt(StringResources.GetString(7047), element);
			this.forcePriority = context.ReadInt(StringResources.GetString(7064), element);
			context.ReadInt(StringResources.GetString(7091), element);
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

		public DateTime StartTimeSnap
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

		public DateTime EndTimeSnap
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

		public DateTime? CreationTime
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

		private DateTime startTimeSnap;

		private DateTime endTimeSnap;

		private int listLane;

		private int forcePriority;

		private int actualListLane;

		private DateTime? creationTime;
	}
}
