/*
 * Converts DataBoundSeries objects to and from the loose dictionaries that JavaScriptSerializer
 * uses for JSON. Serialize writes DataSource and ten string properties under keys named like the
 * properties. Every key is always added, even when its value is null. Deserialize reads the same
 * keys. DataSource is required and goes to the constructor. Each string property is applied only
 * when its key is present and non-null, so an omitted or null field keeps whatever the constructor
 * set. SupportedTypes tells a serializer that has this converter registered which type to route
 * here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using IxvoTran.Charting;

namespace IxvoTran.Charting.WebForms
{
    /// <summary>
    /// Serializes to and from JSON objects that represent IxvoTran.Charting.WebForms.DataBoundSeries instances.
    /// </summary>
    public class DataBoundSeriesConverter : JavaScriptConverter
    {
        /// <summary>
        /// Deserializes a dictionary into a IxvoTran.Charting.WebForms.DataBoundSeries instances.
        /// </summary>
        /// <param name="dictionary">Dictionary with deserialized JSON data.</param>
        /// <param name="type">Type of the object to deserialize.</param>
        /// <param name="serializer">Serializer infrastructure object.</param>
        /// <returns>IxvoTran.Charting.WebForms.DataBoundSeries instance.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // DataSource is read with the indexer, so input without that key throws instead of
            // being skipped. The value is handed over as the raw object the serializer produced,
            // such as a nested dictionary or array, with no typed conversion.
            DataBoundSeries series = new DataBoundSeries(
                dictionary["DataSource"]);

            // Each optional field gets the same two checks. ContainsKey comes first because the
            // indexer throws on a missing key. The null check follows because Serialize writes
            // null properties explicitly. For example, input with DataSource and Title set to null
            // leaves Title as the constructor set it.
            if (dictionary.ContainsKey("InnerLabelsDataField"))
            {
                if (dictionary["InnerLabelsDataField"] != null)
                {
                    // ToString accepts any JSON scalar, so a number 3 under this key would be
                    // stored as the text "3".
                    series.InnerLabelsDataField = dictionary["InnerLabelsDataField"].ToString();
                }
            }

            if (dictionary.ContainsKey("OuterLabelsDataField"))
            {
                if (dictionary["OuterLabelsDataField"] != null)
                {
                    series.OuterLabelsDataField = dictionary["OuterLabelsDataField"].ToString();
                }
            }

            if (dictionary.ContainsKey("ToolTipsDataField"))
            {
                if (dictionary["ToolTipsDataField"] != null)
                {
                    series.ToolTipsDataField = dictionary["ToolTipsDataField"].ToString();
                }
            }

            if (dictionary.ContainsKey("XAxisLabelsDataField"))
            {
                if (dictionary["XAxisLabelsDataField"] != null)
                {
                    series.XAxisLabelsDataField = dictionary["XAxisLabelsDataField"].ToString();
                }
            }

            if (dictionary.ContainsKey("YAxisLabelsDataField"))
            {
                if (dictionary["YAxisLabelsDataField"] != null)
                {
                    series.YAxisLabelsDataField = dictionary["YAxisLabelsDataField"].ToString();
                }
            }

            if (dictionary.ContainsKey("ZAxisLabelsDataField"))
            {
                if (dictionary["ZAxisLabelsDataField"] != null)
                {
                    series.ZAxisLabelsDataField = dictionary["ZAxisLabelsDataField"].ToString();
                }
            }

            if (dictionary.ContainsKey("XDataField"))
            {
                if (dictionary["XDataField"] != null)
                {
                    series.XDataField = dictionary["XDataField"].ToString();
                }
            }

            if (dictionary.ContainsKey("YDataField"))
            {
                if (dictionary["YDataField"] != null)
                {
                    series.YDataField = dictionary["YDataField"].ToString();
                }
            }

            if (dictionary.ContainsKey("ZDataField"))
            {
                if (dictionary["ZDataField"] != null)
                {
                    series.ZDataField = dictionary["ZDataField"].ToString();
                }
            }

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
        /// Serializes IxvoTran.Charting.WebForms.DataBoundSeries instances into dictionaries.
        /// </summary>
        /// <param name="obj">IxvoTran.Charting.WebForms.DataBoundSeries instance.</param>
        /// <param name="serializer">Serializer infrastructure object.</param>
        /// <returns>Dictionary with data for serialization in JSON format.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // Keys are added unconditionally, null or not, so the output always holds the eleven
            // keys Deserialize looks for.
            Dictionary<string, object> result = new Dictionary<string, object>();
            
            // The serializer calls this converter only for types listed in SupportedTypes; any
            // other object would make this cast throw.
            DataBoundSeries series = (DataBoundSeries)obj;

            // DataSource is added as is, so the serializer goes on to convert whatever object it
            // holds.
            result.Add("DataSource", series.DataSource);
            result.Add("InnerLabelsDataField", series.InnerLabelsDataField);
            result.Add("OuterLabelsDataField", series.OuterLabelsDataField);
            result.Add("ToolTipsDataField", series.ToolTipsDataField);
            result.Add("XAxisLabelsDataField", series.XAxisLabelsDataField);
            result.Add("YAxisLabelsDataField", series.YAxisLabelsDataField);
            result.Add("ZAxisLabelsDataField", series.ZAxisLabelsDataField);
            result.Add("XDataField", series.XDataField);
            result.Add("YDataField", series.YDataField);
            result.Add("ZDataField", series.ZDataField);
            result.Add("Title", series.Title);

            return result;
        }

        /// <summary>
        /// Returns the IxvoTran.Charting.WebForms.DataBoundSeries type. Inherited from JavaScriptConverter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            // A new list with the single supported type is built on each read.
            get { return new List<Type>(new[] { typeof(DataBoundSeries) }); }
        }
    }
}
