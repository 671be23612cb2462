/*
 * A property-grid editor for a label's text that opens a modal TextDialog and paints an Fx image
 * in the value box. Before the dialog opens, it goes from the label to its LabelDesigner's Parent
 * component and reads that component's DataSource and DataMember through IPropertyCacheService. It
 * turns these into field descriptors, which it passes to the dialog together with the root Report.
 * A missing service, label, designer or parent returns the value unchanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxvoTran.Reporting.Design
{
	internal class LabelTextEditor : UITypeEditor
	{
		#region UITypeEditor overrides
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			Image f = Resources.Fx;
			// Centres the image: with bounds X 0 and width 20 and an image 16 wide, it is drawn at
			// 0 + 10 - 8 = 2.
			e.Graphics.DrawImage(f, e.Bounds.X + e.Bounds.Width/2 - f.Width/2, 
				e.Bounds.Y + e.Bounds.Height/2 - f.Height/2);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService editorService = provider.GetService(
				typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

			if( editorService == null)
				return value;

			Label label = context.Instance as Label;
			if(label == null)
				return value;

			IDesignerHost host = context.GetService(
				typeof(IDesignerHost)) as IDesignerHost;
			if( host == null)
				return value;

			LabelDesigner designer = host.GetDesigner(label) as LabelDesigner;
			if( designer == null)
				return value;

			// Check if the label has parent data source
			IPropertyCacheService service = 
				context.GetService(typeof(IPropertyCacheService)) as IPropertyCacheService;
			if( service == null)
				return value;

			// The parent's data binding supplies the fields offered in the dialog.
			IComponent clink = designer.Parent;
			if( clink == null)
				return value;

			// Retrieve datasource and datamember values
			object dataSource = null;
			PropertyDescriptor pd = service.GetProperty(
				clink, "DataSource");
			// A property the cache can't find leaves its value null.
			if( pd != null)
				dataSource = pd.GetValue(clink);

			string dataMember = null;
			pd = service.GetProperty(
				clink, "DataMember");
			if( pd != null)
				dataMember = pd.GetValue(clink) as string;


			// Item properties of the list picked by dataSource and dataMember, i.e. the bindable
			// fields.
			PropertyDescriptorCollection datum =
				ListBindingHelper.GetListItemProperties(dataSource, dataMember, null);
			using(TextDialog dlg = new TextDialog(label, datum, host.RootComponent as Report))
			{
				dlg.DisplayedText = value as string;
				// Cancelling keeps the old text.
				if( editorService.ShowDialog(dlg) != DialogResult.OK)
					return value;

			
				return dlg.DisplayedText;
			}
		}
		#endregion
	}
}
