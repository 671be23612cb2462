/*
 * Maps string keys to text and objects held in LocalizedResources. Message keys resolve to
 * strings, which can then be filled in with string.Format arguments. Glyph keys resolve to objects
 * named for arrows, clocks, plus/minus, recurrence and reminders. Each lookup compares the key,
 * one entry at a time, against strings read from StringTable by index and returns the first match.
 */
namespace Converters{
internal sealed class MessageResolver
{
public const string BelowLowBoundKey = "ExBelowLowBound";
public const string AboveHighBoundKey = "ExAboveHighBound";
public const string OutOfRangeKey = "ExOutOfRange";
public const string NullArgumentKey = "ExNullArgument";
public const string ArrayLengthKey = "ExArrayLength";
public const string BadTypeKey = "ExBadType";
/// <summary>
/// Lazily created single instance; the lookup methods only check that it exists before matching
/// keys.
/// </summary>
private static MessageResolver instance;

private MessageResolver()
{
}

/// <summary>
/// Double-checked locking on the type object creates the instance once, even when several threads
/// make the first call at the same time.
/// </summary>
private static MessageResolver GetInstance()
{
if (instance == null)
{
lock (typeof(MessageResolver))
{
if (instance == null)
{
instance = new MessageResolver();
}
}
}

return instance;
}
public static string GetMessage(string key)
{
// Passing an empty array makes GetMessage skip string.Format and return the resolved text
// unchanged.
return GetMessage((global::System.Globalization.CultureInfo)null, key, new object[]{});
}
/// <summary>
/// Checks the key against six StringTable entries in turn and returns the matching
/// LocalizedResources string. A key matching none of them yields an empty string, not null.
/// </summary>
public static string ResolveKey(global::System.Globalization.CultureInfo culture, string key)
{
if (GetInstance() == null)
{
return null;
}

if (key == StringTable.GetString(8768))
{
return global::Converters.LocalizedResources.ExAboveHighBound;
}
else if (key == StringTable.GetString(8801))
{
return global::Converters.LocalizedResources.ExArrayLength;
}
else if (key == StringTable.GetString(8828))
{
return global::Converters.LocalizedResources.ExBadType;
}
else if (key == StringTable.GetString(7990))
{
return global::Converters.LocalizedResources.ExBelowLowBound;
}
else if (key == StringTable.GetString(895))
{
return global::Converters.LocalizedResources.ExNullArgument;
}
else if (key == StringTable.GetString(8142))
{
return global::Converters.LocalizedResources.ExOutOfRange;
}

return "";
}
public static string GetMessage(string key, params object[] args)
{
return GetMessage((global::System.Globalization.CultureInfo)null, key, args);
}
/// <summary>
/// Formats only when args is non-null and non-empty. For example, text containing {0} with args {5}
/// comes back with 5 in its place. With no args, the {0} is left as written.
/// </summary>
public static string GetMessage(global::System.Globalization.CultureInfo culture, string key, params object[] args)
{
string e = global::Converters.MessageResolver.ResolveKey(culture, key);
if (args != null)
{
if (args.Length != 0)
{
return string.Format(e, args);
}
}

return e;
}
public static object LookupGlyph(string key)
{
return LookupGlyph((global::System.Globalization.CultureInfo)null, key);
}
/// <summary>
/// Two different StringTable entries each lead to RecurrenceEx, and two others each lead to
/// Reminder.
/// </summary>
public static object LookupGlyph(global::System.Globalization.CultureInfo culture, string key)
{
if (GetInstance() == null)
{
return null;
}

if (key == StringTable.GetString(8847))
{
return global::Converters.LocalizedResources.ArrowDown;
}
else if (key == StringTable.GetString(8866))
{
return global::Converters.LocalizedResources.ArrowLeft;
}
else if (key == StringTable.GetString(8885))
{
return global::Converters.LocalizedResources.ArrowLeftFast;
}
else if (key == StringTable.GetString(8912))
{
return global::Converters.LocalizedResources.ArrowRight;
}
else if (key == StringTable.GetString(8933))
{
return global::Converters.LocalizedResources.ArrowRightFast;
}
else if (key == StringTable.GetString(8962))
{
return global::Converters.LocalizedResources.ArrowUp;
}
else if (key == StringTable.GetString(8977))
{
return global::Converters.LocalizedResources.Clock;
}
else if (key == StringTable.GetString(8988))
{
return global::Converters.LocalizedResources.DarkClock;
}
else if (key == StringTable.GetString(9007))
{
return global::Converters.LocalizedResources.Minus;
}
else if (key == StringTable.GetString(9018))
{
return global::Converters.LocalizedResources.MoreDown;
}
else if (key == StringTable.GetString(9035))
{
return global::Converters.LocalizedResources.MoreLeft;
}
else if (key == StringTable.GetString(9052))
{
return global::Converters.LocalizedResources.MoreRight;
}
else if (key == StringTable.GetString(9071))
{
return global::Converters.LocalizedResources.MoreUp;
}
else if (key == StringTable.GetString(9084))
{
return global::Converters.LocalizedResources.Plus;
}
else if (key == StringTable.GetString(9093))
{
return global::Converters.LocalizedResources.Recurrence;
}
else if (key == StringTable.GetString(9114) || key == StringTable.GetString(9139))
{
return global::Converters.LocalizedResources.RecurrenceEx;
}
else if (key == StringTable.GetString(9178) || key == StringTable.GetString(9195))
{
return global::Converters.LocalizedResources.Reminder;
}

// Null for an unmatched key, which ResourceCache treats as a miss.
return null;
}
}
}
