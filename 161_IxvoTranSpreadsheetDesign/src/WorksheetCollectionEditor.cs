/*
 * Provides the design-time collection dialog for a workbook's worksheets. New sheets are built
 * through a non-public constructor that takes the workbook, and each is named SheetN using the
 * first free number. The list shows each sheet by name. Committing replaces the collection's
 * contents with the dialog's items. Both creation and commit reach non-public members of the
 * worksheet types through reflection.
 */
namespace IxvoTran.Spreadsheet.Design
{
    using System;
    using System.ComponentModel.Design;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    class WorksheetCollectionEditor : CollectionEditor
    {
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
            CollectionForm form = base.CreateCollectionForm();

            // This is a fix to the annoying set-name-twice issue.
            PropertyInfo test = form.GetType().GetProperty("WorksheetCollectionEditor", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            test.SetValue(form, true, null);

            return form;
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(Worksheet);
        }

        protected override object CreateInstance(Type itemType)
        {
            // Context.Instance, the workbook being edited, is passed as the only argument to the
            // worksheet's non-public constructor, and the new sheet is then given a generated
            // name.
            Worksheet w = Activator.CreateInstance(typeof(Worksheet), 
                BindingFlags.NonPublic | BindingFlags.Instance, 
                null, new object[] { Context.Instance }, null) as Worksheet;
            
            w.Name = GenerateName();
            
            return w;
        }

        private string GenerateName()
        {
            // With three sheets, the first candidate is Sheet4, checked in lowercase; if that name
            // is taken, Sheet5 is tried next, and so on.
            int i = Workbook.Worksheets.Count + 1;
            string newName;

            while (Workbook.Worksheets.Contains((newName = String.Format("Sheet{0}", i++)).ToLower())) ;

            return newName;
        }

        protected override string GetDisplayText(object value)
        {
            return (value as Worksheet).Name;
        }

        protected override object SetItems(object editValue, object[] value)
        {
            WorksheetCollection worksheets = editValue as WorksheetCollection;
            if (worksheets != null)
            {
                MethodInfo clear = 
                    worksheets.GetType().GetMethod("ClearItems", 
                    BindingFlags.Instance | BindingFlags.NonPublic);

                // Copies the dialog's objects into a typed array before anything is cleared; the
                // copy throws if any item is not a Worksheet.
                Worksheet[] shits = new Worksheet[value.Length];
                value.CopyTo(shits, 0);
                
                // When the non-public ClearItems method exists, the collection is cleared and
                // ClearItems is then invoked with 0 and the new sheets. When it does not exist,
                // the collection is left untouched. The same instance is returned either way.
                if (clear != null)
                {
                    worksheets.Clear();

                    object z = clear.Invoke(worksheets, new object[] { 0, shits });
                }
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
