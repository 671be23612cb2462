#if MAUI
using Colors = Microsoft.Maui.Graphics.Colors;

#endif
namespace IxvoTran.Drawing
{
    /// <summary>
    /// Exposes predefined Brush objects.
    /// </summary>
    public static class Brushes
    {
        /// <summary>
        /// Predefined AliceBlue brush.
        /// </summary>
        public static readonly Brush AliceBlue = new SolidBrush(Colors.AliceBlue);

        /// <summary>
        /// Predefined AntiqueWhite brush.
        /// </summary>
        public static readonly Brush AntiqueWhite = new SolidBrush(Colors.AntiqueWhite);

        /// <summary>
        /// Predefined Aqua brush.
        /// </summary>
        public static readonly Brush Aqua = new SolidBrush(Colors.Aqua);

        /// <summary>
        /// Predefined Aquamarine brush.
        /// </summary>
        public static readonly Brush Aquamarine = new SolidBrush(Colors.Aquamarine);

        /// <summary>
        /// Predefined Azure brush.
        /// </summary>
        public static readonly Brush Azure = new SolidBrush(Colors.Azure);

        /// <summary>
        /// Predefined Beige brush.
        /// </summary>
        public static readonly Brush Beige = new SolidBrush(Colors.Beige);

        /// <summary>
        /// Predefined Bisque brush.
        /// </summary>
        public static readonly Brush Bisque = new SolidBrush(Colors.Bisque);

        /// <summary>
        /// Predefined Black brush.
        /// </summary>
        public static readonly Brush Black = new SolidBrush(Colors.Black);

        /// <summary>
        /// Predefined BlanchedAlmond brush.
        /// </summary>
        public static readonly Brush BlanchedAlmond = new SolidBrush(Colors.BlanchedAlmond);

        /// <summary>
        /// Predefined Blue brush.
        /// </summary>
        public static readonly Brush Blue = new SolidBrush(Colors.Blue);

        /// <summary>
        /// Predefined BlueViolet brush.
        /// </summary>
        public static readonly Brush BlueViolet = new SolidBrush(Colors.BlueViolet);

        /// <summary>
        /// Predefined Brown brush.
        /// </summary>
        public static readonly Brush Brown = new SolidBrush(Colors.Brown);

        /// <summary>
        /// Predefined BurlyWood brush.
        /// </summary>
        public static readonly Brush BurlyWood = new SolidBrush(Colors.BurlyWood);

        /// <summary>
        /// Predefined CadetBlue brush.
        /// </summary>
        public static readonly Brush CadetBlue = new SolidBrush(Colors.CadetBlue);

        /// <summary>
        /// Predefined Chartreuse brush.
        /// </summary>
        public static readonly Brush Chartreuse = new SolidBrush(Colors.Chartreuse);

        /// <summary>
        /// Predefined Chocolate brush.
        /// </summary>
        public static readonly Brush Chocolate = new SolidBrush(Colors.Chocolate);

        /// <summary>
        /// Predefined Coral brush.
        /// </summary>
        public static readonly Brush Coral = new SolidBrush(Colors.Coral);

        /// <summary>
        /// Predefined CornflowerBlue brush.
        /// </summary>
        public static readonly Brush CornflowerBlue = new SolidBrush(Colors.CornflowerBlue);

        /// <summary>
        /// Predefined Cornsilk brush.
        /// </summary>
        public static readonly Brush Cornsilk = new SolidBrush(Colors.Cornsilk);

        /// <summary>
        /// Predefined Crimson brush.
        /// </summary>
        public static readonly Brush Crimson = new SolidBrush(Colors.Crimson);

        /// <summary>
        /// Predefined Cyan brush.
        /// </summary>
        public static readonly Brush Cyan = new SolidBrush(Colors.Cyan);

        /// <summary>
        /// Predefined DarkBlue brush.
        /// </summary>
        public static readonly Brush DarkBlue = new SolidBrush(Colors.DarkBlue);

        /// <summary>
        /// Predefined DarkCyan brush.
        /// </summary>
        public static readonly Brush DarkCyan = new SolidBrush(Colors.DarkCyan);

