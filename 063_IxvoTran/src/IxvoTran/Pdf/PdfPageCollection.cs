/*
 * Typed list of document pages. It sets each page's CollectionID to its insert or assign index,
 * refuses any removal, and accepts only values whose runtime type is exactly PdfPage.
 */
using System;
using System.Collections;

namespace IxvoTran.Pdf
{
    internal class PdfPageCollection : CollectionBase {
		public PdfPage this[int index] {
			get { return (PdfPage)List[index]; }
			set { List[index] = value; }
		}

		public int Add(PdfPage value) {
			return List.Add(value);
		}

		public int IndexOf(PdfPage value) {
			return List.IndexOf(value);
		}

		public void Insert(int index, PdfPage value) {
			List.Insert(index, value);
		}

		public void Remove(PdfPage value) {
			List.Remove(value);
		}

		public bool Contains(PdfPage value) {
			return (List.Contains(value));
		}

		protected override void OnInsert(int index, object value) {
			if (value is PdfPage)
				(value as PdfPage).CollectionID = index;
		}

		protected override void OnRemove(int index, object value) {
			// Remove and RemoveAt both reach this hook, so pages can only be added, inserted or
			// replaced.
			throw new InvalidOperationException("Page couldn't be removed");
		}

		/// <summary>
		/// Unlike the object list, replacing a page touches no document table.
		/// </summary>
		protected override void OnSet(int index, object oldValue, object newValue) {
			if (newValue is PdfPage)
				(newValue as PdfPage).CollectionID = index;
		}

		protected override void OnValidate(object value) {
			// Subclasses of PdfPage are rejected, and a null value throws from GetType before this
			// check.
			if (value.GetType() != typeof(PdfPage))
				throw new ArgumentException("value must be of type PdfPage.", "value");
		}
	}
}
