/*
 * Defines four item states; their default underlying values run from 0 (First) to 3 (Fourth).
 */
using System.Windows;

namespace IxvoTran.UI.Wpf
{
	internal enum ItemState { First, Second, Third, Fourth }
}
