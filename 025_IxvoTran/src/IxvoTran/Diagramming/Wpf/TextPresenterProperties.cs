/*
 * Holds a presenter's stored property values as an untyped object array.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	internal class TextPresenterProperties
	{
		internal object[] propertyValues;
	}
}
