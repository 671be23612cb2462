/*
 * Holds three integer values attached to a scheduling item, with defaults set in the constructor
 * and a method that copies all three from another instance.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf
{
	internal sealed class ItemAttachedData
	{
		public ItemAttachedData()
		{ 
			// ListLane starts at -1, while ForcePriority and ActualListLane start at 0.
			listLane = -1;
			forcePriority = 0;
			actualListLane = 0;
		}

		public void InitializeFrom(ItemAttachedData data)
		{
			this.ListLane = data.ListLane;
			this.ForcePriority = data.ForcePriority;
			this.ActualListLane = data.ActualListLane;
		}


		public int ListLane
		{
			get { return listLane; }
			set { listLane = value; }
		}

		public int ForcePriority
		{
			get { return forcePriority; }
			set { forcePriority = value; }
		}

		public int ActualListLane
		{
			get { return actualListLane; }
			set { actualListLane = value; }
		}

		private int listLane;
		private int forcePriority;
		private int actualListLane;
	}
}
