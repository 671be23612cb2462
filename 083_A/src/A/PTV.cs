/*
 * Defines PTV, a class that implements ITV and gives each instance its own set of WPF Style
 * fields, while eight static fields hold PTV instances. A private constructor keeps construction
 * inside PTV, and the static constructor runs eight calls in a fixed order when the type is first
 * used.
 */
using System.Windows;
using System.Windows.Markup;
namespace A
{
    sealed partial class PTV : ITV
    {
        /// <summary>
        /// These are static, so one copy is shared by all code, and each stays null until code
        /// inside PTV assigns it.
        /// </summary>
        private static PTV J;
        private static PTV K;
        private static PTV GV;
        private static PTV VV;
        private static PTV MV;
        private static PTV RV;
        private static PTV OV;
        private static PTV LV;
        /// <summary>
        /// These are instance fields, so each PTV object has its own copy, and each is null until
        /// it is set.
        /// </summary>
        private Style EV;
        private Style YV;
        private Style AV;
        private Style FV;
        private Style XV;
        private Style QV;
        private Style ZV;
        private Style WV;
        private Style NV;
        private Style IV;
        private Style PV;
        private Style DV;
        private Style SV;
        private Style UV;
        private Style BV;
        private Style TV;
        private Style CV;
        private Style HV;
        private Style JV;
        private Style KV;
        private Style GM;
        private Style VM;
        private Style MM;
        private Style RM;
        private Style OM;
        private Style LM;
        private Style EM;
        private Style YM;
        private Style AM;
        private Style FM;
        private Style XM;
        private Style QM;
        private Style ZM;
        private Style WM;
        private Style NM;
        private Style IM;
        private Style PM;
        private Style DM;
        private Style SM;
        private Style UM;
        private Style BM;
        private Style TM;
        private Style CM;
        private Style HM;
        private Style JM;
        private Style KM;
        private Style GR;
        private Style VR;
        private Style MR;
        private Style RR;
        private Style OR;
        private Style LR;
        private Style ER;
        private Style YR;
        private Style AR;
        private Style FR;
        private Style XR;
        private Style ZR;
        private Style WR;
        /// <summary>
        /// The body is empty, so no Style field gets a value from construction.
        /// </summary>
        PTV()
        {
        }
        /// <summary>
        /// This runs once, before PTV is first used. If any of these calls throws, every later use
        /// of the type fails with TypeInitializationException.
        /// </summary>
        static PTV()
        {
            NR();
            IR();
            PR();
            DR();
            SR();
            UR();
            BR();
            TR();
        }
    }
}
