using System;
using System.Xml.Linq;

namespace IxvoTran.Excel
{
	/// <summary>
	/// Represents a string within a style element or a cell element with some optional
	/// formatting.
	/// </summary>
	public class Text
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Text"/> class.
		/// </summary>
		public Text()
		{
		}

		/// <summary>
		/// Returns a string that represents the current <see cref="Text"/> object.
		/// </summary>
		public override string ToString()
		{
			if (Value == null)
				return "";

			return Value;
		}

		/// <summary>
		/// <para>
		/// Returns the hash code for this <see cref="Text"/> instance.
		/// </para>
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
			// Two texts with equal values hash the same, which matches Equals; a null value
			// hashes to zero.
			if (Value != null)
				return Value.GetHashCode();

			return 0;
		}

		/// <summary>
		/// <para>
		/// Determines whether the specified <see cref="Text"/> object is equal to the
		/// current <see cref="Text"/> instance.
		/// </para>
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Text"/> instance to compare with the current instance.
		/// </param>
		/// <returns>
		/// <strong>true</strong> if the specified object is equal to the
		/// current object; otherwise, <strong>false</strong>.
		/// </returns>
		public override bool Equals(object obj)
		{
			var sharedString = obj as Text;
			if (sharedString == null)
				return false;

			return this.Value == sharedString.Value;
		}

		#region SaveData
		internal virtual XElement Save(XElement parent, SerializationContext context)
		{
			return Save(parent, XmlNamespaces.Main + "t", context);
		}

		internal virtual XElement Save(XElement parent, XName name, SerializationContext context)
		{
			XElement xt = new XElement(name, Value);

			if (Value != null)
			{
				// Leading or trailing whitespace would be dropped by a reader unless
				// xml:space="preserve" is set.
				if (Value.Trim() != Value)
				{
					xt.Add(new XAttribute(XNamespace.Xml + "space", "preserve"));
				}
			}
			
			parent.Add(xt);
			return xt;
		}
		#endregion

		private string text;
		/// <summary>
		/// Gets or sets the value of the text.
		/// </summary>
		public string Value { get { return text; } set { text = value; } }
	}
}
