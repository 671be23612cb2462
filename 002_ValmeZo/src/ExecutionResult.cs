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

    public override string ToString() => Message;
}
