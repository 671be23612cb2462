/*
 * Holds a large set of WPF Style fields and six static fields typed as the class itself.
 * Construction is kept inside the class. A static initializer runs six setup calls in a fixed
 * order before the type is first used.
 */
using System.Windows;

namespace A
{
    internal sealed partial class YNK : KNK
    {
        /// <summary>
        /// Like all the Style fields below, this starts as null, and nothing in this declaration
        /// gives it a value.
        /// </summary>
        private System.Windows.Style OK;
        private System.Windows.Style IK;
        private System.Windows.Style WK;
        private System.Windows.Style RK;
        private System.Windows.Style JK;
        private System.Windows.Style HK;
        private System.Windows.Style SK;
        private System.Windows.Style ZK;
        private System.Windows.Style NK;
        private System.Windows.Style BK;
        private System.Windows.Style XK;
        private System.Windows.Style QK;
        private System.Windows.Style VK;
        private System.Windows.Style FK;
        private System.Windows.Style GK;
        private System.Windows.Style PK;
        private System.Windows.Style MK;
        private System.Windows.Style DK;
        private System.Windows.Style AY;
        private System.Windows.Style KY;
        private System.Windows.Style YY;
        private System.Windows.Style TY;
        private System.Windows.Style EY;
        private System.Windows.Style OY;
        private System.Windows.Style IY;
        private System.Windows.Style WY;
        private System.Windows.Style JY;
        private System.Windows.Style UY;
        private System.Windows.Style HY;
        private System.Windows.Style SY;
        private System.Windows.Style LY;
        private System.Windows.Style ZY;
        private System.Windows.Style NY;
        private System.Windows.Style BY;
        private System.Windows.Style QY;
        private System.Windows.Style VY;
        private System.Windows.Style GY;
        private System.Windows.Style PY;
        private System.Windows.Style MY;
        private System.Windows.Style AT;
        private System.Windows.Style KT;
        private System.Windows.Style YT;
        private System.Windows.Style TT;
        private System.Windows.Style ET;
        private System.Windows.Style OT;
        private System.Windows.Style IT;
        private System.Windows.Style WT;
        private System.Windows.Style RT;
        private System.Windows.Style JT;
        private System.Windows.Style UT;
        private System.Windows.Style HT;
        private System.Windows.Style ST;
        private System.Windows.Style LT;
        private System.Windows.Style ZT;
        private System.Windows.Style NT;
        private System.Windows.Style BT;
        private System.Windows.Style XT;
        private System.Windows.Style QT;
        private System.Windows.Style CT;

        /// <summary>
        /// These six static fields of the class's own type start as null until code assigns them.
        /// </summary>
        private static YNK V;

        private static YNK P;

        private static YNK KK;

        private static YNK YK;

        private static YNK TK;

        private static YNK EK;

        /// <summary>
        /// Because the constructor is private, instances can only be created by code inside this
        /// class, including its other partial parts.
        /// </summary>
        private YNK()
        {

        }

        /// <summary>
        /// The runtime runs this once, before any static member is accessed or any instance is
        /// created, so the six calls below finish before other code can read the static fields.
        /// They run in the order written. If one of them throws, every later use of the type fails
        /// with a TypeInitializationException.
        /// </summary>
        static YNK()
        {
            VT();
            FT();
            GT();
            PT();
            MT();
            DT();
        }
    }
}
