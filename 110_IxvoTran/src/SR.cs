using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The exception messages the view settings look up by name.
/// </summary>
internal static class SR
{
    private static readonly Dictionary<string, string> messages = new Dictionary<string, string>
    {
        { "ExCantSetNull", "{0} cannot be set to null." },
        { "ExValueLargerThan", "The value {0} of {1} must be larger than {2}." },
        { "ExValueLargerThanOrEqual", "The value {0} of {1} must be larger than or equal to {2}." },
        { "ExValueOutOfRange", "The value {0} of {1} must be between {2} and {3}." },
    };

    /// <summary>
    /// Returns the message with the specified name, formatted with the arguments; an unknown
    /// name is returned as it is.
    /// </summary>
    public static string GetString(string name, params object[] args)
    {
        string message;
        if (!messages.TryGetValue(name, out message))
            return name;
        return string.Format(CultureInfo.CurrentCulture, message, args);
    }
}
