/*
 * Declares a sealed class derived from PSQ that keeps eight static instances of its own type and
 * 59 WPF Style slots on each instance. Its constructor is private, so instances come only from
 * code inside the class. A static constructor makes eight calls in a fixed order, once, before the
 * type is first used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Resources;

namespace A
{
	sealed partial class FSQ : PSQ
	{
		/// <summary>
		/// Each static slot has the class's own type. Only FSQ's own code, including its other
		/// partial parts, can create the objects stored here.
		/// </summary>
		private static FSQ W;
		private static FSQ O;
		private static FSQ BQ;
		private static FSQ QQ;
		private static FSQ RQ;
		private static FSQ CQ;
		private static FSQ JQ;
		private static FSQ NQ;
		/// <summary>
		/// These Style fields are instance fields. Each FSQ object has its own set of 59, so the
		/// static instances above do not share them.
		/// </summary>
		private System.Windows.Style LQ;
		private System.Windows.Style XQ;
		private System.Windows.Style GQ;
		private System.Windows.Style UQ;
		private System.Windows.Style DQ;
		private System.Windows.Style TQ;
		private System.Windows.Style KQ;
		private System.Windows.Style YQ;
		private System.Windows.Style PQ;
		private System.Windows.Style FQ;
		private System.Windows.Style IQ;
		private System.Windows.Style VQ;
		private System.Windows.Style ZQ;
		private System.Windows.Style HQ;
		private System.Windows.Style WQ;
		private System.Windows.Style SQ;
		private System.Windows.Style MQ;
		private System.Windows.Style OQ;
		private System.Windows.Style EQ;
		private System.Windows.Style AQ;
		private System.Windows.Style BR;
		private System.Windows.Style RR;
		private System.Windows.Style CR;
		private System.Windows.Style JR;
		private System.Windows.Style NR;
		private System.Windows.Style LR;
		private System.Windows.Style XR;
		private System.Windows.Style GR;
		private System.Windows.Style UR;
		private System.Windows.Style DR;
		private System.Windows.Style TR;
		private System.Windows.Style KR;
		private System.Windows.Style YR;
		private System.Windows.Style PR;
		private System.Windows.Style FR;
		private System.Windows.Style IR;
		private System.Windows.Style VR;
		private System.Windows.Style ZR;
		private System.Windows.Style HR;
		private System.Windows.Style WR;
		private System.Windows.Style SR;
		private System.Windows.Style MR;
		private System.Windows.Style OR;
		private System.Windows.Style ER;
		private System.Windows.Style AR;
		private System.Windows.Style QC;
		private System.Windows.Style RC;
		private System.Windows.Style CC;
		private System.Windows.Style JC;
		private System.Windows.Style NC;
		private System.Windows.Style LC;
		private System.Windows.Style XC;
		private System.Windows.Style GC;
		private System.Windows.Style DC;
		private System.Windows.Style TC;
		private System.Windows.Style KC;
		private System.Windows.Style YC;
		private System.Windows.Style PC;
		private System.Windows.Style FC;
		/// <summary>
		/// Being private, this constructor blocks creation from outside the class and leaves FSQ
		/// with no public way to be constructed.
		/// </summary>
		private FSQ() { }
		/// <summary>
		/// The runtime runs this once, before the first static access or instance creation. If any
		/// of these calls throws, later uses of FSQ raise TypeInitializationException.
		/// </summary>
		static FSQ() { IC(); VC(); ZC(); HC(); WC(); SC(); MC(); OC(); }
	}
}
