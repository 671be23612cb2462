using System;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.Policies;
using Microsoft.Windows.Design;

namespace IxvoTran.Diagramming.Wpf.Design {
  public class RegisterMetadata :IProvideAttributeTable {
        public AttributeTable AttributeTable
        {
            get
            {
                AttributeTableBuilder builder = new AttributeTableBuilder();
                builder.AddCustomAttributes(typeof(TableNode), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(ShapeDesignerCanvas), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(BarcodeNode), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(VisioNode), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(IxvoTran.Diagramming.Wpf.Lanes.Header), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(ShapeDesignerPropertyPanel), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(NodeRenderer), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(LinkLabel), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(NodeLabel), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(FreeFormNode), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(ShapeNode), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(TreeViewNode), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(TreeViewItem), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(DiagramLink), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(ContainerNode), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(DiagramTabItem), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(DiagramTabControl), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(TemplatedNode), ToolboxBrowsableAttribute.No);
                return builder.CreateTable();
            }
        }
    }
}
