/*
 * Converts DateTimeSeries objects to and from the dictionaries that JavaScriptSerializer uses for
 * JSON. Dates travel as long integers: Serialize turns each DateTime, plus MinDate and MaxDate,
 * into a number with ConversionHelper.ToUnixMilliseconds, and Deserialize turns them back with
 * FromUnixMilliseconds. Values are written as a parallel list with one entry per date. On input,
 * Dates, Values, minDate and maxDate are required and go to the constructor. The label and format
 * properties are optional and are applied afterwards only when present and non-null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using IxvoTran.Charting;
using System.Globalization;
using BrushSerialization;

namespace IxvoTran.Charting.WebForms
{
    /// <summary>
    /// Serializes to and from JSON objects that represent IxvoTran.Charting.WebForms.DateTimeSeries instances.
    /// </summary>
    public class DateTimeSeriesConverter : JavaScriptConverter
    {
        /// <summary>
        /// Deserializes a dictionary into a IxvoTran.Charting.WebForms.DateTimeSeries instances.
        /// </summary>
        /// <param name="dictionary">Dictionary with deserialized JSON data.</param>
        /// <param name="type">Type of the object to deserialize.</param>
        /// <param name="serializer">Serializer infrastructure object.</param>
        /// <returns>IxvoTran.Charting.WebForms.DateTimeSeries instance.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Nested arrays arrive untyped. Serializing the value back to JSON text and
            // deserializing it as List<double> yields a typed list, with the serializer doing the
            // number conversion. A missing key throws from the indexer.
            List<double> values = serializer.Deserialize<List<double>>(
                serializer.Serialize(dictionary["Values"]));

            List<long> dateValues = serializer.Deserialize<List<long>>(
                serializer.Serialize(dictionary["Dates"]));

            List<DateTime> dates = new List<DateTime>();
            // Converts each number back to a DateTime in list order, so dates[i] pairs with
            // values[i] as Serialize wrote them. An empty Dates array gives an empty list.
            for (int i = 0; i < dateValues.Count; i++)
            {
                dates.Add(ConversionHelper.FromUnixMilliseconds(Convert.ToInt64(dateValues[i], CultureInfo.InvariantCulture)));
            }

            // The lowercase keys must match those Serialize writes, and a missing key throws. A
            // null value becomes 0 under Convert.ToInt64 before conversion.
            DateTime minDate = ConversionHelper.FromUnixMilliseconds(Convert.ToInt64(dictionary["minDate"], CultureInfo.InvariantCulture));
            DateTime maxDate = ConversionHelper.FromUnixMilliseconds(Convert.ToInt64(dictionary["maxDate"], CultureInfo.InvariantCulture));

            // The constructor receives all four required pieces at once. The optional properties
            // below are set on the finished object.
            DateTimeSeries series = new DateTimeSeries(dates, values, minDate, maxDate);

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
                    // DateTimeFormat arrives as the number written for the enum in Serialize and
                    // is cast back here.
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
        /// Serializes IxvoTran.Charting.WebForms.DateTimeSeries instances into dictionaries.
        /// </summary>
        /// <param name="obj">IxvoTran.Charting.WebForms.DateTimeSeries instance.</param>
        /// <param name="serializer">Serializer infrastructure object.</param>
        /// <returns>Dictionary with data for serialization in JSON format.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();

            DateTimeSeries series = (DateTimeSeries)obj;

            List<long> dates = new List<long>();
            // Dates are written in list order, so Deserialize rebuilds them in the same order.
            for(int i = 0; i < series.Dates.Count; i++)
            {
                dates.Add(ConversionHelper.ToUnixMilliseconds(series.Dates[i]));
            }
            result.Add("Dates", dates);


            List<double> values = new List<double>();
            // The loop is bounded by Dates.Count, so exactly one value is written per date.
            // GetValue is called with the index and the fixed second argument 1.
            for (int i = 0; i < series.Dates.Count; i++)
            {
                values.Add(series.GetValue(i, 1));
            }
            result.Add("Values", values);

            // These lowercase keys are the ones Deserialize reads for the constructor's minDate
            // and maxDate.
            result.Add("minDate", ConversionHelper.ToUnixMilliseconds(series.MinDate));
            result.Add("maxDate", ConversionHelper.ToUnixMilliseconds(series.MaxDate));
            result.Add("Title", series.Title);
            result.Add("LabelPrefix", series.LabelPrefix);
            result.Add("LabelSuffix", series.LabelSuffix);
            // The enum is added as is. JavaScriptSerializer writes enums as their numeric value,
            // which is what Deserialize casts.
            result.Add("DateTimeFormat", series.DateTimeFormat);
            result.Add("CustomDateTimeFormat", series.CustomDateTimeFormat);

            return result;
        }

        /// <summary>
        /// Returns the IxvoTran.Charting.WebForms.DateTimeSeries type. Inherited from JavaScriptConverter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new[] { typeof(DateTimeSeries) }); }
        }
    }
}