        /// <summary>
        /// Predefined DarkGoldenrod brush.
        /// </summary>
        public static readonly Brush DarkGoldenrod = new SolidBrush(Colors.DarkGoldenrod);

        /// <summary>
        /// Predefined DarkGray brush.
        /// </summary>
        public static readonly Brush DarkGray = new SolidBrush(Colors.DarkGray);

        /// <summary>
        /// Predefined DarkGreen brush.
        /// </summary>
        public static readonly Brush DarkGreen = new SolidBrush(Colors.DarkGreen);

        /// <summary>
        /// Predefined DarkKhaki brush.
        /// </summary>
        public static readonly Brush DarkKhaki = new SolidBrush(Colors.DarkKhaki);

        /// <summary>
        /// Predefined DarkMagenta brush.
        /// </summary>
        public static readonly Brush DarkMagenta = new SolidBrush(Colors.DarkMagenta);

        /// <summary>
        /// Predefined DarkOliveGreen brush.
        /// </summary>
        public static readonly Brush DarkOliveGreen = new SolidBrush(Colors.DarkOliveGreen);

        /// <summary>
        /// Predefined DarkOrange brush.
        /// </summary>
        public static readonly Brush DarkOrange = new SolidBrush(Colors.DarkOrange);

        /// <summary>
        /// Predefined DarkOrchid brush.
        /// </summary>
        public static readonly Brush DarkOrchid = new SolidBrush(Colors.DarkOrchid);

        /// <summary>
        /// Predefined DarkRed brush.
        /// </summary>
        public static readonly Brush DarkRed = new SolidBrush(Colors.DarkRed);

        /// <summary>
        /// Predefined DarkSalmon brush.
        /// </summary>
        public static readonly Brush DarkSalmon = new SolidBrush(Colors.DarkSalmon);

        /// <summary>
        /// Predefined DarkSeaGreen brush.
        /// </summary>
        public static readonly Brush DarkSeaGreen = new SolidBrush(Colors.DarkSeaGreen);

        /// <summary>
        /// Predefined DarkSlateBlue brush.
        /// </summary>
        public static readonly Brush DarkSlateBlue = new SolidBrush(Colors.DarkSlateBlue);

        /// <summary>
        /// Predefined DarkSlateGray brush.
        /// </summary>
        public static readonly Brush DarkSlateGray = new SolidBrush(Colors.DarkSlateGray);

        /// <summary>
        /// Predefined DarkTurquoise brush.
        /// </summary>
        public static readonly Brush DarkTurquoise = new SolidBrush(Colors.DarkTurquoise);

        /// <summary>
        /// Predefined DarkViolet brush.
        /// </summary>
        public static readonly Brush DarkViolet = new SolidBrush(Colors.DarkViolet);

        /// <summary>
        /// Predefined DeepPink brush.
        /// </summary>
        public static readonly Brush DeepPink = new SolidBrush(Colors.DeepPink);

        /// <summary>
        /// Predefined DeepSkyBlue brush.
        /// </summary>
        public static readonly Brush DeepSkyBlue = new SolidBrush(Colors.DeepSkyBlue);

        /// <summary>
        /// Predefined DimGray brush.
        /// </summary>
        public static readonly Brush DimGray = new SolidBrush(Colors.DimGray);

        /// <summary>
        /// Predefined DodgerBlue brush.
        /// </summary>
        public static readonly Brush DodgerBlue = new SolidBrush(Colors.DodgerBlue);

        /// <summary>
        /// Predefined Firebrick brush.
        /// </summary>
        public static readonly Brush Firebrick = new SolidBrush(Colors.Firebrick);

        /// <summary>
        /// Predefined FloralWhite brush.
        /// </summary>
        public static readonly Brush FloralWhite = new SolidBrush(Colors.FloralWhite);

        /// <summary>
        /// Predefined ForestGreen brush.
        /// </summary>
        public static readonly Brush ForestGreen = new SolidBrush(Colors.ForestGreen);

