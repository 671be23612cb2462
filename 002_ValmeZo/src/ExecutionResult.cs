namespace ValmeZo;

/// <summary>
/// The outcome of a check or an execution: a message and its kind.
/// </summary>
public class ExecutionResult
{
    public string Message { get; set; }
    public ExecutionResultType ResultType { get; set; }

    public ExecutionResult(string message, ExecutionResultType resultType)
    {
        Message = message;
        ResultType = resultType;
    }

    /// <summary>
    /// Shows the message to the user, as an error or a warning when it is one.
    /// </summary>
    public void Box()
    {
        if (ResultType == ExecutionResultType.Error) UserInteraction.BoxError(Message);
        else if (ResultType == ExecutionResultType.Warning) UserInteraction.BoxWarning(Message);
        else UserInteraction.Box(Message);
    }

    public override string ToString() => Message;
}
