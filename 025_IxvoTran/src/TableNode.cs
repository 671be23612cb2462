/*
 * Loads WPF template content for a TableNode's visible cells and toggles row expansion on click.
 * TableNodePanel listens to the node's template and scroll events. During measure it asks the node
 * which cells fall inside its local bounds, loads each cell's template as a child and measures it
 * at the cell's size, then arranges it at the cell's rectangle. Static flags on TableNode are
 * shared by every panel and switch this work on. RowExpandManipulator draws nothing and reports no
 * hit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Layout;

/// <summary>
/// Hosts the loaded template content of the visible cells as visual children; a cell without
/// content adds no visual.
/// </summary>
class TableNodePanel : FrameworkElement
{
	TableNode node;
	List<TableNode.Cell> cells;
	/// <summary>
	/// Maps each visible cell to its loaded template root; a cell appears here only if its template
	/// produced a FrameworkElement.
	/// </summary>
	Dictionary<TableNode.Cell, FrameworkElement> realized = new Dictionary<TableNode.Cell, FrameworkElement>();
	/// <summary>
	/// Filled by DetermineCellsAndBounds during measure; its keys are the cells that get measured
	/// and arranged.
	/// </summary>
	Dictionary<TableNode.Cell, Rect> cellBounds = new Dictionary<TableNode.Cell, Rect>();

	public TableNodePanel(TableNode node)
	{
		this.node = node;
		cells = new List<TableNode.Cell>();
		ClipToBounds = true;

		node.CellTemplateChanged += OnCellTemplateChanged;
		node.ScrollChanged += OnScrollChanged;
	}

	private void OnCellTemplateChanged(object sender, CellEventArgs args)
	{
		InvalidateMeasure();
		// A listed cell gets its content reloaded; an unlisted cell only loses its content, yet a
		// template on it still marks templates as dynamic.
		if (cells.Contains(args.Cell))
			RenderCellTemplate(args.Cell);
		else
		{
			RemoveCellTemplate(args.Cell);
			if (args.Cell.Template != null)
				TableNode.cellTemplateIsDynamic = true;
		}
	}

	private void OnScrollChanged(object sender, EventArgs args)
	{
		// Scrolling can change which cells fall inside the bounds, so measure reruns, but only
		// when templates may be shown.
		if (TableNode.expandableRows || TableNode.cellTemplateIsDynamic)
			InvalidateMeasure();
	}

	protected override int VisualChildrenCount
	{
		get { return realized.Count; }
	}

	/// <summary>
	/// Only the realized templates are children; a cell without one contributes no visual.
	/// </summary>
	protected override Visual GetVisualChild(int index)
	{
		return realized.Values.ElementAt(index);
	}

	protected override Size MeasureOverride(Size constraint)
	{
		// One-time probe shared by all panels: if a fresh cell already has a template, template
		// handling is turned on for every table.
		if (!TableNode.templatePresenceChecked)
		{
			var cell = new TableNode.Cell(node);
			AddVisualChild(cell);
			TableNode.expandableRows = cell.Template != null;
			RemoveVisualChild(cell);
			TableNode.templatePresenceChecked = true;
		}

		if (TableNode.expandableRows || 
			TableNode.cellTemplateIsDynamic)
		{
			var oldCells = new List<TableNode.Cell>(cells);
			node.DetermineCellsAndBounds(node.GetLocalBounds(), cells, cellBounds);
			// Children are added or removed only when the cell list differs in content or order.
			if (!oldCells.SequenceEqual(cells))
			{
				foreach (var cell in oldCells.Except(cells))
					RemoveCellTemplate(cell);
				foreach (var cell in cells.Except(oldCells))
					RenderCellTemplate(cell);
			}
			MeasureTemplates();
		}

		return base.MeasureOverride(constraint);
	}

	protected override Size ArrangeOverride(Size constraint)
	{
		if (TableNode.expandableRows || 
			TableNode.cellTemplateIsDynamic)
			ArrangeTemplates();

		return base.ArrangeOverride(constraint);
	}

	private void RemoveCellTemplate(TableNode.Cell cell)
	{
		if (realized.ContainsKey(cell))
		{
			RemoveVisualChild(realized[cell]);
			realized.Remove(cell);
		}
	}

	private void RenderCellTemplate(TableNode.Cell cell)
	{
		// Dropping any existing child first lets a changed template replace the old content
		// instead of adding a second child.
		RemoveCellTemplate(cell);

		var template = cell.Template;
		if (template == null)
			return;

		TableNode.cellTemplateIsDynamic = true;
		var content = template.LoadContent() as FrameworkElement;
		if (content != null)
		{
			realized[cell] = content;
			// Bindings inside the template resolve against the cell itself.
			content.DataContext = cell;
			AddVisualChild(content);
		}
	}

	private void MeasureTemplates()
	{
		foreach (var kv in cellBounds)
		{
			var cell = kv.Key;
			var bounds = kv.Value;
			if (!realized.ContainsKey(cell))
				RenderCellTemplate(cell);

			// Checked again because rendering adds nothing when the template is null or its root
			// is not a FrameworkElement.
			if (realized.ContainsKey(cell))
				realized[cell].Measure(bounds.Size);
		}
	}

	private void ArrangeTemplates()
	{
		foreach (var kv in cellBounds)
		{
			var cell = kv.Key;
			var bounds = kv.Value;
			if (realized.ContainsKey(cell))
				realized[cell].Arrange(bounds);
		}
	}
}

class RowExpandManipulator : Manipulator
{
	int row;

	public RowExpandManipulator(TableNode node, int row)
		: base(node)
	{
		this.row = row;
	}

	public override void Draw(DrawingContext dc)
	{
	}

	public override void AddToRepaintRect(ref Rect rect)
	{
	}

	public override bool HitTest(Point p)
	{
		return false;
	}

	public override void OnClick(Point pos)
	{
		var tn = (TableNode)Item;
		var row = tn.Rows[this.row];
		// If row 2 is collapsed, a click expands it and the parent receives OnRowExpanded(node, 2,
		// true).
		row.Expanded = !row.Expanded;

		if (Item.Parent != null)
			Item.Parent.OnRowExpanded(tn, this.row, row.Expanded);
	}

	public override bool SupportClipping()
	{
		return false;
	}
}
