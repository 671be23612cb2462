/*
 * Keeps the designer's selection as a list of components plus one primary component. Every
 * SetSelectedComponents call raises SelectionChanging before touching the list and
 * SelectionChanged afterwards, even when nothing changes. Branches that may drop the primary fall
 * back to the first selected component.
 */
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;

internal class SelectionService : ISelectionService
{
	private IDesignerHost designer;
	private object primary;
	private ArrayList selection;

	public SelectionService(IDesignerHost host)
	{
		designer = host;
		selection = new ArrayList();
	}

	public bool GetComponentSelected(object component)
	{
		return selection.Contains(component);
	}

	public ICollection GetSelectedComponents()
	{
		// Returns a copy, so callers can iterate or change it without affecting the service's own
		// list.
		return new ArrayList(selection);
	}

	public void SetSelectedComponents(ICollection components, SelectionTypes selectionType)
	{
		OnSelectionChanging(System.EventArgs.Empty);

		switch (selectionType)
		{
			case SelectionTypes.Replace:
				selection.Clear();
				if (components != null)
				{
					foreach (var component in components)
						if (component != null)
							selection.Add(component);
				}
				// An existing primary survives a replace if it is in the new set; otherwise the
				// first new component becomes primary. For example, primary B with new set [A, B]
				// keeps B.
				if(! selection.Contains(primary))
					primary = null;
				if (primary == null && selection.Count > 0)
					primary = selection[0];
				break;

			case SelectionTypes.Click:
				// Only the first component of a click is used; the rest of the collection is
				// ignored.
				IEnumerator enumerator = components.GetEnumerator();
				if(enumerator.MoveNext())
				{
					// Handle Ctrl + click
					if(((int) Control.ModifierKeys & (int) Keys.Control) == (int) Keys.Control ||
						((int) Control.ModifierKeys & (int) Keys.Shift) == (int) Keys.Shift)
					{
						// Ctrl or Shift toggles the clicked component. Removing it hands the
						// primary role to the first remaining component if it was primary; adding
						// it makes it primary.
						if(selection.Contains(enumerator.Current))
						{
							selection.Remove(enumerator.Current);
							if(primary == enumerator.Current)
							{
								primary = null;
								if(selection.Count > 0)
									primary = selection[0];
							}
						}
						else
						{
							selection.Add(enumerator.Current);
							primary = enumerator.Current;
						}
					} 
					else
					{
						// No Ctrl key pressed
						primary = enumerator.Current;
						// Clicking a component already in a multi-selection only moves the
						// primary; clicking any other component replaces the selection with that
						// one alone.
						if(! selection.Contains(primary))
						{
							selection.Clear();
							selection.Add(primary);
						}
					}
				}
				break;

			case SelectionTypes.Add:
				foreach (var component in components)
				{
					if (! selection.Contains(component) && component != null)
						selection.Add(component);
				}
				if(primary == null && selection.Count > 0)
					primary = selection[0];
				break;

			case SelectionTypes.Remove:
				foreach (var component in components)
				{
					// ArrayList.Remove ignores components that are not in the selection.
					selection.Remove(component);
					if (primary == component) primary = null;
				}
				if(primary == null && selection.Count > 0)
					primary = selection[0];
				break;

			// Other selection types leave the selection as it is, yet both events are still
			// raised.
			default:
				break;
		}

		OnSelectionChanged(System.EventArgs.Empty);
	}

	public void SetSelectedComponents(ICollection components)
	{
		OnSelectionChanging(System.EventArgs.Empty);

		selection.Clear();
		if (components != null)
		{
			foreach (var component in components)
				if (component != null)
					selection.Add(component);
		}
		// As with Replace, an empty selection clears the primary.
		if (selection.Count > 0) primary = selection[0];
		else primary = null;

		OnSelectionChanged(System.EventArgs.Empty);
	}

	protected virtual void OnSelectionChanging(System.EventArgs e)
	{
		if (SelectionChanging != null)
			SelectionChanging(this, e);
	}

	protected virtual void OnSelectionChanged(System.EventArgs e)
	{
		if (SelectionChanged != null)
			SelectionChanged(this, e);
	}

	public object PrimarySelection
	{
		get { return primary; }
	}

	public int SelectionCount
	{
		get { return selection.Count; }
	}

	public event System.EventHandler SelectionChanging;
	public event System.EventHandler SelectionChanged;
}
