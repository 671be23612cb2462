/*
 * Keeps a linear undo/redo history in which current indexes the last applied command and every
 * later entry is redoable. Commands run as soon as Execute is called. Between BeginComposite and
 * the matching end, they are gathered into one composite that enters the history as a single
 * entry.
 */
using System.Collections.Generic;
using IxvoTran.Scheduling;

internal class CommandHistory
{
	public CommandHistory(Schedule schedule)
	{
		this.schedule = schedule;
	}

	public void Execute(Command command)
	{
		// A command that reports failure is neither recorded nor grouped.
		if (!command.Execute())
			return;

		if (composite == null)
			DoExecute(command);
		else
			composite.Commands.Add(command);
	}

	private void DoExecute(Command command)
	{
		// Recording after an undo drops the redoable tail, so Redo can no longer reach it.
		if (current < executed.Count - 1)
			executed.RemoveRange(current + 1, executed.Count - current - 1);

		executed.Add(command);
		current++;
	}

	public CompositeCommand BeginComposite()
	{
		if (composite == null)
			composite = new CompositeCommand(schedule);
		
		// Counts nesting levels so that only the outermost EndComposite records the composite.
		compositeTag++;
		
		return composite;
	}

	public void CommitComposite()
	{
		EndComposite(true);
	}

	public void EndComposite(bool execute)
	{
		compositeTag--;

		if (compositeTag == 0)
		{
			// An empty or cancelled group adds nothing to the history, though its commands have
			// already run.
			if (execute && composite.Commands.Count > 0)
				DoExecute(composite);
			
			composite = null;
		}
	}

	public void Undo()
	{
		if (CanUndo)
		{
			Command undo = executed[current];

			undo.Undo();
			current--;

			schedule.OnCommandUndone(undo);
		}
	}

	public void Redo()
	{
		if (CanRedo)
		{
			current++;
			Command redo = executed[current];

			redo.Redo();

			schedule.OnCommandRedone(redo);
		}
	}

	internal bool CanUndo
	{
		get	{ return current >= 0; }
	}

	internal bool CanRedo
	{
		get { return current < executed.Count - 1; }
	}		

	private Schedule schedule;
	private List<Command> executed = new List<Command>();
	private int current = -1;
	private CompositeCommand composite;
	private int compositeTag;
}
