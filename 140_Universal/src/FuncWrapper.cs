/// <summary>
/// Delegate shapes for factories, collection adders, string parsing and member get and set, each
/// over untyped objects.
/// </summary>
internal delegate object InstanceFactory();
internal delegate void VectorAddDelegate(object a1, object a2);
internal delegate void MapAddDelegate(object a1, object a2, object a3);
internal delegate object StringParseDelegate(string s);
internal delegate object ValueGetterDelegate(object o);
internal delegate void ValueSetterDelegate(object a1, object a2);
