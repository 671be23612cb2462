/*
 * Converts chart series renderers to and from the dictionaries used by JavaScriptSerializer.
 * SeriesRendererConverter writes the properties every renderer shares. Each subclass calls
 * base.Serialize and then adds its own keys to that same dictionary, so a chain such as
 * BarRendererConverter → Renderer2DConverter → SeriesRendererConverter yields one flat dictionary.
 * Rebuilding Renderer2D and its subclasses is handed to ComponentLoader.CreateSeriesRenderer along
 * with the owning Dashboard. The base converter returns null instead.
 */
using System;
using System.Web.UI; 
using System.Web.UI.WebControls; 
using System.Drawing.Design; 
using System.Collections.Generic; 
using System.Web.Script.Serialization;
using IxvoTran.Charting.WebForms.Design;
using BrushSerialization;

namespace IxvoTran.Charting.WebForms
{
	public class SeriesRendererConverter : JavaScriptConverter
	{
		/// <summary>
		/// The dashboard has two uses here: Serialize registers axis references on it, and
		/// Deserialize passes it to the loader.
		/// </summary>
		protected Dashboard chart;
		public SeriesRendererConverter (Dashboard chart)
		{
			this.chart = chart;
		}
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				// The serializer uses this list to decide which types this converter handles. Each
				// subclass replaces the list with its own renderer type, so a converter instance
				// answers only for the type it names.
				return new List<Type> (new Type[] { typeof (SeriesRenderer) });
			}
		}
		public override object Deserialize (IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Plain SeriesRenderer objects are never rebuilt from JSON, so every input dictionary
			// yields null.
			return null;
		}

		public override IDictionary<string, object> Serialize (object obj, JavaScriptSerializer serializer)
		{
			Dictionary<string, object> d = new Dictionary<string, object> ( );

			SeriesRenderer s = (SeriesRenderer)obj;

			// The renderer's hash code is written under the first key to identify this instance in
			// the output.
			d.Add (ResourceStrings.ReadString (1896), s.GetHashCode ( ));
			d.Add (ResourceStrings.ReadString (6898), s.LabelBrush);
			d.Add (ResourceStrings.ReadString (6919), s.LabelFontName);
			d.Add (ResourceStrings.ReadString (6946), s.LabelFontSize);
			d.Add (ResourceStrings.ReadString (9192), s.LabelFontStyle);
			d.Add (ResourceStrings.ReadString (2703), s.SeriesStyle);
			d.Add (ResourceStrings.ReadString (6973), s.ShowDataLabels);
			d.Add (ResourceStrings.ReadString (7002), s.ShowHighlight);
			d.Add (ResourceStrings.ReadString (7029), s.ShowToolTips);

			return d;
		}
	}

	public class Renderer2DConverter : SeriesRendererConverter
	{
		public Renderer2DConverter(Dashboard chart) : base (chart)
		{
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get 
			{
				return new List<Type>( new Type[]{ typeof(Renderer2D) } );
			} 
		}

		public override object Deserialize (IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			return ComponentLoader.CreateSeriesRenderer( chart, type, dictionary, serializer );
		}

		public override IDictionary<string, object> Serialize (object obj, JavaScriptSerializer serializer)
		{
			// The base call adds the shared keys first. Dictionary.Add throws on a duplicate key,
			// so the keys added here must differ from every key the base converter writes.
			IDictionary<string, object> d = base.Serialize (obj, serializer);

			Renderer2D r = (Renderer2D)obj;

			d.Add (ResourceStrings.ReadString (1722), r.Series );
			// Axes are not written as axis objects. The value stored is whatever
			// chart.RegisterObjectReference returns for the XAxis and YAxis.
			d.Add (ResourceStrings.ReadString (46), chart.RegisterObjectReference (r.XAxis));
			d.Add (ResourceStrings.ReadString (57), chart.RegisterObjectReference (r.YAxis));

			return d;
		}
	}


	public class AreaRendererConverter : Renderer2DConverter
	{
		public AreaRendererConverter (Dashboard chart) : base (chart)
		{
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get 
			{
				return new List<Type>( new Type[]{ typeof(AreaRenderer) } );
			} 
		}

		public override object Deserialize (IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// No area-specific reading is done here; the loader receives the concrete type and the
			// whole dictionary.
			return base.Deserialize (dictionary, type, serializer);
		}

		public override IDictionary<string, object> Serialize (object obj, JavaScriptSerializer serializer)
		{
			IDictionary<string, object> d = base.Serialize (obj, serializer);

			AreaRenderer r = (AreaRenderer)obj;

			d.Add (ResourceStrings.ReadString (7358), r.AreaOpacity ); 


			return d;
		}
	}

	public class StepAreaRendererConverter : Renderer2DConverter
	{
		public StepAreaRendererConverter (Dashboard chart) : base (chart)
		{
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get 
			{
				return new List<Type>( new Type[]{ typeof(StepAreaRenderer) } );
			} 
		}

		public override object Deserialize (IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			return base.Deserialize (dictionary, type, serializer);
		}

		public override IDictionary<string, object> Serialize (object obj, JavaScriptSerializer serializer)
		{
			IDictionary<string, object> d = base.Serialize (obj, serializer);

			StepAreaRenderer r = (StepAreaRenderer)obj;

			d.Add (ResourceStrings.ReadString (7358), r.AreaOpacity ); 

			return d;
		}
	}

	public class BarRendererConverter : Renderer2DConverter
	{
		public BarRendererConverter (Dashboard chart) : base (chart)
		{
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get 
			{
				return new List<Type>( new Type[]{ typeof(BarRenderer) } );
			} 
		}

		public override object Deserialize (IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			return base.Deserialize (dictionary, type, serializer);
		}

		public override IDictionary<string, object> Serialize (object obj, JavaScriptSerializer serializer)
		{
			IDictionary<string, object> d = base.Serialize (obj, serializer);

			BarRenderer r = (BarRenderer)obj;

			d.Add (ResourceStrings.ReadString (7054), r.BarSpacingRatio ); 
			d.Add (ResourceStrings.ReadString (7085), r.HorizontalBars );
			d.Add (ResourceStrings.ReadString (7114), r.SameIndexSpacingRatio ); 
			// Both rotation entries are added only when the nullable has a value. When a rotation
			// is null its key is absent from the output, so a reader has to treat a missing key as
			// null.
			if ( r.InnerLabelRotation != null)
				d.Add (ResourceStrings.ReadString (7157), r.InnerLabelRotation.Value); 
			if ( r.OuterLabelRotation != null)
				d.Add (ResourceStrings.ReadString (7194), r.OuterLabelRotation.Value); 
			d.Add (ResourceStrings.ReadString (7231), r.StackOuterLabels ); 

			return d;
		}
	}
}
