/*
 * Compares links by a coordinate of their source node's bounds, for sorting. LOriginComparer uses
 * Y in vertical layouts and X otherwise. BOriginComparer uses the other coordinate, X in vertical
 * and Y otherwise. Equal coordinates compare as 0, so List.Sort may leave such links in any order.
 */
using System.Collections.Generic;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	internal class LOriginComparer : IComparer<GraphLink>
	{
		private Orientation field;

		public LOriginComparer(Orientation f)
		{
			field = f;
		}

		public int Compare(GraphLink a, GraphLink b)
		{
			double fst = 0;
			if (field == Orientation.Vertical)
				fst = a.mFromNode.Bounds.Y;
			else
				fst = a.mFromNode.Bounds.X;

			double snd = 0;
			if (field == Orientation.Vertical)
				snd = b.mFromNode.Bounds.Y;
			else
				snd = b.mFromNode.Bounds.X;

			if (fst < snd)
				return -1;
			if (fst > snd)
				return 1;
			return 0;
		}
	}

	internal class BOriginComparer : IComparer<GraphLink>
	{
		private Orientation field;

		public BOriginComparer(Orientation f)
		{
			field = f;
		}

		public int Compare(GraphLink a, GraphLink b)
		{
			double fst = 0;
			if (field == Orientation.Vertical)
				fst = a.mFromNode.Bounds.X;
			else
				fst = a.mFromNode.Bounds.Y;

			double snd = 0;
			if (field == Orientation.Vertical)
				snd = b.mFromNode.Bounds.X;
			else
				snd = b.mFromNode.Bounds.Y;

			if (fst < snd)
				return -1;
			if (fst > snd)
				return 1;
			return 0;
		}
	}
}
