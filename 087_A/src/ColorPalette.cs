/*
 * Keeps an ordered, duplicate-free list of 24-bit color values with a reverse lookup from color to
 * list position, seeded with eight colors, and writes them as XML children in list order so each
 * child's position equals its index.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;

internal class ColorPalette
{

	public ColorPalette()
	{
		indexes = new Dictionary<uint, int>();
		colors = new List<uint>();

		// add indexed colors
		GetOrAddIndex(0x000000u);
		// Seeding order fixes the first indexes: 0x000000 is 0, 0xFFFFFF is 1, through 0x00FFFF at
		// 7.
		GetOrAddIndex(0xFFFFFFu);
		GetOrAddIndex(0xFF0000u);
		GetOrAddIndex(0x00FF00u);
		GetOrAddIndex(0x0000FFu);
		GetOrAddIndex(0xFFFF00u);
		GetOrAddIndex(0xFF00FFu);
		GetOrAddIndex(0x00FFFFu);
	}


	internal XElement WriteColors(XElement a, WriteContext b)
	{
		return WriteColorsNamed(a, XmlNamespaces.Main + Strings.GetString(22884), b);
	}

	internal XElement WriteColorsNamed(XElement a, XName b, WriteContext y )
	{
		XElement element = new XElement(b);
		foreach (uint c in colors)
			element.Add(new XElement(XmlNamespaces.Main + Strings.GetString(23173), new XAttribute(Strings.GetString(23251), EnumConverter.mw(c))));
		a.Add(element);
		return element;
	}

	public bool Contains( uint a)
	{
		return indexes.ContainsKey(a);
	}

	public int GetOrAddIndex(uint a)
	{
		int index = -1;
		if (indexes.TryGetValue(a, out index))
			return index;

		// add the color at the end of the list
		index = colors.Count;
		colors.Insert(index, a);
		indexes.Add(a, index);

		return index;
	}

	public bool Remove(uint a)
	{
		int index = -1;
		if (!indexes.TryGetValue(a, out index))
			return false;

		indexes.Remove(a);
		colors.RemoveAt(index);

		// colors after the removed one have moved down by one
		for (int n = index; n < colors.Count; n++)
			indexes[colors[n]] = n;

		return true;
	}

	public int Count
	{
		get
		{
			return colors.Count;
		}
	}

	private Dictionary<uint, int> indexes;
	private List<uint> colors;
}
