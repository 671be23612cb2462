/// <summary>
/// The kind of change reported by ItemsChangedEventArgs.
/// </summary>
internal enum CollectionAction
{
    Add,
    Remove,
    Replace,
    Reset
}
