/// <summary>
/// Format texts of the exception messages of the timetable settings.
/// </summary>
internal static class Strings
{
    /// <summary>{0}: the name of the property that cannot be null.</summary>
    public const string NullReferenceArg = "{0} cannot be set to null.";

    /// <summary>{0}: the value, {1}: the property, {2}: the lowest value allowed.</summary>
    public const string InvalidLowerBound = "The value {0} of {1} must be larger than or equal to {2}.";

    /// <summary>{0}: the value, {1}: the property, {2} and {3}: the lowest and highest values allowed.</summary>
    public const string InvalidBounds = "The value {0} of {1} must be between {2} and {3}.";
}
