/// <summary>
/// Two untyped delegate signatures: one maps an object to an object; one takes two objects and
/// returns nothing.
/// </summary>
internal delegate object GetMemberValueDelegate(object p0);

internal delegate void SetMemberValueDelegate(object p0, object p1);
