using System.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Represents the settings for the middle tick marks on the scale: a level between the major
	/// and the minor ticks, which then stand between the middle ones.
	/// </summary>
	public class MiddleTickSettings : TickSettings
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MiddleTickSettings"/> class.
		/// </summary>
		public MiddleTickSettings()
		{
		}

		/// <summary>
		/// Gets the type of the tick.
		/// </summary>
		/// <value>Middle</value>
		public override TickType TickType
		{
			get
			{
				return TickType.Middle;
			}
		}

		#region Defaults

		/// <summary>
		/// Middle defaults: one interval between two major ticks, so none stand there until Count
		/// or Step is set and the minor ticks divide the major intervals; when set, shown
		/// rectangles without labels, sized between the major and the minor ticks.
		/// </summary>
		internal override int DefaultCount
		{
			get { return 1; }
		}

		internal override Length DefaultTickWidth
		{
			get { return new Length(5, LengthType.Relative); }
		}

		internal override Length DefaultTickHeight
		{
			get { return new Length(5, LengthType.Relative); }
		}

		internal override bool DefaultShowTicks
		{
			get { return true; }
		}

		internal override bool DefaultShowLabels
		{
			get { return false; }
		}

		internal override Length DefaultFontSize
		{
			get { return new Length(12, LengthType.Relative); }
		}

		internal override FontStyle DefaultFontStyle
		{
			get { return FontStyle.Regular; }
		}

		internal override TickShape DefaultTickShape
		{
			get { return TickShape.Rectangle; }
		}

		#endregion Defaults
	}
}
