/*
 * Declares eight static HNF instances, each with its own set of Style fields, and runs a fixed
 * series of calls once when the type is first used.
 */
using System;
using System.Windows;

namespace A
{
    internal sealed partial class HNF : ENF
    {
        private static HNF W, U, PF, FF, VF, CF, LF, EF;

        private Style HF, XF, GF, OF, KF, IF, JF, WF, RF, MF, ZF, YF, BF, SF,
            TF, NF, AF, DF, QF, PV, FV, VV, CV, LV, EV, HV, XV, GV, OV, KV,
            IV, JV, WV, RV, UV, MV, ZV, YV, BV, SV, TV, NV, AV, DV, QV, PC,
            FC, VC, CC, LC, EC, HC, XC, GC, OC, KC, IC, JC, WC;

        /// <summary>
        /// Private, so only code inside HNF can create instances.
        /// </summary>
        private HNF()
        {
        }

        /// <summary>
        /// The runtime runs this once, before the type is first accessed; the eight calls run in
        /// the order written.
        /// </summary>
        static HNF()
        {
            RC();
            MC();
            ZC();
            YC();
            SC();
            TC();
            NC();
            AC();
        }
    }
}
