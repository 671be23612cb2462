/*
 * Lets a component's designer filter the attributes, events and properties that type descriptors
 * report for that component. Each method asks the designer host for the component's designer. When
 * the designer implements IDesignerFilter, its pre-filter and then its post-filter step run on the
 * same dictionary and true is returned; otherwise the dictionary is left untouched and false is
 * returned.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Collections;

internal class TypeDescriptorFilterService : ITypeDescriptorFilterService
{
	public TypeDescriptorFilterService(IDesignerHost host)
	{
		hostDesigner = host;
	}

	#region ITypeDescriptorFilterService Members

	// Filters the set of attributes for a component.
	public bool FilterAttributes(IComponent component, IDictionary attributes)
	{
		var designer = hostDesigner.GetDesigner(component) as IDesignerFilter;
		if (designer != null)
		{
			// Both steps edit the caller's dictionary in place, in this order.
			designer.PreFilterAttributes(attributes);
			designer.PostFilterAttributes(attributes);
			return true;
		}
		return false;
	}

	// Filters the set of events for a component.
	public bool FilterEvents(IComponent component, IDictionary events)
	{
		var designer = hostDesigner.GetDesigner(component) as IDesignerFilter;
		if (designer != null)
		{
			designer.PreFilterEvents(events);
			designer.PostFilterEvents(events);
			return true;
		}
		return false;
	}

	// Filters the set of properties for a component.
	public bool FilterProperties(IComponent component, IDictionary properties)
	{
		var designer = hostDesigner.GetDesigner(component) as IDesignerFilter;
		if (designer != null)
		{
			designer.PreFilterProperties(properties);
			designer.PostFilterProperties(properties);
			return true;
		}
		return false;
	}

	#endregion

	private IDesignerHost hostDesigner;
}
