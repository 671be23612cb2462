using System.Collections.ObjectModel;

namespace ValmeZo
{
    /// <summary>
    /// The predicates of a group: each one added leaves the group it was in.
    /// </summary>
    public class PredicateCollection : ObservableCollection<PredicateBase>
    {
        readonly MultiPredicate Owner;

        public PredicateCollection(MultiPredicate owner) => Owner = owner;

        public void AddPredicate(PredicateBase predicate) => Add(predicate);

        protected override void InsertItem(int index, PredicateBase item)
        {
            if (item.Parent != null && item.Parent != Owner) item.Delete();
            item.SetParent(Owner);
            base.InsertItem(index, item);
            Owner.RequestUpdate();
        }

        protected override void RemoveItem(int index)
        {
            this[index].SetParent(null);
            base.RemoveItem(index);
            Owner.RequestUpdate();
        }
    }
}
