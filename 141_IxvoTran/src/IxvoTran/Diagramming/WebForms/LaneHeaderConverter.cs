/*
 * Maps a lane header to and from a dictionary keyed by the names the client uses. Serialize emits
 * subheaders, size, resize type, title, title rotation, title color as text and style, and leaves
 * nested Header and Style values to the serializer's registered converters. Deserialize starts
 * from a default Header and overwrites only the fields whose keys are present, so a partial
 * dictionary keeps defaults for the rest.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Collections;
using System.Globalization;

using System.Drawing.Design;
using System.Drawing.Drawing2D;

using Utils = IxvoTran.Diagramming.WebForms.ConverterUtils;
using Serializers = IxvoTran.Diagramming.WebForms.SerializationUtils;

namespace IxvoTran.Diagramming.WebForms
{
    /// <summary>
    /// Converts lane Header instance to and from JSON.
    /// </summary>
    public class LaneHeaderConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(IxvoTran.Diagramming.Lanes.Header) });                
            }
        }

         public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
         {
             IxvoTran.Diagramming.Lanes.Header header = new IxvoTran.Diagramming.Lanes.Header();

             // Width and height skip the null check used for the later keys, and Convert.ToSingle
             // maps null to 0. The invariant culture makes a string such as "12.5" parse the same
             // under any server locale.
             if (dictionary.ContainsKey("width"))
                 header.Width = Convert.ToSingle(dictionary["width"], CultureInfo.InvariantCulture);
             if (dictionary.ContainsKey("height"))
                 header.Height = Convert.ToSingle(dictionary["height"], CultureInfo.InvariantCulture);
             // The enum comes back from its integer value, which matches Serialize, where
             // JavaScriptSerializer writes the enum as a number.
             if (dictionary.ContainsKey("resizeType"))
                 if (dictionary["resizeType"] != null)
                     header.ResizeType = (IxvoTran.Diagramming.Lanes.ResizeType)Convert.ToInt32(dictionary["resizeType"], CultureInfo.InvariantCulture); ;
             // Like the other keys, a present but null "title" is skipped and leaves the Header
             // default.
             if (dictionary.ContainsKey("title"))
                 if (dictionary["title"] != null)
                     header.Title = dictionary["title"].ToString();
             // Boolean.Parse on ToString accepts both a JSON bool, whose text is "True", and the
             // string "true"; any other text throws FormatException.
             if (dictionary.ContainsKey("titleRotation"))
                 if (dictionary["titleRotation"] != null)
                     header.RotateTitle = Boolean.Parse(dictionary["titleRotation"].ToString());
             if (dictionary.ContainsKey("titleColor"))
                 if (dictionary["titleColor"] != null)
                     header.TitleColor = Utils.StringToColor(dictionary["titleColor"].ToString());
             // The raw style dictionary is serialized back to JSON and read as a Style, so a Style
             // converter registered on this serializer, such as LaneStyleConverter, builds it.
             if (dictionary.ContainsKey("style"))
                 if (dictionary["style"] != null)
                     header.Style = serializer.Deserialize<IxvoTran.Diagramming.Lanes.Style>(serializer.Serialize(dictionary["style"]));

             return header;
         }
        
         public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            IxvoTran.Diagramming.Lanes.Header header = (IxvoTran.Diagramming.Lanes.Header)obj;

            // serialize subheaders if any
            data.Add("headers", header.SubHeaders);
            data.Add("width",header.Width);
            data.Add("height",header.Height);
            data.Add("resizeType",header.ResizeType);
            data.Add("title",header.Title);
            data.Add("titleRotation",header.RotateTitle);
            // The color goes out in the text form that ColorToString produces, and Deserialize
            // reads that form back with StringToColor.
            data.Add("titleColor", Utils.ColorToString(header.TitleColor));
            data.Add("style", header.Style);

            return data;
        }
    }
}
