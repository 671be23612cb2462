/*
 * Declares a generic contract with two methods per item: U returns a bool and O returns nothing.
 */
namespace A;

internal interface ITreeVisitor<V>
{
    bool U(V item);
    void O(V item);
}
