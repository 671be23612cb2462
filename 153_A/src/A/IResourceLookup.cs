/*
 * Declares an internal interface whose two members each take a string name.
 */
namespace A
{
    internal interface IResourceLookup
    {
        bool J(string name);

        object O(string name);
    }
}
