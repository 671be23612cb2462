/*
 * Builds a design-time attribute table that hides the gauge helper types from the designer
 * toolbox, and registers it with the designer's metadata store. Register reads the AttributeTable
 * property, whose getter fills a new builder through RegisterMode and turns it into a table.
 */
using System.Windows.Controls;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;
using System.Windows;

namespace IxvoTran.Gauges.Wpf.Design
{
	// Provides custom design-time metadata for the gauge types.
	internal class Metadata : IRegisterMetadata
	{
		/// <summary>
		/// Gives each of the eleven listed types ToolboxBrowsableAttribute.No, so the designer does
		/// not offer them as toolbox items.
		/// </summary>
		protected void RegisterMode(AttributeTableBuilder builder)
		{
		    builder.AddCustomAttributes(
			    typeof(Pointer), ToolboxBrowsableAttribute.No
			    );
		    builder.AddCustomAttributes(
			    typeof(LinearScale), ToolboxBrowsableAttribute.No
			    );
		    builder.AddCustomAttributes(
			    typeof(Indicator), ToolboxBrowsableAttribute.No
			    );
		    builder.AddCustomAttributes(
			    typeof(MajorTickSettings), ToolboxBrowsableAttribute.No
			    );
		    builder.AddCustomAttributes(
			    typeof(OvalScale), ToolboxBrowsableAttribute.No
			    );
		    builder.AddCustomAttributes(
			    typeof(Range), ToolboxBrowsableAttribute.No
			    );
		    builder.AddCustomAttributes(
			    typeof(ArcArea), ToolboxBrowsableAttribute.No
			    );
		    builder.AddCustomAttributes(
			    typeof(MinorTickSettings), ToolboxBrowsableAttribute.No
			    );
		    builder.AddCustomAttributes(
			    typeof(Led), ToolboxBrowsableAttribute.No
			    );
		    builder.AddCustomAttributes(
			    typeof(MiddleTickSettings), ToolboxBrowsableAttribute.No
			    );
            builder.AddCustomAttributes(
                typeof(CenterPanel), ToolboxBrowsableAttribute.No
                );
		}

		public void Register()
		{
			// Reading the property here builds the table, so each call to Register adds a newly
			// built table.
			MetadataStore.AddAttributeTable(AttributeTable);
		}

		public AttributeTable AttributeTable
		{
			get
			{
				// hide the helper types from the toolbox

				AttributeTableBuilder builder = new AttributeTableBuilder();
				RegisterMode(builder);
				
				// A fresh table is created on every read of the property, never cached.
				return builder.CreateTable();
			}
		}
	}
}
