/*
 * Pairs a test, CanHandle, with an action, Handle, so a caller can check an item first.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal interface IItemHandler<T>
    {
        bool CanHandle(T item);

        void Handle(T item);
    }
}
