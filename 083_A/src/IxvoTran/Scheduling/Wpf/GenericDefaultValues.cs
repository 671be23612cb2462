/*
 * Keeps one shared instance slot for each of eight predefined themes, and gives every instance its
 * own set of 59 Style fields. The static constructor calls the eight theme initializers once, in a
 * fixed order, before the class is first used.
 */
using System.Windows;

namespace IxvoTran.Scheduling.Wpf
{
    /// <summary>
    /// Contains the default styles of the control parts for each predefined theme
    /// </summary>
    internal sealed partial class GenericDefaultValues : DefaultValues
    {
        /// <summary>
        /// These eight static slots are shared by the whole process, and because they are private
        /// they can only be assigned from code inside this class.
        /// </summary>
        private static GenericDefaultValues theme1;
        private static GenericDefaultValues theme2;
        private static GenericDefaultValues theme3;
        private static GenericDefaultValues theme4;
        private static GenericDefaultValues theme5;
        private static GenericDefaultValues theme6;
        private static GenericDefaultValues theme7;
        private static GenericDefaultValues theme8;

        /// <summary>
        /// The style fields belong to each instance, so one theme's styles are stored separately
        /// from every other theme's.
        /// </summary>
        private Style style1;
        private Style style2;
        private Style style3;
        private Style style4;
        private Style style5;
        private Style style6;
        private Style style7;
        private Style style8;
        private Style style9;
        private Style style10;
        private Style style11;
        private Style style12;
        private Style style13;
        private Style style14;
        private Style style15;
        private Style style16;
        private Style style17;
        private Style style18;
        private Style style19;
        private Style style20;
        private Style style21;
        private Style style22;
        private Style style23;
        private Style style24;
        private Style style25;
        private Style style26;
        private Style style27;
        private Style style28;
        private Style style29;
        private Style style30;
        private Style style31;
        private Style style32;
        private Style style33;
        private Style style34;
        private Style style35;
        private Style style36;
        private Style style37;
        private Style style38;
        private Style style39;
        private Style style40;
        private Style style41;
        private Style style42;
        private Style style43;
        private Style style44;
        private Style style45;
        private Style style46;
        private Style style47;
        private Style style48;
        private Style style49;
        private Style style50;
        private Style style51;
        private Style style52;
        private Style style53;
        private Style style54;
        private Style style55;
        private Style style56;
        private Style style57;
        private Style style58;
        private Style style59;

        /// <summary>
        /// The constructor is private, so only code inside this class can create instances.
        /// </summary>
        private GenericDefaultValues()
        {
        }

        /// <summary>
        /// The runtime runs this exactly once, before the first static member access. The eight
        /// calls run in the order listed. If any call throws, the type fails to initialize, and
        /// every later use of it raises a TypeInitializationException.
        /// </summary>
        static GenericDefaultValues()
        {
            InitializeTheme1();
            InitializeTheme2();
            InitializeTheme3();
            InitializeTheme4();
            InitializeTheme5();
            InitializeTheme6();
            InitializeTheme7();
            InitializeTheme8();
        }
    }
}
