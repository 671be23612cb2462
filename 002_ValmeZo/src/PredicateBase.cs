using System;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A filter of a query: a condition over its catalog. It belongs to at most one group
    /// (MultiPredicate), from which Delete removes it; RequestUpdate asks the views showing it (and
    /// its group's) to refresh.
    /// </summary>
    public abstract class PredicateBase
    {
        MultiPredicate _Parent;
        public MultiPredicate Parent => _Parent;
        internal void SetParent(MultiPredicate parent) => _Parent = parent;

        /// <summary>
        /// Whether the predicate leaves the rows that match out instead of keeping them.
        /// </summary>
        public bool Exclude { get; set; }

        public event EventHandler RequestUpdateEvent;

        public void RequestUpdate()
        {
            RequestUpdateEvent?.Invoke(this, EventArgs.Empty);
            _Parent?.RequestUpdate();
        }

        /// <summary>
        /// The condition the predicate adds to the query's WHERE; null when it filters nothing.
        /// </summary>
        public abstract IExpression Condition();

        /// <summary>
        /// What the predicate keeps, for its box's tool tip.
        /// </summary>
        public abstract string GetToolTip();

        /// <summary>
        /// The catalog's language changed: names shown by the predicate follow it.
        /// </summary>
        public virtual void OnCatalogLanuageChanged(ICommonCatalog catalog, Languages language) => RequestUpdate();

        public void Delete() => _Parent?.Predicados.Remove(this);
    }
}
