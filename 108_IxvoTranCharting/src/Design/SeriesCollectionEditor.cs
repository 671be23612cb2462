using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace IxvoTran.Charting.Design
{
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SeriesCollectionEditor : UITypeEditor
	{
		/// <exclude/>
		public SeriesCollectionEditor()
		{
		}

		/// <exclude/>
		public override object EditValue(ITypeDescriptorContext context, 
			IServiceProvider provider, object value)
		{
			// Without the Windows Forms editor service no modal dialog can be shown, so the
			// original value is handed back untouched.
			IWindowsFormsEditorService windowsFormsService = provider.GetService(
				typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (windowsFormsService == null)
				return value;

			// create the series editor form
			SeriesCollectionForm frmEditSeries = new SeriesCollectionForm();

			SeriesCollection collection = value as SeriesCollection;
			// A plain list is wrapped so the form and the hash-based rollback can work on a
			// SeriesCollection.
			if (collection == null)
				collection = new SeriesCollection(value as System.Collections.IList);

			// save the hash code of the values.
			string valuesHash = collection.Hash();

			frmEditSeries.Collection = collection;

			// The change is committed only if the designer allows it, and a clone is returned so
			// the result is a new instance. Cancel, or a change the designer refuses, leaves the
			// edited collection in place but rolls its values back from the saved hash.
			if(frmEditSeries.ShowDialog()==DialogResult.OK && context.OnComponentChanging())
			{
				value = frmEditSeries.Collection.Clone() as SeriesCollection;
				context.OnComponentChanged();
			}
			else
			{
				// restore old values
				collection.Restore(valuesHash);
			}

			frmEditSeries.Dispose();

			return value;
		}

		/// <exclude/>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{

			// Modal editing is offered only when there is a component instance to notify of
			// changes.
			if( context != null && context.Instance != null )
			{
				return UITypeEditorEditStyle.Modal;

			}

			return base.GetEditStyle(context);
		}

		/// <exclude/>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}
	}
}
