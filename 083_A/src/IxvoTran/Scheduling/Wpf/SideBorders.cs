using System.Windows;
using System.Windows.Controls;


namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Represents a decorator element that displays borders on its sides.
	/// </summary>
	public class SideBorders :
		ContentControl
	{
		static SideBorders()
		{
			// Without this override the control would keep the ContentControl style key, so the
			// theme style keyed on SideBorders would never be picked up.
			DefaultStyleKeyProperty.OverrideMetadata(
				typeof(SideBorders), new FrameworkPropertyMetadata(typeof(SideBorders)));
		}

		/// <summary>
		/// Creates a new <b>SideBorders</b> instance.
		/// </summary>
		public SideBorders()
		{
			// The decorator only frames content, so it is kept out of keyboard tab order.
			IsTabStop = false;
		}
	}
}
