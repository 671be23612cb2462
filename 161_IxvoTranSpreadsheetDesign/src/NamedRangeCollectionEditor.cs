/*
 * Provides the design-time collection dialog for a workbook's named ranges. Each new entry gets a
 * unique name and a formula pointing at cell A1 of the first worksheet. The list shows each range
 * by its name. On commit, the edited collection is emptied and refilled in the dialog's order. The
 * workbook is read from the editor context on each use, so every step assumes the dialog was
 * opened on a Workbook.
 */
namespace IxvoTran.Spreadsheet.Design
{
    using System;
    using System.ComponentModel.Design;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    class NamedRangeCollectionEditor : CollectionEditor
    {
        public NamedRangeCollectionEditor(Type type)
            : base(type)
        {
        }

        protected override void CancelChanges()
        {
            base.CancelChanges();
        }

        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm form = base.CreateCollectionForm();

            // This is a fix to the annoying set-name-twice issue.
            PropertyInfo test = form.GetType().GetProperty("NamedRangeCollectionEditor", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            if (test != null)
                test.SetValue(form, true, null);

            return form;
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(NamedRange);
        }

        protected override object CreateInstance(Type itemType)
        {
            string newName = GenerateName();
            string sheetName = "Sheet1";
            if (Workbook.Worksheets.Count > 0)
            {
                sheetName = Workbook.Worksheets[0].Name;
            }

            // The sheet name is quoted, so a first sheet named Data yields the reference
            // ='Data'!$A$1, and a workbook with no worksheets falls back to the text Sheet1.
            NamedRange w = new NamedRange(newName, 
                String.Format("='{0}'!$A$1", sheetName));

            return w;
        }

        private string GenerateName()
        {
            // Starts at the count plus one and steps upward until the lowercased candidate is not
            // found: with two ranges where namedrange3 already exists, NamedRange3 is skipped and
            // NamedRange4 is returned.
            int i = Workbook.NamedRanges.Count + 1;
            string newName;

            while (Workbook.NamedRanges.Contains((newName = String.Format("NamedRange{0}", i++)).ToLower())) ;

            return newName;
        }

        protected override string GetDisplayText(object value)
        {
            return (value as NamedRange).Name;
        }

        protected override object SetItems(object editValue, object[] value)
        {
            NamedRangeCollection namedRanges = editValue as NamedRangeCollection;
            if (namedRanges != null)
            {
                // The collection is rebuilt in place and the same instance is returned, so an
                // empty array leaves the workbook with no named ranges.
                namedRanges.Clear();

                foreach (NamedRange r in value)
                    namedRanges.Add(r);
            }

            return editValue;
        }

        Workbook Workbook
        {
            get
            {
                return Context.Instance as Workbook;
            }
        }
    }
}
#pragma warning restore 169
#pragma warning restore 649
