/*
 * Holds eight class-wide StyleSet instances, and gives each instance fifty-eight WPF Style slots,
 * implementing IStyleSet. The private constructor keeps instance creation inside the class. The
 * static constructor runs eight theme initializers once, before the type is first used.
 */
using System.Xml.Serialization;
using System.Windows;

namespace IxvoTran.Scheduling.Wpf.Themes
{
	internal sealed partial class StyleSet : IStyleSet
	{
		/// <summary>
		/// These are static, so one copy of each exists per application domain and is shared by all
		/// threads and callers.
		/// </summary>
		private static StyleSet theme0;
		private static StyleSet theme1;
		private static StyleSet theme2;
		private static StyleSet theme3;
		private static StyleSet theme4;
		private static StyleSet theme5;
		private static StyleSet theme6;
		private static StyleSet theme7;

		/// <summary>
		/// Instance fields: each StyleSet holds its own Style references, and these stay null until
		/// code in the class assigns them.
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

		/// <summary>
		/// Private, so only code within the class can create a StyleSet.
		/// </summary>
		private StyleSet()
		{
		}

		/// <summary>
		/// The runtime runs this once, thread-safely, before the first static member access or
		/// instance creation. If it throws, every later use of the type raises
		/// TypeInitializationException.
		/// </summary>
		static StyleSet()
		{
			// The initializers run in order from 0 to 7, and an exception in one stops the ones
			// after it.
			InitializeTheme0();
			InitializeTheme1();
			InitializeTheme2();
			InitializeTheme3();
			InitializeTheme4();
			InitializeTheme5();
			InitializeTheme6();
			InitializeTheme7();
		}
	}
}
