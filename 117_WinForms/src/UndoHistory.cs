/*
 * Keeps undo units in a list, with index counting how many are currently applied: units before
 * index can be undone, and units from index onwards can be redone. Every history change updates
 * the Undo and Redo menu commands to match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;

internal class UndoHistory : UndoEngine
{
	private List<UndoUnit> undoUnits;
	private int index;

	public UndoHistory(System.IServiceProvider provider)
		: base(provider)
	{
		undoUnits = new List<UndoUnit>();
		index = 0;
	}

	public void UndoLast()
	{
		if (index > 0)
		{
			undoUnits[index - 1].Undo();
			index--;
		}
		EnableCommands();
	}

	public void RedoLast()
	{
		if (index < undoUnits.Count)
		{
			// UndoUnit.Undo alternates between undoing and redoing, so calling it on the next
			// undone unit reapplies it.
			undoUnits[index].Undo();
			index++;
		}
		EnableCommands();
	}

	public void ClearHistory()
	{
		undoUnits.Clear();
		index = 0;
		EnableCommands();
	}

	protected override void AddUndoUnit(UndoUnit unit)
	{
		// A new unit first drops every redoable unit. With 5 units and index 3, units 3 and 4 go,
		// the new unit is added and index becomes 4.
		undoUnits.RemoveRange(index, undoUnits.Count - index);

		undoUnits.Add(unit);
		index = undoUnits.Count;

		EnableCommands();
	}

	protected override UndoUnit CreateUndoUnit(string name, bool primary)
	{
		return base.CreateUndoUnit(name, primary);
	}

	protected override void DiscardUndoUnit(UndoUnit unit)
	{
		undoUnits.Remove(unit);
		base.DiscardUndoUnit(unit);

		EnableCommands();
	}

	private void EnableCommands()
	{
		// Only a MenuCommandService is handled; any other menu service, or none, leaves the
		// commands unchanged.
		var menuService =
			GetService(typeof(IMenuCommandService)) as MenuCommandService;

		if (menuService == null)
			return;

		var undoCommand =
			menuService.FindCommand(StandardCommands.Undo);
		if (undoCommand != null)
			undoCommand.Enabled = index > 0;

		var redoCommand =
			menuService.FindCommand(StandardCommands.Redo);
		if (redoCommand != null)
			redoCommand.Enabled = index < undoUnits.Count;
	}
}
