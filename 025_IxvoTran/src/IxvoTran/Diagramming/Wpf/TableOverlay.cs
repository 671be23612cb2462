/*
 * Hosts template-generated WPF visuals for a table node's cells, creating them only for the cells
 * the node reports as visible. Template and scroll changes on the node invalidate measure.
 * MeasureOverride then probes once for a default cell template, asks the node for the visible
 * cells and their rectangles, loads or unloads visuals for the cells that changed, and measures
 * each visual; ArrangeOverride places them at those rectangles. VisualChildrenCount and
 * GetVisualChild read the visuals dictionary, so each child is added or removed together with its
 * dictionary entry. While neither template flag is set, no cell layout work happens.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace IxvoTran.Diagramming.Wpf
{
	class TableOverlay : FrameworkElement
	{
		TableNode node;

		/// <summary>
		/// Cells reported visible by the last measure; they are compared with the new list to find
		/// which visuals must change.
		/// </summary>
		List<TableNode.Cell> visibleCells;
		Dictionary<TableNode.Cell, FrameworkElement> visuals =
			new Dictionary<TableNode.Cell, FrameworkElement>();
		/// <summary>
		/// Layout rectangle of each cell, filled by CollectCells and read by both MeasureCells and
		/// ArrangeCells.
		/// </summary>
		Dictionary<TableNode.Cell, Rect> cellPositions =
			new Dictionary<TableNode.Cell, Rect>();

		public TableOverlay(TableNode node)
		{
			this.node = node;
			visibleCells = new List<TableNode.Cell>();
			ClipToBounds = true;
			node.CellTemplateChanged += OnCellTemplateChanged;
			node.ScrollChanged += OnScrollChanged;
		}

		private void OnCellTemplateChanged(object sender, CellEventArgs e)
		{
			InvalidateMeasure();
			// A visible cell gets its visual rebuilt from the new template, while a cell that is
			// not visible only loses any stale visual.
			if (visibleCells.Contains(e.Cell))
				EnsureTemplate(e.Cell);
			else
			{
				UnloadTemplate(e.Cell);
				// The first template turns on template layout, which collects the visible cells.
				if (e.Cell.Template != null)
					TableNode.UsingCellTemplates = true;
			}
		}

		private void OnScrollChanged(object sender, EventArgs e)
		{
			if (TableNode.UsingDefaultCellTemplate || TableNode.UsingCellTemplates)
				InvalidateMeasure();
		}

		protected override int VisualChildrenCount
		{
			get { return visuals.Count; }
		}

		/// <summary>
		/// Only the loaded template visuals are children; a cell without one contributes no visual.
		/// </summary>
		protected override Visual GetVisualChild(int index)
		{
			return visuals.Values.ElementAt(index);
		}

		protected override Size MeasureOverride(Size constraint)
		{
			// Probe for default cell template
			// Since the constructor for TableNode always creates TableOverlay,
			// we cannot probe cell template in the constructor of the node.
			if (!TableNode.DefaultCellTemplateProbed)
			{
				TableNode.Cell probeCell = new TableNode.Cell(node);
				// The probe cell is added as a visual child before its Template is read and
				// removed straight after. The result goes into static TableNode flags, so the
				// probe runs only once.
				AddVisualChild(probeCell);
				TableNode.UsingDefaultCellTemplate = probeCell.Template != null;
				RemoveVisualChild(probeCell);
				TableNode.DefaultCellTemplateProbed = true;
			}

			if (TableNode.UsingDefaultCellTemplate || TableNode.UsingCellTemplates)
			{
				var oldVis = new List<TableNode.Cell>(visibleCells);

				node.CollectCells(node.GetLocalBounds(), visibleCells, cellPositions);

				// Example: old [A,B] and new [B,C] unload A and load C, and B keeps its visual.
				// Lists with the same cells in the same order skip both loops.
				if (!oldVis.SequenceEqual(visibleCells))
				{
					foreach (var cell in oldVis.Except(visibleCells))
					{
						UnloadTemplate(cell);
					}

					foreach (var cell in visibleCells.Except(oldVis))
					{
						EnsureTemplate(cell);
					}
				}

				MeasureCells();
			}

			return base.MeasureOverride(constraint);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (TableNode.UsingDefaultCellTemplate || TableNode.UsingCellTemplates)
				ArrangeCells();

			return base.ArrangeOverride(finalSize);
		}

		void UnloadTemplate(TableNode.Cell cell)
		{
			if (visuals.ContainsKey(cell))
			{
				RemoveVisualChild(visuals[cell]);
				visuals.Remove(cell);
			}
		}

		void EnsureTemplate(TableNode.Cell cell)
		{
			// Unloading first makes a changed template replace the old visual instead of adding a
			// second one. A null template leaves the cell with no visual.
			UnloadTemplate(cell);

			var template = cell.Template;
			if (template == null)
				return;

			TableNode.UsingCellTemplates = true;

			var content = template.LoadContent() as FrameworkElement;

			// A template whose root is not a FrameworkElement produces no visual, so the cell
			// stays out of visuals.
			if (content != null)
			{
				visuals[cell] = content;
				content.DataContext = cell;
				AddVisualChild(content);
			}
		}

		void MeasureCells()
		{
			foreach (KeyValuePair<TableNode.Cell, Rect> position in cellPositions)
			{
				var cell = position.Key;
				var pos = position.Value;

				if (!visuals.ContainsKey(cell))
					EnsureTemplate(cell);

				if (visuals.ContainsKey(cell))
					visuals[cell].Measure(pos.Size);
			}
		}

		void ArrangeCells()
		{
			foreach (KeyValuePair<TableNode.Cell, Rect> position in cellPositions)
			{
				var cell = position.Key;
				var pos = position.Value;

				if (visuals.ContainsKey(cell))
					visuals[cell].Arrange(pos);
			}
		}
	}

}
