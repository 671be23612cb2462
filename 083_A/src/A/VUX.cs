/*
 * Declares a sealed class with six static slots of its own type and many private Style fields, and
 * lets no outside code construct it. Its static constructor runs six static methods in a fixed
 * order the first time the type is used.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
namespace A
{
    internal sealed partial class VUX : YUX
    {
        /// <summary>
        /// Only code inside this class can fill these static fields, because the constructor is
        /// private.
        /// </summary>
        private static VUX O;

        private static VUX K;

        private static VUX XX;

        private static VUX SX;

        private static VUX PX;

        private static VUX YX;

        /// <summary>
        /// These are per-instance fields, and each stays null until code in the class assigns it.
        /// </summary>
        private Style VX;

        private Style NX;

        private Style QX;

        private Style TX;

        private Style ZX;

        private Style AX;

        private Style LX;

        private Style UX;

        private Style BX;

        private Style WX;

        private Style IX;

        private Style HX;

        private Style GX;

        private Style MX;

        private Style JX;

        private Style OX;

        private Style EX;

        private Style KX;

        private Style RF;

        private Style XF;

        private Style FF;

        private Style SF;

        private Style PF;

        private Style YF;

        private Style VF;

        private Style NF;

        private Style QF;

        private Style TF;

        private Style ZF;

        private Style AF;

        private Style LF;

        private Style BF;

        private Style WF;

        private Style IF;

        private Style HF;

        private Style DF;

        private Style GF;

        private Style MF;

        private Style JF;

        private Style CF;

        private Style OF;

        private Style EF;

        private Style KF;

        private Style RS;

        private Style XS;

        private Style FS;

        private Style SS;

        private Style PS;

        private Style YS;

        private Style VS;

        private Style NS;

        private Style QS;

        private Style TS;

        private Style ZS;

        private Style AS;

        private Style LS;

        private Style US;

        private Style BS;

        private Style WS;

        /// <summary>
        /// The constructor is empty, so a new instance starts with every Style field null.
        /// </summary>
        private VUX()
        {
        }

        /// <summary>
        /// The runtime runs this once, before any static member is accessed or an instance is
        /// created. If it throws, the type cannot be used after that.
        /// </summary>
        static VUX()
        {
            // The six calls run in the order listed.
            IS();
            HS();
            DS();
            GS();
            MS();
            JS();
        }
    }
}
