/*
 * Declares a sealed WPF-related class, derived from XJW, that holds static fields of its own type
 * and many per-instance Style references that all start as null. Its parameterless constructor is
 * private, and its static constructor runs eight setup calls in a fixed order.
 */
namespace A
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Threading;

    internal sealed partial class IJW : XJW
    {
        /// <summary>
        /// Static field of the class's own type, shared across the program and null until assigned.
        /// </summary>
        static IJW J;

        static IJW P;
        static IJW RW;
        static IJW WW;
        static IJW FW;
        static IJW TW;
        static IJW UW;
        static IJW QW;

        /// <summary>
        /// Instance Style fields start as null, so code that reads them before assignment gets
        /// null.
        /// </summary>
        Style OW = null;
        Style HW = null;
        Style SW = null;
        Style LW = null;
        Style YW = null;
        Style DW = null;
        Style KW = null;
        Style ZW = null;
        Style XW = null;
        Style IW = null;
        Style BW = null;
        Style AW = null;
        Style EW = null;
        Style VW = null;
        Style NW = null;
        Style JW = null;
        Style PW = null;
        Style CW = null;
        Style MW = null;
        Style GW = null;

        Style RF = null;
        Style WF = null;
        Style FF = null;
        Style TF = null;
        Style QF = null;
        Style OF = null;
        Style HF = null;
        Style SF = null;
        Style LF = null;
        Style YF = null;
        Style DF = null;
        Style KF = null;
        Style ZF = null;
        Style XF = null;
        Style IF = null;
        Style BF = null;
        Style AF = null;
        Style EF = null;
        Style VF = null;
        Style NF = null;
        Style JF = null;
        Style PF = null;
        Style CF = null;
        Style MF = null;
        Style GF = null;

        Style RT = null;
        Style WT = null;
        Style FT = null;
        Style TT = null;
        Style UT = null;
        Style QT = null;
        Style OT = null;
        Style HT = null;
        Style ST = null;
        Style LT = null;
        Style YT = null;
        Style DT = null;
        Style KT = null;
        Style ZT = null;

        /// <summary>
        /// Being private, this constructor can be invoked only from inside the class.
        /// </summary>
        private IJW()
        {
        }

        /// <summary>
        /// The runtime runs this once, before the type's first use, and the calls execute in the
        /// order written. An exception here makes the type unusable through
        /// TypeInitializationException.
        /// </summary>
        static IJW()
        {
            XT();
            IT();
            BT();
            AT();
            ET();
            VT();
            NT();
            JT();
        }
    }
}