        /// <summary>
        /// Predefined Fuchsia brush.
        /// </summary>
        public static readonly Brush Fuchsia = new SolidBrush(Colors.Fuchsia);

        /// <summary>
        /// Predefined Gainsboro brush.
        /// </summary>
        public static readonly Brush Gainsboro = new SolidBrush(Colors.Gainsboro);

        /// <summary>
        /// Predefined GhostWhite brush.
        /// </summary>
        public static readonly Brush GhostWhite = new SolidBrush(Colors.GhostWhite);

        /// <summary>
        /// Predefined Gold brush.
        /// </summary>
        public static readonly Brush Gold = new SolidBrush(Colors.Gold);

        /// <summary>
        /// Predefined Goldenrod brush.
        /// </summary>
        public static readonly Brush Goldenrod = new SolidBrush(Colors.Goldenrod);

        /// <summary>
        /// Predefined Gray brush.
        /// </summary>
        public static readonly Brush Gray = new SolidBrush(Colors.Gray);

        /// <summary>
        /// Predefined Green brush.
        /// </summary>
        public static readonly Brush Green = new SolidBrush(Colors.Green);

        /// <summary>
        /// Predefined GreenYellow brush.
        /// </summary>
        public static readonly Brush GreenYellow = new SolidBrush(Colors.GreenYellow);

        /// <summary>
        /// Predefined Honeydew brush.
        /// </summary>
        public static readonly Brush Honeydew = new SolidBrush(Colors.Honeydew);

        /// <summary>
        /// Predefined HotPink brush.
        /// </summary>
        public static readonly Brush HotPink = new SolidBrush(Colors.HotPink);

        /// <summary>
        /// Predefined IndianRed brush.
        /// </summary>
        public static readonly Brush IndianRed = new SolidBrush(Colors.IndianRed);

        /// <summary>
        /// Predefined Indigo brush.
        /// </summary>
        public static readonly Brush Indigo = new SolidBrush(Colors.Indigo);

        /// <summary>
        /// Predefined Ivory brush.
        /// </summary>
        public static readonly Brush Ivory = new SolidBrush(Colors.Ivory);

        /// <summary>
        /// Predefined Khaki brush.
        /// </summary>
        public static readonly Brush Khaki = new SolidBrush(Colors.Khaki);

        /// <summary>
        /// Predefined Lavender brush.
        /// </summary>
        public static readonly Brush Lavender = new SolidBrush(Colors.Lavender);

        /// <summary>
        /// Predefined LavenderBlush brush.
        /// </summary>
        public static readonly Brush LavenderBlush = new SolidBrush(Colors.LavenderBlush);

        /// <summary>
        /// Predefined LawnGreen brush.
        /// </summary>
        public static readonly Brush LawnGreen = new SolidBrush(Colors.LawnGreen);

        /// <summary>
        /// Predefined LemonChiffon brush.
        /// </summary>
        public static readonly Brush LemonChiffon = new SolidBrush(Colors.LemonChiffon);

        /// <summary>
        /// Predefined LightBlue brush.
        /// </summary>
        public static readonly Brush LightBlue = new SolidBrush(Colors.LightBlue);

        /// <summary>
        /// Predefined LightCoral brush.
        /// </summary>
        public static readonly Brush LightCoral = new SolidBrush(Colors.LightCoral);

        /// <summary>
        /// Predefined LightCyan brush.
        /// </summary>
        public static readonly Brush LightCyan = new SolidBrush(Colors.LightCyan);

        /// <summary>
        /// Predefined LightGoldenrodYellow brush.
        /// </summary>
        public static readonly Brush LightGoldenrodYellow = new SolidBrush(Colors.LightGoldenrodYellow);

        /// <summary>
        /// Predefined LightGray brush.
        /// </summary>
        public static readonly Brush LightGray = new SolidBrush(Colors.LightGray);

        /// <summary>
        /// Predefined LightGreen brush.
        /// </summary>
        public static readonly Brush LightGreen = new SolidBrush(Colors.LightGreen);

