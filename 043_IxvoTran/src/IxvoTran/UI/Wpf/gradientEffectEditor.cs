/*
 * Six enumerations: two [Flags] sets whose members are separate bits joined by bitwise OR, and
 * four plain lists numbered from zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using IxvoTran.Common.Wpf;

namespace IxvoTran.UI.Wpf
{
	[Flags]
	internal enum EditorFlags
	{
		First = 1,
		Second = 2,
		Third = 4,
		Fourth = 8,
		/// <summary>
		/// Value 256 lies above the four low bits, so it can be combined with any of them.
		/// </summary>
		Extended = 0x100,
		None = 0
	}

	[Flags]
	internal enum EditorParts
	{
		First = 1,
		Second = 2,
		Third = 4,
		/// <summary>
		/// All equals 15: the three named bits plus 8, which no member names.
		/// </summary>
		All = EditorParts.First | EditorParts.Second | EditorParts.Third | 8,
		None = 0,
	}

	internal enum EditorMode
	{
		First,
		Second,
		Third,
		Fourth,
	}

	internal enum EditorChoice
	{
		First,
		Second
	}

	internal enum EditorToggle
	{
		First,
		Second,
	}

	internal enum EditorStage
	{
		First,
		Second,
		Third,
		Fourth
	}

}
