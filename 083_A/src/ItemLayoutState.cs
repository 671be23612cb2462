/*
 * Holds per-item layout data: list lanes, a forced priority, snapped start and end times, and an
 * optional creation time. CopyFrom, the XML methods and the JSON methods carry only part of this
 * data between instances or to storage.
 */
using System;

using IxvoTran.Scheduling;


internal sealed class ItemLayoutState
{
	private DateTime? creationTime;

	private DateTime startTimeSnap, endTimeSnap;

	private int listLane;
	private int forcePriority;
	private int actualListLane;

	public ItemLayoutState()
	{
		// A new state starts with listLane at -1 and the other two lanes and priority at 0.
		listLane = -1;
		forcePriority = 0;
		actualListLane = 0;
	}


	/// <summary>
	/// Copies only the two lanes and the priority. The snap times and the creation time keep their
	/// current values.
	/// </summary>
	public void CopyFrom(ItemLayoutState source)
	{
		this.ListLane = source.ListLane;
		this.ForcePriority = source.ForcePriority;
		this.ActualListLane = source.ActualListLane;
	}


	public void WriteXml(System.Xml.XmlElement element, XmlSerializationContext context)
	{
		context.WriteInt( listLane, "ListLane", element );
		context.WriteInt( forcePriority, "ForcePriority", element );
		// The element is written as 0 rather than from the field, and ReadXml reads it back
		// without storing it. The live ActualListLane value is therefore not persisted.
		context.WriteInt( 0, "ActualListLane", element );
	}

	public void ReadXml(System.Xml.XmlElement element, XmlSerializationContext context)
	{
		listLane = context.ReadInt( "ListLane", element );
		forcePriority = context.ReadInt( "ForcePriority", element );
		context.ReadInt( "ActualListLane", element ); // not used
	}


	/// <summary>
	/// Only listLane and forcePriority go into JSON. ReadJson expects both keys and casts each
	/// value to int.
	/// </summary>
	public void WriteJson(IxvoTran.Json.Wpf.JsonObject dict, JsonSerializationContext context)
	{
		dict.Add("listLane", listLane);
		dict.Add("forcePriority", forcePriority);
	}

	public void ReadJson(IxvoTran.Json.Wpf.JsonObject dict, JsonSerializationContext context)
	{
		listLane = (int)dict["listLane"];
		forcePriority = (int)dict["forcePriority"];
	}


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

	public int ActualListLane
	{
		get { return actualListLane; }
		set { actualListLane = value; }
	}

	public DateTime StartTimeSnap
	{
		get { return startTimeSnap; }
		set { startTimeSnap = value; }
	}

	public DateTime EndTimeSnap
	{
		get { return endTimeSnap; }
		set { endTimeSnap = value; }
	}

	public DateTime? CreationTime
	{
		get { return creationTime; }
		set { creationTime = value; }
	}
}
