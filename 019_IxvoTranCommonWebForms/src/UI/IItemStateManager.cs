namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// An item of a StateCollection whose whole state can be marked to be saved.
    /// </summary>
    public interface IItemStateManager
    {
        /// <summary>
        /// Marks the item's state dirty, so all of it is saved in view state.
        /// </summary>
        void SetDirty();
    }
}
