/*
 * Converts StockPriceSeries objects to and from the dictionaries that JavaScriptSerializer uses
 * for JSON. The series' StockPrice items are written under the key StockPrices. On input they are
 * read back into a List<StockPrice> for the constructor. Both directions register
 * StockPriceConverter on the caller's serializer so each item can be converted. Title, the label
 * prefix and suffix, and the two date-format settings are written unconditionally and applied on
 * input only when present and non-null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using IxvoTran.Charting;

namespace IxvoTran.Charting.WebForms
{
    /// <summary>
    /// Serializes to and from JSON objects that represent IxvoTran.Charting.WebForms.StockPriceSeries instances.
    /// </summary>
    public class StockPriceSeriesConverter : JavaScriptConverter
    {
        /// <summary>
        /// Deserializes a dictionary into a IxvoTran.Charting.WebForms.StockPriceSeries instances.
        /// </summary>
        /// <param name="dictionary">Dictionary with deserialized JSON data.</param>
        /// <param name="type">Type of the object to deserialize.</param>
        /// <param name="serializer">Serializer infrastructure object.</param>
        /// <returns>IxvoTran.Charting.WebForms.StockPriceSeries instance.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Registration must happen before the Deserialize call below. It is added to the
            // serializer passed in, so it stays registered for later calls on that instance.
            serializer.RegisterConverters(new[] { new StockPriceConverter() });

            // StockPrices is required, and the indexer throws if it is missing. The round trip
            // through JSON text lets the just-registered StockPriceConverter build each
            // StockPrice.
            StockPriceSeries series = new StockPriceSeries(
                serializer.Deserialize<List<StockPrice>>(
                    serializer.Serialize(dictionary["StockPrices"])));

            // Each optional key is checked for presence first and then for null, because Serialize
            // writes null properties explicitly.
            if (dictionary.ContainsKey("Title"))
            {
                if (dictionary["Title"] != null)
                {
                    series.Title = dictionary["Title"].ToString();
                }
            }

            if (dictionary.ContainsKey("LabelPrefix"))
            {
                if (dictionary["LabelPrefix"] != null)
                {
                    series.LabelPrefix = dictionary["LabelPrefix"].ToString();
                }
            }

            if (dictionary.ContainsKey("LabelSuffix"))
            {
                if (dictionary["LabelSuffix"] != null)
                {
                    series.LabelSuffix = dictionary["LabelSuffix"].ToString();
                }
            }

            if (dictionary.ContainsKey("DateTimeFormat"))
            {
                if (dictionary["DateTimeFormat"] != null)
                {
                    // The value is the number JavaScriptSerializer wrote for the enum, cast back
                    // to DateTimeFormat.
                    series.DateTimeFormat = (DateTimeFormat)dictionary["DateTimeFormat"];
                }
            }

            if (dictionary.ContainsKey("CustomDateTimeFormat"))
            {
                if (dictionary["CustomDateTimeFormat"] != null)
                {
                    series.CustomDateTimeFormat = dictionary["CustomDateTimeFormat"].ToString();
                }
            }

            return series;
        }

        /// <summary>
        /// Serializes IxvoTran.Charting.WebForms.StockPriceSeries instances into dictionaries.
        /// </summary>
        /// <param name="obj">IxvoTran.Charting.WebForms.StockPriceSeries instance.</param>
        /// <param name="serializer">Serializer infrastructure object.</param>
        /// <returns>Dictionary with data for serialization in JSON format.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // The returned dictionary is serialized afterwards by this same serializer, so
            // StockPriceConverter must already be registered for the StockPrice items in Values.
            serializer.RegisterConverters(new[] { new StockPriceConverter() });

            Dictionary<string, object> result = new Dictionary<string, object>();

            StockPriceSeries series = (StockPriceSeries)obj;

            // The property is named Values but the key is StockPrices, the name Deserialize reads.
            result.Add("StockPrices", series.Values);
            result.Add("Title", series.Title);
            result.Add("LabelPrefix", series.LabelPrefix);
            result.Add("LabelSuffix", series.LabelSuffix);
            result.Add("DateTimeFormat", series.DateTimeFormat);
            result.Add("CustomDateTimeFormat", series.CustomDateTimeFormat);
            
            return result;
        }

        /// <summary>
        /// Returns the IxvoTran.Charting.WebForms.StockPriceSeries type. Inherited from JavaScriptConverter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new[] { typeof(StockPriceSeries) }); }
        }
    }
}
