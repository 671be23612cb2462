/*
 * A typed list of one page's PdfObject items. Each object's CollectionID is set to the index at
 * which it is inserted or assigned. Removing or replacing an item also updates the owning
 * document's object table. Sort orders the items with a PdfObjectComparer, and PdfPage.Save calls
 * it before writing.
 */
using System;
using System.Collections;

namespace IxvoTran.Pdf
{
    internal class PdfObjectCollection : CollectionBase {
		readonly private PdfPage _page;
		readonly IComparer _comparer = new PdfObjectComparer();

		public PdfObjectCollection(PdfPage page) {
			_page = page;
		}

		public void Sort() {
			if (_comparer == null) {
				throw new ArgumentNullException("comparer", "Can't sort object's collection due incorrect comparer");
			}

			// InnerList is used so that sorting does not fire the OnSet hook. As a result,
			// CollectionID keeps the index from insertion time and the document table is not
			// changed by a sort.
			InnerList.Sort(_comparer);
		}

		public PdfObject this[int index] {
			get { return (PdfObject)List[index]; }
			set { List[index] = value; }
		}

		public int Add(PdfObject value) {
			return List.Add(value);
		}

		public int IndexOf(PdfObject value) {
			return List.IndexOf(value);
		}

		public void Insert(int index, PdfObject value) {
			List.Insert(index, value);
		}

		public void Remove(PdfObject value) {
			List.Remove(value);
		}

		public Boolean Contains(PdfObject value) {
			return(List.Contains(value));
		}

		protected override void OnInsert(int index, object value) {
			if (value is PdfObject)
				(value as PdfObject).CollectionID = index;
		}

		/// <summary>
		/// Removing an object from the page also drops it from the document-wide table.
		/// </summary>
		protected override void OnRemove(int index, object value) {
			_page.Document._objects.Remove(value as PdfObject);
		}

		/// <summary>
		/// Replacing an item re-stamps the new object's index, takes the old object out of the
		/// document table and registers the new one.
		/// </summary>
		protected override void OnSet(int index, object oldValue, object newValue) {
			if (newValue is PdfObject)
				(newValue as PdfObject).CollectionID = index;
			_page.Document._objects.Remove(oldValue as PdfObject);
			if (newValue is PdfObject)
				_page.Document._objects.Add(newValue as PdfObject);
		}

		protected override void OnValidate(object value) {
		}
	}
}
