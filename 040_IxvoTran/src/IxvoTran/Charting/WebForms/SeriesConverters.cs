using IxvoTran.Charting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Converts SimpleSeries object to/from Json.
	/// </summary>
	public class SimpleSeriesConverter : JavaScriptConverter
	{
		/// <summary>
		/// Instantiates a new instance of SimpleSeriesConverter class.
		/// </summary>
		public SimpleSeriesConverter()
		{
		}

		/// <summary>
		/// Gets a collection of all types supported by the converter
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(SimpleSeries) });
			}
		}

		/// <summary>
		/// Converts Json dictionary to SimpleSeries instance.
		/// </summary>
		/// <param name="dictionary"></param>
		/// <param name="type"></param>
		/// <param name="serializer"></param>
		/// <returns>A deserialized</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// data and labels are required keys; indexing throws KeyNotFoundException when either
			// is absent. A JSON null yields a null list.
			List<double> data = serializer.Deserialize<List<double>>(
					serializer.Serialize(dictionary["data"]));

			List<string> labels = serializer.Deserialize<List<string>>(
				serializer.Serialize(dictionary["labels"]));

			SimpleSeries s = new SimpleSeries(data, labels);
			if(dictionary.ContainsKey("title"))
			{
				if(dictionary["title"] != null)
				{
					s.Title = dictionary["title"].ToString();
				}
			}

			return s;
		}

		/// <summary>
		/// Serializes object to a Json dictionary.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="serializer"></param>
		/// <returns>Json ready dictionary</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			var result = new Dictionary<string, object>();
			SimpleSeries series = (SimpleSeries)obj;
			// Lists are copied to arrays so the serializer writes plain JSON arrays; a null list
			// is written as null.
			result.Add("data",series.Data == null? null : series.Data.ToArray());
			result.Add("labels", series.Labels == null? null : series.Labels.ToArray());
			result.Add("title", series.Title);
			return result;
		}
	}

	/// <summary>
	/// Converts BarSeries object to/from Json.
	/// </summary>
	public class BarSeriesConverter : SimpleSeriesConverter
	{
		/// <summary>
		/// Instantiates a new instance of BarSeriesConverter class.
		/// </summary>
		public BarSeriesConverter()
		{
		}

		/// <summary>
		/// Gets a collection of all types supported by the converter
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(BarSeries) });
			}
		}

		/// <summary>
		/// Converts Json dictionary to BarSeries instance.
		/// </summary>
		/// <param name="dictionary"></param>
		/// <param name="type"></param>
		/// <param name="serializer"></param>
		/// <returns>A deserialized object</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Only data is required; the label lists are optional and stay null when missing or
			// null.
			List<double> data = serializer.Deserialize<List<double>>(
					serializer.Serialize(dictionary["data"]));

            List<string> innerLabels = null;
			if(dictionary.ContainsKey("innerLabels"))
			{
				if(dictionary["innerLabels"] != null)
				{
                    innerLabels = serializer.Deserialize<List<string>>(
				            serializer.Serialize(dictionary["innerLabels"]));
				}
			}

            List<string> topLabels = null;
			if(dictionary.ContainsKey("topLabels"))
			{
				if(dictionary["topLabels"] != null)
				{
                    topLabels = serializer.Deserialize<List<string>>(
				            serializer.Serialize(dictionary["topLabels"]));
				}
			}
            
            List<string> xAxisLabels = null;
			if(dictionary.ContainsKey("xAxisLabels"))
			{
				if(dictionary["xAxisLabels"] != null)
				{
                    xAxisLabels = serializer.Deserialize<List<string>>(
				            serializer.Serialize(dictionary["xAxisLabels"]));
				}
			}
            
			// Constructor order is data, innerLabels, topLabels, xAxisLabels; swapping arguments
			// would silently move labels.
			BarSeries s = new BarSeries(data, innerLabels, topLabels, xAxisLabels);
			if(dictionary.ContainsKey("title"))
			{
				if(dictionary["title"] != null)
				{
					s.Title = dictionary["title"].ToString();
				}
			}

			return s;
		}

		/// <summary>
		/// Serializes object to a Json dictionary.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="serializer"></param>
		/// <returns>Json ready dictionary</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
            // The base writes data, labels and title; labels is not read back here, since a
            // BarSeries is rebuilt from its three label lists.
            IDictionary<string, object> result = base.Serialize(obj, serializer);
			BarSeries series = (BarSeries)obj;
			result.Add("innerLabels", series.InnerLabels);
			result.Add("topLabels", series.TopLabels);
			result.Add("xAxisLabels", series.XAxisLabels);
			return result;
		}
	}

	/// <summary>
	/// Converts PointSeries object to/from Json.
	/// </summary>
	public class PointSeriesConverter : JavaScriptConverter
	{
		/// <summary>
		/// Instantiates a new instance of PointSeriesConverter class.
		/// </summary>
		public PointSeriesConverter()
		{
		}

		/// <summary>
		/// Gets a collection of all types supported by the converter
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(PointSeries) });
			}
		}

		/// <summary>
		/// Converts Json dictionary to PointSeries instance.
		/// </summary>
		/// <param name="dictionary"></param>
		/// <param name="type"></param>
		/// <param name="serializer"></param>
		/// <returns>A deserialized object</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
            // points is required and each item must match the shape the PointF converter writes,
            // such as x and y members.
            List<System.Drawing.PointF> points = serializer.Deserialize<List<System.Drawing.PointF>>(
				    serializer.Serialize(dictionary["points"]));

            List<string> labels = null;
			if(dictionary.ContainsKey("labels"))
			{
				if(dictionary["labels"] != null)
				{
                    labels = serializer.Deserialize<List<string>>(
				            serializer.Serialize(dictionary["labels"]));
				}
			}

			PointSeries s = new PointSeries(points, labels);
			if(dictionary.ContainsKey("title"))
			{
				if(dictionary["title"] != null)
				{
					s.Title = dictionary["title"].ToString();
				}
			}

			return s;
		}

		/// <summary>
		/// Serializes object to a Json dictionary.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="serializer"></param>
		/// <returns>Json ready dictionary</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // Registers the PointF converter on the shared serializer each time this runs, so that
            // the points list is written in the form the deserializer reads back.
            serializer.RegisterConverters(new JavaScriptConverter[] { new BrushSerialization.PointFConverter() });

			var result = new Dictionary<string, object>();
			PointSeries series = (PointSeries)obj;
			result.Add("points", series.Points);
			result.Add("labels", series.Labels);
			result.Add("title", series.Title);
			return result;
		}
	}
}
