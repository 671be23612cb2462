/*
 * Gives the WPF designer an attribute table that hides LayerPresenter and Viewbox from the toolbox
 * without changing either type.
 */
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using System.Windows.Controls;

namespace IxvoTran.Mapping.Wpf.Design
{
	public class RegisterMetadata : IProvideAttributeTable
	{
		public AttributeTable AttributeTable
		{
			get
			{
				// Every read of this property builds and returns a new table; none is cached.
				AttributeTableBuilder builder = new AttributeTableBuilder();
                builder.AddCustomAttributes(typeof(LayerPresenter), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(Viewbox), ToolboxBrowsableAttribute.No);
				return builder.CreateTable();
			}
		}
	}
}
