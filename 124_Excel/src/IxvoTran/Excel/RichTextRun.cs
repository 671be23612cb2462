/*
 * Extends Text with optional run formatting, compares runs by formatting and then by the base
 * text, and writes a run element holding the formatting followed by the text.
 */
namespace IxvoTran.Excel
{
	public class RichTextRun : Text
	{
		public RunProperties RunProperties
		{
			get { return runProperties; }
			set { runProperties = value; }
		}

		private RunProperties runProperties;

		public RichTextRun()
		{
		}

		public override int GetHashCode()
		{
			// Only the formatting is hashed when present, so runs with equal formatting but
			// different text share a hash and are told apart by Equals.
			if (RunProperties != null)
				return RunProperties.GetHashCode();
			else return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			RichTextRun run = obj as RichTextRun;
			if (run == null) return false;

			if (RunProperties == null)
			{
				if (run.RunProperties != null) return false;
			} 
			else
			{
				if (run.RunProperties == null) return false;
				if (!RunProperties.Equals(run.RunProperties)) return false;
			}

			return base.Equals(obj);
		}

		internal override System.Xml.Linq.XElement Save(System.Xml.Linq.XElement si, SerializationContext xmlns)
		{
			return Save(si, XmlNamespaces.Main + "r", xmlns);
		}

		/// <summary>
		/// Formatting is serialized into r before base.Save appends the t element, so the
		/// properties precede the text; r is then added to si and returned.
		/// </summary>
		internal override System.Xml.Linq.XElement Save(System.Xml.Linq.XElement si, System.Xml.Linq.XName localname, SerializationContext xmlns)
		{
			System.Xml.Linq.XElement r = new System.Xml.Linq.XElement(localname);

			// run properties
			if (RunProperties != null)
				RunProperties.Serialize(r, xmlns);

			// base has wrapper element "t"
			base.Save(r, XmlNamespaces.Main + "t", xmlns);

			si.Add(r);
			return r;
		}
	}
}
