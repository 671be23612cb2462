/*
 * Declares part of a sealed class that holds many WPF Style references per instance, plus eight
 * static fields of its own type; its static constructor makes eight parameterless static calls in
 * a fixed order.
 */
using System.Windows;

namespace A
{
	sealed partial class NEC : MEC
	{
		static NEC U;
		static NEC O;
		static NEC QC;
		static NEC CC;
		static NEC YC;
		static NEC SC;
		static NEC FC;
		static NEC KC;
		Style JC;
		Style HC;
		Style LC;
		Style GC;
		Style IC;
		Style WC;
		Style DC;
		Style RC;
		Style VC;
		Style MC;
		Style NC;
		Style PC;
		Style XC;
		Style ZC;
		Style EC;
		Style OC;
		Style TC;
		Style AC;
		Style QY;
		Style YY;
		Style SY;
		Style KY;
		Style JY;
		Style HY;
		Style LY;
		Style GY;
		Style IY;
		Style WY;
		Style VY;
		Style MY;
		Style NY;
		Style PY;
		Style ZY;
		Style UY;
		Style EY;
		Style OY;
		Style TY;
		Style BY;
		Style AY;
		Style QS;
		Style CS;
		Style YS;
		Style SS;
		Style FS;
		Style KS;
		Style JS;
		Style HS;
		Style LS;
		Style GS;
		Style IS;
		Style WS;
		Style DS;
		Style RS;
		Style VS;
		Style MS;
		Style NS;
		Style PS;
		Style XS;
		Style ZS;
		/// <summary>
		/// Private, so instances can only be created by code inside this class.
		/// </summary>
		NEC()
		{
		}
		/// <summary>
		/// Runs once, before the type's first use, so those calls complete before any static field
		/// or instance is read.
		/// </summary>
		static NEC()
		{
			US();
			ES();
			OS();
			TS();
			BS();
			AS();
			QF();
			CF();
		}
	}
}
