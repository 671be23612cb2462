/*
 * Holds the objects of one page. CollectionBase hooks keep each item's CollectionID and the page's
 * PY.U registry up to date as the list changes. V sorts with a PdfObjectComparer through
 * InnerList.
 */
using System;
using System.Collections;
using IxvoTran.Pdf;

namespace A
{
	internal class SUY : CollectionBase
	{
		public SUY(AUY page)
		{
			this.page = page;
		}

		public void V()
		{
			if (this.comparer == null)
			{
				throw new ArgumentNullException("IComparer", "Cannot have a null IComparer value");
			}
			// Sorting through InnerList skips the OnSet hook, so CollectionID values are not
			// updated to match the new order.
			this.InnerList.Sort(this.comparer);
		}

		public YUY this[int index]
		{
			get
			{
				return (YUY)this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

		public int U(YUY item)
		{
			return this.List.Add(item);
		}

		public int W(YUY item)
		{
			return this.List.IndexOf(item);
		}

		public void K(int index, YUY item)
		{
			this.List.Insert(index, item);
		}

		public void J(YUY item)
		{
			this.List.Remove(item);
		}

		public bool O(YUY item)
		{
			return this.List.Contains(item);
		}

		/// <summary>
		/// The index is stored only at insertion. Items that later move because of inserts or
		/// removals keep their old CollectionID.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			if (value is YUY)
			{
				(value as YUY).CollectionID = index;
			}
		}

		protected override void OnRemove(int index, object value)
		{
			this.page.PY.U.I(value as YUY);
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (newValue is YUY)
			{
				(newValue as YUY).CollectionID = index;
			}
			// The replaced object's ID picks the slot in PY.U that gets the new object.
			this.page.PY.U[(int)(oldValue as YUY).ID] = (newValue as YUY);
		}

		protected override void OnValidate(object value)
		{
		}

		private readonly AUY page;

		private readonly IComparer comparer = new PdfObjectComparer();
	}
}
