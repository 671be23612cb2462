/*
 * Declares a sealed WPF class that keeps eight static slots for instances of itself and fifty-nine
 * System.Windows.Style fields per instance. Its constructor is private, so only code inside the
 * class, including its other partial parts, can create instances. The static constructor runs
 * once, before the type is first used, and calls eight setup methods in a fixed order.
 */
using System.Windows;

namespace A
{
    internal sealed partial class SGB : PGB
    {
        /// <summary>
        /// Static fields are shared across the whole application domain and stay null until
        /// something assigns them.
        /// </summary>
        private static SGB instance1;
		
		private static SGB instance2;
		
		private static SGB instance3;
		
		private static SGB instance4;
		
		private static SGB instance5;
		
		private static SGB instance6;
		
		private static SGB instance7;
		
		private static SGB instance8;
		
		/// <summary>
		/// Each SGB object carries its own Style references, which are null until set.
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
        /// The constructor body is empty, so a new instance starts with every Style field null.
        /// </summary>
        private SGB()
        {
        }


        /// <summary>
        /// If any of these calls throws, the runtime raises TypeInitializationException, and SGB
        /// stays unusable for the rest of the application domain.
        /// </summary>
        static SGB()
        {
            LX();
			AX();
			UX();
			OX();

			// This second group starts only after the first four calls have returned.
			YF();
			BF();
			KF();
			XF();
        }
    }
}
