/*
 * Two JavaScriptSerializer converters turn diagram style objects into the dictionaries the
 * serializer exchanges with JSON, and back. Each converter is built with a MeasureUnit for the
 * client side. Font sizes are converted between that unit and points. Stroke, text and shadow
 * colors travel as strings through ConverterUtils. Brushes and node effects go back through the
 * same serializer so that other registered converters can rebuild them. Deserialize sets most
 * properties only when their key is present and non-null, while Serialize writes every key, so a
 * round trip keeps the full key set.
 */
namespace App.DiagramWeb
{
	using System;
	using System.Collections.Generic;
	using System.Web.Script.Serialization;
	using System.Drawing;
	using System.Collections;
	using System.Globalization;
	using IxvoTran.Diagramming;
	using IxvoTran.Diagramming.WebForms;
	using Drawing = IxvoTran.Drawing;
	
	/// <summary>
	/// Converts DiagramStyle, which holds both NodeEffects and a BackBrush, unlike the item styles
	/// below.
	/// </summary>
	class DiagramStyleConverter : JavaScriptConverter
	{
		/// <summary>
		/// The unit is kept for every font-size conversion in both directions.
		/// </summary>
		public DiagramStyleConverter(MeasureUnit mu)
		{
			myMeasureUnit = mu;
		}

		override public IEnumerable<Type> SupportedTypes
		{
			get {
				return new Type[] { typeof(DiagramStyle) };
			}
		}

		override public object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{        
			DiagramStyle diagStyle = new DiagramStyle();

			if( dictionary.ContainsKey( "Brush" ) )
			{
				if( dictionary["Brush"] != null)
				{
					// The brush arrives as a nested dictionary. Serializing it to JSON and
					// deserializing it as Drawing.Brush lets whatever converter handles Brush
					// rebuild the concrete brush.
					diagStyle.Brush = serializer.Deserialize<Drawing.Brush>( serializer.Serialize(dictionary["Brush"]) );
				}
			}


			if( dictionary.ContainsKey( "BackBrush" ) )
			{
				if( dictionary["BackBrush"] != null)
				{
					diagStyle.BackBrush = serializer.Deserialize<Drawing.Brush>( serializer.Serialize(dictionary["BackBrush"]) );
				}
			}

			if( dictionary.ContainsKey( "Stroke" ) )
			{
				if( dictionary["Stroke"] != null)
				{
					// Only a color string is carried, so the stroke is always rebuilt as a
					// SolidBrush.
					diagStyle.Stroke = new Drawing.SolidBrush(ConverterUtils.StringToColor(dictionary["Stroke"].ToString()));
				}
			}

			if( dictionary.ContainsKey( "StrokeThickness" ) )
			{
				if( dictionary["StrokeThickness"] != null)
				{
					// InvariantCulture makes "1.5" parse with a dot whatever the server culture
					// is.
					diagStyle.StrokeThickness = (float)Convert.ToSingle(dictionary["StrokeThickness"], CultureInfo.InvariantCulture);
				}
			}

			if( dictionary.ContainsKey( "StrokeDashStyle" ) )
			{
				if( dictionary["StrokeDashStyle"] != null)
				{
					// JSON numbers arrive as boxed ints, and unboxing an int into the int-based
					// DashStyle enum succeeds.
					diagStyle.StrokeDashStyle = (System.Drawing.Drawing2D.DashStyle) dictionary["StrokeDashStyle"];
				}
			}

			
			if( dictionary.ContainsKey( "TextBrush" ) )
			{
				if( dictionary["TextBrush"] != null)
				{
					diagStyle.TextBrush = new Drawing.SolidBrush(ConverterUtils.StringToColor(dictionary["TextBrush"].ToString()));
				}
			}

			if( dictionary.ContainsKey( "ShadowBrush" ) )
			{
				if( dictionary["ShadowBrush"] != null)
				{
					diagStyle.ShadowBrush = new Drawing.SolidBrush(ConverterUtils.StringToColor(dictionary["ShadowBrush"].ToString()));
				}
			}


			if( dictionary.ContainsKey( "FontFamily" ) )
			{
				if( dictionary["FontFamily"] != null)
				{
					diagStyle.GetProperty("FontFamily").SetValue(dictionary["FontFamily"]);
				}
			}


			// GraphicsUnit is set to Point even without a FontSize key, because
			// GetFontSizeInMS(object) yields points. Setting it before FontSize keeps the stored
			// number and its unit consistent.
			diagStyle.GetProperty("GraphicsUnit").SetValue(System.Drawing.GraphicsUnit.Point);


			if( dictionary.ContainsKey( "FontSize" ) )
			{
				if( dictionary["FontSize"] != null)
				{
					diagStyle.GetProperty("FontSize").SetValue(
						GetFontSizeInMS(dictionary["FontSize"])
					);
				}
			}

			
			if( dictionary.ContainsKey( "FontStyle" ) )
			{
				if( dictionary["FontStyle"] != null)
				{
					diagStyle.FontStyle = serializer.Deserialize<System.Drawing.FontStyle>( serializer.Serialize(dictionary["FontStyle"]) );
				}
			}
			
			
			// Each entry is a deserialized JSON object. Only its "Type" string decides which
			// effect class is rebuilt.
			ArrayList effArray = (ArrayList)dictionary["Effects"];
			object[] arrayEffects = effArray.ToArray();	// keys are indexes when from JSON
			for(int i = 0, len = arrayEffects.Length; i < len; i++)
			{
				// Converting the entry to a plain dictionary lets its "Type" be read before
				// choosing a target type.
				var asDict = serializer.Deserialize<Dictionary<string, object>>(serializer.Serialize(arrayEffects[i]));
				if( asDict == null)
					continue;
				
				// Entries whose Type is neither name are skipped, and here null entries are
				// skipped too, so NodeEffects can end up shorter than the incoming array.
				if( asDict["Type"].ToString() == "AeroEffect" )
				{
					var eff = serializer.Deserialize<AeroEffect>( serializer.Serialize(arrayEffects[i]) );
					diagStyle.NodeEffects.Add(eff);
				}
				else if( asDict["Type"].ToString() == "GlassEffect" )
				{
					var eff = serializer.Deserialize<GlassEffect>( serializer.Serialize(arrayEffects[i]) );
					diagStyle.NodeEffects.Add(eff);
				}
			}
			
			
			return diagStyle;
		}        

