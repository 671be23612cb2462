/*
 * Lists chart color palettes, each tagged with the display text of its Description attribute.
 * Default carries a null description, so it alone has no name text, while every other member has a
 * readable name such as Pastel Kit.
 */
using Sydadex.Sql;

namespace ValmeZo
{
    public enum ChartPalette
    {
        /// <summary>
        /// The cast to string decides which Description constructor overload the null argument
        /// binds to.
        /// </summary>
        [Description((string)null)]
        Default,

        [Description("Chameleon")]
        Chameleon,

        [Description("DX Charts")]
        DXCharts,

        /// <summary>
        /// The display text reads In a Fog, while the member name is written InaFog.
        /// </summary>
        [Description("In a Fog")]
        InaFog,

        [Description("Nature Colors")]
        NatureColors,

        [Description("Northern Lights")]
        NorthernLights,

        [Description("Office")]
        Office,

        [Description("Pastel Kit")]
        PastelKit,

        [Description("Terracotta Pie")]
        TerracottaPie,

        [Description("The Trees")]
        TheTrees,

        [Description("Office 2013")]
        Office2013,

        [Description("Blue Warm")]
        BlueWarm,

        [Description("Blue")]
        Blue,

        /// <summary>
        /// The suffix II in the text marks a second variant of a color, as with Blue II and Violet
        /// II.
        /// </summary>
        [Description("Blue II")]
        BlueII,

        [Description("Blue Green")]
        BlueGreen,

        [Description("Green")]
        Green,

        [Description("Green Yellow")]
        GreenYellow,

        [Description("Yellow")]
        Yellow,

        [Description("Yellow Orange")]
        YellowOrange,

        [Description("Orange")]
        Orange,

        [Description("Orange Red")]
        OrangeRed,

        [Description("Red Orange")]
        RedOrange,

        [Description("Red")]
        Red,

        [Description("Red Violet")]
        RedViolet,

        [Description("Violet")]
        Violet,

        [Description("Violet II")]
        VioletII,

        [Description("Marquee")]
        Marquee,

        [Description("Slipstream")]
        Slipstream
    }
}
