/*
 * Declares a sealed partial class derived from ZWV that holds six static PWV slots and a block of
 * private WPF Style fields on each instance. Its private constructor means PWV objects can be made
 * only by code inside the class, and its static constructor calls YU, DU, AU, OU, WU and LU once,
 * in that order, when the type is first used.
 */
using System.Windows;

namespace A
{
    /// <summary>
    ///     Contains control styles.
    /// </summary>
    internal sealed partial class PWV : ZWV
    {
        /// <summary>
        /// These six static slots start as null; because the class is sealed and its constructor
        /// private, any non-null value is a PWV created from within this class.
        /// </summary>
        private static PWV K;
        private static PWV P;
        private static PWV XV;
        private static PWV VV;
        private static PWV HV;
        private static PWV UV;

        #region Default Styles

        /// <summary>
        /// Each Style field belongs to one PWV object and starts as null, so two instances do not
        /// share these values.
        /// </summary>
        private System.Windows.Style IV;
        private System.Windows.Style FV;
        private System.Windows.Style JV;
        private System.Windows.Style QV;
        private System.Windows.Style EV;
        private System.Windows.Style RV;
        private System.Windows.Style NV;
        private System.Windows.Style YV;
        private System.Windows.Style DV;
        private System.Windows.Style AV;
        private System.Windows.Style OV;
        private System.Windows.Style WV;
        private System.Windows.Style LV;
        private System.Windows.Style BV;
        private System.Windows.Style CV;
        private System.Windows.Style MV;
        private System.Windows.Style SV;
        private System.Windows.Style KV;
        private System.Windows.Style TV;
        private System.Windows.Style ZV;
        private System.Windows.Style PV;
        private System.Windows.Style GV;
        private System.Windows.Style XH;
        private System.Windows.Style VH;
        private System.Windows.Style HH;
        private System.Windows.Style UH;
        private System.Windows.Style IH;
        private System.Windows.Style FH;
        private System.Windows.Style JH;
        private System.Windows.Style QH;
        private System.Windows.Style EH;
        private System.Windows.Style RH;
        private System.Windows.Style NH;
        private System.Windows.Style YH;
        private System.Windows.Style DH;
        private System.Windows.Style AH;
        private System.Windows.Style OH;
        private System.Windows.Style WH;
        private System.Windows.Style LH;
        private System.Windows.Style BH;
        private System.Windows.Style CH;
        private System.Windows.Style MH;
        private System.Windows.Style SH;
        private System.Windows.Style KH;
        private System.Windows.Style TH;
        private System.Windows.Style ZH;
        private System.Windows.Style PH;
        private System.Windows.Style GH;
        private System.Windows.Style XU;
        private System.Windows.Style VU;
        private System.Windows.Style HU;
        private System.Windows.Style UU;
        private System.Windows.Style IU;
        private System.Windows.Style FU;
        private System.Windows.Style JU;
        private System.Windows.Style QU;
        private System.Windows.Style EU;
        private System.Windows.Style RU;
        private System.Windows.Style NU;

        #endregion

        /// <summary>
        /// The constructor is empty, so a new instance has every Style field still null.
        /// </summary>
        private PWV()
        {
        }

        /// <summary>
        /// The runtime runs this once, before the first static access or instance creation; if any
        /// of the six calls throws, later uses of the type fail with TypeInitializationException.
        /// </summary>
        static PWV()
        {
            YU();
            DU();
            AU();
            OU();
            WU();
            LU();
        }
    }
}
