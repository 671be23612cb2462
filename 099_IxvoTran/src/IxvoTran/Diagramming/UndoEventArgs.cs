using System;
using IxvoTran.Diagramming.Commands;

namespace IxvoTran.Diagramming;

/// <summary>
/// Provides data for the UndoValidation, UndoExecuted and UndoReverted Diagram events.
/// </summary>
public class UndoEventArgs : EventArgs
{
    /// <summary>
    /// Set once in the constructor and exposed read-only, so every handler of the same event sees
    /// the same command.
    /// </summary>
    private Commands.Command cmd;

    /// <summary>
    /// Initializes a new instance of the UndoEventArgs class.
    /// </summary>
    /// <param name="command">A command.</param>
    public UndoEventArgs(Commands.Command command)
    {
        this.cmd = command;
    }

    /// <summary>
    /// Gets the command associated with this undo action.
    /// </summary>
    public Commands.Command Command
    {
        get { return cmd; }
    }
}

/// <summary>
/// Provides data for the Diagram.UndoValidation event.
/// </summary>
public class UndoValidationEventArgs : UndoEventArgs
{
    /// <summary>
    /// Starts false, so the undo goes ahead unless some handler sets Cancel to true.
    /// </summary>
    bool cancel = false;

    /// <summary>
    /// Initializes a new instance of the UndoValidationEventArgs class.
    /// </summary>
    /// <param name="command">A command.</param>
    public UndoValidationEventArgs(Commands.Command command) : base(command)
    {
    }

    /// <summary>
    /// Gets or sets whether the undo operation is cancelled.
    /// </summary>
    public bool Cancel
    {
        get { return cancel; }
        // Later handlers can set it back to false, so the value left by the last handler is the
        // one that counts.
        set { cancel = value; }
    }
}
