using System;
using System.Collections;
using System.Text;
using IxvoTran.Charting.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;



namespace IxvoTran.Charting
{
    /// <summary>
	/// Defines a collection of shape elements.
    /// </summary>
	[Serializable]
	[TypeConverter(typeof(ShapeCollectionConverter))]
	[Editor(typeof(ShapeCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class ShapeCollection : ICollection, IList, ICloneable
	{
		/// <summary>
		/// This holds the backing list. When the IList constructor is used, the list passed in is
		/// shared, not copied.
		/// </summary>
		private IList List;

        /// <summary>
        /// Constructs a shape collection instance.
        /// </summary>
		public ShapeCollection()
		{
			List = new ArrayList();
		}
		
        /// <summary>
        /// Constructs a shape collection instance using the specified list.
        /// </summary>
		public ShapeCollection(IList values)
		{
			List = values;
		}

		/// <summary>
        /// Constructs a shape collections instance using the specified string.
		/// </summary>
		public ShapeCollection(string representation)
		{
			List = new System.Collections.ArrayList();
			string[] rep = representation.Split(',');
						
			foreach(string r in rep)
				List.Add(StringToShape(r));
		}

		/// <summary>
		/// Joins the shape names with the separator and puts no separator after the last item. An
		/// empty list gives "".
		/// </summary>
		internal string ConvertToString()
		{
			StringBuilder rep = new StringBuilder();
			
			// Every item except the last is followed by a separator. The last item is appended on
			// its own below.
			for (int i = 0; i < List.Count - 1; i++)
			{
				string s = ShapeToString((Shape)List[i]);

				if (s.Length > 0)
				{
					rep.Append(s);
                    rep.Append(Res.ORIG_STRING3);
				}
			}

            if (List.Count > 0)
            {
                string s = ShapeToString((Shape)List[List.Count - 1]);
                if (s.Length > 0)
                {
                    rep.Append(s);
                }
            }

			return rep.ToString();
		}

		/// <summary>
		/// Replaces the current contents in place, which keeps the same backing list. Parsing
		/// follows the string constructor, with unknown tokens becoming Circle.
		/// </summary>
		internal void ConvertToList(string value)
		{
			string[] rep = value.Split(',');	
			List.Clear();

			foreach (string s in rep)
				List.Add(StringToShape(s));
		}

		/// <summary>
		/// Returns a copy of this collection.
		/// </summary>
		public object Clone()
		{
			// The copy always gets its own ArrayList, so later edits to the original do not affect
			// it.
			ShapeCollection copy = new ShapeCollection(new System.Collections.ArrayList());

			foreach (Shape sh in this)
				copy.Add(sh);

			return copy;
		}

        /// <summary>
        /// Appends a shape type to the collection.
        /// </summary>
		public int Add(Shape value)
		{
			return List.Add(value);
		}

        /// <summary>
        /// Removes a shape from the collection.
        /// </summary>
        public void Remove(Shape value)
        {
            List.Remove(value);
        }

		/// <summary>
		/// The untyped members accept any object. Typed reads such as the indexer and GetValues
		/// cast to Shape and throw if a non-Shape was added this way.
		/// </summary>
		int IList.Add(object value)
		{
            return List.Add(value);
		}

		bool IList.Contains(object value)
		{
			return List.Contains(value);
		}

		void IList.Clear()
		{
			List.Clear();
		}

        int IList.IndexOf(object value)
        {
            return List.IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            List.Insert(index, value);
        }
        
        void IList.Remove(object value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Removes the specified shape at a given position from the collection.
        /// </summary>
		public void RemoveAt(int index)
		{
			List.RemoveAt(index);
		}
		
        object IList.this[int index]
		{
			get
			{
                return List[index];
			}
			set
			{
                List[index] = value;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return false;
			}
		}
		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

        /// <summary>
        /// Returns a value indicating whether a given shape is part of the collection.
        /// </summary>
        public bool Contains(Shape value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Returns the index of a given shape in the collection.
        /// </summary>
        public int IndexOf(Shape value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Inserts a given shape at a specified position in the collection.
        /// </summary>
        public void Insert(int index, Shape value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Returns an array containing all shape values in the collection.
        /// </summary>
        public Shape[] GetValues()
        {
            Shape[] vals = new Shape[List.Count];

            int idx = 0;
            foreach (Shape s in List)
                vals[idx++] = s;
            return vals;
        }

		private string ShapeToString(Shape s)
		{
			switch (s)
			{
				case Shape.Circle:
                    return Res.STRING33;
				case Shape.Rhombus:
                    return Res.STRING34;
				case Shape.Square:
                    return Res.STRING35;
				case Shape.Triangle:
                    return Res.STRING36;
				// Unknown enum values are written as Circle's name, which matches how
				// StringToShape maps unknown text back to Circle.
				default:
                    return Res.STRING33;
			}
		}

		/// <summary>
		/// Matching is exact and case-sensitive, and spaces are not trimmed, so " Square" parses as
		/// Circle.
		/// </summary>
		private Shape StringToShape(string r)
		{
            if (r.Equals(Res.STRING33))
				return Shape.Circle;
            if (r.Equals(Res.STRING35))
				return Shape.Square;
            if (r.Equals(Res.STRING34))
				return Shape.Rhombus;
            if (r.Equals(Res.STRING36))
				return Shape.Triangle;
			return Shape.Circle;			
		}

		/// <summary>
		/// Exposes a shape element at a given position.
		/// </summary>
		public Shape this[int index]
		{
			get
			{
				return (Shape)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		public IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}

		public void CopyTo(Array array, int index)
		{
			List.CopyTo(array, index);
		}

		public int Count
		{
			get
			{
				return List.Count;
			}
		}

		public object SyncRoot
		{
			get
			{
				return List.SyncRoot;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return List.IsSynchronized;
			}
		}

		
	}
}
