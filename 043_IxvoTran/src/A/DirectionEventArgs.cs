/*
 * Event data carrying one TOV value, which can still be replaced after construction.
 */
using System;
using System.Windows;

namespace A
{
	internal class DirectionEventArgs : EventArgs
	{
		public DirectionEventArgs(TOV direction)
		{
			this.direction = direction;
		}

		public TOV Direction
        {
			get { return direction; }
			set { direction = value; }
        }

		TOV direction;
	}
}
