/// <summary>
/// Delegate type that takes no arguments and returns a value typed only as object.
/// </summary>
internal delegate object ActivateDelegate();
