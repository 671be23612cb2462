/*
 * Collects distinct strings in first-seen order and gives each one its position, which is also its
 * order in the written sst element.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;
using IxvoTran.Excel;

/// <summary>
/// Represents the worksheet's shared string table.
/// </summary>
internal class SharedStringTable
{
	/// <summary>
	/// indices maps each item to its position in items. GetOrAddIndex and Remove keep the two in
	/// step.
	/// </summary>
	private Dictionary<StringItem, int> indices;
	private List<StringItem> items;

	public SharedStringTable()
	{
		indices = new Dictionary<StringItem, int>();
		items = new List<StringItem>();
	}

	internal void Save(Stream stream, SerializationContext context)
	{
		XDocument stringTable = new XDocument(
			new XDeclaration("1.0", "utf-8", "yes"));

		SerializeInto(stringTable, context);

		DocumentSaver.Save(stringTable, stream);
	}

	internal void SerializeInto(XDocument parent, SerializationContext context)
	{
		XElement sst = new XElement(XmlNamespaces.Main + "sst");
		foreach (StringItem si in items)
			si.Serialize(sst, context);

		parent.Add(sst);
	}

	public bool Contains(StringItem item)
	{
		return indices.ContainsKey(item);
	}

	/// <summary>
	/// Lookup uses StringItem.Equals, which compares the text items in order, so equal items share
	/// one entry. Adding "a", "b", "a" returns 0, 1, 0.
	/// </summary>
	public int GetOrAddIndex(StringItem item)
	{
		int index = -1;
		if (indices.TryGetValue(item, out index))
			return index;

		index = items.Count;
		items.Insert(index, item);
		indices.Add(item, index);
		return index;
	}

	/// <summary>
	/// Later items shift down and are renumbered. Removing index 1 of three moves the former index
	/// 2 to 1, so indices handed out earlier for those items no longer match.
	/// </summary>
	public bool Remove(StringItem item)
	{
		int index = -1;
		if (!indices.TryGetValue(item, out index))
			return false;

		indices.Remove(item);
		items.RemoveAt(index);
		for (int i = index; i < items.Count; i++)
			indices[items[i]] = i;
		return true;
	}

	public int Count { get { return items.Count; } }
}
