using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;


namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A list of PointF values that can be copied, reversed, sorted and written to or read from a
	/// binary stream through IPersists.
	/// </summary>
	public class PointCollection : CollectionBase,IPersists
	{	
		/// <summary>
		/// Fills the list with size points at the origin, so indexes 0 to size-1 can be set
		/// directly; zero or a negative size gives an empty list.
		/// </summary>
		public PointCollection (int size)
		{
			InnerList.Clear();
			for (int i = 0; i < size; i ++)
			{
                InnerList.Add(new PointF(0,0));
			}
		}

		public PointCollection (IEnumerable<PointF> points)
		{
			InnerList.Clear ();
			foreach (PointF point in points)
				InnerList.Add (point);
		}


		#region IPersists Members

		/// <summary>
		/// The explicit IPersists members only forward to the internal virtuals, so subclasses
		/// change persistence by overriding those.
		/// </summary>
		int IPersists.GetClassId ()
		{
			return this.GetClassId ();
		}

		void IPersists.SaveTo (BinaryWriter writer, PersistContext context)
		{
			this.SaveTo (writer, context);
		}

		void IPersists.LoadFrom (BinaryReader reader, PersistContext context)
		{
			this.LoadFrom (reader, context);
		}

		void IPersists.SetReference (int id, object target, PersistContext context)
		{
			this.SetReference (id, target);
		}

		#endregion

		/// <summary>
		/// Identifies this class in a persisted stream; subclasses return their own id.
		/// </summary>
		internal virtual int GetClassId ()
		{
			return 15;
		}

		/// <summary>
		/// Format: an Int32 count, then X and Y of each point as doubles, 16 bytes per point; 3
		/// points take 4 + 48 = 52 bytes.
		/// </summary>
		internal virtual void SaveTo (BinaryWriter writer, PersistContext context)
		{
			writer.Write (List.Count);
			for (int i = 0; i < List.Count; i ++)
			{
                writer.Write((double)this[i].X);
                writer.Write((double)this[i].Y);
			}
		}

		/// <summary>
		/// Appends to whatever is already in the list rather than replacing it, and must read
		/// exactly the layout SaveTo writes.
		/// </summary>
		internal virtual void LoadFrom (BinaryReader reader, PersistContext context)
		{
			int size = reader.ReadInt32 ();
			// A negative count throws here, before any point is read.
			InnerList.Capacity = InnerList.Count + size;
			for (int i = 0; i < size; i ++)
			{
                // Values were saved as doubles from floats, so narrowing back returns the saved
                // floats unchanged.
                float x = (float)reader.ReadDouble();
                float y = (float)reader.ReadDouble();
				InnerList.Add(new PointF(x, y));
			}
		}

		internal virtual void SetReference (int id, object target)
		{
		}

		/// <summary>
		/// PointF is a value type, so the copy shares nothing with this collection.
		/// </summary>
		public PointCollection Clone()
		{
			PointCollection pc = new PointCollection(0);
            foreach (PointF pt in InnerList)
			{
				pc.Add(pt);
			}
			return pc;
		}


        /// <summary>
        /// Sorts in place without going through List, so CollectionBase's change hooks are not
        /// raised.
        /// </summary>
        internal void Sort(IComparer comparer)
        {
            InnerList.Sort(comparer);
        }


		#region Manipulations

		/// <summary>
		/// Adds a new point at the end of the collection
		/// </summary>
		/// <param name="point">Point to add</param>
		public void Add(PointF point)
		{			
			List.Add(point);
		}


		/// <summary>
		/// Appends the specified collection
		/// </summary>
		/// <param name="c">Collection to be appended</param>
		public void AddRange (ICollection c)
		{
			// Goes to InnerList directly, so elements are neither type-checked nor reported to the
			// change hooks; a non-PointF element makes the indexer throw on cast later.
			InnerList.AddRange (c);
		}


		/// <summary>
		/// Inserts a new point at the specified position
		/// </summary>
		/// <param name="index">Index of the new point</param>
		/// <param name="point">Point to insert</param>
		public void Insert(int index, PointF point)
		{
			List.Insert(index, point);
		}


		/// <summary>
		/// Returns the point at the specified index
		/// </summary>
		/// <param name="index">Point index</param>
		/// <returns>Point instance</returns>
		public PointF GetAt(int index)
		{
			// Past the end yields the origin rather than throwing; a negative index still throws.
			if(index >= Count)
			{
				return new PointF(0,0);
			}
            return (PointF)List[index];
		}

		/// <summary>
		/// Sets a new value for the point at the specified index
		/// </summary>
		/// <param name="index">Point index</param>
		/// <param name="point">Point value to set</param>
		public void SetAt(int index, PointF point)
		{
			List[index] = point;
		}

		/// <summary>
		/// Remove a point from the collection
		/// </summary>
		/// <param name="point">Point to remove</param>
		public void Remove(PointF point)
		{
			// Matches by value equality and removes only the first equal point; does nothing if
			// none is found.
			List.Remove(point);
		}


		/// <summary>
		/// Remove all points from the collection
		/// </summary>
		public void Clear()
		{
			List.Clear();
		}


		/// <summary>
		/// Gets the collection items as an array.
		/// </summary>
		/// <returns>The point list as an array</returns>
		public PointF[] GetArray()
		{
			PointF[] points = new PointF[Count];
			for (int i = 0; i < Count; i ++)
			{
				points[i] = this[i];
			}
			return points;
		}


		/// <summary>
		/// Returns a new PointCollection instance with the 
		/// points in the opposite order
		/// </summary>
		/// <returns>
		/// The collection with the items in reverse order.
		/// </returns>
		public PointCollection Reverse()
		{
			// Works on a copy, so this collection keeps its order.
			PointF[] points = GetArray();
			Array.Reverse(points);
			return new PointCollection(points);
		}

		/// <summary>
		/// Returns a new PointCollection without the redundant points of this one: points equal
		/// to the one before them, and inner points that lie on the straight line between their
		/// neighbours. The first and the last point are always kept. Written from its caller
		/// LinkSpreader, which simplifies a spread route before giving it to a Bézier link.
		/// </summary>
		public PointCollection Optimize()
		{
			List<PointF> result = new List<PointF>();
			for (int i = 0; i < Count; i++)
			{
				PointF p = this[i];
				if (result.Count > 0 && Math.Abs(result[result.Count - 1].X - p.X) < 0.0001f &&
					Math.Abs(result[result.Count - 1].Y - p.Y) < 0.0001f && i < Count - 1)
					continue;
				// Drops the previous point when it lies on the line from the one before it to p.
				if (result.Count >= 2)
				{
					PointF a = result[result.Count - 2], b = result[result.Count - 1];
					float cross = (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X);
					float dot = (b.X - a.X) * (p.X - b.X) + (b.Y - a.Y) * (p.Y - b.Y);
					if (Math.Abs(cross) < 0.0001f && dot >= 0)
						result.RemoveAt(result.Count - 1);
				}
				result.Add(p);
			}
			return new PointCollection(result);
		}

		#endregion

		#region Indexer

        public PointF this[int index]
		{
			get
			{
				return (PointF)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		#endregion
	}
}
