/// <summary>
/// Converts resources for the designer (an instance descriptor of the parameterless constructor),
/// as ContactConverter does for contacts.
/// </summary>
internal class ResourceTypeConverter : ResourceConverter<IxvoTran.Scheduling.Resource>
{
}
