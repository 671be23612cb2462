/*
 * Declares a sealed partial class that holds static fields of its own type and a set of WPF Style
 * fields per instance. Its private constructor keeps creation inside the class, and its static
 * constructor runs eight calls once, in a fixed order.
 */
using System.Windows;

namespace A
{
	sealed partial class GFY : UFY
	{
		/// <summary>
		/// Static fields typed as the class itself, shared by the whole type rather than by any one
		/// instance.
		/// </summary>
		private static GFY W;

		private static GFY V;

		private static GFY QY;

		private static GFY YY;

		private static GFY PY;

		private static GFY OY;

		private static GFY KY;

		private static GFY LY;

		/// <summary>
		/// Style fields are per instance, so each GFY object carries its own set.
		/// </summary>
		private Style BY;

		private Style JY;

		private Style IY;

		private Style AY;

		private Style MY;

		private Style SY;

		private Style UY;

		private Style GY;

		private Style NY;

		private Style HY;

		private Style WY;

		private Style TY;

		private Style VY;

		private Style ZY;

		private Style EY;

		private Style QP;

		private Style YP;

		private Style PP;

		private Style DP;

		private Style OP;

		private Style KP;

		private Style CP;

		private Style LP;

		private Style BP;

		private Style JP;

		private Style IP;

		private Style XP;

		private Style AP;

		private Style MP;

		private Style SP;

		private Style UP;

		private Style GP;

		private Style NP;

		private Style HP;

		private Style WP;

		private Style TP;

		private Style VP;

		private Style RP;

		private Style ZP;

		private Style EP;

		private Style QD;

		private Style YD;

		private Style PD;

		private Style DD;

		private Style OD;

		private Style KD;

		private Style CD;

		private Style LD;

		private Style BD;

		private Style JD;

		private Style XD;

		private Style AD;

		private Style MD;

		private Style SD;

		private Style UD;

		private Style GD;

		private Style ND;

		private Style HD;

		private Style WD;

		/// <summary>
		/// Private, so only code within GFY can create instances.
		/// </summary>
		private GFY()
		{
		}

		/// <summary>
		/// The runtime runs this once, before the type is first used; if it throws, later uses of
		/// GFY fail with TypeInitializationException.
		/// </summary>
		static GFY()
		{
			TD();
			FD();
			VD();
			RD();
			ZD();
			ED();
			QO();
			YO();
		}
	}
}
