/*
 * Holds WPF Style references on instances of a class that only its own code can construct,
 * alongside eight static slots typed as that same class. A static constructor runs eight calls in
 * a fixed order, once, before the type is first used.
 */
using System.Windows;
using System.Windows.Controls;

namespace A
{
	internal sealed partial class AYB : GYB
	{
		/// <summary>
		/// These eight static fields hold instances of this class's own type, so anything stored in
		/// them must have been created by code inside this class.
		/// </summary>
		private static AYB J;

		private static AYB I;

		private static AYB WB;

		private static AYB BB;

		private static AYB DB;

		private static AYB QB;

		private static AYB CB;

		private static AYB MB;

		/// <summary>
		/// The Style fields are per instance, so each instance carries its own set, and each one
		/// stays null until it is assigned.
		/// </summary>
		private System.Windows.Style NB;

		private System.Windows.Style KB;

		private System.Windows.Style PB;

		private System.Windows.Style FB;

		private System.Windows.Style UB;

		private System.Windows.Style LB;

		private System.Windows.Style EB;

		private System.Windows.Style OB;

		private System.Windows.Style VB;

		private System.Windows.Style SB;

		private System.Windows.Style GB;

		private System.Windows.Style RB;

		private System.Windows.Style JB;

		private System.Windows.Style IB;

		private System.Windows.Style YB;

		private System.Windows.Style TB;

		private System.Windows.Style HB;

		private System.Windows.Style XB;

		private System.Windows.Style ZB;

		private System.Windows.Style WD;

		private System.Windows.Style BD;

		private System.Windows.Style DD;

		private System.Windows.Style QD;

		private System.Windows.Style CD;

		private System.Windows.Style MD;

		private System.Windows.Style ND;

		private System.Windows.Style KD;

		private System.Windows.Style PD;

		private System.Windows.Style FD;

		private System.Windows.Style UD;

		private System.Windows.Style LD;

		private System.Windows.Style ED;

		private System.Windows.Style OD;

		private System.Windows.Style VD;

		private System.Windows.Style SD;

		private System.Windows.Style GD;

		private System.Windows.Style AD;

		private System.Windows.Style RD;

		private System.Windows.Style JD;

		private System.Windows.Style YD;

		private System.Windows.Style TD;

		private System.Windows.Style HD;

		private System.Windows.Style XD;

		private System.Windows.Style ZD;

		private System.Windows.Style WQ;

		private System.Windows.Style BQ;

		private System.Windows.Style DQ;

		private System.Windows.Style QQ;

		private System.Windows.Style CQ;

		private System.Windows.Style MQ;

		private System.Windows.Style NQ;

		private System.Windows.Style KQ;

		private System.Windows.Style PQ;

		private System.Windows.Style FQ;

		private System.Windows.Style UQ;

		private System.Windows.Style LQ;

		private System.Windows.Style EQ;

		private System.Windows.Style OQ;

		private System.Windows.Style VQ;

		/// <summary>
		/// Being private, the constructor blocks creation from outside the class.
		/// </summary>
		private AYB()
		{
		}
		/// <summary>
		/// The runtime runs this once, before first use of the type; if any call throws, later
		/// access raises TypeInitializationException.
		/// </summary>
		static AYB()
		{
			SQ();
			GQ();
			AQ();
			RQ();
			JQ();
			IQ();
			YQ();
			TQ();
		}
	}
}
