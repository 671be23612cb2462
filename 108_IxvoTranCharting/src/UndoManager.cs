/*
 * Keeps a linear history of executed commands with a cursor, position, that marks the last applied
 * one. Undo moves the cursor back and Redo moves it forward, each raising ActionUndone or
 * ActionRedone afterwards. ExecuteCommand records a command only when its Execute returns true,
 * either directly in the history or, while a composite is open, in the shared CompositeCommand.
 * BeginComposite and EndComposite calls must be paired; nesting only counts levels, and the
 * outermost end decides whether the composite is recorded or cancelled. TrackChangesCommand
 * objects from TrackChanges are later either recorded through AddTrackChanges or reverted through
 * UndoTrackChanges.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IxvoTran.Charting;
using IxvoTran.Charting.Commands;

/// <summary>
/// Manages the undo/redo stack of the control.
/// </summary>
internal class UndoManager
{
    private EventHandler<UndoEventArgs> actionRedone;
    private EventHandler<UndoEventArgs> actionUndone;
    /// <summary>
    /// Shared by all nested BeginComposite calls; null while no composite is open.
    /// </summary>
    private CompositeCommand compositeCommand;
    private List<Command> commands = new List<Command>();
    /// <summary>
    /// Index of the last applied command in commands; -1 means there is nothing to undo. Entries
    /// above it are undone steps that can still be redone.
    /// </summary>
    private int position = -1;
    /// <summary>
    /// Depth of BeginComposite calls not yet ended; the composite is finished only when this drops
    /// back to 0.
    /// </summary>
    private int compositeLevel;

    // ---------------------------------------------------------------------------
    /// <summary>
    /// Creates new instance of the <b>UndoManager</b> class.
    /// </summary>
    public UndoManager()
    {
    }

#pragma warning disable 1591
    // ---------------------------------------------------------------------------
    public event EventHandler<UndoEventArgs> ActionRedone
    {
        add { actionRedone += value; }
        remove { actionRedone -= value; }
    }

    // ---------------------------------------------------------------------------
    public event EventHandler<UndoEventArgs> ActionUndone
    {
        add { actionUndone += value; }
        remove { actionUndone -= value; }
    }
#pragma warning restore 1591

    // ---------------------------------------------------------------------------
    public void ExecuteCommand(Command command)
    {
        // A command whose Execute returns false is neither recorded nor added to an open
        // composite.
        if (!command.Execute())
            return;

        if (compositeCommand == null)
            AddNewCommand(command);
        else
            compositeCommand.Commands.Add(command);
    }

    // ---------------------------------------------------------------------------
    private void AddNewCommand(Command command)
    {
        // Commands without effect are dropped here. Commands added to a composite skip this check,
        // and only the composite as a whole is tested.
        if (!command.HasEffect)
            return;

        // A new command discards the redo tail. With 5 commands and position 2, RemoveRange(3, 2)
        // drops indices 3 and 4, the new command lands at index 3, and position becomes 3.
        if (position < commands.Count - 1)
            commands.RemoveRange(position + 1, commands.Count - position - 1);

        commands.Add(command);
        position += 1;
    }

    // ---------------------------------------------------------------------------
    // Starts a new composite command
    public CompositeCommand BeginComposite()
    {
        // Nested calls reuse the open composite instead of starting another one.
        if (compositeCommand == null)
            compositeCommand = new CompositeCommand(this);

        compositeLevel += 1;
        return compositeCommand;
    }

    // ---------------------------------------------------------------------------
    // Ends a composite command (success).
    public void CommitComposite()
    {
        EndComposite(true);
    }

    // ---------------------------------------------------------------------------
    // Ends a composite command
    public void EndComposite(bool success)
    {
        if (compositeLevel == 0)
            throw new InvalidOperationException(StringResources.GetString(FoundationStrings.CompositionNotStarted));

        compositeLevel -= 1;
        // Only the outermost end acts, so the success value passed by inner ends has no effect.
        if (compositeLevel == 0)
        {
            if (success)
            {
                // Executed is set to true whether or not AddNewCommand actually recorded the
                // composite.
                AddNewCommand(compositeCommand);
                compositeCommand.Executed = true;
            }
            else
                compositeCommand.Cancel();

            // Clearing the field lets the next BeginComposite start a fresh composite.
            compositeCommand = null;
        }
    }

    // ---------------------------------------------------------------------------
    // Starts tracking property changes on an object.
    public TrackChangesCommand TrackChanges(INotifyPropertyValueChanged obj)
    {
        if (obj == null)
            throw new ArgumentException(StringResources.GetString(FoundationStrings.TrackedObjectNull));

        return new TrackChangesCommand(this, obj);
    }

    // ---------------------------------------------------------------------------
    // Reverts the changes recorded by a tracking action that was not executed.
    public void UndoTrackChanges(TrackChangesCommand action)
    {
        // Only a tracking action that has not been executed can be reverted. The action is never
        // added to the history here.
        if (action.Executed)
            throw new InvalidOperationException(StringResources.GetString(FoundationStrings.ActionExecuted));
        
        action.Undo();
        action.OnExecuted();
    }

    // ---------------------------------------------------------------------------
    // Executes a tracking action and adds it to the undo history.
    public void AddTrackChanges(TrackChangesCommand action)
    {
        ExecuteCommand(action);
    }

    // ---------------------------------------------------------------------------
    // Undoes the last action in the undo history.
    public void Undo()
    {
        if (CanUndo)
        {
            // position is moved back only after Undo has run, and the event fires last, carrying
            // the undone command.
            Command command = commands[position];
            command.Undo();
            position -= 1;

            RaiseActionUndone(command);
        }
    }

    // ---------------------------------------------------------------------------
    // Repeats the last undo action.
    public void Redo()
    {
        if (CanRedo)
        {
            // The step to redo sits just past the last applied one; position moves forward only
            // after the redo has run.
            Command command = commands[position + 1];
            command.Redo();
            position += 1;

            RaiseActionRedone(command);
        }
    }

    // ---------------------------------------------------------------------------
    // May be called by undo commands.
    internal void RaiseActionUndone(Command command)
    {
        OnActionUndone(new UndoEventArgs(command));
    }

    // ---------------------------------------------------------------------------
    // May be called by undo commands.
    internal void RaiseActionRedone(Command command)
    {
        OnActionRedone(new UndoEventArgs(command));
    }

    // ---------------------------------------------------------------------------
    internal void OnActionUndone(UndoEventArgs args)
    {
        if (actionUndone != null)
            actionUndone(this, args);
    }

    // ---------------------------------------------------------------------------
    internal void OnActionRedone(UndoEventArgs args)
    {
        if (actionRedone != null)
            actionRedone(this, args);
    }

    // ---------------------------------------------------------------------------
    internal bool CanUndo
    {
        // Undo is possible while position points at an entry, which means position is 0 or
        // greater.
        get { return position >= 0; }
    }

    // ---------------------------------------------------------------------------
    internal bool CanRedo
    {
        // Redo is possible while undone entries remain above position; for example, with 4
        // commands and position 1, entries 2 and 3 can be redone.
        get { return position < commands.Count - 1; }
    }
}
