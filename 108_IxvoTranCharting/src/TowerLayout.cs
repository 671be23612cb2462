using System.Collections.Generic;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Defines how data will be displayed in each tower.
    /// </summary>
    public enum TowerLayout
    {
        /// <summary>
        /// Data points are interleaved one top of another, ordered by DataKey.
        /// </summary>
        Interleave,

        /// <summary>
        /// Data segments are stacked downwards in the towers.
        /// </summary>
        Stack,

        /// <summary>
        /// Each tower displays segments according to one dataset only.
        /// </summary>
        Timeline
    }
}
