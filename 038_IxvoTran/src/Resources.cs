/*
 * Holds six exception message strings in static readonly fields, each set once by the static
 * constructor from l.fs called with a key matching the field's own name.
 */
namespace IxvoTran
{
    /// <summary>
    /// Provides access to the localized string resources.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Runs once, before any field is first read, so callers never see these fields unassigned;
        /// readonly lets them be set only here.
        /// </summary>
        static Resources()
        {
            ExBadType = l.fs("ExBadType");
            ExArrayLength = l.fs("ExArrayLength");
            ExOutOfRange = l.fs("ExOutOfRange");
            ExBelowLowBound = l.fs("ExBelowLowBound");
            ExNullArgument = l.fs("ExNullArgument");
            ExAboveHighBound = l.fs("ExAboveHighBound");
        }

        public static readonly string ExBadType;
        public static readonly string ExArrayLength;
        public static readonly string ExOutOfRange;
        public static readonly string ExBelowLowBound;
        public static readonly string ExNullArgument;
        public static readonly string ExAboveHighBound;
    }
}
