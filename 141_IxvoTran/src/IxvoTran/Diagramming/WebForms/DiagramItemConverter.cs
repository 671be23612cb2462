/*
 * Converts DiagramItem objects to and from dictionaries for JavaScriptSerializer, with the output
 * shaped by the bound DiagramView's client-side mode. Serialize always writes four common
 * properties. It then adds either a full property set, when there is no view or the view is in
 * Canvas mode, or a small set with an optional runtime index, in Default mode. Deserialize handles
 * only the Default-mode case: it uses that index to return an item that already exists in the
 * view's diagram, and does not build a new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using App.DiagramWeb;

namespace IxvoTran.Diagramming.WebForms
{
	public class DiagramItemConverter : JavaScriptConverter
	{
		protected DiagramView view;
		/// <summary>
		/// Controls whether Default-mode output includes the item's RuntimeIndex, which Deserialize
		/// needs in order to find the item again; the one-argument constructor leaves it false.
		/// </summary>
		bool addInstanceId;

		public DiagramItemConverter(DiagramView view)
		{
			this.view = view;
			this.addInstanceId = false;
		}

		public DiagramItemConverter(DiagramView view, bool addInstanceId)
		{
			this.view = view;
			this.addInstanceId = addInstanceId;
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(DiagramItem) });
			}
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			DiagramItem node = null;

			if (view != null)
			{
				if (view.ClientSideMode == ClientSideMode.Default)
				{
					if (dictionary.ContainsKey(ResourceStrings.GetString(15028)))
					{
						// The stored value is cast to int and used as an index into
						// view.Diagram.Items, so it must be the RuntimeIndex that Serialize writes
						// in Default mode; in every other case the method returns null.
						node = view.Diagram.Items[(int)dictionary[ResourceStrings.GetString(15028)]];
					}
				}
			}

			return node;
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			IDictionary<string, object> result = new Dictionary<string, object>();
			DiagramItem node = (DiagramItem)obj;

			result.Add(ResourceStrings.GetString(15049), node.ZIndex);
			result.Add(ResourceStrings.GetString(6061), node.Tag);
			result.Add(ResourceStrings.GetString(8268), node.Selected);
			result.Add(ResourceStrings.GetString(8298), node.Visible);

			// Taken when there is no view at all or the view is in Canvas mode. A view in any mode
			// other than Canvas or Default gets only the four common entries above.
			if(view == null || view != null && view.ClientSideMode == ClientSideMode.Canvas)
			{
				result.Add(ResourceStrings.GetString(5115), node.Id);
				result.Add(ResourceStrings.GetString(15062), node.IgnoreLayout);
				result.Add(ResourceStrings.GetString(15087), node.Locked);
				result.Add(ResourceStrings.GetString(15100), node.ToolTip);
				result.Add(ResourceStrings.GetString(15115), node.HyperLink);
				// Offsets are converted to pixels from the diagram's measure unit; with no view,
				// the stored values are treated as millimeters.
				if(view != null) {
					result.Add(ResourceStrings.GetString(7792), InternalUtils.ConvertUnits(node.ShadowOffsetX, view.Diagram.MeasureUnit, MeasureUnit.Pixel));
					result.Add(ResourceStrings.GetString(7819), InternalUtils.ConvertUnits(node.ShadowOffsetY, view.Diagram.MeasureUnit, MeasureUnit.Pixel));
				}
				else
				{
					result.Add(ResourceStrings.GetString(7792), InternalUtils.ConvertUnits(node.ShadowOffsetX, MeasureUnit.Millimeter, MeasureUnit.Pixel));
					result.Add(ResourceStrings.GetString(7819), InternalUtils.ConvertUnits(node.ShadowOffsetY, MeasureUnit.Millimeter, MeasureUnit.Pixel));
				}
				result.Add(ResourceStrings.GetString(15134), node.Brush);
				result.Add(ResourceStrings.GetString(15145), ConverterUtils.PenToHex(node.Pen));
				// Width and dash settings are written only when a pen exists.
				if (node.Pen != null)
				{
					result.Add(ResourceStrings.GetString(15152), node.Pen.Width);
					result.Add(ResourceStrings.GetString(15183), node.Pen.DashStyle);
					result.Add(ResourceStrings.GetString(15214), node.Pen.DashPattern);
					result.Add(ResourceStrings.GetString(15245), node.Pen.DashOffset);
				}

				result.Add(ResourceStrings.GetString(11018), ConverterUtils.BrushToHex(node.TextBrush));
				result.Add(ResourceStrings.GetString(15278), node.TextPadding);
				result.Add(ResourceStrings.GetString(15301), ConverterUtils.BrushToHex(node.ShadowBrush));
				result.Add(ResourceStrings.GetString(15324), node.Font);

				result.Add(ResourceStrings.GetString(4905), node.Style);

				// The nested layout-trait dictionary is added only when at least one trait is
				// present.
				if (node.LayoutTraits.Count > 0)
				{
					IDictionary<string, object> lt = new Dictionary<string, object>();
					foreach (DictionaryEntry entry in node.LayoutTraits)
					{
						// The key type is compared exactly, so subclasses of these trait types and
						// keys of other types are skipped. Each kept entry is named by a
						// type-specific prefix plus the key's ToString; Dictionary.Add throws if
						// two entries produce the same name.
						if (entry.Key.GetType() == typeof(IxvoTran.Layout.TreeLayoutTraits))
						{
							lt.Add(ResourceStrings.GetString(15333) + entry.Key.ToString(), entry.Value);
						}
						if (entry.Key.GetType() == typeof(IxvoTran.Layout.SpringLayoutTraits))
						{
							lt.Add(ResourceStrings.GetString(15354) + entry.Key.ToString(), entry.Value);
						}
						if (entry.Key.GetType() == typeof(IxvoTran.Layout.SwimlaneLayoutTraits))
						{
							lt.Add(ResourceStrings.GetString(15379) + entry.Key.ToString(), entry.Value);
						}
						if (entry.Key.GetType() == typeof(IxvoTran.Layout.LayeredLayoutTraits))
						{
							lt.Add(ResourceStrings.GetString(15408) + entry.Key.ToString(), entry.Value);
						}
						if (entry.Key.GetType() == typeof(IxvoTran.Layout.HierarchicalLayoutTraits))
						{
							lt.Add(ResourceStrings.GetString(15435) + entry.Key.ToString(), entry.Value);
						}
					}
					result.Add(ResourceStrings.GetString(15472), lt);
				}
			}
			else if (view.ClientSideMode == ClientSideMode.Default)
			{
				if (addInstanceId)
				{
					result.Add(ResourceStrings.GetString(15028), node.RuntimeIndex);
				}

				// In Default mode the brush sent is EffectiveBrush rather than Brush, and the
				// shadow offsets below go out unconverted, in the diagram's own units.
				result.Add(ResourceStrings.GetString(15134), node.EffectiveBrush);
				result.Add(ResourceStrings.GetString(7792), node.ShadowOffsetX);
				result.Add(ResourceStrings.GetString(7819), node.ShadowOffsetY);
			}

			return result;
		}
	}
}
