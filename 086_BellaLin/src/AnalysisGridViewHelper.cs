/*
 * Adapts the query grid helper to analysis panels. Column moves in table panels rebuild the
 * visible order, expanding any hierarchical combination column into its member columns.
 * Dimension-cell popup menus gain include and exclude filters at sheet and report scope. Copied
 * grid text is logged with the dashboard name. The panel comes from the IAnalysisGridView given to
 * the constructor, and each of these steps checks it for null first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using ValmeZo;
using ValmeZo.Language;
using BellaLin.View;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Reports;

namespace BellaLin;

public class AnalysisGridViewHelper : GridViewHelperForQueries
{
	public new DataPanel Panel
	{
		get
		{
			// Hides the base Panel by reading it from the view, which the constructor's parameter
			// type guarantees is an IAnalysisGridView.
			return View.Cast<IAnalysisGridView>().Panel;
		}
	}

	public AnalysisGridViewHelper(IAnalysisGridView view) : base(view)
	{
	}

	/// <summary>
	/// Only table panels get the custom reorder below; every other panel type, or no panel, defers
	/// to the base behaviour.
	/// </summary>
	protected override void EnsureColumnCorrectIndex(QueryColumnViewModel col, int newVisibleIndex, HeaderPresenterType moveFrom)
	{
		if (Panel != null && Panel.TipoPanel == PanelType.Table)
		{
			HierarchicalColumnCombinationViewModel hCol = DataControl.ColumnsSource.FirstOrDefaultOfType<HierarchicalColumnCombinationViewModel>();
			List<QueryColumnViewModel> vContr = (from gridColumn in VisibleColumns
												 select new { gridColumn, viewModel = (QueryColumnViewModel)gridColumn.DataContext } into c
												 orderby c.viewModel.VisibleIndexCalculated
												 select c.viewModel).ToList();
			// Removing col shifts later entries left by one, so a rightward header drag is
			// corrected: moving B from index 1 to 3 in [A,B,C,D,E] uses index 2 and yields
			// [A,C,B,D,E].
			if (moveFrom == HeaderPresenterType.Headers && newVisibleIndex > vContr.IndexOf(col)) newVisibleIndex = newVisibleIndex - 1;
			vContr.Remove(col);
			vContr.Insert(newVisibleIndex, col);
			// A hierarchical combination column is replaced, at its position, by its member view
			// models, so the final order lists only real columns.
			if (vContr.Contains(hCol))
			{
				vContr.InsertRange(vContr.IndexOf(hCol), hCol.ColumnsViewModels);
				vContr.Remove(hCol);
			}
			col.Columns().EnsureSameVisibleOrder((from columnViewModel in vContr select columnViewModel.Column).ToList());
		}
		else
		{
			base.EnsureColumnCorrectIndex(col, newVisibleIndex, moveFrom);
		}
	}

	protected override void AddSelectionCommandsForDimensionColumn(QueryColumn c, object value, DataControlPopupMenu menu)
	{
		base.AddSelectionCommandsForDimensionColumn(c, value, menu);
		// Adds four filter commands after the base menu items, at fixed indexes 2, 3, 6 and 7;
		// Igual selects the value and Distinto excludes it, scoped either to the sheet's Guid or
		// to the whole report.
		if (Panel != null)
		{
			DataPanel dataPanel = Panel.Sheet.Paneles.First();

			string preview = menu.MenuInfo.Column.FormatValue(value);

			BarButtonItem bbSel = new BarButtonItem { Content = string.Format(Literals.SelectParameterInThisSheet, preview), Command = new Comando(_ => Panel.ParentReport.Predicados.FilterColumnInSheet(c, value, OperatorType.Igual, dataPanel.Sheet.Guid)) };
			menu.Items.Insert(2, bbSel);

			bbSel = new BarButtonItem { Content = string.Format(Literals.SelectParameterInThisReport, preview), Command = new Comando(_ => Panel.ParentReport.Predicados.FilterColumn(c, value, OperatorType.Igual)) };
			menu.Items.Insert(3, bbSel);

			BarButtonItem bbExcludeInSheet = new BarButtonItem { Content = string.Format(Literals.ExcludeParameterInThisSheet, preview), Command = new Comando(_ => Panel.ParentReport.Predicados.FilterColumnInSheet(c, value, OperatorType.Distinto, dataPanel.Sheet.Guid)) };
			menu.Items.Insert(6, bbExcludeInSheet);

			BarButtonItem bbExcludeInReport = new BarButtonItem { Content = string.Format(Literals.ExcludeParameterInThisReport, preview), Command = new Comando(_ => Panel.ParentReport.Predicados.FilterColumn(c, value, OperatorType.Distinto)) };
			menu.Items.Insert(7, bbExcludeInReport);
		}
	}

	protected override DataObject CreateDataObjectToCopy(CopyTypes copyType)
	{
		DataObject dataObject = base.CreateDataObjectToCopy(copyType);
		// Records the copied text; the name is null when there is no panel or dashboard.
		ExportRegister.RegisterCopy(dataObject.GetText(), Panel?.Dashboard?.Nombre);
		return dataObject;
	}
}
