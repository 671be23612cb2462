/*
 * Holds two settable per-link values: a length that starts at 60 and a crossing count that starts
 * at zero.
 */
namespace IxvoTran.Layout
{
	internal class LinkState
	{
		private double length = 60.0d;
		private int crossings;

		public double Length
		{
			get
			{
				return length;
			}
			
			set
			{
				length = value;
			}
		}


		public int Crossings
		{
			get
			{
				return crossings;
			}
			
			set
			{
				crossings = value;
			}
		}

	}
}
