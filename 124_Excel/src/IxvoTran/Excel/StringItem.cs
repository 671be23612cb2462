using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace IxvoTran.Excel
{
	/// <summary>
	/// Represents a string stored in the shared string table.
	/// </summary>
	public class StringItem
	{
		/// <summary>
		/// Items take part in hashing and equality. Once a StringItem is a key in a shared string
		/// table, its Items must not change.
		/// </summary>
		private List<Text> items;
		public StringItem()
		{
			Items = new List<Text>();
		}

		public StringItem(string value) : this()
		{
			Items.Add(new Text() { Value = value });
		}

		/// <summary>
		/// Returns string representation of the item.
		/// </summary>
		/// <returns>The text of all items joined together.</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Text item in Items)
				sb.Append(item);
			return sb.ToString();
		}

		/// <summary>
		/// Returns the hash code.
		/// </summary>
		/// <returns>An integer.</returns>
		public override int GetHashCode()
		{
			// Each term is mixed with its position, so the same runs in a different order usually
			// hash differently. For a single item the result is that item's hash XOR 0, which is
			// the hash itself.
			int hash = 0;
			for (int i = 0; i < Items.Count; i++)
			{
				hash += Items[i].GetHashCode();
				hash ^= i;
			}
			return hash;
		}

		/// <summary>
		/// Compares this value to another.
		/// </summary>
		/// <param name="obj">Another string item.</param>
		/// <returns>True if the items are equal, otherwise false.</returns>
		public override bool Equals(object obj)
		{
			StringItem other = obj as StringItem;
			if (other == null)
				return false;

			// Equality is ordered and runs item by item, and it relies on Text.Equals.
			if (Items.Count != other.Items.Count)
				return false;

			for (int i = 0; i < Items.Count; i++)
				if (!Items[i].Equals(other.Items[i]))
					return false;

			return true;
		}

		internal XElement Serialize(XElement parent, SerializationContext context)
		{
			return SerializeAs(parent, XmlNamespaces.Main + "si", context);
		}

		internal XElement SerializeAs(XElement parent, XName elementName, SerializationContext context)
		{
			XElement si = new XElement(elementName);
			// The mixed-item check only runs when ThrowOnError is set. Otherwise the items are
			// written exactly as they are.
			if (context.Options.ThrowOnError)
			{
				// A single plain Text is allowed. With more than one item, every item must be a
				// RichTextRun.
				if (Items.Count > 1)
				{
					foreach (Text item in Items)
					{
						if (!(item is RichTextRun))
							throw new InvalidOperationException("pure Text items cannot be mixed with RichTextRun items");
					}
				}
			}

			foreach (Text item in this.Items)
				item.Save(si, context);

			parent.Add(si);
			return si;
		}

		/// <summary>
		/// Gets the text items that make up the string.
		/// </summary>
		public List<Text> Items
		{
			get { return items; }
			private set { items = value; }
		}
	}
}
