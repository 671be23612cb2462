/*
 * Flattens a tree of data items into the items found below the levels that a hierarchical template
 * describes. For each item it binds a temporary host's Children to that item, using the path from
 * the template's ItemsSource binding. It then recurses with the nested item template and yields
 * items only once a template is not exactly a HierarchicalDataTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using DependencyObject = System.Windows.DependencyObject;
using DependencyProperty = System.Windows.DependencyProperty;
using DataTemplate = System.Windows.DataTemplate;
using HierarchicalDataTemplate = System.Windows.HierarchicalDataTemplate;
using Binding = System.Windows.Data.Binding;

using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Holds the child collection of a data item and enumerates
/// the leaf items described by a hierarchical data template.
/// </summary>
class HierarchicalItemsHost : DependencyObject
{
	/// <summary>
	/// AddOwner lets the host reuse the ItemsSource property and its metadata.
	/// </summary>
	public static readonly DependencyProperty ChildrenProperty =
		ItemsControl.ItemsSourceProperty.AddOwner(typeof(HierarchicalItemsHost));

	public IEnumerable Children
	{
		get { return GetValue(ChildrenProperty) as IEnumerable; }
		set { SetValue(ChildrenProperty, value); }
	}


	public static IEnumerable<object> ExpandItems(IEnumerable children, DataTemplate template)
	{
		if (children != null)
		{
			// An exact type match is required, so a subclass of HierarchicalDataTemplate counts as
			// a leaf template.
			if (template != null && template.GetType() == typeof(HierarchicalDataTemplate))
			{
				HierarchicalDataTemplate hdt = template as HierarchicalDataTemplate;
				foreach (object source in children)
				{
					HierarchicalItemsHost temp = new HierarchicalItemsHost();

					Binding itemsBinding = hdt.ItemsSource as Binding;
					// An item yields nothing when its template's ItemsSource is not a Binding.
					if (itemsBinding == null)
						continue;
					string path = itemsBinding.Path == null ? null : itemsBinding.Path.Path;
					BindingOperations.SetBinding(temp, ChildrenProperty, new Binding(path) { Source = source });

					// With no nested ItemTemplate, the same template is applied to the next level.
					DataTemplate temp2 = hdt.ItemTemplate == null ? hdt : hdt.ItemTemplate;
					foreach (object oo in HierarchicalItemsHost.ExpandItems(temp.Children, temp2))
						yield return oo;

				}
			}
			else
			{
				foreach (object source in children) yield return source;
			}
		}
	}
}
