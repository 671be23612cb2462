using System;
using System.Collections.Generic;

internal class DeferredSwimlaneGrid : IGridSizing
{
	private IxvoTran.Diagramming.Layout.ISwimlaneGrid backend;
	private bool deferOperations;
	private List<Action> deferredOperations;

	/// <summary>
	/// When deferOperations is true, setters are queued and reach the backend only through
	/// RunPending. Getters always read the backend, so they do not see queued values until then.
	/// </summary>
	public DeferredSwimlaneGrid(IxvoTran.Diagramming.Layout.ISwimlaneGrid backend, bool deferOperations)
	{
		this.backend = backend;
		this.deferOperations = deferOperations;
		this.deferredOperations = new List<Action>();
	}

	public void SetRowCount(int count)
	{
		if (deferOperations)
			deferredOperations.Add(() => backend.SetRowCount(count));
		else
			backend.SetRowCount(count);
	}

	public void SetColumnCount(int count)
	{
		if (deferOperations)
			deferredOperations.Add(() => backend.SetColumnCount(count));
		else
			backend.SetColumnCount(count);
	}

	public int GetRowCount()
	{
		return backend.GetRowCount();
	}

	public int GetColumnCount()
	{
		return backend.GetColumnCount();
	}

	public void SetRowHeight(int index, float value)
	{
		if (deferOperations)
			deferredOperations.Add(() => backend.SetRowHeight(index, value));
		else
			backend.SetRowHeight(index, value);
	}

	public void SetColumnWidth(int index, float value)
	{
		if (deferOperations)
			deferredOperations.Add(() => backend.SetColumnWidth(index, value));
		else
			backend.SetColumnWidth(index, value);
	}

	public float GetRowHeight(int index)
	{
#if MAUI
		return (float)backend.GetRowHeight(index);
#else
		return backend.GetRowHeight(index);
#endif
	}

	public float GetColumnWidth(int index)
	{
#if MAUI
		return (float)backend.GetColumnWidth(index);
#else
		return backend.GetColumnWidth(index);
#endif
	}

	public void SetDefaultRowHeight(float value)
	{
		if (deferOperations)
			deferredOperations.Add(() => backend.SetLeftMargin(value));
		else
			backend.SetLeftMargin(value);
	}

	public void SetDefaultColumnWidth(float value)
	{
		if (deferOperations)
			deferredOperations.Add(() => backend.SetTopMargin(value));
		else
			backend.SetTopMargin(value);
	}

	/// <summary>
	/// Replays queued operations in the order they were added, so a later setter for the same row
	/// or column wins.
	/// </summary>
	internal void RunPending()
	{
		foreach (var d in deferredOperations)
			d();
	}
}
