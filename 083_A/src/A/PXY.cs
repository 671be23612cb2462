/*
 * Declares a sealed partial class, derived from FXY, whose objects each carry a long row of WPF
 * Style fields and whose type holds eight static fields of its own type. The constructor is
 * private, so only code inside PXY can create instances. The static constructor runs eight static
 * methods in a fixed order, once, before the type is first used.
 */
namespace A
{
    using B.C;
    using System.Windows;
    using System.Windows.Controls;
    
    
    internal sealed partial class PXY : FXY
    {
        /// <summary>
        /// One of eight static fields typed as PXY itself; each starts null until code in the class
        /// assigns it.
        /// </summary>
        private static PXY I;
        
        private static PXY O;
        
        private static PXY AY;

        private static PXY YY;
        
        private static PXY JY;
        
        private static PXY HY;
        
        private static PXY UY;
        
        private static PXY QY;
        
        /// <summary>
        /// Per-instance Style fields; every PXY object has its own set, and each stays null until
        /// assigned.
        /// </summary>
        private System.Windows.Style BY;
        
        private System.Windows.Style WY;
        
        private System.Windows.Style VY;
        
        private System.Windows.Style MY;
        
        private System.Windows.Style TY;
        
        private System.Windows.Style PY;
        
        private System.Windows.Style SY;
        
        private System.Windows.Style KY;
        
        private System.Windows.Style GY;
        
        private System.Windows.Style IY;
        
        private System.Windows.Style EY;
        
        private System.Windows.Style LY;
        
        private System.Windows.Style NY;
        
        private System.Windows.Style ZY;
        
        private System.Windows.Style OY;
        
        private System.Windows.Style AJ;
        
        private System.Windows.Style YJ;
        
        private System.Windows.Style JJ;
        
        private System.Windows.Style HJ;
        
        private System.Windows.Style UJ;
        
        private System.Windows.Style QJ;
        
        private System.Windows.Style BJ;
        
        private System.Windows.Style DJ;
        
        private System.Windows.Style WJ;
        
        private System.Windows.Style CJ;
        
        private System.Windows.Style VJ;
        
        private System.Windows.Style MJ;
        
        private System.Windows.Style TJ;
        
        private System.Windows.Style FJ;
        
        private System.Windows.Style PJ;
        
        private System.Windows.Style SJ;
        
        private System.Windows.Style KJ;
        
        private System.Windows.Style GJ;
        
        private System.Windows.Style IJ;
        
        private System.Windows.Style EJ;
        
        private System.Windows.Style LJ;
        
        private System.Windows.Style XJ;
        
        private System.Windows.Style RJ;
        
        private System.Windows.Style NJ;
        
        private System.Windows.Style ZJ;
        
        private System.Windows.Style OJ;
        
        private System.Windows.Style AH;
        
        private System.Windows.Style YH;
        
        private System.Windows.Style JH;
        
        private System.Windows.Style HH;
        
        private System.Windows.Style UH;
        
        private System.Windows.Style QH;
        
        private System.Windows.Style BH;
        
        private System.Windows.Style DH;
        
        private System.Windows.Style WH;
        
        private System.Windows.Style CH;
        
        private System.Windows.Style VH;
        
        private System.Windows.Style MH;
        
        private System.Windows.Style TH;
        
        private System.Windows.Style FH;
        
        private System.Windows.Style PH;
        
        private System.Windows.Style SH;
        
        private System.Windows.Style KH;
        
        private System.Windows.Style GH;
        
        /// <summary>
        /// Private and empty, so objects can be made only from within PXY, and the sealed modifier
        /// means no subclass can reach it either.
        /// </summary>
        private PXY() {
        }
        
        /// <summary>
        /// The runtime runs this once, before the first instance is created or any static member is
        /// used; an exception escaping it makes later uses of PXY throw
        /// TypeInitializationException.
        /// </summary>
        static PXY() {
            // The calls run one after another in source order, so a call that throws stops every
            // call after it.
            IH();
            EH();
            LH();
            XH();
            RH();
            NH();
            ZH();
            // Last of the eight calls; the type counts as initialized only after it returns.
            OH();
        }
    }
}
