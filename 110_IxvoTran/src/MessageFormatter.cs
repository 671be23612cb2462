using System;
using System.Globalization;

/// <summary>
/// Formats the messages of the exceptions thrown by the settings and styles: the message (a
/// format text) with its arguments, in the current culture. A message without placeholders is
/// returned as it is.
/// </summary>
internal static class MessageFormatter
{
    public static string Format(string message, params object[] args)
    {
        if (message == null)
            return string.Empty;
        if (args == null || args.Length == 0)
            return message;
        return string.Format(CultureInfo.CurrentCulture, message, args);
    }
}
