using System;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Provides data used in the <see cref="IxvoTran.Gauges.Controls.GaugeControl.QueryLabelValue"/> event.
	/// </summary>
	public class QueryLabelValueEventArgs : EventArgs
	{
		private TickSettings settings;
		private float calcValue;
		private object newValue;

		/// <summary>
		/// Gets the automatically calculated label value.
		/// </summary>
		public float CalculatedLabelValue
		{
			get { return calcValue; }
			// Only the control sets these. Handlers read them.
			internal set { calcValue = value; }
		}

		/// <summary>
		/// Gets the settings for the label which value is being calculated.
		/// </summary>
		public TickSettings Settings
		{
			get { return settings; }
			internal set { settings = value; }
		}

		/// <summary>
		/// Gets and sets the new calculated label value.
		/// </summary>
		/// <remarks>
		/// Returns a <see cref="System.Single"/> object if no
		/// value is assigned to this member.
		/// </remarks>
		public object NewValue
		{
			// Null until a handler assigns it.
			get { return newValue; }
			set { newValue = value; }
		}
	}
}