        /// <summary>
        /// Predefined LightPink brush.
        /// </summary>
        public static readonly Brush LightPink = new SolidBrush(Colors.LightPink);

        /// <summary>
        /// Predefined LightSalmon brush.
        /// </summary>
        public static readonly Brush LightSalmon = new SolidBrush(Colors.LightSalmon);

        /// <summary>
        /// Predefined LightSeaGreen brush.
        /// </summary>
        public static readonly Brush LightSeaGreen = new SolidBrush(Colors.LightSeaGreen);

        /// <summary>
        /// Predefined LightSkyBlue brush.
        /// </summary>
        public static readonly Brush LightSkyBlue = new SolidBrush(Colors.LightSkyBlue);

        /// <summary>
        /// Predefined LightSlateGray brush.
        /// </summary>
        public static readonly Brush LightSlateGray = new SolidBrush(Colors.LightSlateGray);

        /// <summary>
        /// Predefined LightSteelBlue brush.
        /// </summary>
        public static readonly Brush LightSteelBlue = new SolidBrush(Colors.LightSteelBlue);

        /// <summary>
        /// Predefined LightYellow brush.
        /// </summary>
        public static readonly Brush LightYellow = new SolidBrush(Colors.LightYellow);

        /// <summary>
        /// Predefined Lime brush.
        /// </summary>
        public static readonly Brush Lime = new SolidBrush(Colors.Lime);

        /// <summary>
        /// Predefined LimeGreen brush.
        /// </summary>
        public static readonly Brush LimeGreen = new SolidBrush(Colors.LimeGreen);

        /// <summary>
        /// Predefined Linen brush.
        /// </summary>
        public static readonly Brush Linen = new SolidBrush(Colors.Linen);

        /// <summary>
        /// Predefined Magenta brush.
        /// </summary>
        public static readonly Brush Magenta = new SolidBrush(Colors.Magenta);

        /// <summary>
        /// Predefined Maroon brush.
        /// </summary>
        public static readonly Brush Maroon = new SolidBrush(Colors.Maroon);

        /// <summary>
        /// Predefined MediumAquamarine brush.
        /// </summary>
        public static readonly Brush MediumAquamarine = new SolidBrush(Colors.MediumAquamarine);

        /// <summary>
        /// Predefined MediumBlue brush.
        /// </summary>
        public static readonly Brush MediumBlue = new SolidBrush(Colors.MediumBlue);

        /// <summary>
        /// Predefined MediumOrchid brush.
        /// </summary>
        public static readonly Brush MediumOrchid = new SolidBrush(Colors.MediumOrchid);

        /// <summary>
        /// Predefined MediumPurple brush.
        /// </summary>
        public static readonly Brush MediumPurple = new SolidBrush(Colors.MediumPurple);

        /// <summary>
        /// Predefined MediumSeaGreen brush.
        /// </summary>
        public static readonly Brush MediumSeaGreen = new SolidBrush(Colors.MediumSeaGreen);

        /// <summary>
        /// Predefined MediumSlateBlue brush.
        /// </summary>
        public static readonly Brush MediumSlateBlue = new SolidBrush(Colors.MediumSlateBlue);

        /// <summary>
        /// Predefined MediumSpringGreen brush.
        /// </summary>
        public static readonly Brush MediumSpringGreen = new SolidBrush(Colors.MediumSpringGreen);

        /// <summary>
        /// Predefined MediumTurquoise brush.
        /// </summary>
        public static readonly Brush MediumTurquoise = new SolidBrush(Colors.MediumTurquoise);

        /// <summary>
        /// Predefined MediumVioletRed brush.
        /// </summary>
        public static readonly Brush MediumVioletRed = new SolidBrush(Colors.MediumVioletRed);

        /// <summary>
        /// Predefined MidnightBlue brush.
        /// </summary>
        public static readonly Brush MidnightBlue = new SolidBrush(Colors.MidnightBlue);

        /// <summary>
        /// Predefined MintCream brush.
        /// </summary>
        public static readonly Brush MintCream = new SolidBrush(Colors.MintCream);

