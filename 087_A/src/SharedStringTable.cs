/*
 * Gives each distinct StringItem a zero-based index and writes the items in index order as an sst
 * element. Items count as distinct by StringItem's Equals and GetHashCode. A list keeps the order
 * and a dictionary maps each item to its position. Every change must keep the two in step. Save
 * builds a UTF-8 document, fills it through WriteXml and writes it with DocumentSaver.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using IxvoTran.Excel.Wpf;

class SharedStringTable
{
	/// <summary>
	/// Each value here must equal that item's position in strings.
	/// </summary>
	Dictionary<StringItem, int> stringIndexDictionary;
	List<StringItem> strings;

	public SharedStringTable()
	{
		stringIndexDictionary = new Dictionary<StringItem, int>();
		strings = new List<StringItem>();
	}

	internal void Save(Stream stream, WriteContext state)
	{
		XDocument sst = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
		WriteXml(sst, state);
		DocumentSaver.Save(sst, stream);
	}

	internal void WriteXml(XDocument target, WriteContext state)
	{
		var sst = new XElement(XmlNamespaces.Main + "sst");

		foreach (var si in strings)
			si.ToXml(sst, state);

		target.Add(sst);
	}

	public bool Contains(StringItem stringItem)
	{
		return stringIndexDictionary.ContainsKey(stringItem);
	}

	public int GetOrAddIndex(StringItem stringItem)
	{
		int index = -1;
		bool exists = stringIndexDictionary.TryGetValue(stringItem, out index);
		if (exists)
			return index;

		// A new item gets the current count as its index, so with 3 items it gets 3. Inserting at
		// Count is the same as appending.
		index = strings.Count;
		strings.Insert(index, stringItem);
		stringIndexDictionary.Add(stringItem, index);

		return index;
	}

	public bool Remove(StringItem stringItem)
	{
		int index = -1;
		bool exists = stringIndexDictionary.TryGetValue(stringItem, out index);
		if (!exists)
			return false;

		stringIndexDictionary.Remove(stringItem);
		// The later items shift down one place. Removing index 1 of 4 moves the items at 2 and 3
		// to 1 and 2.
		strings.RemoveAt(index);

		// The keys are copied first so that the dictionary is not changed while its keys are being
		// enumerated.
		foreach (var key in new List<StringItem>(stringIndexDictionary.Keys))
			if (stringIndexDictionary[key] > index)
				stringIndexDictionary[key]--;

		return true;
	}

	public int Count
	{
		get
		{
			return strings.Count;
		}
	}
}
