using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Drawing;
using System.Globalization;
using System.Drawing.Drawing2D;

namespace IxvoTran.Charting.WebForms
{
    /// <summary>
    /// Class <c>UniformSeriesStyleConverter</c> provides serialization of UniformSeriesStyle. This class inherits the
    /// <see cref="System.Web.Script.Serialization.JavaScriptConverter"/> class from the standard .NET Framework.
    /// </summary>
    #region Designer Friendly Model
    public class UniformSeriesStyleConverter : JavaScriptConverter
    {
        /// <summary>
        /// Provides a list of types supported by the current serializer and deserializer.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get 
            { 
                return new List<Type>(new Type[] { typeof(UniformSeriesStyle) });
            }
        }

        /// <summary>
        /// Restores a UniformSeriesStyle object from serialized data using the specified serializer.
        /// </summary>
        /// <param name="dictionary">The serialized UniformSeriesStyle object data to restore in name/value paired collection format.</param>
        /// <param name="type">The object type, which must be UniformSeriesStyle.</param>
        /// <param name="serializer">The serializer to be used.</param>
        /// <returns>A deserialized UniformSeriesStyle object.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Keys that are missing or null leave the matching property at whatever the
            // UniformSeriesStyle constructor sets, so a partial payload restores only the values
            // it carries.
            UniformSeriesStyle uniformStyle = new UniformSeriesStyle();

            if (dictionary.ContainsKey("UniformFill"))
			{
                if (dictionary["UniformFill"] != null)
                    uniformStyle.UniformFill = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["UniformFill"]));
			}

            if (dictionary.ContainsKey("UniformStroke"))
			{
                if (dictionary["UniformStroke"] != null)
                    uniformStyle.UniformStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["UniformStroke"]));
			}

			if (dictionary.ContainsKey("UniformStrokeThickness"))
			{
                if (dictionary["UniformStrokeThickness"] != null)
                    uniformStyle.UniformStrokeThickness = Convert.ToSingle(dictionary["UniformStrokeThickness"], CultureInfo.InvariantCulture);
			}

            if (dictionary.ContainsKey("UniformStrokeDashStyle"))
			{
                if (dictionary["UniformStrokeDashStyle"] != null)
                    uniformStyle.UniformStrokeDashStyle = serializer.Deserialize<DashStyle>(serializer.Serialize(dictionary["UniformStrokeDashStyle"]));
			}

            return uniformStyle;
        }

        /// <summary>
        /// Serializes the specified object using the specified serializer.
        /// </summary>
        /// <param name="obj">The object to serialize.</param>
        /// <param name="serializer">The serializer to use.</param>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> serialized = new Dictionary<string, object>();
            UniformSeriesStyle uniformStyle = (UniformSeriesStyle)obj;

            // Null members are left out of the output rather than written as JSON null, which
            // Deserialize then treats the same as a missing key.
            if (uniformStyle.UniformFill != null)
                    serialized.Add("UniformFill", uniformStyle.UniformFill);

            if (uniformStyle.UniformStroke != null)
                    serialized.Add("UniformStroke", uniformStyle.UniformStroke);

            if (uniformStyle.UniformStrokeDashStyle != null)
            {
                    serialized.Add("UniformStrokeDashStyle", uniformStyle.UniformStrokeDashStyle);
            }

            // Thickness is compared with null, so it is only omitted when the property type allows
            // null.
            if (uniformStyle.UniformStrokeThickness != null)
                    serialized.Add("UniformStrokeThickness", uniformStyle.UniformStrokeThickness);
			
            return serialized;
        }
    }
    #endregion
}
