namespace IxvoTran.RealTimeCharting.Wpf.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The compiled shaders the render form loads, read by name from the assembly's
    /// Properties.Resources resources. The shader bytes are binary and are not in the project, so
    /// every read throws MissingManifestResourceException: creating the Direct3D device stops
    /// there (and Direct3D itself runs only on Windows).
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("IxvoTran.RealTimeCharting.Wpf.Properties.Resources", typeof(Resources).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        private static byte[] GetShader(string name)
        {
            return (byte[])ResourceManager.GetObject(name, Culture);
        }

        internal static byte[] AlphaVS { get { return GetShader("AlphaVS"); } }
        internal static byte[] BasicLinePS { get { return GetShader("BasicLinePS"); } }
        internal static byte[] DashedLinePS { get { return GetShader("DashedLinePS"); } }
        internal static byte[] LineStyleEnvelopeGS { get { return GetShader("LineStyleEnvelopeGS"); } }
        internal static byte[] LineStyleGS { get { return GetShader("LineStyleGS"); } }
        internal static byte[] LineStylePS { get { return GetShader("LineStylePS"); } }
        internal static byte[] LineStyleVS { get { return GetShader("LineStyleVS"); } }
        internal static byte[] LineThicknessGS { get { return GetShader("LineThicknessGS"); } }
        internal static byte[] StraightLinesVS { get { return GetShader("StraightLinesVS"); } }
        internal static byte[] ChannelLinesVS100 { get { return GetShader("ChannelLinesVS100"); } }
        internal static byte[] ChannelLinesVS10 { get { return GetShader("ChannelLinesVS10"); } }
        internal static byte[] ChannelLinesVS11 { get { return GetShader("ChannelLinesVS11"); } }
        internal static byte[] ChannelLinesVS12 { get { return GetShader("ChannelLinesVS12"); } }
        internal static byte[] ChannelLinesVS13 { get { return GetShader("ChannelLinesVS13"); } }
        internal static byte[] ChannelLinesVS14 { get { return GetShader("ChannelLinesVS14"); } }
        internal static byte[] ChannelLinesVS15 { get { return GetShader("ChannelLinesVS15"); } }
        internal static byte[] ChannelLinesVS16 { get { return GetShader("ChannelLinesVS16"); } }
        internal static byte[] ChannelLinesVS17 { get { return GetShader("ChannelLinesVS17"); } }
        internal static byte[] ChannelLinesVS18 { get { return GetShader("ChannelLinesVS18"); } }
        internal static byte[] ChannelLinesVS19 { get { return GetShader("ChannelLinesVS19"); } }
        internal static byte[] ChannelLinesVS20 { get { return GetShader("ChannelLinesVS20"); } }
        internal static byte[] ChannelLinesVS21 { get { return GetShader("ChannelLinesVS21"); } }
        internal static byte[] ChannelLinesVS22 { get { return GetShader("ChannelLinesVS22"); } }
        internal static byte[] ChannelLinesVS23 { get { return GetShader("ChannelLinesVS23"); } }
        internal static byte[] ChannelLinesVS24 { get { return GetShader("ChannelLinesVS24"); } }
        internal static byte[] ChannelLinesVS25 { get { return GetShader("ChannelLinesVS25"); } }
        internal static byte[] ChannelLinesVS26 { get { return GetShader("ChannelLinesVS26"); } }
        internal static byte[] ChannelLinesVS27 { get { return GetShader("ChannelLinesVS27"); } }
        internal static byte[] ChannelLinesVS28 { get { return GetShader("ChannelLinesVS28"); } }
        internal static byte[] ChannelLinesVS29 { get { return GetShader("ChannelLinesVS29"); } }
        internal static byte[] ChannelLinesVS30 { get { return GetShader("ChannelLinesVS30"); } }
        internal static byte[] ChannelLinesVS31 { get { return GetShader("ChannelLinesVS31"); } }
        internal static byte[] ChannelLinesVS32 { get { return GetShader("ChannelLinesVS32"); } }
        internal static byte[] ChannelLinesVS33 { get { return GetShader("ChannelLinesVS33"); } }
        internal static byte[] ChannelLinesVS34 { get { return GetShader("ChannelLinesVS34"); } }
        internal static byte[] ChannelLinesVS35 { get { return GetShader("ChannelLinesVS35"); } }
        internal static byte[] ChannelLinesVS36 { get { return GetShader("ChannelLinesVS36"); } }
        internal static byte[] ChannelLinesVS37 { get { return GetShader("ChannelLinesVS37"); } }
        internal static byte[] ChannelLinesVS38 { get { return GetShader("ChannelLinesVS38"); } }
        internal static byte[] ChannelLinesVS39 { get { return GetShader("ChannelLinesVS39"); } }
        internal static byte[] ChannelLinesVS40 { get { return GetShader("ChannelLinesVS40"); } }
        internal static byte[] ChannelLinesVS41 { get { return GetShader("ChannelLinesVS41"); } }
        internal static byte[] ChannelLinesVS42 { get { return GetShader("ChannelLinesVS42"); } }
        internal static byte[] ChannelLinesVS43 { get { return GetShader("ChannelLinesVS43"); } }
        internal static byte[] ChannelLinesVS44 { get { return GetShader("ChannelLinesVS44"); } }
        internal static byte[] ChannelLinesVS45 { get { return GetShader("ChannelLinesVS45"); } }
        internal static byte[] ChannelLinesVS46 { get { return GetShader("ChannelLinesVS46"); } }
        internal static byte[] ChannelLinesVS47 { get { return GetShader("ChannelLinesVS47"); } }
        internal static byte[] ChannelLinesVS48 { get { return GetShader("ChannelLinesVS48"); } }
        internal static byte[] ChannelLinesVS49 { get { return GetShader("ChannelLinesVS49"); } }
        internal static byte[] ChannelLinesVS50 { get { return GetShader("ChannelLinesVS50"); } }
        internal static byte[] ChannelLinesVS51 { get { return GetShader("ChannelLinesVS51"); } }
        internal static byte[] ChannelLinesVS52 { get { return GetShader("ChannelLinesVS52"); } }
        internal static byte[] ChannelLinesVS53 { get { return GetShader("ChannelLinesVS53"); } }
        internal static byte[] ChannelLinesVS54 { get { return GetShader("ChannelLinesVS54"); } }
        internal static byte[] ChannelLinesVS55 { get { return GetShader("ChannelLinesVS55"); } }
        internal static byte[] ChannelLinesVS56 { get { return GetShader("ChannelLinesVS56"); } }
        internal static byte[] ChannelLinesVS57 { get { return GetShader("ChannelLinesVS57"); } }
        internal static byte[] ChannelLinesVS58 { get { return GetShader("ChannelLinesVS58"); } }
        internal static byte[] ChannelLinesVS59 { get { return GetShader("ChannelLinesVS59"); } }
        internal static byte[] ChannelLinesVS60 { get { return GetShader("ChannelLinesVS60"); } }
        internal static byte[] ChannelLinesVS61 { get { return GetShader("ChannelLinesVS61"); } }
        internal static byte[] ChannelLinesVS62 { get { return GetShader("ChannelLinesVS62"); } }
        internal static byte[] ChannelLinesVS63 { get { return GetShader("ChannelLinesVS63"); } }
        internal static byte[] ChannelLinesVS64 { get { return GetShader("ChannelLinesVS64"); } }
        internal static byte[] ChannelLinesVS65 { get { return GetShader("ChannelLinesVS65"); } }
        internal static byte[] ChannelLinesVS66 { get { return GetShader("ChannelLinesVS66"); } }
        internal static byte[] ChannelLinesVS67 { get { return GetShader("ChannelLinesVS67"); } }
        internal static byte[] ChannelLinesVS68 { get { return GetShader("ChannelLinesVS68"); } }
        internal static byte[] ChannelLinesVS69 { get { return GetShader("ChannelLinesVS69"); } }
        internal static byte[] ChannelLinesVS70 { get { return GetShader("ChannelLinesVS70"); } }
        internal static byte[] ChannelLinesVS71 { get { return GetShader("ChannelLinesVS71"); } }
        internal static byte[] ChannelLinesVS72 { get { return GetShader("ChannelLinesVS72"); } }
        internal static byte[] ChannelLinesVS73 { get { return GetShader("ChannelLinesVS73"); } }
        internal static byte[] ChannelLinesVS74 { get { return GetShader("ChannelLinesVS74"); } }
        internal static byte[] ChannelLinesVS75 { get { return GetShader("ChannelLinesVS75"); } }
        internal static byte[] ChannelLinesVS76 { get { return GetShader("ChannelLinesVS76"); } }
        internal static byte[] ChannelLinesVS77 { get { return GetShader("ChannelLinesVS77"); } }
        internal static byte[] ChannelLinesVS78 { get { return GetShader("ChannelLinesVS78"); } }
        internal static byte[] ChannelLinesVS79 { get { return GetShader("ChannelLinesVS79"); } }
        internal static byte[] ChannelLinesVS80 { get { return GetShader("ChannelLinesVS80"); } }
        internal static byte[] ChannelLinesVS81 { get { return GetShader("ChannelLinesVS81"); } }
        internal static byte[] ChannelLinesVS82 { get { return GetShader("ChannelLinesVS82"); } }
        internal static byte[] ChannelLinesVS83 { get { return GetShader("ChannelLinesVS83"); } }
        internal static byte[] ChannelLinesVS84 { get { return GetShader("ChannelLinesVS84"); } }
        internal static byte[] ChannelLinesVS85 { get { return GetShader("ChannelLinesVS85"); } }
        internal static byte[] ChannelLinesVS86 { get { return GetShader("ChannelLinesVS86"); } }
        internal static byte[] ChannelLinesVS87 { get { return GetShader("ChannelLinesVS87"); } }
        internal static byte[] ChannelLinesVS88 { get { return GetShader("ChannelLinesVS88"); } }
        internal static byte[] ChannelLinesVS89 { get { return GetShader("ChannelLinesVS89"); } }
        internal static byte[] ChannelLinesVS90 { get { return GetShader("ChannelLinesVS90"); } }
        internal static byte[] ChannelLinesVS91 { get { return GetShader("ChannelLinesVS91"); } }
        internal static byte[] ChannelLinesVS92 { get { return GetShader("ChannelLinesVS92"); } }
        internal static byte[] ChannelLinesVS93 { get { return GetShader("ChannelLinesVS93"); } }
        internal static byte[] ChannelLinesVS94 { get { return GetShader("ChannelLinesVS94"); } }
        internal static byte[] ChannelLinesVS95 { get { return GetShader("ChannelLinesVS95"); } }
        internal static byte[] ChannelLinesVS96 { get { return GetShader("ChannelLinesVS96"); } }
        internal static byte[] ChannelLinesVS97 { get { return GetShader("ChannelLinesVS97"); } }
        internal static byte[] ChannelLinesVS98 { get { return GetShader("ChannelLinesVS98"); } }
        internal static byte[] ChannelLinesVS99 { get { return GetShader("ChannelLinesVS99"); } }
    }
}
