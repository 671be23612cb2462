using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml.Linq;
using System.Collections.Generic;

namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// Represents a string item.
	/// </summary>
	public class StringItem
	{
		/// <summary>
		/// Sets or retrieves rich text string items.
		/// </summary>
		public List<IxvoTran.Excel.Wpf.Text> Items
		{
			get;
			private set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StringItem"/> class.
		/// </summary>
		public StringItem()
		{
			Items = new List<IxvoTran.Excel.Wpf.Text>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StringItem"/> class.
		/// </summary>
		/// <param name="value">The value.</param>
		public StringItem(string value)
			: this()
		{
			this.Items.Add(new IxvoTran.Excel.Wpf.Text() { Value = value });
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			StringBuilder text = new StringBuilder();
			foreach (var item in Items)
				text.Append(item);

			return text.ToString();
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// Adding each item's hash and then XOR-ing with its position makes the hash depend on
			// the order of the items. For example, a single item always hashes as hash plus 0, XOR
			// 0.
			int hash = 0;
			for (int i = 0, n = Items.Count; i < n; i++)
			{
				hash += Items[i].GetHashCode();
				hash ^= i;
			}

			return hash;
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object is equal to the current object;
		/// otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			StringItem other = obj as StringItem;
			if (other == null)
				return false;

			// Items are compared pairwise and in order, so the same fragments in a different order
			// make the items unequal.
			if (Items.Count != other.Items.Count)
				return false;

			for (int i = 0, n = Items.Count; i < n; i++)
			{
				if (!Items[i].Equals(other.Items[i]))
					return false;
			}

			return true;
		}

		internal XElement ToXml(XElement parent, WriteContext state)
		{
			return ToXml(parent, XmlNamespaces.Main + "si", state);
		}

		internal XElement ToXml(XElement parent,
			XName element, WriteContext state)
		{
			var si = new XElement(element);

			// When ThrowOnError is false this check is skipped, and mixed fragments are written as
			// they stand.
			if (state.Options.ThrowOnError)
			{
				// A single fragment of any kind is allowed. Only when there are two or more must
				// every fragment be a RichTextRun.
				if (Items.Count > 1)
				{
					// check if all items are rich text runs
					foreach (var item in Items)
					{
						if (!(item is IxvoTran.Excel.Wpf.RichTextRun))
							throw new InvalidOperationException(
								"Attempt to serialize string item with multiple " +
								"text fragments which are not rich text runs.");
					}
				}
			}

			foreach (var item in Items)
				item.AppendXml(si, state);

			parent.Add(si);

			return si;
		}
	}
}