		/// <summary>
		/// Every key is written, including null brushes, so the client always receives the same set
		/// of fields.
		/// </summary>
		override public IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer) 
		{
			IDictionary<string, object> dict = new Dictionary<string, object>();
			DiagramStyle d = (DiagramStyle)obj;

			dict.Add("Brush", d.Brush);
			dict.Add("BackBrush", d.BackBrush);
			// Colors are written as strings so that Deserialize can read them back with
			// StringToColor.
			dict.Add("Stroke", ConverterUtils.ColorToString(d.Stroke));
			dict.Add("StrokeThickness", d.GetProperty("StrokeThickness").GetValue());
			dict.Add("StrokeDashStyle", d.GetProperty("StrokeDashStyle").GetValue());
			dict.Add("TextBrush", ConverterUtils.ColorToString(d.TextBrush));
			dict.Add("ShadowBrush", ConverterUtils.ColorToString(d.ShadowBrush));
			dict.Add("FontFamily", d.GetProperty("FontFamily").GetValue());
			// Converts the stored size from its GraphicsUnit back into the client unit.
			dict.Add("FontSize", GetFontSizeInMS(d));
			dict.Add("FontStyle", d.GetProperty("FontStyle").GetValue());
			
			
			// Effects are added as objects, so the serializer writes each one with its own
			// registered handling.
			ArrayList aEff = new ArrayList();
			foreach(NodeEffect eff in d.NodeEffects)
			{
				aEff.Add(eff);
			}
			dict.Add("Effects", aEff);
			
			return dict;
		}
		
		/// <summary>
		/// Parsing uses the current culture. With null or unparsable input, such as "abc", it
		/// returns 9, which is already in points and is not converted. Any other number is
		/// converted from myMeasureUnit to points.
		/// </summary>
		private float GetFontSizeInMS(object obj)
		{
			float number;
			if (obj == null || !float.TryParse(obj.ToString(), out number))
			{
				return 9f;
			}
			
			else return InternalUtils.ConvertUnits(number, myMeasureUnit, MeasureUnit.Point);
		}

		/// <summary>
		/// Returns 9 when the style has no FontSize property. It uses 9 when the property has no
		/// value. If GraphicsUnit is absent, the size is returned unconverted. If GraphicsUnit has
		/// no value, Point is assumed. If FromGraphicsUnit yields null, the source unit becomes
		/// myMeasureUnit, so the conversion leaves the number unchanged.
		/// </summary>
		private float GetFontSizeInMS(Style aStyle)
		{
			var prop = aStyle.GetProperty("FontSize");
			if(prop == null)
				return 9;
			
			var fs = prop.HasValue ? (float)prop.GetValue() : 9;

			var prop2 = aStyle.GetProperty("GraphicsUnit");
			if(prop2 != null)
			{
				var gu = prop2.HasValue ? (GraphicsUnit)prop2.GetValue() : GraphicsUnit.Point;
				var mu = MeasureUnit.FromGraphicsUnit(gu) ?? myMeasureUnit;
				
				return InternalUtils.ConvertUnits(fs, mu, myMeasureUnit);
			}
			
			return fs;
		}
		
