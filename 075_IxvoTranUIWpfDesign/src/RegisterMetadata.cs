/*
 * Hides a fixed set of IxvoTran WPF control types from the designer toolbox. It lists each type in
 * a design-time attribute table marked ToolboxBrowsableAttribute.No, and the designer reads that
 * table through the AttributeTable property.
 */
using System;
using IxvoTran.UI.Wpf;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using System.Windows;

namespace IxvoTran.UI.Wpf.Design
{
    /// <summary>
    /// Implementing IProvideAttributeTable lets the designer apply this metadata without changing
    /// the control classes themselves.
    /// </summary>
    public class RegisterMetadata : IProvideAttributeTable
    {
        public AttributeTable AttributeTable
        {
            get
            {
                // The getter makes a new builder on every read, so each access builds a fresh
                // table rather than returning a cached one.
                AttributeTableBuilder builder = new AttributeTableBuilder();

                // Each line attaches the No attribute to one type. Types left off the list keep
                // their default toolbox visibility, and hiding another control takes one more line
                // of this form.
                builder.AddCustomAttributes(typeof(TabbedDocument), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(YearCell), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(CenturyCell), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(UniformPanel), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(RatingElement), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(MonthCell), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(AutoHideWindow), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(DecadeCell), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(TabItem), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(TabHeaderPanel), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(DockItemsPanel), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(DockContainer), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(TimeCell), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(TabControlPanel), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(DockItem), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(DockWindow), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(AccordionItem), new Attribute[] { ToolboxBrowsableAttribute.No });

                // Only entries added before this call end up in the returned table.
                return builder.CreateTable();
            }
        }
    }
}