        /// <summary>
        /// Predefined MistyRose brush.
        /// </summary>
        public static readonly Brush MistyRose = new SolidBrush(Colors.MistyRose);

        /// <summary>
        /// Predefined Moccasin brush.
        /// </summary>
        public static readonly Brush Moccasin = new SolidBrush(Colors.Moccasin);

        /// <summary>
        /// Predefined NavajoWhite brush.
        /// </summary>
        public static readonly Brush NavajoWhite = new SolidBrush(Colors.NavajoWhite);

        /// <summary>
        /// Predefined Navy brush.
        /// </summary>
        public static readonly Brush Navy = new SolidBrush(Colors.Navy);

        /// <summary>
        /// Predefined OldLace brush.
        /// </summary>
        public static readonly Brush OldLace = new SolidBrush(Colors.OldLace);

        /// <summary>
        /// Predefined Olive brush.
        /// </summary>
        public static readonly Brush Olive = new SolidBrush(Colors.Olive);

        /// <summary>
        /// Predefined OliveDrab brush.
        /// </summary>
        public static readonly Brush OliveDrab = new SolidBrush(Colors.OliveDrab);

        /// <summary>
        /// Predefined Orange brush.
        /// </summary>
        public static readonly Brush Orange = new SolidBrush(Colors.Orange);

        /// <summary>
        /// Predefined OrangeRed brush.
        /// </summary>
        public static readonly Brush OrangeRed = new SolidBrush(Colors.OrangeRed);

        /// <summary>
        /// Predefined Orchid brush.
        /// </summary>
        public static readonly Brush Orchid = new SolidBrush(Colors.Orchid);

        /// <summary>
        /// Predefined PaleGoldenrod brush.
        /// </summary>
        public static readonly Brush PaleGoldenrod = new SolidBrush(Colors.PaleGoldenrod);

        /// <summary>
        /// Predefined PaleGreen brush.
        /// </summary>
        public static readonly Brush PaleGreen = new SolidBrush(Colors.PaleGreen);

        /// <summary>
        /// Predefined PaleTurquoise brush.
        /// </summary>
        public static readonly Brush PaleTurquoise = new SolidBrush(Colors.PaleTurquoise);

        /// <summary>
        /// Predefined PaleVioletRed brush.
        /// </summary>
        public static readonly Brush PaleVioletRed = new SolidBrush(Colors.PaleVioletRed);

        /// <summary>
        /// Predefined PapayaWhip brush.
        /// </summary>
        public static readonly Brush PapayaWhip = new SolidBrush(Colors.PapayaWhip);

        /// <summary>
        /// Predefined PeachPuff brush.
        /// </summary>
        public static readonly Brush PeachPuff = new SolidBrush(Colors.PeachPuff);

        /// <summary>
        /// Predefined Peru brush.
        /// </summary>
        public static readonly Brush Peru = new SolidBrush(Colors.Peru);

        /// <summary>
        /// Predefined Pink brush.
        /// </summary>
        public static readonly Brush Pink = new SolidBrush(Colors.Pink);

        /// <summary>
        /// Predefined Plum brush.
        /// </summary>
        public static readonly Brush Plum = new SolidBrush(Colors.Plum);

        /// <summary>
        /// Predefined PowderBlue brush.
        /// </summary>
        public static readonly Brush PowderBlue = new SolidBrush(Colors.PowderBlue);

        /// <summary>
        /// Predefined Purple brush.
        /// </summary>
        public static readonly Brush Purple = new SolidBrush(Colors.Purple);

        /// <summary>
        /// Predefined Red brush.
        /// </summary>
        public static readonly Brush Red = new SolidBrush(Colors.Red);

        /// <summary>
        /// Predefined RosyBrown brush.
        /// </summary>
        public static readonly Brush RosyBrown = new SolidBrush(Colors.RosyBrown);

        /// <summary>
        /// Predefined RoyalBlue brush.
        /// </summary>
        public static readonly Brush RoyalBlue = new SolidBrush(Colors.RoyalBlue);

