using System;
using System.Windows;
using System.Windows.Controls;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// Represents an oval gauge or scale which consists of a single axis.
	/// </summary>
	public class OvalGauge : ItemsControl
	{
		#region Fields

		/// <summary>
		/// Cached type used as the default style key.
		/// </summary>
		static Type typeOfThis = typeof(OvalGauge);

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs an OvalGauge control.
		/// </summary>
		public OvalGauge()
		{
			// Makes the control pick up its default template from the style keyed by this type.
			DefaultStyleKey = typeOfThis;
		}

		#endregion
	}
}
