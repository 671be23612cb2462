/*
 * Holds a fixed set of theme objects of its own type, each carrying fifty-nine WPF Style slots. A
 * private constructor keeps creation inside the class. A static constructor runs six
 * initialization calls in turn, once, before the type is first used, so whatever they set up is in
 * place before outside code touches the type. Style slots start as null and keep that value unless
 * code within the class assigns them.
 */
using System.Windows.Markup;

namespace IxvoTran.Scheduling.Wpf
{
    internal sealed partial class BuiltInTheme : ThemeBase
    {
        #region Static Fields
        /// <summary>
        /// Six class-wide slots of the class's own type. Being private, only code inside the class
        /// can assign or hand them out, and each stays null until something in the class sets it.
        /// </summary>
        private static BuiltInTheme theme1;
        private static BuiltInTheme theme2;
        private static BuiltInTheme theme3;
        private static BuiltInTheme theme4;
        private static BuiltInTheme theme5;
        private static BuiltInTheme theme6;
        #endregion

        #region Constructors
        /// <summary>
        /// Private and empty, so no code outside the class can create an instance. Every instance
        /// therefore comes from within the class, and all of its style fields start as null.
        /// </summary>
        private BuiltInTheme()
        {
        }
        #endregion

        /// <summary>
        /// The runtime calls this at most once, before the first static member access or instance
        /// creation, and the six calls run in the order written. If any of them throws, the type
        /// becomes unusable and later uses raise TypeInitializationException.
        /// </summary>
        static BuiltInTheme()
        {
            InitializeTheme1();
            InitializeTheme2();
            InitializeTheme3();
            InitializeTheme4();
            InitializeTheme5();
            InitializeTheme6();
        }

        #region Fields
        /// <summary>
        /// Per-instance WPF style slots that default to null. Nothing here reads or writes them, so
        /// each instance's values come only from code within the class.
        /// </summary>
        private System.Windows.Style style01;
        private System.Windows.Style style02;
        private System.Windows.Style style03;
        private System.Windows.Style style04;
        private System.Windows.Style style05;
        private System.Windows.Style style06;
        private System.Windows.Style style07;
        private System.Windows.Style style08;
        private System.Windows.Style style09;
        private System.Windows.Style style10;
        private System.Windows.Style style11;
        private System.Windows.Style style12;
        private System.Windows.Style style13;
        private System.Windows.Style style14;
        private System.Windows.Style style15;
        private System.Windows.Style style16;
        private System.Windows.Style style17;
        private System.Windows.Style style18;
        private System.Windows.Style style19;
        private System.Windows.Style style20;
        private System.Windows.Style style21;
        private System.Windows.Style style22;
        private System.Windows.Style style23;
        private System.Windows.Style style24;
        private System.Windows.Style style25;
        private System.Windows.Style style26;
        private System.Windows.Style style27;
        private System.Windows.Style style28;
        private System.Windows.Style style29;
        private System.Windows.Style style30;
        private System.Windows.Style style31;
        private System.Windows.Style style32;
        private System.Windows.Style style33;
        private System.Windows.Style style34;
        private System.Windows.Style style35;
        private System.Windows.Style style36;
        private System.Windows.Style style37;
        private System.Windows.Style style38;
        private System.Windows.Style style39;
        private System.Windows.Style style40;
        private System.Windows.Style style41;
        private System.Windows.Style style42;
        private System.Windows.Style style43;
        private System.Windows.Style style44;
        private System.Windows.Style style45;
        private System.Windows.Style style46;
        private System.Windows.Style style47;
        private System.Windows.Style style48;
        private System.Windows.Style style49;
        private System.Windows.Style style50;
        private System.Windows.Style style51;
        private System.Windows.Style style52;
        private System.Windows.Style style53;
        private System.Windows.Style style54;
        private System.Windows.Style style55;
        private System.Windows.Style style56;
        private System.Windows.Style style57;
        private System.Windows.Style style58;
        private System.Windows.Style style59;
        #endregion
    }
}
