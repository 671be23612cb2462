/*
 * Sends a pen to the client as a dictionary holding only its color, converted to a string by
 * ConverterUtils; no other pen property is written. Deserialize returns null, so pens are never
 * read back.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Drawing;
using System.Web.Script.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;

namespace IxvoTran.Diagramming.WebForms
{
	public class PenConverter : JavaScriptConverter
	{
		
		public override IEnumerable<Type> SupportedTypes
		{
            get
			{
                return new List<Type>(new Type[] { typeof(IxvoTran.Drawing.Pen), typeof(IDictionary<string, object>) });
            }
		}
		
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {	
			// pen is not deserialized
			return null;
		}
		
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer) 
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			
			IxvoTran.Drawing.Pen p = (IxvoTran.Drawing.Pen)obj;
			
			// The color string uses the same form as the colors in the other converters.
			result.Add("Color", ConverterUtils.ColorToString(p.Color));
						
			return result;
		}
	}
}
