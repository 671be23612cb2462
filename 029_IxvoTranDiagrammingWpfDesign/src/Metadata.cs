/*
 * Hides seventeen diagramming types from the designer Toolbox by marking each one
 * ToolboxBrowsableAttribute.No. Register hands the table built by the AttributeTable getter to
 * MetadataStore so that the design environment applies these attributes.
 */
using System.Windows;
using Microsoft.Windows.Design.Metadata;

namespace IxvoTran.Diagramming.Wpf.Design
{
    // Hide certain classes from the Toolbox
    internal class Metadata : IRegisterMetadata
    {
        #region IRegisterMetadata Members

        /// <summary>
        /// Register reads AttributeTable, so every call builds a new table from scratch before it
        /// is added.
        /// </summary>
        public void Register()
        {
            MetadataStore.AddAttributeTable(AttributeTable);
        }

        public AttributeTable AttributeTable
        {
            // The result is not cached. Each read creates a new builder and a new table with the
            // same entries.
            get
            {
                AttributeTableBuilder builder = new AttributeTableBuilder();

                // execute AddCustomAttributes once for each type
                builder.AddCustomAttributes(typeof(TableNode), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(ShapeDesignerCanvas), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(BarcodeNode), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(VisioNode), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(Lanes.Header), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(ShapeDesignerPropertyPanel), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(NodeRenderer), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(LinkLabel), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(FreeFormNode), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(ShapeNode), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(TreeViewNode), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                // System.Windows.Controls is not imported, so this name is resolved through this
                // namespace and its enclosing ones, not through the WPF control of the same name.
                builder.AddCustomAttributes(typeof(TreeViewItem), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(DiagramLink), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(ContainerNode), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(DiagramTabItem), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(DiagramTabControl), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
                // To hide another type, add a similar line before CreateTable. The type must be
                // reachable through this file's usings or its namespace.
                builder.AddCustomAttributes(typeof(TemplatedNode), Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);

                // create the table
                return builder.CreateTable();
            }
        }

        #endregion
    }
}
