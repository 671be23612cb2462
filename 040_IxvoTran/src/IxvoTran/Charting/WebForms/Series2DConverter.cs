using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using IxvoTran.Charting;

namespace IxvoTran.Charting.WebForms
{
    /// <summary>
    /// Serializes to and from JSON objects that represent IxvoTran.Charting.WebForms.Series2D instances.
    /// </summary>
    public class Series2DConverter : JavaScriptConverter
    {
        /// <summary>
        /// Deserializes a dictionary into a IxvoTran.Charting.WebForms.Series2D instances.
        /// </summary>
        /// <param name="dictionary">Dictionary with deserialized JSON data.</param>
        /// <param name="type">Type of the object to deserialize.</param>
        /// <param name="serializer">Serializer infrastructure object.</param>
        /// <returns>IxvoTran.Charting.WebForms.Series2D instance.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // All three arrays are required here, unlike the other converters' optional labels; a
            // missing key throws KeyNotFoundException, while a JSON null yields a null list passed
            // to the constructor.
            List<double> xData = serializer.Deserialize<List<double>>(
                serializer.Serialize(dictionary["XData"]));

            List<double> yData = serializer.Deserialize<List<double>>(
                serializer.Serialize(dictionary["YData"]));

            List<string> labels = serializer.Deserialize<List<string>>(
                serializer.Serialize(dictionary["Labels"]));

            Series2D series = new Series2D(xData, yData, labels);

            // Title stays at its default when absent or null.
            if (dictionary.ContainsKey("Title"))
            {
                if (dictionary["Title"] != null)
                {
                    series.Title = dictionary["Title"].ToString();
                }
            }

            return series;
        }

        /// <summary>
        /// Serializes IxvoTran.Charting.WebForms.Series2D instances into dictionaries.
        /// </summary>
        /// <param name="obj">IxvoTran.Charting.WebForms.Series2D instance.</param>
        /// <param name="serializer">Serializer infrastructure object.</param>
        /// <returns>Dictionary with data for serialization in JSON format.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();

            Series2D series = (Series2D)obj;

            // Key names mirror the ones Deserialize reads.
            result.Add("XData", series.XData);
            result.Add("YData", series.YData);
            result.Add("Labels", series.Labels);
            result.Add("Title", series.Title);

            return result;
        }

        /// <summary>
        /// Returns the IxvoTran.Charting.WebForms.Series2D type. Inherited from JavaScriptConverter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new[] { typeof(Series2D) }); }
        }
    }
}
