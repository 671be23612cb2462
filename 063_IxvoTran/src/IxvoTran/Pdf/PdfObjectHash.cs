/*
 * Keyed table of PdfObject by ID: Add overwrites an entry with the same ID, Remove and the setter
 * ignore unknown IDs, and the getter returns null for them.
 */
using System.Collections;

namespace IxvoTran.Pdf
{
    internal class PdfObjectHash : DictionaryBase {
		public void Add(PdfObject obj) {
			if (Dictionary.Contains(obj.ID))
				Dictionary[obj.ID] = obj;
			else
				Dictionary.Add(obj.ID, obj);
		}

		public void Remove(PdfObject obj) {
			if (Dictionary.Contains(obj.ID))
				Dictionary.Remove(obj.ID);
		}

		public PdfObject this[long ID] {
			get { return Dictionary.Contains(ID) ? Dictionary[ID] as PdfObject : null; }
			set { if (Dictionary.Contains(ID)) Dictionary[ID] = value; }
		}
	}
}
