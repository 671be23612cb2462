/*
 * Orders diagram items and their visual parts so that a positive result sorts the first argument
 * after the second. Each argument is mapped to its owning diagram item, and a fixed order of rules
 * decides. The rules are: the plane's hrz object outside design mode, then adorners and visual
 * copies within one item, then Selection, then items without an owner, and finally VisualZIndex.
 * Setting ignoreDocumentPlane skips the first rule.
 */
using System.Windows;
using System.Collections;
using IxvoTran.Diagramming.Wpf;

// Comparer implementing the z-order of diagram items.
internal class ItemZOrderComparer : IComparer
{
	IxvoTran.Diagramming.Wpf.Diagram diagram;
	internal bool ignoreDocumentPlane = false;

	internal ItemZOrderComparer(IxvoTran.Diagramming.Wpf.Diagram d)
	{
		diagram = d;
	}

	public int Compare(object a, object b)
	{
		return CompareItems(a, b);
	}

	/// <summary>
	/// Builds a label from the runtime type name, a resource string and the item's text, falling
	/// back to an adorner's item text.
	/// </summary>
	internal static string DescribeItem(object a)
	{
		IxvoTran.Diagramming.Wpf.DiagramItem item = a as IxvoTran.Diagramming.Wpf.DiagramItem;
		string name = (item == null) ? null : item.GetText();
		if (name == null)
		{
			IxvoTran.Diagramming.Wpf.AdornerVisual av = a as IxvoTran.Diagramming.Wpf.AdornerVisual;
			if (av != null)
				name = av.Item.GetText();
		}
		return a.GetType().Name + ResourceStrings.GetString(2597) + name;
	}

	int CompareItems(object a, object b)
	{
		if (a == b)
			return 0;

		if (!ignoreDocumentPlane)
		{
			if (!diagram.IsDesignMode)
			{
				// The cast assumes DocumentPlane is a DocumentPlaneHost; its hrz object sorts
				// after everything else.
				object mouseTrackers = ((DocumentPlaneHost)diagram.DocumentPlane).hrz;

				if (a == mouseTrackers)
					return 1;
				else if (b == mouseTrackers)
					return -1;
			}
		}

		// Find the diagram item that owns each argument.
		IxvoTran.Diagramming.Wpf.DiagramItem firstItem = a as IxvoTran.Diagramming.Wpf.DiagramItem ?? IxvoTran.Diagramming.Wpf.Diagram.GetDiagramItem((a as DependencyObject));
		IxvoTran.Diagramming.Wpf.DiagramItem secondItem = b as IxvoTran.Diagramming.Wpf.DiagramItem ?? IxvoTran.Diagramming.Wpf.Diagram.GetDiagramItem((b as DependencyObject));
		// Both arguments belong to the same item, so only their roles decide the order.
		if (firstItem == secondItem && firstItem != null)
		{
			if (a is IxvoTran.Diagramming.Wpf.AdornerVisual)
				return 1;
			if (b is IxvoTran.Diagramming.Wpf.AdornerVisual)
				return -1;
				
			DependencyObject src = a as DependencyObject;
			if (src != null && (bool)src.GetValue(IxvoTran.Diagramming.Wpf.Diagram.IsVisualCopyProperty))
				return -1;
			DependencyObject tgt = b as DependencyObject;
			if (tgt != null && (bool)tgt.GetValue(IxvoTran.Diagramming.Wpf.Diagram.IsVisualCopyProperty))
				return 1;
			// A part against its item's own object returns 1; two parts of one item compare equal.
			if (firstItem != a)
				return secondItem == b ? 1 : 0;
			return -1;
		}
		if (firstItem is IxvoTran.Diagramming.Wpf.Selection)
			return 1;
		if (secondItem is IxvoTran.Diagramming.Wpf.Selection)
			return -1;

		if (firstItem == null && secondItem == null)
			return 0;
		if (firstItem == null)
			return 1;
		if (secondItem == null)
			return -1;

		// For example, indexes 5 and 2 give 3, so the first item sorts after the second.
		return firstItem.VisualZIndex - secondItem.VisualZIndex;
	}
}
