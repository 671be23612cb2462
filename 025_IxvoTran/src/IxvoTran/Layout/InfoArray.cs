/*
 * Holds a list of layout items and derives one enclosing rectangle from them, recomputed on every
 * read of Bounds or Center. Items may be Rect values, INode objects (through their Bounds) or
 * nested InfoArrays, so a nested array is measured by recursing through its own GetBounds.
 */
using System;
using System.Collections;

namespace IxvoTran.Layout
{
	//Structure for storing aligned arrays of elements
	internal class InfoArray
	{
		private ArrayList list = null;
		public  InfoArray()
		{
			list = new ArrayList();
		}
		public System.Windows.Rect GetBounds()
		{
			// Min and max are seeded from the first item so the result does not stretch to the
			// origin; e.g. a single Rect(10,20,5,5) yields Rect(10,20,5,5). An empty list skips
			// the seeding and the loop, so it yields Rect(0,0,0,0), not Rect.Empty.
			double maxX = 0, maxY = 0, minX = 0, minY = 0;
			System.Windows.Rect rect;
			if(InfoArrayList.Count > 0)
			{
				Object obj = InfoArrayList[0];
				if(!(obj is System.Windows.Rect) && !(obj is InfoArray) && !(obj is System.Windows.Rect) && !(obj is INode))
					return System.Windows.Rect.Empty;
				if(obj is INode)
					rect = (obj as INode).Bounds;
				else if(obj is InfoArray)
					rect = (obj as InfoArray).Bounds;
				else if(obj is System.Windows.Rect)
					rect = (System.Windows.Rect)obj;
				else if(obj is System.Windows.Rect)
					rect = (System.Windows.Rect)obj;
				else
					return System.Windows.Rect.Empty;
				maxX = rect.Right;
				maxY = rect.Bottom;
				minX = rect.Left;
				minY = rect.Top;
			}
			for(int i = 0; i < InfoArrayList.Count; i++)
			{
				Object obj = InfoArrayList[i];
				// Any item of an unsupported type makes the whole result Rect.Empty, even if
				// earlier items were valid.
				if(!(obj is System.Windows.Rect) && !(obj is InfoArray) && !(obj is System.Windows.Rect) && !(obj is INode))
					return System.Windows.Rect.Empty;
				if(obj is INode)
					rect = (obj as INode).Bounds;
				else if(obj is InfoArray)
					rect = (obj as InfoArray).Bounds;
				else if(obj is System.Windows.Rect)
					rect = (System.Windows.Rect)obj;
				else if(obj is System.Windows.Rect)
					rect = (System.Windows.Rect)obj;
				else
					return System.Windows.Rect.Empty;

				if(maxX < rect.Right)
					maxX = rect.Right;
				if(maxY < rect.Bottom)
					maxY = rect.Bottom;
				if(minX > rect.Left)
					minX = rect.Left;
				if(minY > rect.Top)
					minY = rect.Top;
			}
			return new System.Windows.Rect(minX, minY, Math.Abs(maxX - minX), Math.Abs(maxY - minY));
		}
		//Access methods
		public ArrayList InfoArrayList
		{
			get
			{
				return list;
			}
			set
			{
				list = value;
			}
		}
		public System.Windows.Rect Bounds
		{
			get
			{
				return GetBounds();
			}
		}
		public System.Windows.Point Center
		{
			get
			{
				// Each read calls GetBounds again, so the center follows later changes to
				// InfoArrayList.
				System.Windows.Rect rect = Bounds;
				return new System.Windows.Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
			}
		}
	};
}
