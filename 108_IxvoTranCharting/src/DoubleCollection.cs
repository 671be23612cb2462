/*
 * Holds an ordered list of double values in CollectionBase's InnerList. The attributes make
 * designers use DoubleCollectionConverter for text and NoEditor to suppress the dialog editor. The
 * list can be built from an array, from any ICollection (each element is read through its ToString
 * text), or from a comma-separated string. ToString writes the values back with
 * Convert.FromDouble, joined by Res.ORIG_STRING3.
 */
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
	[TypeConverter(typeof(DoubleCollectionConverter))]
	[Editor(typeof(NoEditor), typeof(UITypeEditor))]
	public class DoubleCollection : CollectionBase
	{
		public DoubleCollection()
		{
		}

		public DoubleCollection(double[] values)
		{
			InnerList.AddRange(values);
		}

		public DoubleCollection(ICollection values)
		{
			if (values != null)
			{
                TypeConverter cnv = TypeDescriptor.GetConverter(typeof(double));
				object[] vals = new object[values.Count];

				int idx = 0;
				foreach (object o in values)
				{
                    vals[idx] = Convert.ToDouble(o.ToString());
					idx++;
				}

				InnerList.AddRange(vals);
			}
		}

		public DoubleCollection(string representation)
		{
			if (!String.IsNullOrEmpty(representation))
			{
				// For "1.5,,2" the pieces are "1.5", "" and "2"; the empty piece is skipped, so
				// two values are added.
				string[] rep = representation.Split(',');
								
				foreach(string r in rep)
                    if (r.Length > 0)
                        InnerList.Add(Convert.ToDouble(r));
			}
		}

		/// <summary>
		/// Returns true when the lists differ, either in count or in the first unequal element, and
		/// false when they match. Elements of values must be boxed doubles for the cast.
		/// </summary>
		public bool Compare(IList values)
		{
			if (values.Count != InnerList.Count)
				return true;

			for (int i = 0; i < InnerList.Count; i++)
			{
				if (!(((double)values[i]).Equals(((double)this[i]))))
					return true;
			}

			return false;

		}

		public int Add(double value)
		{
			return InnerList.Add(value);
		}

		/// <summary>
		/// Removes only the first equal value and does nothing if the value is absent.
		/// </summary>
		public void Remove(double value)
		{
			InnerList.Remove(value);
		}

		public void RemoveAt(int index)
		{
			InnerList.RemoveAt(index);
		}

		public bool Contains(double value)
		{
			return InnerList.Contains(value);
		}

		public int IndexOf(double value)
		{
			return InnerList.IndexOf(value);
		}

		public void Insert(int index, double value)
		{
			InnerList.Insert(index, value);
		}

        /// <summary>
        /// Returns a separate array, so changes to it do not affect the collection.
        /// </summary>
        public double[] GetValues()
        {
            double[] vals = new double[InnerList.Count];

            int idx = 0;
            foreach (double d in InnerList)
                vals[idx++] = d;
            return vals;
        }

        public override string ToString()
        {
            StringBuilder rep = new StringBuilder();

            // The separator goes only between items: three values give v0 sep v1 sep v2, and an
            // empty list gives "".
            for (int i = 0; i < InnerList.Count - 1; i++)
            {
                rep.Append(Convert.FromDouble((double)InnerList[i]));
                rep.Append(Res.ORIG_STRING3);
            }

            if (InnerList.Count > 0)
                rep.Append(Convert.FromDouble((double)InnerList[
                    InnerList.Count - 1]));

            return rep.ToString();
        }

        public double this[int index]
        {
            get
            {
                return (double)InnerList[index];
            }
            set
            {
                InnerList[index] = value;
            }
        }
	}
}
