/*
 * Declares a class with eight static fields of its own type, fifty-nine per-instance WPF Style
 * fields and a private constructor, so only code inside the class can create instances. A static
 * constructor calls eight static methods in a fixed order, and the runtime runs it once, before
 * the type is first used.
 */
using System;

namespace A
{
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Baml2006;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Shell;

    internal sealed partial class QNE : ZNE
    {
        /// <summary>
        /// Because the constructor is private, any object stored in these static fields must be
        /// created by code inside this class.
        /// </summary>
        private static QNE U;
        private static QNE P;
        private static QNE FE;
        private static QNE EE;
        private static QNE HE;
        private static QNE CE;
        private static QNE JE;
        private static QNE LE;
        /// <summary>
        /// These are instance fields, so each object has its own set, and they start as null until
        /// assigned.
        /// </summary>
        private Style GE;
        private Style SE;
        private Style IE;
        private Style TE;
        private Style KE;
        private Style ZE;
        private Style QE;
        private Style RE;
        private Style VE;
        private Style WE;
        private Style NE;
        private Style OE;
        private Style BE;
        private Style ME;
        private Style DE;
        private Style UE;
        private Style PE;
        private Style XE;
        private Style YE;
        private Style AE;
        private Style FH;
        private Style EH;
        private Style HH;
        private Style CH;
        private Style JH;
        private Style LH;
        private Style GH;
        private Style SH;
        private Style IH;
        private Style TH;
        private Style KH;
        private Style ZH;
        private Style QH;
        private Style RH;
        private Style VH;
        private Style WH;
        private Style NH;
        private Style OH;
        private Style BH;
        private Style MH;
        private Style DH;
        private Style UH;
        private Style PH;
        private Style XH;
        private Style YH;
        private Style AH;
        private Style FC;
        private Style EC;
        private Style HC;
        private Style CC;
        private Style JC;
        private Style LC;
        private Style GC;
        private Style SC;
        private Style IC;
        private Style TC;
        private Style KC;
        private Style ZC;
        private Style QC;

        private QNE()
        {
        }

        /// <summary>
        /// Any call that relies on state set by an earlier call depends on this order, so
        /// reordering them can change the result. If any call throws, every later use of the type
        /// fails with TypeInitializationException.
        /// </summary>
        static QNE()
        {
            RC();
            VC();
            WC();
            NC();
            OC();
            MC();
            DC();
            PC();
        }
    }
}
