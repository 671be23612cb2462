/*
 * Turns a shape list box into the dictionary a client-side node list expects, building one shape
 * node per listed shape. BuildShapeItems chooses the shapes in this order: an explicit
 * ShapeFilter, then the shapes of a library loaded from ShapeLibraryLocation, then every built-in
 * shape, leaving arrowheads out in each case. Captions are gathered alongside the items in the
 * same order. Deserialize returns null, so data flows only to the client.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Drawing;
using System.Collections;
using System.Web;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WebForms;
using IxvoTran.Drawing;
using System.Drawing.Drawing2D;

namespace App.DiagramWeb
{
	class ShapeListBoxConverter : JavaScriptConverter
	{
        public override IEnumerable<Type> SupportedTypes
        {
            get 
            { 
				return new List<Type>(new Type[] { typeof(ShapeListBox) }); 
			}
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
			return null;
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer) 
		{
			IDictionary<string, object> result = new Dictionary<string, object>();
			
			ShapeListBox shapeList = (ShapeListBox)obj;
			
			result.Add("Width", shapeList.Width);
			result.Add("Height", shapeList.Height);
			// Icon size and margin stand in for the node list's node size and padding, and only
			// the margin's height is sent as padding.
			result.Add("NodeSize", new SizeF(shapeList.IconSize.Width, shapeList.IconSize.Height));
			result.Add("DefaultNodeSize", shapeList.DefaultShapeSize);
			result.Add("Padding", shapeList.IconMargin.Height);
			result.Add("BackColor", ConverterUtils.ColorToString(shapeList.BackColor));
			result.Add("Enabled", shapeList.Enabled);
			result.Add("ExportProfile", shapeList.MeasureUnit.Id);
			// Orientation is fixed to vertical regardless of the control's settings.
			result.Add("Orientation", Orientation.Vertical);
			
			if (!string.IsNullOrEmpty(shapeList.ShapeLibraryLocation))
				result.Add("ShapeLibraryLocation", shapeList.ResolveUrl(shapeList.ShapeLibraryLocation));
			
			IList<String> shapeIcons;
			// BuildShapeItems fills shapeIcons with one id per item when ShowLabels is set;
			// otherwise the list stays empty.
			result.Add("Items", BuildShapeItems(shapeList, out shapeIcons));
			result.Add("Captions", shapeIcons);

			result.Add("ControlLoadedScript", shapeList.ControlLoadedScript);
			result.Add("ShapeSelectedScript", shapeList.ShapeSelectedScript);
			
			return result;
		}
		
		public DiagramItemCollection BuildShapeItems(ShapeListBox list, out IList<String> shapeIcons)
		{
			DiagramItemCollection items = new DiagramItemCollection();	
			
			shapeIcons = new List<String>();
			
			ShapeLibrary library = null;
			
			if (!String.IsNullOrEmpty(list.ShapeLibraryLocation))
			{
				try
				{
					// Any failure while loading, including having no current HTTP context, leaves
					// library null, and the code falls through to the built-in shapes.
					library = ShapeLibrary.LoadFrom(HttpContext.Current.Server.MapPath(list.ShapeLibraryLocation));
				}
				catch
				{
				}
			}			
			
			// see whether the strings in the shape collection do contain 
			// data about shapes in a shape library
			
			if (list.ShapeFilter.Count > 0)
			{					
				// Ids that Shape.FromId cannot resolve are skipped, and in this branch a loaded
				// library is not consulted.
				foreach (StringItem s in list.ShapeFilter)
				{
					IxvoTran.Diagramming.Shape d = IxvoTran.Diagramming.Shape.FromId(s.Text);
					
					if (d != null && !d.IsArrowhead && d.Id != "ConnectorArrowhead")
					{
						if (list.ShowLabels)
							shapeIcons.Add(d.Id);
				
						items.Add(shapeToItem(d, list));
					}
				}					
			}
			else
			{				
				Shape[] shapesSet;		
				
				if (library != null)
					shapesSet = library.Shapes;
				else
				{
					shapesSet = new Shape[Shape.Shapes.Length];
					
					Shape.Shapes.CopyTo(shapesSet, 0);
				}	
				
				foreach (Shape d in shapesSet)
				{
					if (!d.IsArrowhead && d.Id != "ConnectorArrowhead")
					{							
						if (list.ShowLabels)
							shapeIcons.Add(d.Id);
							
						items.Add(shapeToItem(d, list));
					}
				}
			}
			
			return items;
		}
		
		private ShapeNode shapeToItem(Shape s, ShapeListBox list)
		{
			// Every icon gets the same bounds, offset by the margin and one unit smaller than the
			// icon; for example, margin 4x4 and icon 36x36 give (4, 4, 35, 35).
			RectangleF bounds =
				new RectangleF(list.IconMargin.Width, list.IconMargin.Height,
				list.IconSize.Width - 1, list.IconSize.Height - 1);

			// map shapes to nodes
			return new ShapeNode()
			{
				Shape = s,
				Bounds = bounds,
				TextFormat =
				{
					Alignment = StringAlignment.Center,
					LineAlignment = StringAlignment.Center
				},
				Brush = new IxvoTran.Drawing.SolidBrush(list.ShapeFillColor)
			};
		}
	}
}
