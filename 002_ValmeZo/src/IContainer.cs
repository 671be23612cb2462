namespace ValmeZo
{
    /// <summary>
    /// A list the user reorganizes (the report explorer adds, inserts and removes its items).
    /// </summary>
    public interface IContainer<T>
    {
        void AddItem(T item);

        /// <summary>
        /// Puts the item before indexItem (at the end when indexItem is not in the list).
        /// </summary>
        void InsertItem(T item, T indexItem);

        void RemoveItem(T item);
    }
}
