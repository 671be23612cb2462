namespace IxvoTran.Scheduling.WinForms;

using System;

/// <summary>
/// Provides information about changes that were made to a scheduler item.
/// </summary>
public class ModifiedItemInfo
{
	Item item;

	DateTime oldStartTime;
	/// <summary>
	/// A DateTime has no empty value, so this flag tells a recorded time from the default.
	/// </summary>
	bool oldStartTimeSet;

	DateTime oldEndTime;
	bool oldEndTimeSet;

	ResourceCollection oldResources;

	bool resizeStart;
	bool resizeEnd;

	/// <summary>
	/// Starts at -1 until a lane is recorded; use IsOldListLaneSet rather than testing the value.
	/// </summary>
	int oldListLane = -1;
	bool oldListLaneSet;

	internal ModifiedItemInfo(Item modifiedItem)
	{
		item = modifiedItem;
	}

	/// <summary>
	/// Gets a reference to the item being modified.
	/// </summary>
	public Item Item
	{
		get { return item; }
	}

	/// <summary>
	/// Gets the start time value of the item being modified prior to the modification.
	/// </summary>
	public DateTime OldStartTime
	{
		get { return oldStartTime; }
		// Setting the value also marks it as recorded, even if it equals the default.
		internal set
		{
			oldStartTime = value;
			oldStartTimeSet = true;
		}
	}

	internal bool IsOldStartTimeSet
	{
		get { return oldStartTimeSet; }
	}

	/// <summary>
	/// Gets the end time value of the item being modified prior to the modification.
	/// </summary>
	public DateTime OldEndTime
	{
		get { return oldEndTime; }
		internal set
		{
			oldEndTime = value;
			oldEndTimeSet = true;
		}
	}

	internal bool IsOldEndTimeSet
	{
		get { return oldEndTimeSet; }
	}

	/// <summary>
	/// Gets the resources of the item being modified prior to the modification.
	/// </summary>
	public ResourceCollection OldResources
	{
		get { return oldResources; }
		internal set { oldResources = value; }
	}

	/// <summary>
	/// Gets whether the start time or duration of the item are being changed.
	/// </summary>
	public bool ResizeStart
	{
		get { return resizeStart; }
		internal set { resizeStart = value; }
	}

	/// <summary>
	/// Gets whether the end time or duration of the item are being changed.
	/// </summary>
	public bool ResizeEnd
	{
		get { return resizeEnd; }
		internal set { resizeEnd = value; }
	}

	/// <summary>
	/// Gets the lane of the item being modified prior to the modification.
	/// </summary>
	public int OldListLane
	{
		get { return oldListLane; }
		internal set
		{
			oldListLane = value;
			oldListLaneSet = true;
		}
	}

	internal bool IsOldListLaneSet
	{
		get { return oldListLaneSet; }
	}
}
