using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using ValmeZo;
using Microsoft.VisualBasic.CompilerServices;

namespace BellaLin.View;

/// <summary>
/// Permite hacer binding al current row state del RowData de un Grid.
/// </summary>
public sealed class RowStateHelper
{
	/// <summary>
	/// Propiedad CurrentRowState.
	/// </summary>
	public static readonly DependencyProperty CurrentRowStateProperty = DependencyProperty.RegisterAttached("CurrentRowState", typeof(DataRowState), typeof(RowStateHelper), new PropertyMetadata(DataRowState.Unchanged));

	/// <summary>
	/// Obtiene el CurrentRowState de la fila actual del grid.
	/// </summary>
	public static DataRowState GetCurrentRowState(DependencyObject obj)
	{
		// The stored value is boxed, so it goes through an integer conversion before becoming the
		// enum again.
		return (DataRowState)Conversions.ToInteger(obj.GetValue(CurrentRowStateProperty));
	}

	/// <summary>
	/// Establece el CurrentRowState de la fila actual del grid.
	/// </summary>
	public static void SetCurrentRowState(DependencyObject obj, DataRowState value)
	{
		obj.SetValue(CurrentRowStateProperty, value);
	}

	/// <summary>
	/// Remembers which row data each panel subscribed, so ClearPanelResources can unhook exactly
	/// those handlers.
	/// </summary>
	private static readonly Dictionary<DataPanel, List<RowData>> SubscribedRowsDataInPanel = new Dictionary<DataPanel, List<RowData>>();

	/// <summary>
	/// Suscribe los rows de un grid a un panel.
	/// </summary>
	/// <param name="panel">El panel.</param>
	/// <param name="rows">Filas a suscribir.</param>
	public static void SubscribeRowsData(DataPanel panel, DetailRowsContainer rows)
	{
		List<RowData> list;
		if (panel != null)
		{
			if (!SubscribedRowsDataInPanel.ContainsKey(panel))
			{
				SubscribedRowsDataInPanel.Add(panel, new List<RowData>());
			}
			list = SubscribedRowsDataInPanel[panel];
			// Every item in the container is cast to RowData; any other row type there would
			// throw.
			using (IEnumerator<RowDataBase> enumerator = ((RowsContainer)rows).Items.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					RowData rd = (RowData)enumerator.Current;
					// A row already in the list is skipped, so calling this again for the same
					// panel never attaches a second handler.
					if (!list.Contains(rd))
					{
						((DataObjectBase)rd).PropertyChanged += RowDataPropertyChanged;
						UpdateRowDataRow(rd);
						list.Add(rd);
					}
				}
			}
		}
		return;
	}

	private static void RowDataPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		// Only a change of the underlying Row matters here; other property changes leave the
		// cached DataRow and state alone.
		if (Operators.CompareString(e.PropertyName, "Row", false) == 0)
		{
			UpdateRowDataRow((RowData)sender);
		}
	}

	private static readonly Dictionary<RowData, DataRow> RowDataRow = new Dictionary<RowData, DataRow>();

	/// <summary>
	/// Rows bound through a DataRowView are unwrapped to their DataRow; any other source is stored
	/// as null and leaves the state untouched.
	/// </summary>
	private static void UpdateRowDataRow(RowData rd)
	{
		DataRow dataRow;
		if (rd.Row is DataRow)
		{
			dataRow = (DataRow)rd.Row;
		}
		else if (rd.Row is DataRowView)
		{
			dataRow = ((DataRowView)rd.Row).Row;
		}
		else
		{
			dataRow = null;
		}
		RowDataRow[rd] = dataRow;
		if (dataRow != null)
		{
			SetCurrentRowState(rd, dataRow.RowState);
		}
		return;
	}

	/// <summary>
	/// Actualiza el estado del row asociado a la fila que cambió.
	/// </summary>
	public static void UpdateRowDataState(DataRow row)
	{
		// Linear search by reference over every tracked row; a DataRow not shown in any grid
		// simply finds nothing and is ignored.
		RowData rowData = RowDataRow.FirstOrDefault((KeyValuePair<RowData, DataRow> kv) => ReferenceEquals(kv.Value, row)).Key;
		if (rowData != null)
		{
			SetCurrentRowState(rowData, row.RowState);
		}
		return;
	}

	/// <summary>
	/// Libera los recursos asociados a las filas del panel dado.
	/// </summary>
	public static void ClearPanelResources(DataPanel panel)
	{
		List<RowData> list;
		if (SubscribedRowsDataInPanel.ContainsKey(panel))
		{
			list = SubscribedRowsDataInPanel[panel];
			foreach (RowData item in list)
			{
				((DataObjectBase)item).PropertyChanged -= RowDataPropertyChanged;
				// Only rows that still have a cached DataRow get their attached state reset to the
				// default.
				if (RowDataRow.ContainsKey(item))
				{
					RowDataRow.Remove(item);
					((DependencyObject)item).ClearValue(CurrentRowStateProperty);
				}
			}
			list.Clear();
			SubscribedRowsDataInPanel.Remove(panel);
		}
		return;
	}
}
