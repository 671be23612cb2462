/*
 * Gives named values, with a separate check for whether a name has one.
 */
using System.Windows;
using IxvoTran.Scripting;
using IxvoTran.Reporting;
using IxvoTran.Reporting.Wpf;
namespace A
{
	internal interface IValueProvider
	{
		bool HasValue(string name);
		object GetValue(string name);
	}
}
