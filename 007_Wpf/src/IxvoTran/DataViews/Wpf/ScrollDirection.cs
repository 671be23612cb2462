/*
 * Directions are separate bits, so one value can combine several, such as Left | Up.
 */
using IxvoTran.Licensing;
using System;
using System.Windows;

namespace IxvoTran.DataViews.Wpf
{
	[Flags]
	enum ScrollDirection
	{
		/// <summary>
		/// Zero means no direction set.
		/// </summary>
		None = 0,
		Left = 1,
		Right = 2,
		Up = 4,
		Down = 8
	}
}
