/*
 * Wraps a single background brush for a cell fill. FromStyle and ApplyTo move it between a record
 * and an IStyle, and equality treats solid brushes of the same colour as equal.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	using System;
	using System.Windows.Media;
	using IxvoTran.Spreadsheet.Wpf;

	internal class FillRecord
	{
		private Brush background;

		public FillRecord() 
		{
		}

		public Brush Background
		{
			get
			{
				return this.background;
			}
			set
			{
				this.background = value;
			}
		}

		/// <summary>
		/// A null background is skipped, so it never clears the target style's background.
		/// </summary>
		public void ApplyTo(IStyle style)
		{
			if (this.Background != null)
			{
				style.Background = this.Background;
			}
		}

		public static FillRecord FromStyle(IStyle style)
		{
			FillRecord result = new FillRecord();

			result.Background = style.Background;

			return result;
		}

		public override bool Equals(object obj)
		{
			return obj is FillRecord && this.Equals((FillRecord)obj);
		}
		
		/// <summary>
		/// Two solid brushes are equal when their alpha, red, green and blue values all match,
		/// whatever their opacity or transform. Any other pairing, solid against non-solid
		/// included, falls back to reference comparison of the brushes.
		/// </summary>
		public bool Equals(FillRecord other)
		{
			if (other.Background is SolidColorBrush)
			{
				if (this.Background is SolidColorBrush)
				{
					var brush1 = (SolidColorBrush)other.Background;
					var brush2 = (SolidColorBrush)this.Background;

					if (brush1.Color.A != brush2.Color.A
						|| brush1.Color.R != brush2.Color.R
						|| brush1.Color.G != brush2.Color.G
						|| brush1.Color.B != brush2.Color.B)
						return false;

					return true;
				}
			}

			if (other.Background != this.Background)
				return false;

			return true;
		}

		/// <summary>
		/// Solid brushes hash by colour, matching Equals. Other brushes use the brush's own hash,
		/// so two records sharing one non-solid brush hash alike, as Equals calls them equal.
		/// </summary>
		public override int GetHashCode()
		{
			if (this.Background is SolidColorBrush)
			{
				var brush = (SolidColorBrush)this.Background;

				return brush.Color.GetHashCode();
			}
			else
				return this.Background != null ? this.Background.GetHashCode() : 0;
		}
	}
}
