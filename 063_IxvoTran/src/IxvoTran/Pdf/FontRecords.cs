using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace IxvoTran.Pdf
{
	/// <summary>
	/// Font information, from static xml version of the .Afm / .Pfm file
	/// </summary>
	[XmlRootAttribute("FontRecords")]
	public class FontRecords
	{
		/// <summary>
		/// List of FontRecord
		/// </summary>
		[XmlArray("FontRecord"),XmlArrayItem("FontRecord",typeof(FontRecord)),
		]
		public ArrayList recs;
		/// <summary>
		/// Keyed by FontName. AddItem and ReIndex throw ArgumentException on a name already
		/// present.
		/// </summary>
		private readonly Dictionary<string, FontRecord> ck = new Dictionary<string,FontRecord>();
	
		/// <summary>
		/// Font information, for use while deserialize Font.xml
		/// </summary>
		public FontRecords()
		{
			recs=new ArrayList() ;
		}
		/// <summary>
		/// Add FontRecord - used while deserialize Font.xml
		/// </summary>
		/// <param name="record"></param>
		/// <returns></returns>
		public int AddItem(FontRecord record)
		{
			int result=recs.Add(record); 
			ck.Add(record.FontName, record);
			return result;
		}

		/// <summary>
		/// Index by Font Name
		/// </summary>
		public FontRecord this[string FontName]
		{
			// Unknown names fall back to Helvetica, which must be indexed or this throws
			// KeyNotFoundException.
			get
			{
				FontRecord fr = null;
				if (!ck.TryGetValue(FontName, out fr))
					fr = ck["Helvetica"];
				return fr;
			}
		}

		/// <summary>
		/// Rebuild index of FontRecords
		/// </summary>
		public void ReIndex()
		{
			// Needed when recs was filled without AddItem; non-FontRecord items are skipped.
			foreach(Object fontRecord in recs)
				if (fontRecord is FontRecord)
					ck.Add((fontRecord as FontRecord).FontName, fontRecord as FontRecord); 
		}
	}//FontRecords
}
