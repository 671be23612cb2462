/*
 * Declares a sealed partial class deriving from LAU, using WPF types. It holds eight static fields
 * of its own type and many per-instance Style fields, and a static constructor runs a fixed
 * sequence of eight static calls before the type is first used.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Markup;

namespace A
{
	internal sealed partial class QAU: LAU
	{
		/// <summary>
		/// Static fields of the class's own type. With the private constructor, only code inside
		/// this class can create the instances stored here.
		/// </summary>
		private static QAU O;
		private static QAU J;
		private static QAU KU;
		private static QAU UU;
		private static QAU LU;
		private static QAU QU;
		private static QAU XU;
		private static QAU DU;
		/// <summary>
		/// Per-instance Style fields. Each instance has its own set, separate from the static
		/// fields above.
		/// </summary>
		private Style WU;
		private Style RU;
		private Style VU;
		private Style PU;
		private Style FU;
		private Style IU;
		private Style BU;
		private Style CU;
		private Style TU;
		private Style EU;
		private Style GU;
		private Style HU;
		private Style OU;
		private Style AU;
		private Style YU;
		private Style SU;
		private Style NU;
		private Style MU;
		private Style ZU;
		private Style JU;
		private Style KL;
		private Style UL;
		private Style LL;
		private Style QL;
		private Style XL;
		private Style DL;
		private Style WL;
		private Style RL;
		private Style VL;
		private Style PL;
		private Style FL;
		private Style IL;
		private Style BL;
		private Style CL;
		private Style TL;
		private Style EL;
		private Style GL;
		private Style HL;
		private Style OL;
		private Style AL;
		private Style YL;
		private Style SL;
		private Style NL;
		private Style ML;
		private Style ZL;
		private Style JL;
		private Style KQ;
		private Style UQ;
		private Style LQ;
		private Style QQ;
		private Style XQ;
		private Style DQ;
		private Style WQ;
		private Style RQ;
		private Style VQ;
		private Style PQ;
		private Style FQ;
		private Style IQ;
		private Style BQ;

		/// <summary>
		/// Being private, this constructor blocks creation from outside the class.
		/// </summary>
		private QAU()
		{
		}

		/// <summary>
		/// The runtime runs this at most once per application domain, before any static member is
		/// accessed or any instance is created. The eight calls run in the order written.
		/// </summary>
		static QAU()
		{
			CQ();
			TQ();
			EQ();
			GQ();
			HQ();
			OQ();
			AQ();
			YQ();
		}
	}
}
