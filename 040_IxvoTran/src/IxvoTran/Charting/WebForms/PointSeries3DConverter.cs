using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using IxvoTran.Charting;

namespace IxvoTran.Charting.WebForms
{
    /// <summary>
    /// Serializes to and from JSON objects that represent IxvoTran.Charting.WebForms.PointSeries3D instances.
    /// </summary>
    public class PointSeries3DConverter : JavaScriptConverter
    {
        /// <summary>
        /// Deserializes a dictionary into a IxvoTran.Charting.WebForms.PointSeries3D instances.
        /// </summary>
        /// <param name="dictionary">Dictionary with deserialized JSON data.</param>
        /// <param name="type">Type of the object to deserialize.</param>
        /// <param name="serializer">Serializer infrastructure object.</param>
        /// <returns>IxvoTran.Charting.WebForms.PointSeries3D instance.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // The serialize-then-deserialize round trip turns the loosely typed JSON value (an
            // ArrayList of dictionaries) into typed points; a missing "Points" key throws
            // KeyNotFoundException.
            List<Point3D> points = serializer.Deserialize<List<Point3D>>(
                serializer.Serialize(dictionary["Points"]));

            List<string> labels = null;
            // Labels are optional: a missing key or a JSON null leaves labels null, which is
            // passed on to the constructor as is.
            if (dictionary.ContainsKey("Labels"))
            {
                if (dictionary["Labels"] != null)
                {
                    labels = serializer.Deserialize<List<string>>(
                        serializer.Serialize(dictionary["Labels"]));
                }
            }

            // Title is set after construction because the constructor takes only points and
            // labels.
            PointSeries3D series = new PointSeries3D(points, labels);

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
        /// Serializes IxvoTran.Charting.WebForms.PointSeries3D instances into dictionaries.
        /// </summary>
        /// <param name="obj">IxvoTran.Charting.WebForms.PointSeries3D instance.</param>
        /// <param name="serializer">Serializer infrastructure object.</param>
        /// <returns>Dictionary with data for serialization in JSON format.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // Registers the point converter so each Point3D in the list is written through it;
            // this mutates the caller's serializer, which keeps the converter for later calls too.
            serializer.RegisterConverters(new[] { new Point3DConverter() });

            Dictionary<string, object> result = new Dictionary<string, object>();

            PointSeries3D series = (PointSeries3D)obj;

            // Keys must match the ones Deserialize reads, or a round trip loses the field.
            result.Add("Points", series.Points);
            result.Add("Labels", series.Labels);
            result.Add("Title", series.Title);
            
            return result;
        }

        /// <summary>
        /// Returns the IxvoTran.Charting.WebForms.PointSeries3D type. Inherited from JavaScriptConverter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new[] { typeof(PointSeries3D) }); }
        }
    }
}
