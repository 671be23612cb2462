/*
 * Caches MessageResolver.LookupGlyph results in a Hashtable keyed by name.
 */
namespace Converters{
internal class ResourceCache: global::System.IDisposable
{
private global::System.Collections.Hashtable cache;
public ResourceCache()
{
this.cache = new global::System.Collections.Hashtable();
}
public void Dispose()
{
}
public object this[string name]
{
get
{
if (!this.cache.Contains((object)name))
{
object e = global::Converters.MessageResolver.LookupGlyph(name);
// Null results are not stored, so an unknown name is looked up again on every access.
if (e == null)
{
return null;
}

this.cache.Add((object)name, e);
return e;
}

return this.cache[(object)name];
}
}
}
}
