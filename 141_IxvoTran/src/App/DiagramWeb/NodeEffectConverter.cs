/*
 * Converts node effects to and from JSON dictionaries for the client, handling only the aero and
 * glass effects. Serialize writes a discriminator key holding the effect's full type name, and
 * Deserialize reads it back to pick which effect to build, so both sides must agree on that key
 * and on the type-name strings. Colors go through ConverterUtils in both directions.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WebForms;
using System.Globalization;

namespace App.DiagramWeb
{
	using App.DiagramWeb;
	
	class NodeEffectConverter : JavaScriptConverter
	{	
        public override IEnumerable<Type> SupportedTypes
        {
            get 
            { 
				return new List<Type>(new Type[] { typeof(NodeEffect), typeof(IDictionary<string, object>) }); 				
			}
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
			// The discriminator key must be present, and its value selects the concrete effect
			// class below.
			string effectType = dictionary["IxvoTran.Diagramming.NodeEffect+UIDtype"].ToString();
			
			if (effectType == "IxvoTran.Diagramming.AeroEffect")
			{
				AeroEffect result = new AeroEffect()
				{
					InnerOutlineColor = ConverterUtils.StringToColor(dictionary["InnerOutlineColor"].ToString()),
					ShadeColor = ConverterUtils.StringToColor(dictionary["ShadeColor"].ToString()),
					Opacity = ((IConvertible)dictionary["Opacity"]).ToSingle(CultureInfo.InvariantCulture)
				};
				
				return result;
			}
			else if (effectType == "IxvoTran.Diagramming.GlassEffect")
			{
				GlassEffect result = new GlassEffect()
				{
					GlowColor = ConverterUtils.StringToColor(dictionary["GlowColor"].ToString()),
					ReflectionColor = ConverterUtils.StringToColor(dictionary["ReflectionColor"].ToString()),
					Type = (GlassEffectType)dictionary["_type"],
					UsePenAsGlow = (bool)dictionary["UsePenAsGlow"]
				};
				
				return result;
			}
			
			// Any other discriminator value yields null instead of an effect.
			return null;
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer) 
		{
			IDictionary<string, object> result = new Dictionary<string, object>();
			
			// The type comparison is exact, so a subclass of either effect matches neither branch
			// and is serialized as an empty dictionary with no discriminator.
			if (obj.GetType() == typeof(AeroEffect))
			{
				AeroEffect effect = (AeroEffect)obj;
				
				// GetType().ToString() gives the full type name, which is the string Deserialize
				// compares against.
				result.Add("IxvoTran.Diagramming.NodeEffect+UIDtype", effect.GetType().ToString());
				
				result.Add("InnerOutlineColor", ConverterUtils.ColorToString(effect.InnerOutlineColor));
				result.Add("ShadeColor", ConverterUtils.ColorToString(effect.ShadeColor));
				result.Add("Opacity", effect.Opacity);
			}
			else if (obj.GetType() == typeof(GlassEffect))
			{
				GlassEffect effect = (GlassEffect)obj;
				
				result.Add("IxvoTran.Diagramming.NodeEffect+UIDtype", effect.GetType().ToString());
				
				result.Add("GlowColor", ConverterUtils.ColorToString(effect.GlowColor));
				result.Add("ReflectionColor", ConverterUtils.ColorToString(effect.ReflectionColor));
				result.Add("_type", effect.Type);
				result.Add("UsePenAsGlow", effect.UsePenAsGlow);
			}
			
			return result;
		}
	}
}
