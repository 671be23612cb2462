using System.Collections;
using System.ComponentModel;
using System.Text;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Collection of strings.
	/// </summary>
	[
	TypeConverterAttribute(typeof(IxvoTran.Charting.Design.StringCollectionConverter)),
#if !MAUI && !XAMARIN
	EditorAttribute(typeof(IxvoTran.Charting.Design.NoEditor), typeof(System.Drawing.Design.UITypeEditor))
#endif
	]
	public class StringCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Holds strings in one list. The type converter and editor attributes set how the designer
		/// shows it.
		/// </summary>
		public StringCollection()
		{
		}

		public StringCollection(string[] values)
		{
			InnerList.AddRange(values);
		}

		public StringCollection(string representation)
		{
			if(!string.IsNullOrEmpty(representation))
			{
                // The items are split on ','; the one space that ToString writes after each ','
                // is dropped from every item after the first.
                string[] list = representation.Split(',');
                for (int i = 0; i < list.Length; i++)
                    InnerList.Add(i > 0 && list[i].Length > 0 && list[i][0] == ' ' ? list[i].Substring(1) : list[i]);
			}
		}

		public StringCollection(ICollection values)
		{
			if(values != null)
				InnerList.AddRange(values);
		}

		/// <summary>
		/// Returns true when the lists differ, and false when they match. Each element of values is
		/// compared as the result of its ToString.
		/// </summary>
		public bool Compare(IList values)
		{
			if(InnerList.Count != values.Count)
				return true;

			for(int i = 0; i < InnerList.Count; i++)
			{
				string v = values[i].ToString();
				if(!v.Equals(this[i]))
					return true;
			}
			return false;
		}
		
		public int Add(string value)
		{
			return InnerList.Add(value);
		}

		public void Remove(string value)
		{
			InnerList.Remove(value);
		}

		public void RemoveAt(int index)
		{
			InnerList.RemoveAt(index);
		}
		
		public bool Contains(string value)
		{
			return InnerList.Contains(value);
		}

		public int IndexOf(string value)
		{
			return InnerList.IndexOf(value);
		}

		public void Insert(int index, string value)
		{
			InnerList.Insert(index, value);
		}

		public string[] GetValues()
		{
			string[] tmp = new string[InnerList.Count];
			int j = 0;
			// Throws if InnerList holds anything other than a string. Null entries pass through.
			foreach(string s in InnerList)
				tmp[j++] = s;

			return tmp;
		}

		public override string ToString()
		{
			StringBuilder res = new StringBuilder();

			for(int i = 0; i < InnerList.Count - 1; i++)
				res.Append(InnerList[i]).Append(", ");
			
			if(InnerList.Count > 0)
				res.Append(InnerList[InnerList.Count - 1]);
	
			return res.ToString();
		}
		
		#region properties

		public string this[int index]
		{
			get {return InnerList[index] as string;}
			set {InnerList[index] = value;}
		}

		#endregion

	}
}
