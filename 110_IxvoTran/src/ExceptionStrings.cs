/// <summary>
/// Format texts of the exception messages of the calendar.
/// </summary>
internal static class ExceptionStrings
{
    /// <summary>{0}: the name of the argument.</summary>
    public const string NullArgument = "The {0} argument cannot be null.";
}
