using System.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Represents the settings for the minor tick marks on the scale.
	/// Major ticks are bigger, bolder, with a label text. Minor ticks
	/// can be set between them. Both can have different tick shapes.
	/// </summary>
	public class MinorTickSettings : TickSettings
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MinorTickSettings"/> class.
		/// </summary>
		public MinorTickSettings()
		{
		}

		/// <summary>
		/// Gets the type of the tick.
		/// </summary>
		/// <value>Minor</value>
		public override TickType TickType
		{
			get
			{
				return TickType.Minor;
			}
		}

		#region Defaults

		/// <summary>
		/// Minor defaults: 2 between major ticks, hidden, without labels, small ellipses.
		/// </summary>
		internal override int DefaultCount
		{
			get { return 2; }
		}

		internal override Length DefaultTickWidth
		{
			get { return new Length(2, LengthType.Relative); }
		}

		internal override Length DefaultTickHeight
		{
			get { return new Length(2, LengthType.Relative); }
		}

		internal override bool DefaultShowTicks
		{
			get { return false; }
		}

		internal override bool DefaultShowLabels
		{
			get { return false; }
		}

		internal override Length DefaultFontSize
		{
			get { return new Length(8, LengthType.Relative); }
		}

		internal override FontStyle DefaultFontStyle
		{
			get { return FontStyle.Regular; }
		}

		internal override TickShape DefaultTickShape
		{
			get { return TickShape.Ellipse; }
		}

		#endregion Defaults
	}
}
