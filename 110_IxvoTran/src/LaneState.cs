using System;
using IxvoTran.Scheduling;

/// <summary>
/// Stores the lane layout information of an item.
/// </summary>
internal sealed class LaneState : ICloneable
{
	private int m_listLane;
	private int m_forcePriority;

	/// <summary>
	/// Initializes a new instance of the LaneState class.
	/// </summary>
	public LaneState()
	{
		ListLane = 0;
		ForcePriority = 0;
	}

	/// <summary>
	/// Creates a new instance with the same property values.
	/// </summary>
	public object Clone()
	{
		LaneState result = new LaneState();
		result.ListLane = ListLane;
		result.ForcePriority = ForcePriority;

		return result;
	}

	/// <summary>
	/// Copies property values from another instance.
	/// </summary>
	public void CopyFrom(LaneState src)
	{
		ListLane = src.ListLane;
		ForcePriority = src.ForcePriority;
	}

	/// <summary>
	/// Serializes lane info to a binary format
	/// </summary>
	public void WriteBinary(System.IO.BinaryWriter writer, BinarySerializationContext bslContext)
	{
		bslContext.WriteInt(m_listLane, writer);
		bslContext.WriteInt(m_forcePriority, writer);
		// The trailing zero keeps the binary record at three integers, so ReadBinary must consume
		// exactly three values in this order.
		bslContext.WriteInt(0, writer);
	}

	/// <summary>
	/// Deserializes lane info from a binary format
	/// </summary>
	public void ReadBinary(System.IO.BinaryReader reader, BinarySerializationContext bslContext)
	{
		m_listLane = bslContext.ReadInt(reader);
		m_forcePriority = bslContext.ReadInt(reader);
		// Discards the third integer so the reader stays aligned with whatever follows this
		// record.
		bslContext.ReadInt(reader);
	}

	/// <summary>
	/// Serializes lane info to an Xml format.
	/// </summary>
	public void WriteXml(System.Xml.XmlElement node,
		XmlSerializationContext xslContext)
	{
		xslContext.WriteInt(m_listLane, "ListLane", node);
		xslContext.WriteInt(m_forcePriority, "ForcePriority", node);
		// A "Padding" value is written so the XML form mirrors the three-value binary layout.
		xslContext.WriteInt(0, "Padding", node);
	}

	/// <summary>
	/// Deserializes lane info from an Xml format.
	/// </summary>
	public void ReadXml(System.Xml.XmlElement node,
		XmlSerializationContext xslContext)
	{
		m_listLane = xslContext.ReadInt("ListLane", node);
		m_forcePriority = xslContext.ReadInt("ForcePriority", node);
		xslContext.ReadInt("Padding", node);
	}

	/// <summary>
	/// Serializes lane info to a JSON format.
	/// </summary>
	public void WriteJson(IxvoTran.Json.JsonObject json,
		JsonSerializationContext bslContext)
	{
		json.Add("ListLane", m_listLane);
		json.Add("ForcePriority", m_forcePriority);
	}

	/// <summary>
	/// Deserializes lane info from a JSON format.
	/// </summary>
	public void ReadJson(IxvoTran.Json.JsonObject json,
		JsonSerializationContext bslContext)
	{
		// JSON carries only the two named values; both keys must be present or the cast fails.
		m_listLane = (int)json["ListLane"];
		m_forcePriority = (int)json["ForcePriority"];
	}

	/// <summary>
	/// Gets or sets the lane the item is allocated to, when lane layout is used.
	/// </summary>
	public int ListLane
	{
		get { return m_listLane; }
		set { m_listLane = value; }
	}

	/// <summary>
	/// Gets or sets the force priority of the item.
	/// </summary>
	public int ForcePriority
	{
		get { return m_forcePriority; }
		set { m_forcePriority = value; }
	}
}
