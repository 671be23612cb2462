using System.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Represents the settings for the major tick marks on the scale.
	/// Major ticks are bigger, bolder, with a label text. Minor ticks
	/// can be set between them. Both can have different tick shapes.
	/// </summary>
	public class MajorTickSettings : TickSettings
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MajorTickSettings"/> class.
		/// </summary>
		public MajorTickSettings()
		{
		}

		/// <summary>
		/// Gets the type of the tick.
		/// </summary>
		/// <value>The type of the tick.</value>
		public override TickType TickType
		{
			get
			{
				return TickType.Major;
			}
		}

		#region Defaults

		/// <summary>
		/// Major defaults: 10 labelled, bold triangle ticks, sized at 10% of the scale's short
		/// side.
		/// </summary>
		internal override int DefaultCount
		{
			get { return 10; }
		}

		internal override Length DefaultTickWidth
		{
			get { return new Length(10, LengthType.Relative); }
		}

		internal override Length DefaultTickHeight
		{
			get { return new Length(10, LengthType.Relative); }
		}

		internal override bool DefaultShowTicks
		{
			get { return true; }
		}

		internal override bool DefaultShowLabels
		{
			get { return true; }
		}

		internal override Length DefaultFontSize
		{
			get { return new Length(16, LengthType.Relative); }
		}

		internal override FontStyle DefaultFontStyle
		{
			get { return FontStyle.Bold; }
		}

		internal override TickShape DefaultTickShape
		{
			get { return TickShape.Triangle; }
		}

		#endregion Defaults
	}
}
