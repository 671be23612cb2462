/*
 * Serializes a node list view for the client, with content that depends on its client-side mode.
 * Canvas mode sends the full layout, items and captions and registers pixel-based style, theme and
 * effect converters. Canvas2D sends only items and captions, and any other mode yields an empty
 * dictionary. Deserialize returns null.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.WebForms
{
	using App.DiagramWeb;
	
    public class NodeListViewConverter : JavaScriptConverter
	{

        public override IEnumerable<Type> SupportedTypes
        {
            get 
            { 
				return new List<Type>(new Type[] { typeof(NodeListView) }); 
			}
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
			return null;
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer) 
		{
			IDictionary<string, object> result = new Dictionary<string, object>();

			NodeListView nodeList = (NodeListView)obj;

			if (nodeList.ClientSideMode == ClientSideMode.Canvas)
			{
				// The converters go onto the caller's serializer before the dictionary is
				// returned, so they apply when that serializer later handles the nested items and
				// their styles, themes and effects.
				serializer.RegisterConverters(
					new JavaScriptConverter[]
						{ 
							new DiagramStyleConverter(MeasureUnit.Pixel),
							new DiagramItemStyleConverter(MeasureUnit.Pixel),
							new ThemeConverter(MeasureUnit.Pixel),
							new NodeEffectConverter(),
						});

				result.Add("Width", nodeList.Width);
				result.Add("Height", nodeList.Height);
				result.Add("NodeSize", nodeList.NodeSize);
				result.Add("DefaultNodeSize", nodeList.DefaultNodeSize);
				result.Add("Padding", nodeList.Padding);
				result.Add("Enabled", nodeList.Enabled);
				result.Add("ExportProfile", nodeList.MeasureUnit.Id);
				result.Add("Items", nodeList.Items);
				result.Add("Captions", nodeList.Captions);
				result.Add("Orientation", nodeList.Orientation);

				ItemTypeResolver resolver = ItemTypeResolver.GetResolver(nodeList.Page);

				// The resolver is obtained for the page, and its flag makes only the first canvas
				// node list serialized with it carry the auto classes.
				if (!resolver.AutoClassesSent)
				{
					result.Add("AutoClasses", resolver.AutoClasses);
					resolver.AutoClassesSent = true;
				}

				result.Add("MinVisibleFontSize", nodeList.MinVisibleFontSize);
				result.Add("ControlLoadedScript", nodeList.ControlLoadedScript);
			}
			else if (nodeList.ClientSideMode == ClientSideMode.Canvas2D)
			{
				result.Add("Items", nodeList.Items);
				result.Add("Captions", nodeList.Captions);
			}
			
			return result;			
		}
	}
}
