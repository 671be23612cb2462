/*
 * Looks up objects by name; Contains tests whether a name exists.
 */
namespace A
{
    using IxvoTran.Reporting.Wpf;

    internal interface IValueProvider
    {
        bool Contains(string name);

        object GetValue(string name);
    }
}
