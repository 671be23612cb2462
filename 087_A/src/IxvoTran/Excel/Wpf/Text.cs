using System;
using System.Xml.Linq;

namespace IxvoTran.Excel.Wpf
{
	public class Text
	{
		public Text() { }

		public override string ToString()
		{
			if (Value == null)
				return "";
			return Value;
		}

		/// <summary>
		/// Equal values give equal hashes; a null Value hashes to zero, consistent with Equals,
		/// which treats two null-valued texts as equal.
		/// </summary>
		public override int GetHashCode()
		{
			if (this.Value != null)
				return this.Value.GetHashCode();
			return 0;
		}

		public override bool Equals(object obj)
		{
			Text text = obj as Text;
			if (text == null)
				return false;

			return this.Value == text.Value;
		}

		#region internal

		internal virtual XElement AppendXml(XElement root, WriteContext sc)
		{
			return AppendXml(root, XmlNamespaces.Main + "t", sc);
		}

		internal virtual XElement AppendXml(XElement root, XName tag, WriteContext sc)
		{
			XElement t = new XElement(tag, Value);
			// Leading or trailing whitespace needs xml:space="preserve" or readers may trim it; "a
			// " gets the attribute, "a" does not.
			if (Value != null)
				if (Value.Trim() != Value)
					t.Add(new XAttribute(XNamespace.Xml + "space", "preserve"));
			root.Add(t);
			return t;
		}

		#endregion

		public string Value { get; set; }
	}
}