        /// <summary>
        /// Predefined SaddleBrown brush.
        /// </summary>
        public static readonly Brush SaddleBrown = new SolidBrush(Colors.SaddleBrown);

        /// <summary>
        /// Predefined Salmon brush.
        /// </summary>
        public static readonly Brush Salmon = new SolidBrush(Colors.Salmon);

        /// <summary>
        /// Predefined SandyBrown brush.
        /// </summary>
        public static readonly Brush SandyBrown = new SolidBrush(Colors.SandyBrown);

        /// <summary>
        /// Predefined SeaGreen brush.
        /// </summary>
        public static readonly Brush SeaGreen = new SolidBrush(Colors.SeaGreen);

        /// <summary>
        /// Predefined SeaShell brush.
        /// </summary>
        public static readonly Brush SeaShell = new SolidBrush(Colors.SeaShell);

        /// <summary>
        /// Predefined Sienna brush.
        /// </summary>
        public static readonly Brush Sienna = new SolidBrush(Colors.Sienna);

        /// <summary>
        /// Predefined Silver brush.
        /// </summary>
        public static readonly Brush Silver = new SolidBrush(Colors.Silver);

        /// <summary>
        /// Predefined SkyBlue brush.
        /// </summary>
        public static readonly Brush SkyBlue = new SolidBrush(Colors.SkyBlue);

        /// <summary>
        /// Predefined SlateBlue brush.
        /// </summary>
        public static readonly Brush SlateBlue = new SolidBrush(Colors.SlateBlue);

        /// <summary>
        /// Predefined SlateGray brush.
        /// </summary>
        public static readonly Brush SlateGray = new SolidBrush(Colors.SlateGray);

        /// <summary>
        /// Predefined Snow brush.
        /// </summary>
        public static readonly Brush Snow = new SolidBrush(Colors.Snow);

        /// <summary>
        /// Predefined SpringGreen brush.
        /// </summary>
        public static readonly Brush SpringGreen = new SolidBrush(Colors.SpringGreen);

        /// <summary>
        /// Predefined SteelBlue brush.
        /// </summary>
        public static readonly Brush SteelBlue = new SolidBrush(Colors.SteelBlue);

        /// <summary>
        /// Predefined Tan brush.
        /// </summary>
        public static readonly Brush Tan = new SolidBrush(Colors.Tan);

        /// <summary>
        /// Predefined Teal brush.
        /// </summary>
        public static readonly Brush Teal = new SolidBrush(Colors.Teal);

        /// <summary>
        /// Predefined Thistle brush.
        /// </summary>
        public static readonly Brush Thistle = new SolidBrush(Colors.Thistle);

        /// <summary>
        /// Predefined Tomato brush.
        /// </summary>
        public static readonly Brush Tomato = new SolidBrush(Colors.Tomato);

        /// <summary>
        /// Predefined Transparent brush.
        /// </summary>
        public static readonly Brush Transparent = new SolidBrush(Colors.Transparent);

        /// <summary>
        /// Predefined Turquoise brush.
        /// </summary>
        public static readonly Brush Turquoise = new SolidBrush(Colors.Turquoise);

        /// <summary>
        /// Predefined Violet brush.
        /// </summary>
        public static readonly Brush Violet = new SolidBrush(Colors.Violet);

        /// <summary>
        /// Predefined Wheat brush.
        /// </summary>
        public static readonly Brush Wheat = new SolidBrush(Colors.Wheat);

        /// <summary>
        /// Predefined White brush.
        /// </summary>
        public static readonly Brush White = new SolidBrush(Colors.White);

        /// <summary>
        /// Predefined WhiteSmoke brush.
        /// </summary>
        public static readonly Brush WhiteSmoke = new SolidBrush(Colors.WhiteSmoke);

        /// <summary>
        /// Predefined Yellow brush.
        /// </summary>
        public static readonly Brush Yellow = new SolidBrush(Colors.Yellow);

        /// <summary>
        /// Predefined YellowGreen brush.
        /// </summary>
        public static readonly Brush YellowGreen = new SolidBrush(Colors.YellowGreen);
    }
}