		/// <summary>
		/// Null or unparsable input yields 0. Otherwise the number is converted from pixels to
		/// myMeasureUnit.
		/// </summary>
		private double GetStrokeThicknessInPixels(object obj)
		{
			float strokeWnumber;
			if (obj == null || !float.TryParse(obj.ToString(), out strokeWnumber))
			{
				return 0;
			}
			
			else return InternalUtils.ConvertUnits(strokeWnumber, MeasureUnit.Pixel, myMeasureUnit);
		}

		/// <summary>
		/// A missing property or a property without a value yields 0. A stored value is converted
		/// from myMeasureUnit to pixels.
		/// </summary>
		private double GetStrokeThicknessInPixels(Style aStyle)
		{
			var prop = aStyle.GetProperty("StrokeThickness");
			if(prop == null)
				return 0;
			
			return InternalUtils.ConvertUnits((float)(prop.HasValue ? (double)prop.GetValue() : 0), myMeasureUnit, MeasureUnit.Pixel);
		}

		/// <summary>
		/// Client-side unit given at construction.
		/// </summary>
		MeasureUnit myMeasureUnit;
	}




	/// <summary>
	/// Converts link, shape, container and table styles with the same key layout as DiagramStyle,
	/// minus BackBrush. Effects are handled only for node styles.
	/// </summary>
	class DiagramItemStyleConverter : JavaScriptConverter
	{
		public DiagramItemStyleConverter(MeasureUnit mu)
		{
			myMeasureUnit = mu;
		}

		override public IEnumerable<Type> SupportedTypes
		{
			get {
				return new Type[] { typeof(DiagramLinkStyle), typeof(ShapeNodeStyle), typeof(ContainerNodeStyle), typeof(TableNodeStyle) };
			}
		}

		override public object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{        
			// Creates the exact type the serializer asks for, so that type needs a public
			// parameterless constructor.
			DiagramItemStyle diagStyle = (DiagramItemStyle)Activator.CreateInstance(type);

			if( dictionary.ContainsKey( "Brush" ) )
			{
				if( dictionary["Brush"] != null)
				{
					diagStyle.Brush = serializer.Deserialize<Drawing.Brush>( serializer.Serialize(dictionary["Brush"]) );
				}
			}

			if( dictionary.ContainsKey( "Stroke" ) )
			{
				if( dictionary["Stroke"] != null)
				{
					diagStyle.Stroke = new Drawing.SolidBrush(ConverterUtils.StringToColor(dictionary["Stroke"].ToString()));
				}
			}

			if( dictionary.ContainsKey( "StrokeThickness" ) )
			{
				if( dictionary["StrokeThickness"] != null)
				{
					// Item styles keep thickness as a double, unlike the float in DiagramStyle.
					diagStyle.StrokeThickness = Convert.ToDouble(dictionary["StrokeThickness"], CultureInfo.InvariantCulture);
				}
			}

			if( dictionary.ContainsKey( "StrokeDashStyle" ) )
			{
				if( dictionary["StrokeDashStyle"] != null)
				{
					diagStyle.StrokeDashStyle = (System.Drawing.Drawing2D.DashStyle) dictionary["StrokeDashStyle"];
				}
			}

			
			if( dictionary.ContainsKey( "TextBrush" ) )
			{
				if( dictionary["TextBrush"] != null)
				{
					diagStyle.TextBrush = new Drawing.SolidBrush(ConverterUtils.StringToColor(dictionary["TextBrush"].ToString()));
				}
			}

			if( dictionary.ContainsKey( "ShadowBrush" ) )
			{
				if( dictionary["ShadowBrush"] != null)
				{
					diagStyle.ShadowBrush = new Drawing.SolidBrush(ConverterUtils.StringToColor(dictionary["ShadowBrush"].ToString()));
				}
			}


			if( dictionary.ContainsKey( "FontFamily" ) )
			{
				if( dictionary["FontFamily"] != null)
				{
					diagStyle.GetProperty("FontFamily").SetValue(dictionary["FontFamily"]);
				}
			}


			diagStyle.GetProperty("GraphicsUnit").SetValue(System.Drawing.GraphicsUnit.Point);


			if( dictionary.ContainsKey( "FontSize" ) )
			{
				if( dictionary["FontSize"] != null)
				{
					diagStyle.GetProperty("FontSize").SetValue(
						GetFontSizeInMS(dictionary["FontSize"])
					);
				}
			}

			
			if( dictionary.ContainsKey( "FontStyle" ) )
			{
				if( dictionary["FontStyle"] != null)
				{
					diagStyle.FontStyle = serializer.Deserialize<System.Drawing.FontStyle>( serializer.Serialize(dictionary["FontStyle"]) );
				}
			}

			
			// IsSubclassOf is false for link styles, so they never read Effects.
			if(diagStyle.GetType().IsSubclassOf(typeof(DiagramNodeStyle)))
			{
				ArrayList effArray = (ArrayList)dictionary["Effects"];
				object[] arrayEffects = effArray.ToArray();	// keys are indexes when from JSON
				for(int i = 0, len = arrayEffects.Length; i < len; i++)
				{
					var asDict = serializer.Deserialize<Dictionary<string, object>>(serializer.Serialize(arrayEffects[i]));
					// Null entries are kept as null here, so Effects keeps one slot for each
					// incoming array entry except unknown types.
					if( asDict == null)
					{
						((DiagramNodeStyle)diagStyle).Effects.Add(null);
					}
					else if( asDict["Type"].ToString() == "AeroEffect" )
					{
						var eff = serializer.Deserialize<AeroEffect>( serializer.Serialize(arrayEffects[i]) );
						((DiagramNodeStyle)diagStyle).Effects.Add(eff);
					}
					else if( asDict["Type"].ToString() == "GlassEffect" )
					{
						var eff = serializer.Deserialize<GlassEffect>( serializer.Serialize(arrayEffects[i]) );
						((DiagramNodeStyle)diagStyle).Effects.Add(eff);
					}
				}
			}
			return diagStyle;
		}        

		override public IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer) 
		{
			IDictionary<string, object> dict = new Dictionary<string, object>();
			DiagramItemStyle d = (DiagramItemStyle)obj;

			dict.Add("Brush", d.Brush);
			dict.Add("Stroke", ConverterUtils.ColorToString(d.Stroke));
			dict.Add("StrokeThickness", d.GetProperty("StrokeThickness").GetValue());
			dict.Add("StrokeDashStyle", d.GetProperty("StrokeDashStyle").GetValue());
			dict.Add("TextBrush", ConverterUtils.ColorToString(d.TextBrush));
			dict.Add("ShadowBrush", ConverterUtils.ColorToString(d.ShadowBrush));
			dict.Add("FontFamily", d.GetProperty("FontFamily").GetValue());
			dict.Add("FontSize", GetFontSizeInMS(d));
			dict.Add("FontStyle", d.GetProperty("FontStyle").GetValue());
			
			ArrayList aEff = new ArrayList();
			// Link styles get an empty Effects list, so the key is present for every item style.
			if(d.GetType().IsSubclassOf(typeof(DiagramNodeStyle)))
			{
				foreach(NodeEffect eff in ((DiagramNodeStyle)d).Effects)
				{
					aEff.Add(eff);
				}
			}
			dict.Add("Effects", aEff);
			return dict;
		}
		
		/// <summary>
		/// Same rule as in DiagramStyleConverter: null or unparsable input gives 9 points, and any
		/// other number is converted from myMeasureUnit to points.
		/// </summary>
		private float GetFontSizeInMS(object obj)
		{
			float number;
			if (obj == null || !float.TryParse(obj.ToString(), out number))
			{
				return 9f;
			}
			
			else return InternalUtils.ConvertUnits(number, myMeasureUnit, MeasureUnit.Point);
		}

		/// <summary>
		/// Same fallback to 9 and the same unit handling as the DiagramStyleConverter version.
		/// </summary>
		private float GetFontSizeInMS(Style aStyle)
		{
			var prop = aStyle.GetProperty("FontSize");
			if(prop == null)
				return 9;
			
			var fs = prop.HasValue ? (float)prop.GetValue() : 9;

			var prop2 = aStyle.GetProperty("GraphicsUnit");
			if(prop2 != null)
			{
				var gu = prop2.HasValue ? (GraphicsUnit)prop2.GetValue() : GraphicsUnit.Point;
				var mu = MeasureUnit.FromGraphicsUnit(gu) ?? myMeasureUnit;
				
				return InternalUtils.ConvertUnits(fs, mu, myMeasureUnit);
			}
			
			return fs;
		}

		/// <summary>
		/// Client-side unit given at construction.
		/// </summary>
		MeasureUnit myMeasureUnit;
	}
	
}
