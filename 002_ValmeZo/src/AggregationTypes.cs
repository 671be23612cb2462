using Sydadex.Sql;
using ValmeZo.Language;

namespace ValmeZo
{
    /// <summary>
    /// Specifies the type of aggregation that must be used in the result column. If it is Default, when a new querydocument
    ///  is created. If it is from a server framework, as is can bee sum, min, max, avg or count.
    /// </summary>
    public enum AggregationTypes
    {
        /// <summary>
        /// In a query document is equivalent to automatic and the system will decide the type of aggregation.
        /// </summary>
        [Description(typeof(Literals), "_Default")]
        Default,

        /// <summary>
        /// None differs from Default: Default leaves the choice to the system, while None asks for
        /// no aggregation.
        /// </summary>
        [Description(typeof(Literals), "None")]
        None,

        [Description(typeof(Literals), "Sum")]
        Sum,

        /// <summary>
        /// Values do not line up with AggregationFunction: Sum is 2 here and 0 there, and Min comes
        /// before Max. Convert by name, not by cast.
        /// </summary>
        [Description(typeof(Literals), "Minimum")]
        Min,

        [Description(typeof(Literals), "Maximum")]
        Max,

        [Description(typeof(Literals), "Average")]
        Avg,

        [Description(typeof(Literals), "Count")]
        Count,
    }
}
