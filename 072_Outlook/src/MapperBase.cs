/// <summary>
/// Base of the Outlook converters (appointments, contacts, tasks). Each converter has its own
/// conversion methods, so the base holds no members.
/// </summary>
internal abstract class MapperBase
{
}
