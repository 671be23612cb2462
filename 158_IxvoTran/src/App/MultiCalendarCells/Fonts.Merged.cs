/*
 * Keeps six static SchedulerThemes instances, each of which can carry its own WPF Style
 * references, and prepares them once through a static constructor. Because the instance
 * constructor is private, only code inside this class can create instances. The runtime runs the
 * static constructor before any static member is first used, and it makes the six initialization
 * calls in a fixed order.
 */
namespace App.MultiCalendarCells {
    internal sealed partial class SchedulerThemes : SchedulerThemeBase {
        /// <summary>
        /// Static slots are shared by every caller in the application domain. Whatever is stored
        /// here lives for the whole life of that domain.
        /// </summary>
        private static SchedulerThemes sharedInstance1;
        private static SchedulerThemes sharedInstance2;
        private static SchedulerThemes lilaTheme;
        private static SchedulerThemes sharedInstance4;
        private static SchedulerThemes sharedInstance5;
        private static SchedulerThemes lightTheme;
        /// <summary>
        /// Style references are instance fields, so each of the six static themes can hold a
        /// different Style in the same slot.
        /// </summary>
        private System.Windows.Style elementStyle1;
        private System.Windows.Style elementStyle2;
        private System.Windows.Style elementStyle3;
        private System.Windows.Style elementStyle4;
        private System.Windows.Style elementStyle5;
        private System.Windows.Style elementStyle6;
        private System.Windows.Style elementStyle7;
        private System.Windows.Style elementStyle8;
        private System.Windows.Style elementStyle9;
        private System.Windows.Style elementStyle10;
        private System.Windows.Style elementStyle11;
        private System.Windows.Style elementStyle12;
        private System.Windows.Style elementStyle13;
        private System.Windows.Style elementStyle14;
        private System.Windows.Style elementStyle15;
        private System.Windows.Style elementStyle16;
        private System.Windows.Style elementStyle17;
        private System.Windows.Style elementStyle18;
        private System.Windows.Style elementStyle19;
        private System.Windows.Style elementStyle20;
        private System.Windows.Style elementStyle21;
        private System.Windows.Style elementStyle22;
        private System.Windows.Style elementStyle23;
        private System.Windows.Style elementStyle24;
        private System.Windows.Style elementStyle25;
        private System.Windows.Style elementStyle26;
        private System.Windows.Style elementStyle27;
        private System.Windows.Style elementStyle28;
        private System.Windows.Style elementStyle29;
        private System.Windows.Style elementStyle30;
        private System.Windows.Style elementStyle31;
        private System.Windows.Style elementStyle32;
        private System.Windows.Style elementStyle33;
        private System.Windows.Style elementStyle34;
        private System.Windows.Style elementStyle35;
        private System.Windows.Style elementStyle36;
        private System.Windows.Style elementStyle37;
        private System.Windows.Style elementStyle38;
        private System.Windows.Style elementStyle39;
        private System.Windows.Style elementStyle40;
        private System.Windows.Style elementStyle41;
        private System.Windows.Style elementStyle42;
        private System.Windows.Style elementStyle43;
        private System.Windows.Style elementStyle44;
        private System.Windows.Style elementStyle45;
        private System.Windows.Style elementStyle46;
        private System.Windows.Style elementStyle47;
        private System.Windows.Style elementStyle48;
        private System.Windows.Style elementStyle49;
        private System.Windows.Style elementStyle50;
        private System.Windows.Style elementStyle51;
        private System.Windows.Style elementStyle52;
        private System.Windows.Style elementStyle53;
        private System.Windows.Style elementStyle54;
        private System.Windows.Style elementStyle55;
        private System.Windows.Style elementStyle56;
        private System.Windows.Style elementStyle57;
        private System.Windows.Style elementStyle58;
        private System.Windows.Style elementStyle59;
        /// <summary>
        /// Being private, this constructor stops outside code from creating extra themes, so the
        /// static slots stay the only instances reachable from elsewhere.
        /// </summary>
        private SchedulerThemes() { }
        /// <summary>
        /// The runtime runs this once, guarded against concurrent first access. If it throws, the
        /// type becomes unusable and later accesses raise TypeInitializationException.
        /// </summary>
        static SchedulerThemes() {
            // The six calls run one after another in numeric order. Any step that reads a value
            // set by an earlier step depends on this order being kept.
            InitializeThemes1();
            InitializeThemes2();
            InitializeThemes3();
            InitializeThemes4();
            InitializeThemes5();
            InitializeThemes6();
        }
    }
}
