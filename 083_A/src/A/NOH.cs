/*
 * Holds WPF Style values on instances of a sealed class that only its own code can create, because
 * the constructor is private. Eight static instance slots sit beside the per-instance styles, and
 * the static constructor runs once, before the class is first used, making eight calls in the
 * order written.
 */
using System.Windows;

namespace A
{
    internal sealed partial class NOH : IOH
    {
        // static NOH instances
        private static NOH O;
        private static NOH W;
        private static NOH JH;
        private static NOH HH;
        private static NOH UH;
        private static NOH VH;
        private static NOH CH;
        private static NOH RH;

        /// <summary>
        /// Each Style field belongs to an instance, so every static instance carries its own set,
        /// and each field starts null until assigned.
        /// </summary>
        private Style PH;
        private Style IH;
        private Style NH;
        private Style KH;
        private Style LH;
        private Style GH;
        private Style ZH;
        private Style YH;
        private Style TH;
        private Style QH;
        private Style SH;
        private Style XH;
        private Style OH;
        private Style AH;
        private Style MH;
        private Style WH;
        private Style FH;
        private Style EH;
        private Style BH;
        private Style DH;

        private Style JU;
        private Style HU;
        private Style UU;
        private Style VU;
        private Style CU;
        private Style RU;
        private Style PU;
        private Style IU;
        private Style NU;
        private Style KU;
        private Style LU;
        private Style GU;
        private Style ZU;
        private Style YU;
        private Style TU;
        private Style QU;
        private Style SU;
        private Style XU;
        private Style OU;
        private Style AU;
        private Style MU;
        private Style WU;
        private Style FU;
        private Style EU;
        private Style BU;
        private Style DU;
        private Style JV;
        private Style HV;
        private Style UV;
        private Style VV;
        private Style CV;
        private Style RV;
        private Style PV;
        private Style IV;
        private Style NV;
        private Style KV;
        private Style LV;
        private Style GV;
        private Style ZV;

        /// <summary>
        /// An empty body leaves every Style field null.
        /// </summary>
        private NOH()
             {
        }

        /// <summary>
        /// If any call here throws, the type fails to initialise and later uses of it raise
        /// TypeInitializationException.
        /// </summary>
        static NOH()
        {
            // Calls run strictly in sequence, so whatever YV sets up is in place before TV runs,
            // and so on down to MV.
            YV();

            TV();

            QV();

            SV();

            XV();

            OV();

            AV();

            MV();
        }
    }
}
