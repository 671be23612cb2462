using Xamarin.Forms;

namespace IxvoTran.Drawing
{
    /// <summary>
    /// Provides a static orientation-independent API for managing color structures.
    /// </summary>
    /// <remarks>
    /// This utility class is not designed to be instantiated. It is a container
    /// for the color structures used by the <see cref="IxvoTran.Drawing">IxvoTran.Drawing</see> assembly.
    /// </remarks>
    public static class Colors
    {
        /// <summary>
        /// The predefined transparent color. It has zero alpha and zero RGB components.
        /// </summary>
        public readonly static Xamarin.Forms.Color Empty = Xamarin.Forms.Color.FromRgba(0, 0, 0, 0);

        /// <summary>
        /// The predefined color whose ARGB value is (r=240,g=248,b=255).
        /// </summary>
        public readonly static Xamarin.Forms.Color AliceBlue = Xamarin.Forms.Color.FromRgb(240, 248, 255);

        /// <summary>
        /// The predefined color whose ARGB value is (r=250,g=235,b=215).
        /// </summary>
        public readonly static Xamarin.Forms.Color AntiqueWhite = Xamarin.Forms.Color.FromRgb(250, 235, 215);
        /// <summary>
		/// The predefined color whose ARGB value is (r=0,g=255,b=255).
		/// </summary>
		public readonly static Xamarin.Forms.Color Aqua = Xamarin.Forms.Color.FromRgb(0, 255, 255);		/// <summary>
        /// The predefined color whose ARGB value is (r=127,g=255,b=212).
        /// </summary>
        public readonly static Xamarin.Forms.Color Aquamarine = Xamarin.Forms.Color.FromRgb(127, 255, 212);		/// <summary>
        /// The predefined color whose ARGB value is (r=240,g=255,b=255).
        /// </summary>
        public readonly static Xamarin.Forms.Color Azure = Xamarin.Forms.Color.FromRgb(240, 255, 255);		/// <summary>
        /// The predefined color whose ARGB value is (r=245,g=245,b=220).
        /// </summary>
        public readonly static Xamarin.Forms.Color Beige = Xamarin.Forms.Color.FromRgb(245, 245, 220);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=228,b=196).
        /// </summary>
        public readonly static Xamarin.Forms.Color Bisque = Xamarin.Forms.Color.FromRgb(255, 228, 196);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=0,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color Black = Xamarin.Forms.Color.FromRgb(0, 0, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=235,b=205).
        /// </summary>
        public readonly static Xamarin.Forms.Color BlanchedAlmond = Xamarin.Forms.Color.FromRgb(255, 235, 205);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=0,b=255).
        /// </summary>
        public readonly static Xamarin.Forms.Color Blue = Xamarin.Forms.Color.FromRgb(0, 0, 255);		/// <summary>
        /// The predefined color whose ARGB value is (r=138,g=43,b=226).
        /// </summary>
        public readonly static Xamarin.Forms.Color BlueViolet = Xamarin.Forms.Color.FromRgb(138, 43, 226);		/// <summary>
        /// The predefined color whose ARGB value is (r=165,g=42,b=42).
        /// </summary>
        public readonly static Xamarin.Forms.Color Brown = Xamarin.Forms.Color.FromRgb(165, 42, 42);		/// <summary>
        /// The predefined color whose ARGB value is (r=222,g=184,b=135).
        /// </summary>
        public readonly static Xamarin.Forms.Color BurlyWood = Xamarin.Forms.Color.FromRgb(222, 184, 135);		/// <summary>
        /// The predefined color whose ARGB value is (r=95,g=158,b=160).
        /// </summary>
        public readonly static Xamarin.Forms.Color CadetBlue = Xamarin.Forms.Color.FromRgb(95, 158, 160);		/// <summary>
        /// The predefined color whose ARGB value is (r=127,g=255,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color Chartreuse = Xamarin.Forms.Color.FromRgb(127, 255, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=210,g=105,b=30).
        /// </summary>
        public readonly static Xamarin.Forms.Color Chocolate = Xamarin.Forms.Color.FromRgb(210, 105, 30);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=127,b=80).
        /// </summary>
        public readonly static Xamarin.Forms.Color Coral = Xamarin.Forms.Color.FromRgb(255, 127, 80);		/// <summary>
        /// The predefined color whose ARGB value is (r=100,g=149,b=237).
        /// </summary>
        public readonly static Xamarin.Forms.Color CornflowerBlue = Xamarin.Forms.Color.FromRgb(100, 149, 237);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=248,b=220).
        /// </summary>
        public readonly static Xamarin.Forms.Color Cornsilk = Xamarin.Forms.Color.FromRgb(255, 248, 220);		/// <summary>
        /// The predefined color whose ARGB value is (r=220,g=20,b=60).
        /// </summary>
        public readonly static Xamarin.Forms.Color Crimson = Xamarin.Forms.Color.FromRgb(220, 20, 60);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=255,b=255).
        /// </summary>
        public readonly static Xamarin.Forms.Color Cyan = Xamarin.Forms.Color.FromRgb(0, 255, 255);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=0,b=139).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkBlue = Xamarin.Forms.Color.FromRgb(0, 0, 139);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=139,b=139).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkCyan = Xamarin.Forms.Color.FromRgb(0, 139, 139);		/// <summary>
        /// The predefined color whose ARGB value is (r=184,g=134,b=11).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkGoldenrod = Xamarin.Forms.Color.FromRgb(184, 134, 11);		/// <summary>
        /// The predefined color whose ARGB value is (r=169,g=169,b=169).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkGray = Xamarin.Forms.Color.FromRgb(169, 169, 169);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=100,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkGreen = Xamarin.Forms.Color.FromRgb(0, 100, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=189,g=183,b=107).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkKhaki = Xamarin.Forms.Color.FromRgb(189, 183, 107);		/// <summary>
        /// The predefined color whose ARGB value is (r=139,g=0,b=139).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkMagenta = Xamarin.Forms.Color.FromRgb(139, 0, 139);		/// <summary>
        /// The predefined color whose ARGB value is (r=85,g=107,b=47).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkOliveGreen = Xamarin.Forms.Color.FromRgb(85, 107, 47);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=140,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkOrange = Xamarin.Forms.Color.FromRgb(255, 140, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=153,g=50,b=204).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkOrchid = Xamarin.Forms.Color.FromRgb(153, 50, 204);		/// <summary>
        /// The predefined color whose ARGB value is (r=139,g=0,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkRed = Xamarin.Forms.Color.FromRgb(139, 0, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=233,g=150,b=122).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkSalmon = Xamarin.Forms.Color.FromRgb(233, 150, 122);		/// <summary>
        /// The predefined color whose ARGB value is (r=143,g=188,b=143).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkSeaGreen = Xamarin.Forms.Color.FromRgb(143, 188, 143);		/// <summary>
        /// The predefined color whose ARGB value is (r=72,g=61,b=139).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkSlateBlue = Xamarin.Forms.Color.FromRgb(72, 61, 139);		/// <summary>
        /// The predefined color whose ARGB value is (r=47,g=79,b=79).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkSlateGray = Xamarin.Forms.Color.FromRgb(47, 79, 79);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=206,b=209).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkTurquoise = Xamarin.Forms.Color.FromRgb(0, 206, 209);		/// <summary>
        /// The predefined color whose ARGB value is (r=148,g=0,b=211).
        /// </summary>
        public readonly static Xamarin.Forms.Color DarkViolet = Xamarin.Forms.Color.FromRgb(148, 0, 211);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=20,b=147).
        /// </summary>
        public readonly static Xamarin.Forms.Color DeepPink = Xamarin.Forms.Color.FromRgb(255, 20, 147);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=191,b=255).
        /// </summary>
        public readonly static Xamarin.Forms.Color DeepSkyBlue = Xamarin.Forms.Color.FromRgb(0, 191, 255);		/// <summary>
        /// The predefined color whose ARGB value is (r=105,g=105,b=105).
        /// </summary>
        public readonly static Xamarin.Forms.Color DimGray = Xamarin.Forms.Color.FromRgb(105, 105, 105);		/// <summary>
        /// The predefined color whose ARGB value is (r=30,g=144,b=255).
        /// </summary>
        public readonly static Xamarin.Forms.Color DodgerBlue = Xamarin.Forms.Color.FromRgb(30, 144, 255);		/// <summary>
        /// The predefined color whose ARGB value is (r=178,g=34,b=34).
        /// </summary>
        public readonly static Xamarin.Forms.Color Firebrick = Xamarin.Forms.Color.FromRgb(178, 34, 34);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=250,b=240).
        /// </summary>
        public readonly static Xamarin.Forms.Color FloralWhite = Xamarin.Forms.Color.FromRgb(255, 250, 240);		/// <summary>
        /// The predefined color whose ARGB value is (r=34,g=139,b=34).
        /// </summary>
        public readonly static Xamarin.Forms.Color ForestGreen = Xamarin.Forms.Color.FromRgb(34, 139, 34);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=0,b=255).
        /// </summary>
        public readonly static Xamarin.Forms.Color Fuchsia = Xamarin.Forms.Color.FromRgb(255, 0, 255);		/// <summary>
        /// The predefined color whose ARGB value is (r=220,g=220,b=220).
        /// </summary>
        public readonly static Xamarin.Forms.Color Gainsboro = Xamarin.Forms.Color.FromRgb(220, 220, 220);		/// <summary>
        /// The predefined color whose ARGB value is (r=248,g=248,b=255).
        /// </summary>
        public readonly static Xamarin.Forms.Color GhostWhite = Xamarin.Forms.Color.FromRgb(248, 248, 255);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=215,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color Gold = Xamarin.Forms.Color.FromRgb(255, 215, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=218,g=165,b=32).
        /// </summary>
        public readonly static Xamarin.Forms.Color Goldenrod = Xamarin.Forms.Color.FromRgb(218, 165, 32);		/// <summary>
        /// The predefined color whose ARGB value is (r=128,g=128,b=128).
        /// </summary>
        public readonly static Xamarin.Forms.Color Gray = Xamarin.Forms.Color.FromRgb(128, 128, 128);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=128,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color Green = Xamarin.Forms.Color.FromRgb(0, 128, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=173,g=255,b=47).
        /// </summary>
        public readonly static Xamarin.Forms.Color GreenYellow = Xamarin.Forms.Color.FromRgb(173, 255, 47);		/// <summary>
        /// The predefined color whose ARGB value is (r=240,g=255,b=240).
        /// </summary>
        public readonly static Xamarin.Forms.Color Honeydew = Xamarin.Forms.Color.FromRgb(240, 255, 240);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=105,b=180).
        /// </summary>
        public readonly static Xamarin.Forms.Color HotPink = Xamarin.Forms.Color.FromRgb(255, 105, 180);		/// <summary>
        /// The predefined color whose ARGB value is (r=205,g=92,b=92).
        /// </summary>
        public readonly static Xamarin.Forms.Color IndianRed = Xamarin.Forms.Color.FromRgb(205, 92, 92);		/// <summary>
        /// The predefined color whose ARGB value is (r=75,g=0,b=130).
        /// </summary>
        public readonly static Xamarin.Forms.Color Indigo = Xamarin.Forms.Color.FromRgb(75, 0, 130);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=255,b=240).
        /// </summary>
        public readonly static Xamarin.Forms.Color Ivory = Xamarin.Forms.Color.FromRgb(255, 255, 240);		/// <summary>
        /// The predefined color whose ARGB value is (r=240,g=230,b=140).
        /// </summary>
        public readonly static Xamarin.Forms.Color Khaki = Xamarin.Forms.Color.FromRgb(240, 230, 140);		/// <summary>
        /// The predefined color whose ARGB value is (r=230,g=230,b=250).
        /// </summary>
        public readonly static Xamarin.Forms.Color Lavender = Xamarin.Forms.Color.FromRgb(230, 230, 250);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=240,b=245).
        /// </summary>
        public readonly static Xamarin.Forms.Color LavenderBlush = Xamarin.Forms.Color.FromRgb(255, 240, 245);		/// <summary>
        /// The predefined color whose ARGB value is (r=124,g=252,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color LawnGreen = Xamarin.Forms.Color.FromRgb(124, 252, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=250,b=205).
        /// </summary>
        public readonly static Xamarin.Forms.Color LemonChiffon = Xamarin.Forms.Color.FromRgb(255, 250, 205);		/// <summary>
        /// The predefined color whose ARGB value is (r=173,g=216,b=230).
        /// </summary>
        public readonly static Xamarin.Forms.Color LightBlue = Xamarin.Forms.Color.FromRgb(173, 216, 230);		/// <summary>
        /// The predefined color whose ARGB value is (r=240,g=128,b=128).
        /// </summary>
        public readonly static Xamarin.Forms.Color LightCoral = Xamarin.Forms.Color.FromRgb(240, 128, 128);		/// <summary>
        /// The predefined color whose ARGB value is (r=224,g=255,b=255).
        /// </summary>
        public readonly static Xamarin.Forms.Color LightCyan = Xamarin.Forms.Color.FromRgb(224, 255, 255);		/// <summary>
        /// The predefined color whose ARGB value is (r=250,g=250,b=210).
        /// </summary>
        public readonly static Xamarin.Forms.Color LightGoldenrodYellow = Xamarin.Forms.Color.FromRgb(250, 250, 210);		/// <summary>
        /// The predefined color whose ARGB value is (r=211,g=211,b=211).
        /// </summary>
        public readonly static Xamarin.Forms.Color LightGray = Xamarin.Forms.Color.FromRgb(211, 211, 211);		/// <summary>
        /// The predefined color whose ARGB value is (r=144,g=238,b=144).
        /// </summary>
        public readonly static Xamarin.Forms.Color LightGreen = Xamarin.Forms.Color.FromRgb(144, 238, 144);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=182,b=193).
        /// </summary>
        public readonly static Xamarin.Forms.Color LightPink = Xamarin.Forms.Color.FromRgb(255, 182, 193);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=160,b=122).
        /// </summary>
        public readonly static Xamarin.Forms.Color LightSalmon = Xamarin.Forms.Color.FromRgb(255, 160, 122);		/// <summary>
        /// The predefined color whose ARGB value is (r=32,g=178,b=170).
        /// </summary>
        public readonly static Xamarin.Forms.Color LightSeaGreen = Xamarin.Forms.Color.FromRgb(32, 178, 170);		/// <summary>
        /// The predefined color whose ARGB value is (r=135,g=206,b=250).
        /// </summary>
        public readonly static Xamarin.Forms.Color LightSkyBlue = Xamarin.Forms.Color.FromRgb(135, 206, 250);		/// <summary>
        /// The predefined color whose ARGB value is (r=119,g=136,b=153).
        /// </summary>
        public readonly static Xamarin.Forms.Color LightSlateGray = Xamarin.Forms.Color.FromRgb(119, 136, 153);		/// <summary>
        /// The predefined color whose ARGB value is (r=176,g=196,b=222).
        /// </summary>
        public readonly static Xamarin.Forms.Color LightSteelBlue = Xamarin.Forms.Color.FromRgb(176, 196, 222);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=255,b=224).
        /// </summary>
        public readonly static Xamarin.Forms.Color LightYellow = Xamarin.Forms.Color.FromRgb(255, 255, 224);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=255,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color Lime = Xamarin.Forms.Color.FromRgb(0, 255, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=50,g=205,b=50).
        /// </summary>
        public readonly static Xamarin.Forms.Color LimeGreen = Xamarin.Forms.Color.FromRgb(50, 205, 50);		/// <summary>
        /// The predefined color whose ARGB value is (r=250,g=240,b=230).
        /// </summary>
        public readonly static Xamarin.Forms.Color Linen = Xamarin.Forms.Color.FromRgb(250, 240, 230);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=0,b=255).
        /// </summary>
        public readonly static Xamarin.Forms.Color Magenta = Xamarin.Forms.Color.FromRgb(255, 0, 255);		/// <summary>
        /// The predefined color whose ARGB value is (r=128,g=0,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color Maroon = Xamarin.Forms.Color.FromRgb(128, 0, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=102,g=205,b=170).
        /// </summary>
        public readonly static Xamarin.Forms.Color MediumAquamarine = Xamarin.Forms.Color.FromRgb(102, 205, 170);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=0,b=205).
        /// </summary>
        public readonly static Xamarin.Forms.Color MediumBlue = Xamarin.Forms.Color.FromRgb(0, 0, 205);		/// <summary>
        /// The predefined color whose ARGB value is (r=186,g=85,b=211).
        /// </summary>
        public readonly static Xamarin.Forms.Color MediumOrchid = Xamarin.Forms.Color.FromRgb(186, 85, 211);		/// <summary>
        /// The predefined color whose ARGB value is (r=147,g=112,b=219).
        /// </summary>
        public readonly static Xamarin.Forms.Color MediumPurple = Xamarin.Forms.Color.FromRgb(147, 112, 219);		/// <summary>
        /// The predefined color whose ARGB value is (r=60,g=179,b=113).
        /// </summary>
        public readonly static Xamarin.Forms.Color MediumSeaGreen = Xamarin.Forms.Color.FromRgb(60, 179, 113);		/// <summary>
        /// The predefined color whose ARGB value is (r=123,g=104,b=238).
        /// </summary>
        public readonly static Xamarin.Forms.Color MediumSlateBlue = Xamarin.Forms.Color.FromRgb(123, 104, 238);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=250,b=154).
        /// </summary>
        public readonly static Xamarin.Forms.Color MediumSpringGreen = Xamarin.Forms.Color.FromRgb(0, 250, 154);		/// <summary>
        /// The predefined color whose ARGB value is (r=72,g=209,b=204).
        /// </summary>
        public readonly static Xamarin.Forms.Color MediumTurquoise = Xamarin.Forms.Color.FromRgb(72, 209, 204);		/// <summary>
        /// The predefined color whose ARGB value is (r=199,g=21,b=133).
        /// </summary>
        public readonly static Xamarin.Forms.Color MediumVioletRed = Xamarin.Forms.Color.FromRgb(199, 21, 133);		/// <summary>
        /// The predefined color whose ARGB value is (r=25,g=25,b=112).
        /// </summary>
        public readonly static Xamarin.Forms.Color MidnightBlue = Xamarin.Forms.Color.FromRgb(25, 25, 112);		/// <summary>
        /// The predefined color whose ARGB value is (r=245,g=255,b=250).
        /// </summary>
        public readonly static Xamarin.Forms.Color MintCream = Xamarin.Forms.Color.FromRgb(245, 255, 250);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=228,b=225).
        /// </summary>
        public readonly static Xamarin.Forms.Color MistyRose = Xamarin.Forms.Color.FromRgb(255, 228, 225);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=228,b=181).
        /// </summary>
        public readonly static Xamarin.Forms.Color Moccasin = Xamarin.Forms.Color.FromRgb(255, 228, 181);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=222,b=173).
        /// </summary>
        public readonly static Xamarin.Forms.Color NavajoWhite = Xamarin.Forms.Color.FromRgb(255, 222, 173);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=0,b=128).
        /// </summary>
        public readonly static Xamarin.Forms.Color Navy = Xamarin.Forms.Color.FromRgb(0, 0, 128);		/// <summary>
        /// The predefined color whose ARGB value is (r=253,g=245,b=230).
        /// </summary>
        public readonly static Xamarin.Forms.Color OldLace = Xamarin.Forms.Color.FromRgb(253, 245, 230);		/// <summary>
        /// The predefined color whose ARGB value is (r=128,g=128,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color Olive = Xamarin.Forms.Color.FromRgb(128, 128, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=107,g=142,b=35).
        /// </summary>
        public readonly static Xamarin.Forms.Color OliveDrab = Xamarin.Forms.Color.FromRgb(107, 142, 35);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=165,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color Orange = Xamarin.Forms.Color.FromRgb(255, 165, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=69,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color OrangeRed = Xamarin.Forms.Color.FromRgb(255, 69, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=218,g=112,b=214).
        /// </summary>
        public readonly static Xamarin.Forms.Color Orchid = Xamarin.Forms.Color.FromRgb(218, 112, 214);		/// <summary>
        /// The predefined color whose ARGB value is (r=238,g=232,b=170).
        /// </summary>
        public readonly static Xamarin.Forms.Color PaleGoldenrod = Xamarin.Forms.Color.FromRgb(238, 232, 170);		/// <summary>
        /// The predefined color whose ARGB value is (r=152,g=251,b=152).
        /// </summary>
        public readonly static Xamarin.Forms.Color PaleGreen = Xamarin.Forms.Color.FromRgb(152, 251, 152);		/// <summary>
        /// The predefined color whose ARGB value is (r=175,g=238,b=238).
        /// </summary>
        public readonly static Xamarin.Forms.Color PaleTurquoise = Xamarin.Forms.Color.FromRgb(175, 238, 238);		/// <summary>
        /// The predefined color whose ARGB value is (r=219,g=112,b=147).
        /// </summary>
        public readonly static Xamarin.Forms.Color PaleVioletRed = Xamarin.Forms.Color.FromRgb(219, 112, 147);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=239,b=213).
        /// </summary>
        public readonly static Xamarin.Forms.Color PapayaWhip = Xamarin.Forms.Color.FromRgb(255, 239, 213);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=218,b=185).
        /// </summary>
        public readonly static Xamarin.Forms.Color PeachPuff = Xamarin.Forms.Color.FromRgb(255, 218, 185);		/// <summary>
        /// The predefined color whose ARGB value is (r=205,g=133,b=63).
        /// </summary>
        public readonly static Xamarin.Forms.Color Peru = Xamarin.Forms.Color.FromRgb(205, 133, 63);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=192,b=203).
        /// </summary>
        public readonly static Xamarin.Forms.Color Pink = Xamarin.Forms.Color.FromRgb(255, 192, 203);		/// <summary>
        /// The predefined color whose ARGB value is (r=221,g=160,b=221).
        /// </summary>
        public readonly static Xamarin.Forms.Color Plum = Xamarin.Forms.Color.FromRgb(221, 160, 221);		/// <summary>
        /// The predefined color whose ARGB value is (r=176,g=224,b=230).
        /// </summary>
        public readonly static Xamarin.Forms.Color PowderBlue = Xamarin.Forms.Color.FromRgb(176, 224, 230);		/// <summary>
        /// The predefined color whose ARGB value is (r=128,g=0,b=128).
        /// </summary>
        public readonly static Xamarin.Forms.Color Purple = Xamarin.Forms.Color.FromRgb(128, 0, 128);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=0,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color Red = Xamarin.Forms.Color.FromRgb(255, 0, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=188,g=143,b=143).
        /// </summary>
        public readonly static Xamarin.Forms.Color RosyBrown = Xamarin.Forms.Color.FromRgb(188, 143, 143);		/// <summary>
        /// The predefined color whose ARGB value is (r=65,g=105,b=225).
        /// </summary>
        public readonly static Xamarin.Forms.Color RoyalBlue = Xamarin.Forms.Color.FromRgb(65, 105, 225);		/// <summary>
        /// The predefined color whose ARGB value is (r=139,g=69,b=19).
        /// </summary>
        public readonly static Xamarin.Forms.Color SaddleBrown = Xamarin.Forms.Color.FromRgb(139, 69, 19);		/// <summary>
        /// The predefined color whose ARGB value is (r=250,g=128,b=114).
        /// </summary>
        public readonly static Xamarin.Forms.Color Salmon = Xamarin.Forms.Color.FromRgb(250, 128, 114);		/// <summary>
        /// The predefined color whose ARGB value is (r=244,g=164,b=96).
        /// </summary>
        public readonly static Xamarin.Forms.Color SandyBrown = Xamarin.Forms.Color.FromRgb(244, 164, 96);		/// <summary>
        /// The predefined color whose ARGB value is (r=46,g=139,b=87).
        /// </summary>
        public readonly static Xamarin.Forms.Color SeaGreen = Xamarin.Forms.Color.FromRgb(46, 139, 87);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=245,b=238).
        /// </summary>
        public readonly static Xamarin.Forms.Color SeaShell = Xamarin.Forms.Color.FromRgb(255, 245, 238);		/// <summary>
        /// The predefined color whose ARGB value is (r=160,g=82,b=45).
        /// </summary>
        public readonly static Xamarin.Forms.Color Sienna = Xamarin.Forms.Color.FromRgb(160, 82, 45);		/// <summary>
        /// The predefined color whose ARGB value is (r=192,g=192,b=192).
        /// </summary>
        public readonly static Xamarin.Forms.Color Silver = Xamarin.Forms.Color.FromRgb(192, 192, 192);		/// <summary>
        /// The predefined color whose ARGB value is (r=135,g=206,b=235).
        /// </summary>
        public readonly static Xamarin.Forms.Color SkyBlue = Xamarin.Forms.Color.FromRgb(135, 206, 235);		/// <summary>
        /// The predefined color whose ARGB value is (r=106,g=90,b=205).
        /// </summary>
        public readonly static Xamarin.Forms.Color SlateBlue = Xamarin.Forms.Color.FromRgb(106, 90, 205);		/// <summary>
        /// The predefined color whose ARGB value is (r=112,g=128,b=144).
        /// </summary>
        public readonly static Xamarin.Forms.Color SlateGray = Xamarin.Forms.Color.FromRgb(112, 128, 144);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=250,b=250).
        /// </summary>
        public readonly static Xamarin.Forms.Color Snow = Xamarin.Forms.Color.FromRgb(255, 250, 250);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=255,b=127).
        /// </summary>
        public readonly static Xamarin.Forms.Color SpringGreen = Xamarin.Forms.Color.FromRgb(0, 255, 127);		/// <summary>
        /// The predefined color whose ARGB value is (r=70,g=130,b=180).
        /// </summary>
        public readonly static Xamarin.Forms.Color SteelBlue = Xamarin.Forms.Color.FromRgb(70, 130, 180);		/// <summary>
        /// The predefined color whose ARGB value is (r=210,g=180,b=140).
        /// </summary>
        public readonly static Xamarin.Forms.Color Tan = Xamarin.Forms.Color.FromRgb(210, 180, 140);		/// <summary>
        /// The predefined color whose ARGB value is (r=0,g=128,b=128).
        /// </summary>
        public readonly static Xamarin.Forms.Color Teal = Xamarin.Forms.Color.FromRgb(0, 128, 128);		/// <summary>
        /// The predefined color whose ARGB value is (r=216,g=191,b=216).
        /// </summary>
        public readonly static Xamarin.Forms.Color Thistle = Xamarin.Forms.Color.FromRgb(216, 191, 216);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=99,b=71).
        /// </summary>
        public readonly static Xamarin.Forms.Color Tomato = Xamarin.Forms.Color.FromRgb(255, 99, 71);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=255,b=255,a=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color Transparent = Xamarin.Forms.Color.FromRgba(255, 255, 255, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=64,g=224,b=208).
        /// </summary>
        public readonly static Xamarin.Forms.Color Turquoise = Xamarin.Forms.Color.FromRgb(64, 224, 208);		/// <summary>
        /// The predefined color whose ARGB value is (r=238,g=130,b=238).
        /// </summary>
        public readonly static Xamarin.Forms.Color Violet = Xamarin.Forms.Color.FromRgb(238, 130, 238);		/// <summary>
        /// The predefined color whose ARGB value is (r=245,g=222,b=179).
        /// </summary>
        public readonly static Xamarin.Forms.Color Wheat = Xamarin.Forms.Color.FromRgb(245, 222, 179);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=255,b=255).
        /// </summary>
        public readonly static Xamarin.Forms.Color White = Xamarin.Forms.Color.FromRgb(255, 255, 255);		/// <summary>
        /// The predefined color whose ARGB value is (r=245,g=245,b=245).
        /// </summary>
        public readonly static Xamarin.Forms.Color WhiteSmoke = Xamarin.Forms.Color.FromRgb(245, 245, 245);		/// <summary>
        /// The predefined color whose ARGB value is (r=255,g=255,b=0).
        /// </summary>
        public readonly static Xamarin.Forms.Color Yellow = Xamarin.Forms.Color.FromRgb(255, 255, 0);		/// <summary>
        /// The predefined color whose ARGB value is (r=154,g=205,b=50).
        /// </summary>
        public readonly static Xamarin.Forms.Color YellowGreen = Xamarin.Forms.Color.FromRgb(154, 205, 50);		/// <summary>
        /// The light color of a control.
        /// </summary>
        public readonly static Xamarin.Forms.Color ControlLight = Xamarin.Forms.Color.FromRgb(227, 227, 227);

        /// <summary>
        /// The highlighted light color of a control.
        /// </summary>
        public readonly static Xamarin.Forms.Color ControlLightLight = Xamarin.Forms.Color.FromRgb(255, 255, 255);

        /// <summary>
        /// Gets a dark color on a control.
        /// </summary>
        public readonly static Xamarin.Forms.Color ControlDark = Xamarin.Forms.Color.FromRgb(160, 160, 160);

        /// <summary>
        /// Gets a dark dark color on a control.
        /// </summary>
        public readonly static Xamarin.Forms.Color ControlDarkDark = Xamarin.Forms.Color.FromRgb(105, 105, 105);

        /// <summary>
        /// Gets the color of highlighted text.
        /// </summary>
        public readonly static Xamarin.Forms.Color Highlight = Xamarin.Forms.Color.FromRgb(0x33, 0x99, 0xFF);
    }
}
