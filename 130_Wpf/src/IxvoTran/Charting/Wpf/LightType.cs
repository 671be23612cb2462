using System;

namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// Type of the light.
    /// </summary>
    public enum LightType
    {
        /// <summary>
        /// Light that comes from a single direction.
        /// </summary>
        Directional,

        /// <summary>
        /// Light that has color but has no direction.
        /// </summary>
        Ambient
    };
}
