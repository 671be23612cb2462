/*
 * Declares a sealed partial WPF class whose instances can be created only from within the class
 * itself. It keeps eight static slots of its own type and a large set of per-instance Style
 * references. A static constructor runs eight calls in a fixed order the first time the type is
 * used.
 */
namespace A
{
    using IxvoTran.Scheduling.Wpf;
    using System.Windows;
    using System.Windows.Controls;

    internal sealed partial class KMQ : CMQ
    {
        /// <summary>
        /// With the constructor private, anything stored in these static slots must be created from
        /// inside the class.
        /// </summary>
        private static KMQ V;
        private static KMQ I;
        private static KMQ FQ;
        private static KMQ QQ;
        private static KMQ DQ;
        private static KMQ TQ;
        private static KMQ BQ;
        private static KMQ LQ;

        /// <summary>
        /// Instance fields, so each object of this class holds its own separate set of Style
        /// references.
        /// </summary>
        private Style WQ;
        private Style UQ;
        private Style CQ;
        private Style KQ;
        private Style RQ;
        private Style EQ;
        private Style YQ;
        private Style PQ;
        private Style HQ;
        private Style JQ;
        private Style GQ;
        private Style ZQ;
        private Style NQ;
        private Style AQ;
        private Style XQ;
        private Style MQ;
        private Style OQ;
        private Style SQ;
        private Style VQ;
        private Style IQ;
        private Style FD;
        private Style QD;
        private Style DD;
        private Style TD;
        private Style BD;
        private Style LD;
        private Style WD;
        private Style UD;
        private Style CD;
        private Style KD;
        private Style RD;
        private Style ED;
        private Style YD;
        private Style PD;
        private Style HD;
        private Style JD;
        private Style GD;
        private Style ZD;
        private Style ND;
        private Style AD;
        private Style XD;
        private Style MD;
        private Style OD;
        private Style SD;
        private Style VD;
        private Style FT;
        private Style QT;
        private Style DT;
        private Style TT;
        private Style BT;
        private Style LT;
        private Style WT;
        private Style UT;
        private Style CT;
        private Style KT;
        private Style RT;
        private Style ET;
        private Style YT;
        private Style PT;

        /// <summary>
        /// Private, so code outside the class cannot create an instance.
        /// </summary>
        private KMQ()
        {
        }

        /// <summary>
        /// The runtime runs this once, before the type's first use; if any call throws, later use
        /// of the type fails with a TypeInitializationException.
        /// </summary>
        static KMQ()
        {
            HT();
            JT();
            GT();
            ZT();
            NT();
            AT();
            XT();
            MT();
        }
    }
}
