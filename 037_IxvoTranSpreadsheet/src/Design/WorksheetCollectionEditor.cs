/*
 * Provides the design-time collection editor for a workbook's worksheets. New sheets are built
 * through a non-public constructor that receives the edited workbook, then given a generated
 * unique name. Committing the dialog clears the collection and reinserts the sheets in dialog
 * order through a non-public method found by reflection.
 */
using System;
using System.ComponentModel.Design;
using System.Reflection;

namespace IxvoTran.Spreadsheet.Design
{
	class WorksheetCollectionEditor : CollectionEditor
	{
		private Workbook EditedWorkbook => base.Context.Instance as Workbook;

		public WorksheetCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override void CancelChanges()
		{
			base.CancelChanges();
		}

		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm collectionForm = base.CreateCollectionForm();
			collectionForm.GetType().GetProperty(ig.fkn(61705), BindingFlags.Instance | BindingFlags.NonPublic).SetValue(collectionForm, true, null);
			return collectionForm;
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(Worksheet);
		}

		protected override object CreateInstance(Type itemType)
		{
			// Reflection reaches the non-public constructor, passing the context instance as its
			// single argument.
			Worksheet worksheet = Activator.CreateInstance(typeof(Worksheet), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[1]
			{
					base.Context.Instance
			}, null) as Worksheet;

			worksheet.Name = this.GetUniqueName();
			return worksheet;
		}

		private string GetUniqueName()
		{
			// Numbering starts at count + 1 and steps up until the lower-cased name is not found,
			// e.g. with 3 sheets and the fourth candidate already taken, the name uses 5.
			int number = this.EditedWorkbook.Worksheets.Count + 1;
			string result;
			do
			{
				result = string.Format(ig.fkn(61746), number++);
			}
			while (this.EditedWorkbook.Worksheets.Contains(result.ToLower()));

			return result;
		}

		protected override string GetDisplayText(object value)
		{
			return (value as Worksheet).Name;
		}

		protected override object SetItems(object editValue, object[] value)
		{
			if (editValue is WorksheetCollection worksheetCollection)
			{
				MethodInfo method = worksheetCollection.GetType().GetMethod(ig.fkn(61737), BindingFlags.Instance | BindingFlags.NonPublic);
				// The dialog's object[] is copied into a typed Worksheet[] so it matches the
				// reflected method's parameter.
				Worksheet[] worksheets = new Worksheet[value.Length];
				value.CopyTo(worksheets, 0);
				// When the method is not found, the collection is left as it was and the dialog's
				// edits are not applied.
				if (method != null)
				{
					worksheetCollection.Clear();
					method.Invoke(worksheetCollection, new object[2]
					{
						0,
						worksheets
					});
				}
			}

			return editValue;
		}
	}
}
