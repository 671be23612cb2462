using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using IxvoTran.Charting;

namespace IxvoTran.Charting.WebForms
{
    /// <summary>
    /// Serializes to and from JSON objects that represent IxvoTran.Charting.WebForms.PieSeries instances.
    /// </summary>
    public class PieSeriesConverter : SimpleSeriesConverter
    {
        /// <summary>
        /// Deserializes a dictionary into a IxvoTran.Charting.WebForms.PieSeries instances.
        /// </summary>
        /// <param name="dictionary">Dictionary with deserialized JSON data.</param>
        /// <param name="type">Type of the object to deserialize.</param>
        /// <param name="serializer">Serializer infrastructure object.</param>
        /// <returns>IxvoTran.Charting.WebForms.PieSeries instance.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Values, InnerLabels and OuterLabels are all required keys; a missing one throws
            // KeyNotFoundException.
            List<double> values = serializer.Deserialize<List<double>>(
                serializer.Serialize(dictionary["Values"]));

            List<string> innerLabels = serializer.Deserialize<List<string>>(
                serializer.Serialize(dictionary["InnerLabels"]));

            List<string> outerLabels = serializer.Deserialize<List<string>>(
                serializer.Serialize(dictionary["OuterLabels"]));

            PieSeries series = new PieSeries(values, innerLabels, outerLabels);

            if (dictionary.ContainsKey("Title"))
            {
                if (dictionary["Title"] != null)
                {
                    series.Title = dictionary["Title"].ToString();
                }
            }

            // DetachedSlices is optional and holds slice indexes; absent or null keeps the series
            // default.
            if (dictionary.ContainsKey("DetachedSlices"))
            {
                if (dictionary["DetachedSlices"] != null)
                {
                    series.DetachedSlices = serializer.Deserialize<List<int>>(
                        serializer.Serialize(dictionary["DetachedSlices"]));
                }
            }

            return series;
        }

        /// <summary>
        /// Serializes IxvoTran.Charting.WebForms.PieSeries instances into dictionaries.
        /// </summary>
        /// <param name="obj">IxvoTran.Charting.WebForms.PieSeries instance.</param>
        /// <param name="serializer">Serializer infrastructure object.</param>
        /// <returns>Dictionary with data for serialization in JSON format.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // The base converter writes the shared fields, presumably including "Values" and
            // "Title" read back in Deserialize; pie-specific keys are added on top, so repeating a
            // base key here would throw ArgumentException from Add.
            IDictionary<string, object> result = base.Serialize(obj, serializer);

            PieSeries series = (PieSeries)obj;
            result.Add("InnerLabels", series.InnerLabels);
            result.Add("OuterLabels", series.OuterLabels);
            result.Add("DetachedSlices", series.DetachedSlices);

            return result;
        }

        /// <summary>
        /// Returns the IxvoTran.Charting.WebForms.PieSeries type. Inherited from JavaScriptConverter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new[] { typeof(PieSeries) }); }
        }
    }
}
