namespace IxvoTran.Diagramming.Fluent
{
    /// <summary>
    /// Provides extension methods for <see cref="Selection"/>.
    /// </summary> 
    public static class SelectionExtensions
    {
        /// <summary>
        /// Sets the <see cref="Selection.Style"/> property.
        /// </summary>
        public static T Style<T>(this T selection, SelectionStyle value) where T : Selection
        {
            // Generic over Selection so a chain on a Selection subclass keeps its own type.
            selection.Style = value;
            return selection;
        }

        /// <summary>
        /// Sets the <see cref="Selection.AllowMultipleSelection"/> property.
        /// </summary>
        public static T AllowMultipleSelection<T>(this T selection, bool value) where T : Selection
        {
            selection.AllowMultipleSelection = value;
            return selection;
        }

        /// <summary>
        /// Sets the <see cref="Selection.IncludeItemsIfIntersect"/> property.
        /// </summary>
        public static T IncludeItemsIfIntersect<T>(this T selection, bool value) where T : Selection
        {
            selection.IncludeItemsIfIntersect = value;
            return selection;
        }

        /// <summary>
        /// Sets the <see cref="Selection.SetsDirtyFlag"/> property.
        /// </summary>
        public static T SetsDirtyFlag<T>(this T selection, bool value) where T : Selection
        {
            selection.SetsDirtyFlag = value;
            return selection;
        }

        /// <summary>
        /// Sets the <see cref="Selection.ExtendMode"/> property.
        /// </summary>
        public static T ExtendMode<T>(this T selection, bool value) where T : Selection
        {
            selection.ExtendMode = value;
            return selection;
        }
    }
}
