/*
 * Provides the design-time collection editor for a workbook's named ranges. The workbook comes
 * from the edit context. Each new item gets a generated unique name and a reference built from the
 * first worksheet's name. Committing the dialog clears the collection and re-adds every item in
 * dialog order.
 */
using System;
using System.ComponentModel.Design;
using System.Reflection;

namespace IxvoTran.Spreadsheet.Design
{
	class NamedRangeCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Null when the context's instance is not a Workbook; CreateInstance and GetUniqueName
		/// read through it, so they expect the editor to be opened on a Workbook property.
		/// </summary>
		private Workbook EditedWorkbook => base.Context.Instance as Workbook;

		public NamedRangeCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override void CancelChanges()
		{
			base.CancelChanges();
		}

		/// <summary>
		/// Sets a non-public flag on the dialog by reflection; nothing is set if that property is
		/// absent.
		/// </summary>
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm collectionForm = base.CreateCollectionForm();
			collectionForm.GetType().GetProperty(ig.fkn(65026), BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(collectionForm, true, null);
			return collectionForm;
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(NamedRange);
		}

		protected override object CreateInstance(Type itemType)
		{
			string name = this.GetUniqueName();
			// Fallback sheet name, kept only when the workbook has no worksheets; the result is
			// passed through a format string to build the new range's reference.
			string worksheetName = ig.fkn(65066);
			var worksheets = this.EditedWorkbook.Worksheets;
			if (worksheets.Count > 0)
			{
				worksheetName = worksheets[0].Name;
			}

			return new NamedRange(name, string.Format(ig.fkn(62288), worksheetName));
		}

		private string GetUniqueName()
		{
			// Counting starts one past the current range count, e.g. with 2 ranges the first
			// candidate uses 3, and steps up until the lower-cased candidate is not in the
			// collection.
			int number = this.EditedWorkbook.NamedRanges.Count + 1;
			string result;
			do
			{
				result = string.Format(ig.fkn(61564), number++);
			}
			while (this.EditedWorkbook.NamedRanges.Contains(result.ToLower()));

			return result;
		}

		protected override string GetDisplayText(object value)
		{
			return (value as NamedRange).Name;
		}

		protected override object SetItems(object editValue, object[] value)
		{
			if (editValue is NamedRangeCollection namedRangeCollection)
			{
				// Clearing first makes the collection match the dialog exactly, including removals
				// and reordering.
				namedRangeCollection.Clear();
				foreach (NamedRange namedRange in value)
				{
					namedRangeCollection.Add(namedRange);
				}
			}

			return editValue;
		}
	}
}
