/*
 * Supplies WPF designer metadata through an attribute table: WorkbookView is shown in the toolbox
 * and gets a default initializer, while the inner part controls (headers, presenters, tabs,
 * buttons) are hidden from it. When the designer places a WorkbookView, the initializer assigns it
 * a new Workbook.
 */
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using System;


namespace IxvoTran.Spreadsheet.Wpf.Design
{
    // Provides design-time metadata
    internal class RegisterMetadata : IProvideAttributeTable
    {
        public AttributeTable AttributeTable
        {
            get
            {
                // Each read of this property builds and returns a new table.
                var builder = new AttributeTableBuilder();

                builder.AddCustomAttributes(typeof(WorkbookView), new Attribute[] { new ToolboxBrowsableAttribute(true) });
                // The FeatureAttribute links WorkbookViewDefaultInitializer to WorkbookView, so
                // the designer calls InitializeDefaults on it.
                builder.AddCustomAttributes(typeof(WorkbookView), 
                    new FeatureAttribute(typeof(WorkbookViewDefaultInitializer)));

                // These parts are marked not browsable so they stay out of the toolbox.
                builder.AddCustomAttributes(typeof(RowHeader), new Attribute[] { new ToolboxBrowsableAttribute(false) });
                builder.AddCustomAttributes(typeof(ColumnHeader), new Attribute[] { new ToolboxBrowsableAttribute(false) });
                builder.AddCustomAttributes(typeof(CornerHeader), new Attribute[] { new ToolboxBrowsableAttribute(false) });
                builder.AddCustomAttributes(typeof(PicturePresenter), new Attribute[] { new ToolboxBrowsableAttribute(false) });
                builder.AddCustomAttributes(typeof(WorksheetDrawing), new Attribute[] { new ToolboxBrowsableAttribute(false) });
                builder.AddCustomAttributes(typeof(Charts.ChartPresenter), new Attribute[] { new ToolboxBrowsableAttribute(false) });
                builder.AddCustomAttributes(typeof(CellAnnotationPresenter), new Attribute[] { new ToolboxBrowsableAttribute(false) });
                builder.AddCustomAttributes(typeof(WorksheetTab), new Attribute[] { new ToolboxBrowsableAttribute(false) });
                builder.AddCustomAttributes(typeof(StateButton), new Attribute[] { new ToolboxBrowsableAttribute(false) });

                return builder.CreateTable();
            }
        }
    }

    internal class WorkbookViewDefaultInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            // Base defaults are applied first, so the Workbook assignment below comes after them.
            base.InitializeDefaults(item);

            // Only a WorkbookView item gets a Workbook assigned.
            if (item.IsItemOfType(typeof(WorkbookView)))
            {
                // The property is looked up by the name "Workbook" and set to a new Workbook
                // instance.
                item.Properties["Workbook"].SetValue(new Workbook());
            }
        }
    }
}
