/*
 * Compares diagram visuals and items for sorting: Compare delegates to CompareItems, which maps
 * each argument to its owning DiagramItem, fixes the order of one item's own visuals, places
 * Selection and unowned objects last, and otherwise orders by VisualZIndex. W builds a text key
 * from an object's type name and its KF() value.
 */
namespace A
{
	using System;
	using System.Windows;
	using System.Collections;
	using IxvoTran.Diagramming.Wpf;

	using Object = System.Object;

	internal class DNY : IComparer
	{
		private Diagram diagram;
		/// <summary>
		/// When true, the document plane's visual is not forced to sort last; design mode skips
		/// that rule too.
		/// </summary>
		internal bool I;

		internal DNY(Diagram diagram)
		{
			this.diagram = diagram;
		}

		public int Compare(object x, object y)
		{
			return CompareItems(x, y);
		}

		private static bool AreShapeNodes(object first, object second)
		{
			if(first != second)
				if(IsShapeNode(first))
					return IsShapeNode(second);

			return false;
		}

		private static bool IsShapeNode(object item)
		{
			return item is ShapeNode;
		}

		/// <summary>
		/// An AdornerVisual has no key of its own, so its Item's key is used; any other object
		/// gives a null key, which string concatenation turns into an empty tail.
		/// </summary>
		internal static string W(object item)
		{
			DiagramItem diagramItem = item as DiagramItem;
			string key = diagramItem == null ? null : diagramItem.KF();

			if(key == null)
			{
				AdornerVisual adorner = item as AdornerVisual;

				if(adorner != null)
					key = adorner.Item.KF();
			}

			return item.GetType().Name + KNY.I(25025) + key;
		}

		private int CompareItems(object first, object second)
		{
			if(object.ReferenceEquals(first, second))
				return 0;

			if(!this.I && !this.diagram.IsDesignMode)
			{
				// The cast assumes DocumentPlane is a GQY; its O visual then compares greater than
				// any other argument.
				object documentVisual = ((GQY)this.diagram.DocumentPlane).O;

				if(ReferenceEquals(first, documentVisual))
					return 1;
				if(ReferenceEquals(second, documentVisual))
					return -1;
			}

			DiagramItem firstItem = first as DiagramItem ?? Diagram.GetDiagramItem(first as DependencyObject);
			DiagramItem secondItem = second as DiagramItem ?? Diagram.GetDiagramItem(second as DependencyObject);

			// Visuals of one item: adorners sort last, visual copies first, then the item itself
			// before its other visuals; remaining peers tie at 0.
			if(firstItem != null && object.ReferenceEquals(firstItem, secondItem))
			{
				if(first is AdornerVisual)
					return 1;

				if(second is AdornerVisual)
					return -1;

				DependencyObject firstObject = first as DependencyObject;

				if(firstObject != null && (bool)firstObject.GetValue(Diagram.IsVisualCopyProperty))
					return -1;

				DependencyObject secondObject = second as DependencyObject;

				if(secondObject != null && (bool)secondObject.GetValue(Diagram.IsVisualCopyProperty))
					return 1;

				return object.ReferenceEquals(firstItem, first) ? -1 : object.ReferenceEquals(secondItem, second) ? 1 : 0;
			}

			if(firstItem is Selection)
				return 1;

			if(secondItem is Selection)
				return -1;

			if(firstItem == null && secondItem == null)
				return 0;

			if(firstItem == null)
				return 1;

			if(secondItem == null)
				return -1;

			// Ascending z-order: VisualZIndex 3 against 5 gives -2, so the first sorts earlier.
			return firstItem.VisualZIndex - secondItem.VisualZIndex;
		}

		private bool IsRelated(DiagramItem item, DiagramNode node )
		{
			DiagramLink link = item as DiagramLink;

			if(link != null)
			{
				if(!IsRelated(link.Origin, node) && !IsRelated(link.Destination, node))
				{
					if(CompareItems(link.Origin, node) == 1)
						return true;
					if(CompareItems(link.Destination, node) == 1)
						return true;
					return false;
				}

				return true;
			}

			return IsRelated(item as DiagramNode, node);
		}

		private bool IsRelated(DiagramNode item, DiagramNode node)
		{
			if(item == node)
				return true;

			if(item != null && item.MasterGroup != null && item.MasterGroup != node.MasterGroup)
				return IsRelated(item.MasterGroup.MainItem, node);

			return false;
		}
	}
}
