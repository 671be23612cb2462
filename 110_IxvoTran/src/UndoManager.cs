using System.Collections.Generic;
using IxvoTran.Scheduling;

/// <summary>
/// Provides undo/redo functionality.
/// </summary>
class UndoManager
{
    private Schedule parent;
    private List<Command> commands = new List<Command>();
    /// <summary>
    /// Points at the last executed or redone command; -1 means nothing can be undone.
    /// </summary>
    private int currentIndex = -1;
    private CompositeCommand composite;
    /// <summary>
    /// Nesting depth of BeginComposite calls; the composite is committed only when the depth drops
    /// back to zero.
    /// </summary>
    private int enabled = 0;


    public UndoManager(Schedule parent)
    {
        this.parent = parent;
    }

    /// <summary>
    /// Adds command to the collection and executes it.
    /// </summary>
    /// <param name="command"></param>
    public void ExecuteAndRecord(Command command)
    {
        // A command whose Execute returns false is not recorded at all, so it can never be undone.
        if (!command.Execute()) return;

        if (composite == null)
            AddCommandInternal(command);    // add the command to the list if we're not in composite mode
        else
            composite.Commands.Add(command);// otherwise add it to composite command instance 
    }
    
    private void AddCommandInternal(Command command)
    {
        // first remove all commands after the current one from the collection
        if (currentIndex < commands.Count - 1)
            commands.RemoveRange(currentIndex + 1, commands.Count - currentIndex - 1);

        // add the command and increment current index
        commands.Add(command);
        currentIndex++;
    }

    /// <summary>
    /// Begins composite command scope. During a composite command scope, 
    /// every Command that is added to the undo/redo manually is treated as a part of the
    /// composite command and it is added to the command list when the scope is closed with 
    /// CommitComposite()
    /// </summary>
    public CompositeCommand BeginComposite()
    {
        // Nested scopes share one composite, so inner commands merge into the outer group.
        if (composite == null)
            composite = new CompositeCommand(parent);

        enabled++;
        return composite;
    }

    /// <summary>
    /// Ends the current ComposieCommand
    /// </summary>
    public void CommitComposite()
    {
        EndComposite(true);
    }

    public void EndComposite(bool addCommand)
    {
        // Each EndComposite must pair with one BeginComposite. A call without a matching Begin
        // makes the depth negative, and the commit never happens.
        enabled--;
        if (enabled == 0)    // not recursive
        {
            // An empty composite is dropped, so no undo entry that does nothing is created.
            // Passing false throws the whole group away, including commands that have already run.
            if (addCommand && composite.Commands.Count > 0) // not empty -> add the command
                AddCommandInternal(composite);
            composite = null;
        }
    }

    /// <summary>
    /// Undoes the last command
    /// </summary>
    public void Undo()
    {
        if (CanUndo)
        {
            Command command = commands[currentIndex];
            // The command is undone before the index moves, and the event is raised only after, so
            // handlers see the updated CanUndo and CanRedo.
            command.Undo();
            currentIndex--;
            parent.RaiseUndone(command);
        }
    }

    /// <summary>
    /// Redoes the command undone
    /// </summary>
    protected internal void Redo()
    {
        if (CanRedo)
        {
            // The index moves first because redo applies the command just after the current one.
            currentIndex++;
            Command command =commands[currentIndex];
            command.Redo();
            parent.RaiseRedone(command);
        }
    }

    /// <summary>
    /// Gets a value indicating whether command can be undone
    /// </summary>
    internal bool CanUndo
    {
        get{ return currentIndex >= 0; }
    }

    /// <summary>
    /// Gets a value indicating whether command can be redone
    /// </summary>
    internal bool CanRedo
    {
        get{ return currentIndex < commands.Count - 1; }
    }
}
