/*
 * Holds pages in a typed list. The index of each page at insertion or replacement is stored in its
 * CollectionID, and OnValidate accepts only values whose exact runtime type is AUY.
 */
using System;
using System.Collections;
using IxvoTran.Pdf;

namespace A
{
	internal class TUY : CollectionBase
	{
		public AUY this[int index]
		{
			get
			{
				return (AUY)this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

		public int P(AUY page)
		{
			return this.List.Add(page);
		}

		public int I(AUY page)
		{
			return this.List.IndexOf(page);
		}

		public void V(int index, AUY page)
		{
			this.List.Insert(index, page);
		}

		public void U(AUY page)
		{
			this.List.Remove(page);
		}

		public bool W(AUY page)
		{
			return this.List.Contains(page);
		}

		protected override void OnInsert(int index, object value)
		{
			if (value is AUY)
			{
				(value as AUY).CollectionID = index;
			}
		}

		/// <summary>
		/// Throws from the remove hook, which CollectionBase calls before taking an item out. So U
		/// and RemoveAt on this collection end in an exception instead of a removal.
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			throw new InvalidOperationException("Cannot remove directly from page collection use DocumentPageCollection instead");
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (newValue is AUY)
			{
				(newValue as AUY).CollectionID = index;
			}
		}

		protected override void OnValidate(object value)
		{
			if (value.GetType() != typeof(AUY))
			{
				throw new ArgumentException("Page collection can only contain pages - argument of type PdfPage", "value");
			}
		}
	}
}
