/*
 * Declares a sealed WPF class that holds eight static fields of its own type and many per-instance
 * Style fields, with a private constructor so only the class itself can create instances. Its
 * static constructor makes eight static calls once, in a fixed order.
 */
#pragma warning disable 1591

using System.Windows;

namespace A
{
    internal sealed partial class WCN : MKN
    {
        /// <summary>
        /// The eight static fields share the class's own type; since the constructor is private,
        /// any instance stored here is created within the class.
        /// </summary>
        private static WCN J;
        private static WCN V;
        private static WCN WN;
        private static WCN NN;
        private static WCN PN;
        private static WCN SN;
        private static WCN UN;
        private static WCN ZN;
        /// <summary>
        /// These Style fields are per instance, so each of the static instances can hold its own
        /// set.
        /// </summary>
        private Style RN;
        private Style QN;
        private Style IN;
        private Style LN;
        private Style ON;
        private Style HN;
        private Style XN;
        private Style TN;
        private Style FN;
        private Style AN;
        private Style BN;
        private Style EN;
        private Style KN;
        private Style CN;
        private Style JN;
        private Style VN;
        private Style YN;
        private Style DN;
        private Style GN;
        private Style MN;
        private Style WP;
        private Style NP;
        private Style PP;
        private Style SP;
        private Style UP;
        private Style ZP;
        private Style RP;
        private Style QP;
        private Style IP;
        private Style LP;
        private Style OP;
        private Style HP;
        private Style XP;
        private Style TP;
        private Style AP;
        private Style BP;
        private Style EP;
        private Style KP;
        private Style CP;
        private Style JP;
        private Style VP;
        private Style YP;
        private Style DP;
        private Style GP;
        private Style MP;
        private Style WS;
        private Style NS;
        private Style PS;
        private Style SS;
        private Style US;
        private Style ZS;
        private Style RS;
        private Style QS;
        private Style IS;
        private Style LS;
        private Style OS;
        private Style HS;
        private Style XS;
        private Style TS;

        private WCN ()
        {
        }

        /// <summary>
        /// The runtime runs this once, before first use of the type, making the calls in the
        /// written order; an exception here leaves the type unusable afterwards.
        /// </summary>
        static WCN ()
        {
            FS ();
            AS ();
            BS ();
            ES ();
            KS ();
            CS ();
            JS ();
            VS ();
        }
    }
}

#pragma warning restore 1591
