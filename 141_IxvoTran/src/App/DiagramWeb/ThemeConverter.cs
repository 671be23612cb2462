/*
 * Converts a theme to and from a dictionary keyed by the six element kinds it styles: diagram,
 * link, generic node, shape node, table node and container node. Serialize writes each style as
 * GetStyle returns it and leaves the serializer to turn those style objects into JSON with
 * whatever converters it has registered. Deserialize rebuilds each style that is present and
 * registers it on a new theme.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;

namespace App.DiagramWeb
{
	using App.DiagramWeb;
	
	class ThemeConverter : JavaScriptConverter
	{
		MeasureUnit measureUnit;
		
		/// <summary>
		/// The caller supplies the measure unit when it creates this converter for registration.
		/// </summary>
		public ThemeConverter(MeasureUnit measureUnit) 
		{
			this.measureUnit = measureUnit;
		}
		
		public override IEnumerable<Type> SupportedTypes
		{
            get
			{
                return new Type[] { typeof(Theme) };
            }
		}
		
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {	
			Theme t = new Theme();
			
			// Each key is optional, and an absent or null entry leaves that element kind without a
			// registered style in the returned theme.
			if (dictionary.ContainsKey("Diagram")) 
            {
                if (dictionary["Diagram"] != null)
				{
					// The nested value is already a generic dictionary, so it is serialized back
					// to JSON and then deserialized as the concrete style type, letting the same
					// serializer and its converters build the typed style.
					t.RegisterStyle(typeof(Diagram), (Style)serializer.Deserialize<DiagramStyle>(serializer.Serialize(dictionary["Diagram"])));               
				}
            }
            
            if (dictionary.ContainsKey("DiagramLink")) 
            {
                if (dictionary["DiagramLink"] != null)
				{   
					t.RegisterStyle(typeof(DiagramLink), (Style)serializer.Deserialize<DiagramLinkStyle>(serializer.Serialize(dictionary["DiagramLink"])));
				}
            }
            
            if (dictionary.ContainsKey("DiagramNode")) 
            {
                if (dictionary["DiagramNode"] != null)
				{
					t.RegisterStyle(typeof(DiagramNode), (Style)serializer.Deserialize<DiagramNodeStyle>(serializer.Serialize(dictionary["DiagramNode"])));
				}
            }
            
            if (dictionary.ContainsKey("ShapeNode")) 
            {
                if (dictionary["ShapeNode"] != null)
				{
					t.RegisterStyle(typeof(ShapeNode), (Style)serializer.Deserialize<ShapeNodeStyle>(serializer.Serialize(dictionary["ShapeNode"])));
				}
            }
            
            if (dictionary.ContainsKey("TableNode"))
            {
                if (dictionary["TableNode"] != null)
				{
					t.RegisterStyle(typeof(TableNode), (Style)serializer.Deserialize<TableNodeStyle>(serializer.Serialize(dictionary["TableNode"])));
				}
            }
            
            if (dictionary.ContainsKey("ContainerNode")) 
            {
                if (dictionary["ContainerNode"] != null)
				{
					t.RegisterStyle(typeof(ContainerNode), (Style)serializer.Deserialize<ContainerNodeStyle>(serializer.Serialize(dictionary["ContainerNode"])));
				}
            }
			
			return t;
		}
		
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer) 
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			
			Theme t = (Theme)obj;
			
			// All six keys are written on every call, each with whatever GetStyle returns for that
			// kind.
			result.Add("Diagram", t.GetStyle(typeof(Diagram)));
			result.Add("DiagramLink", t.GetStyle(typeof(DiagramLink)));
			result.Add("DiagramNode", t.GetStyle(typeof(DiagramNode)));
			result.Add("ShapeNode", t.GetStyle(typeof(ShapeNode)));
			result.Add("TableNode", t.GetStyle(typeof(TableNode)));
			result.Add("ContainerNode", t.GetStyle(typeof(ContainerNode)));
			
			return result;
		}
	}
}
