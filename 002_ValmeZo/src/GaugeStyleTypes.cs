/*
 * Gauge styles, each tagged with a Description that looks up its text in Language.Literals by a
 * key.
 */
using Sydadex.Sql;

namespace ValmeZo
{
    public enum GaugeStyleTypes
    {
        /// <summary>
        /// This entry uses the same _Default key as AggregationTypes.Default.
        /// </summary>
        [Description(typeof(Language.Literals), "_Default")]
        Default,

        [Description(typeof(Language.Literals), "CleanWhite")]
        CleanWhite,

        [Description(typeof(Language.Literals), "Cosmic")]
        Cosmic,

        /// <summary>
        /// The member Smart uses the literal key Intelligent, so the two names differ.
        /// </summary>
        [Description(typeof(Language.Literals), "Intelligent")]
        Smart,

        [Description(typeof(Language.Literals), "RedClock")]
        RedClock,

        [Description(typeof(Language.Literals), "Progressive")]
        Progressive,

        /// <summary>
        /// The member Eco uses the key Echo.
        /// </summary>
        [Description(typeof(Language.Literals), "Echo")]
        Eco,

        /// <summary>
        /// The member Future uses the key Futuristic.
        /// </summary>
        [Description(typeof(Language.Literals), "Futuristic")]
        Future,

        [Description(typeof(Language.Literals), "Classic")]
        Classic,

        [Description(typeof(Language.Literals), "IStyle")]
        IStyle,

        [Description(typeof(Language.Literals), "YellowSubmarine")]
        YellowSubmarine,

        [Description(typeof(Language.Literals), "MagicLight")]
        MagicLight,

        [Description(typeof(Language.Literals), "FlatLight")]
        FlatLight,

        [Description(typeof(Language.Literals), "FlatDark")]
        FlatDark
    }
}
