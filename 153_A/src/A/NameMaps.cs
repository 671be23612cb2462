namespace A {
    /// <summary>
    /// The maps are static fields with no initialiser here, so they are null until assigned
    /// elsewhere.
    /// </summary>
    internal class NameMaps {
        /// <summary>
        /// Stores the line type name to number dictionary.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string, int> LineTypes;

        /// <summary>
        /// Stores the line placement to number dictionary.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string, int> LinePlacements;

        /// <summary>
        /// Stores the direction name to number dictionary.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string, int> Directions;
    }
}
