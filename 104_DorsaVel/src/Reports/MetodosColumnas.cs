using System.Runtime.CompilerServices;
using ValmeZo;

namespace DorsaVel.Reports
{
    public static class MetodosColumnas
    {
        private static readonly ConditionalWeakTable<QueryColumnCollection, QueryColumnViewModelCollection> ViewModelsByColumns = new ConditionalWeakTable<QueryColumnCollection, QueryColumnViewModelCollection>();

        /// <summary>
        /// The view models of the columns: the same ones on every call, until DesVincular.
        /// </summary>
        public static QueryColumnViewModelCollection ViewModels(this QueryColumnCollection columns) => ViewModelsByColumns.GetValue(columns, c => new QueryColumnViewModelCollection(c));

        /// <summary>
        /// The view models stop following the columns; the next ViewModels call makes new ones.
        /// </summary>
        public static void DesVincular(this QueryColumnCollection columns)
        {
            if (ViewModelsByColumns.TryGetValue(columns, out var viewModels))
            {
                viewModels.DesVincular();
                ViewModelsByColumns.Remove(columns);
            }
        }
    }
}
