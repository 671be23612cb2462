/*
 * Holds optional hidden and locked flags for cell protection, compares them by value, and writes a
 * protection element whose attributes appear only for flags that are set.
 */
namespace IxvoTran.Excel
{
    public class ProtectionProperties
    {
		public bool? Hidden
		{
			get { return hidden; }
			set { hidden = value; }
		}

		private bool? hidden;

		public bool? Locked
		{
			get { return locked; }
			set { locked = value; }
		}

		private bool? locked;


		public ProtectionProperties()
		{
		}

		public override int GetHashCode()
		{
			// Unset and false both hash to 0, and true hashes to 1. Shifting Locked keeps the two
			// flags apart, so Hidden true alone gives 1 and Locked true alone gives 2.
			return Hidden.GetHashCode() ^ (Locked.GetHashCode() << 1);
		}

		public override bool Equals(object obj)
		{
			ProtectionProperties prop = obj as ProtectionProperties;
			if (prop == null) return false;

			return prop.Hidden == this.Hidden &&
				prop.Locked == this.Locked;
		}

		internal System.Xml.Linq.XElement ToXml(System.Xml.Linq.XElement cellXfs, SerializationContext xmlns)
		{
			return ToXml(cellXfs, XmlNamespaces.Main + "protection", xmlns);
		}

		internal System.Xml.Linq.XElement ToXml(System.Xml.Linq.XElement cellXfs, System.Xml.Linq.XName localName, SerializationContext xmlns)
		{
			System.Xml.Linq.XElement prot = new System.Xml.Linq.XElement(localName);

			if (Hidden != null)
			{
				prot.Add(new System.Xml.Linq.XAttribute("hidden", Hidden));
			}
			if (Locked != null)
			{
				prot.Add(new System.Xml.Linq.XAttribute("locked", Locked));
			}

			cellXfs.Add(prot);

			return prot;
		}
    }
}
