/*
 * Defines a hierarchy of diagram styles that keep their values in named properties registered with
 * the base Style, not in fields. DiagramItemStyle registers ten properties covering font, fill,
 * outline, shadow and text. Each accessor hands the handle stored for its property to GetValue or
 * SetValue. Node styles add a list of drawing effects, and the table style adds two more brushes.
 * Every class builds one shared default instance in its static constructor, and SaveToJson and
 * LoadFromJson move values to and from a JsonObject through a JsonPersistContext, base class
 * first.
 */
using IxvoTran.Diagramming.Components;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Defines the look of styled diagram items.
	/// </summary>
	public class DiagramItemStyle : Style
	{
		/// <summary>
		/// Runs once before the type is first used and fills the shared default used for plain
		/// diagram items; the instance is created first so the registered properties exist before
		/// any setter runs.
		/// </summary>
		static DiagramItemStyle()
		{
			// The field is readonly, so only the reference is fixed; anything that sets a property
			// on this shared object changes it for every reader of DefaultItemStyle.
			DefaultItemStyle = new DiagramItemStyle();
			DefaultItemStyle.FontFamily = global::StringDecoder.Lookup(58227);
			// With FontUnit set to Point below, this size means 9 points rather than 9 pixels.
			DefaultItemStyle.FontSize = 9;
			DefaultItemStyle.FontStyle = FontStyle.Regular;
			DefaultItemStyle.FontUnit = GraphicsUnit.Point;
			// Three-argument FromArgb gives an opaque color, here red 120, green 220, blue 255.
			DefaultItemStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(120, 220, 255));
			DefaultItemStyle.Stroke = new IxvoTran.Drawing.SolidBrush(Color.Black);
			DefaultItemStyle.StrokeThickness = 0;
			DefaultItemStyle.StrokeDashStyle = DashStyle.Solid;
			// FromArgb(150, DarkGray) keeps DarkGray's red, green and blue and sets alpha to 150
			// of 255, so the shadow is about 59 percent opaque.
			DefaultItemStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, Color.DarkGray));
			DefaultItemStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
		}

		/// <summary>
		/// Protected, so only this class's static constructor and subclasses can create instances;
		/// derived constructors run after this one, so their own registrations come after these
		/// ten.
		/// </summary>
		protected DiagramItemStyle()
		{
			// RegisterProperty returns an opaque handle that is kept in a field; the typed
			// accessors below pass the same handle back to GetValue and SetValue, so each field
			// must be assigned here before any accessor is used.
			fontFamilyProperty = RegisterProperty(global::StringDecoder.Lookup(58212));
			fontSizeProperty = RegisterProperty(global::StringDecoder.Lookup(58195));
			fontStyleProperty = RegisterProperty(global::StringDecoder.Lookup(58179));
			fontUnitProperty = RegisterProperty(global::StringDecoder.Lookup(58165));
			brushProperty = RegisterProperty(global::StringDecoder.Lookup(58143));
			strokeProperty = RegisterProperty(global::StringDecoder.Lookup(58112));
			strokeThicknessProperty = RegisterProperty(global::StringDecoder.Lookup(57595));
			strokeDashStyleProperty = RegisterProperty(global::StringDecoder.Lookup(57542));
			shadowBrushProperty = RegisterProperty(global::StringDecoder.Lookup(57526));
			textBrushProperty = RegisterProperty(global::StringDecoder.Lookup(57751));
		}
		
		internal static readonly DiagramItemStyle DefaultItemStyle;
		/// <summary>
		/// Typed as object because the handle is only ever passed back to the base Style, never
		/// inspected here.
		/// </summary>
		private object fontFamilyProperty;
		private object fontSizeProperty;
		private object fontStyleProperty;
		private object fontUnitProperty;
		private object brushProperty;
		private object strokeProperty;
		private object strokeThicknessProperty;
		private object strokeDashStyleProperty;
		private object shadowBrushProperty;
		private object textBrushProperty;
		
		/// <summary>
		/// Gets or sets the family of the font used to draw text.
		/// </summary>
		public string FontFamily	
		{	
			// The getter casts whatever object is stored under the handle; for a reference type
			// such as string a stored null comes back as null.
			get{ return (string)GetValue(fontFamilyProperty); }
			set{ SetValue(fontFamilyProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets the size of the font used to render text.
		/// </summary>
		public float FontSize
		{
			// For value-type properties this cast is an unboxing, which succeeds only when the
			// boxed value is exactly a float; the typed setter ensures that, so values should be
			// stored through it rather than through SetValue with another numeric type.
			get{ return (float)GetValue(fontSizeProperty); }
			set{ SetValue(fontSizeProperty, value); }
		}
	
		/// <summary>
		/// Gets or sets the style of the font used to draw text.
		/// </summary>
		public FontStyle FontStyle
		{
			get{ return (FontStyle)GetValue(fontStyleProperty); }
			set{ SetValue(fontStyleProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets the unit of measure for the font used to draw text.
		/// </summary>
		public GraphicsUnit FontUnit
		{
			get{ return (GraphicsUnit)GetValue(fontUnitProperty); }
			set{ SetValue(fontUnitProperty, value); }
		}

		/// <summary>
		/// Gets or sets brush used to fill diagram items.
		/// </summary>
		public IxvoTran.Drawing.Brush Brush
		{
			get{ return (IxvoTran.Drawing.Brush)GetValue(brushProperty); }
			set{ SetValue(brushProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets brush used to draw diagram item outlines.
		/// </summary>
		public IxvoTran.Drawing.Brush Stroke
		{
			get{ return (IxvoTran.Drawing.Brush)GetValue(strokeProperty); }
			set{ SetValue(strokeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the thickness of lines used to draw diagram items.
		/// </summary>
		public double StrokeThickness
		{
			// Same unboxing rule as FontSize: the stored value has to be a boxed double, which the
			// setter provides.
			get{ return (double)GetValue(strokeThicknessProperty); }
			set{ SetValue(strokeThicknessProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets the type of dash to use for lines used to draw diagram items.
		/// </summary>
		public DashStyle StrokeDashStyle
		{
			get{ return (DashStyle)GetValue(strokeDashStyleProperty); }
			set{ SetValue(strokeDashStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets brush used to draw node shadows.
		/// </summary>
		public IxvoTran.Drawing.Brush ShadowBrush
		{
			get{ return (IxvoTran.Drawing.Brush)GetValue(shadowBrushProperty); }
			set{ SetValue(shadowBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush used to draw text.
		/// </summary>
		public IxvoTran.Drawing.Brush TextBrush
		{
			get{ return (IxvoTran.Drawing.Brush)GetValue(textBrushProperty); }
			set{ SetValue(textBrushProperty, value); }
		}

		/// <summary>
		/// Writes into obj only the properties that currently hold a value, converting brushes and
		/// enums through the context; subclasses override it and call this first so that their own
		/// keys are added after these.
		/// </summary>
		protected internal virtual void SaveToJson(IxvoTran.Json.JsonObject obj, JsonPersistContext context)
		{
			// GetProperty looks the property up by key instead of using the stored handle, and
			// HasValue decides whether the entry is written, so unset properties are left out of
			// the JSON instead of being saved as defaults.
			if (GetProperty(global::StringDecoder.Lookup(57741)).HasValue)
				obj.Add(global::StringDecoder.Lookup(57713),
						context.WriteBrush(Brush));
			
			// Outline, text and shadow brushes go through WriteBrushColor, while the fill above
			// uses WriteBrush; LoadFromJson reads each one back with the matching Read method.
			if (GetProperty(global::StringDecoder.Lookup(57697)).HasValue)
				obj.Add(global::StringDecoder.Lookup(57688),
							context.WriteBrushColor(Stroke));
			
			if (GetProperty(global::StringDecoder.Lookup(57683)).HasValue)
				obj.Add(global::StringDecoder.Lookup(57667),
						StrokeThickness);
			
			if (GetProperty(global::StringDecoder.Lookup(57651)).HasValue)
				obj.Add(global::StringDecoder.Lookup(57635),
							context.WriteEnum(StrokeDashStyle));
			
			if (GetProperty(global::StringDecoder.Lookup(57619)).HasValue)
				obj.Add(global::StringDecoder.Lookup(57609),
							context.WriteBrushColor(TextBrush));
			
			if (GetProperty(global::StringDecoder.Lookup(57607)).HasValue)
				obj.Add(global::StringDecoder.Lookup(59113),
							context.WriteBrushColor(ShadowBrush));
			
			if (GetProperty(global::StringDecoder.Lookup(59087)).HasValue)
				obj.Add(global::StringDecoder.Lookup(59066),
							FontFamily);
			
			// Unlike the other entries, this one passes the whole style to the context instead of
			// a single property value.
			if (GetProperty(global::StringDecoder.Lookup(59059)).HasValue)
				obj.Add(global::StringDecoder.Lookup(59048),
							context.fjv(this));
			
			if (GetProperty(global::StringDecoder.Lookup(59041)).HasValue)
				obj.Add(global::StringDecoder.Lookup(59039),
							context.WriteEnum(FontStyle));
		}

		/// <summary>
		/// Reads each known key only when obj holds a non-null value for it; properties whose keys
		/// are absent keep their current values, so loading into an existing style merges with it
		/// rather than resetting it.
		/// </summary>
		protected internal virtual void LoadFromJson(IxvoTran.Json.JsonObject obj, JsonPersistContext context)
		{
			// The key is looked up twice, once for the null test and once through the indexer to
			// fetch the value that is converted.
			if (obj.GetValue(global::StringDecoder.Lookup(59029)) != null)
				Brush = context.ReadBrush(obj[global::StringDecoder.Lookup(59029)]);

			if (obj.GetValue(global::StringDecoder.Lookup(59023)) != null)
				Stroke = context.ReadBrushColor(obj[global::StringDecoder.Lookup(59023)]);
			
			// The JSON value is cast straight to double, and the typed setter then boxes it as
			// double, which keeps the StrokeThickness getter's unboxing valid.
			if (obj.GetValue(global::StringDecoder.Lookup(59014)) != null)
				StrokeThickness = (double)obj[global::StringDecoder.Lookup(59014)];
			
			// ReadEnum returns a value that is cast back to DashStyle, mirroring WriteEnum in
			// SaveToJson.
			if (obj.GetValue(global::StringDecoder.Lookup(58998)) != null)
				StrokeDashStyle = (DashStyle)
										context.ReadEnum(obj[global::StringDecoder.Lookup(58998)]);
			
			if (obj.GetValue(global::StringDecoder.Lookup(58982)) != null)
				TextBrush = context.ReadBrushColor(obj[global::StringDecoder.Lookup(58982)]);
			
			if (obj.GetValue(global::StringDecoder.Lookup(58962)) != null)
				ShadowBrush = context.ReadBrushColor(obj[global::StringDecoder.Lookup(58962)]);
						
			// These two entries store through GetProperty(...).SetValue by key rather than through
			// a typed setter, so the stored value is whatever the cast or the context call
			// produces.
			if (obj.GetValue(global::StringDecoder.Lookup(59366)) != null)
				GetProperty(global::StringDecoder.Lookup(59351)).SetValue((string)obj[global::StringDecoder.Lookup(59366)]);
						
			if (obj.GetValue(global::StringDecoder.Lookup(59314)) != null)
				GetProperty(global::StringDecoder.Lookup(59230)).SetValue(context.fjt(obj[global::StringDecoder.Lookup(59314)]));
						
			if (obj.GetValue(global::StringDecoder.Lookup(58653)) != null)
				FontStyle = (FontStyle)
					context.ReadEnum(obj[global::StringDecoder.Lookup(58653)]);
		}
	}
	
	
	/// <summary>
	/// Defines the look of styled diagram nodes.
	/// </summary>
	public class DiagramNodeStyle : DiagramItemStyle
	{
		/// <summary>
		/// Builds the shared default for nodes; the base constructor has already registered the ten
		/// item properties, so every setter here has a handle to write to.
		/// </summary>
		static DiagramNodeStyle()
		{
			DefaultNodeStyle = new DiagramNodeStyle();
			DefaultNodeStyle.FontFamily = global::StringDecoder.Lookup(60035);
			DefaultNodeStyle.FontSize = 9;
			DefaultNodeStyle.FontStyle = FontStyle.Regular;
			DefaultNodeStyle.FontUnit = GraphicsUnit.Point;
			DefaultNodeStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(120, 220, 255));
			DefaultNodeStyle.Stroke = new IxvoTran.Drawing.SolidBrush(Color.Black);
			DefaultNodeStyle.StrokeThickness = 0;
			DefaultNodeStyle.StrokeDashStyle = DashStyle.Solid;
			DefaultNodeStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, Color.DarkGray));
			DefaultNodeStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
		}
		
		/// <summary>
		/// Registers the effects property and stores a fresh collection at once, so Effects never
		/// returns an unset value on a new instance and each style owns its own list.
		/// </summary>
		protected DiagramNodeStyle()
		{
			effectsProperty = RegisterProperty(global::StringDecoder.Lookup(60013));
			// ObservableCollection is created from within the IxvoTran.Diagramming namespaces,
			// since System.Collections.ObjectModel is not imported here; it is exposed through the
			// IList<NodeEffect> interface.
			SetValue(effectsProperty, new ObservableCollection<NodeEffect>());
		}

		internal static readonly DiagramNodeStyle DefaultNodeStyle;
		private object effectsProperty;
		
		
		/// <summary>
		/// Gets collection of custom drawing effects for all diagram nodes to which this style is applied.
		/// </summary>
		public System.Collections.Generic.IList<NodeEffect> Effects
		{
			// Has only a getter, so callers and LoadFromJson change the existing list in place
			// instead of replacing it.
			get{ return (System.Collections.Generic.IList<NodeEffect>)GetValue(effectsProperty); }
		}

		/// <summary>
		/// Runs the base save first, then always writes the effects key, even when the list is
		/// empty; in that case an empty array is written.
		/// </summary>
		protected internal override void SaveToJson(IxvoTran.Json.JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			
			// Each effect is turned into its JSON form by the context and collected in an untyped
			// ArrayList, which is then wrapped in a single JsonValue.
			System.Collections.ArrayList effects = new System.Collections.ArrayList();
			foreach (NodeEffect effect in Effects)
			{
				effects.Add(context.WriteEffect(effect));
			}
			obj.Add(global::StringDecoder.Lookup(59999), new IxvoTran.Json.JsonValue(effects));
		}

		/// <summary>
		/// Loads the item properties through the base class first and then replaces the effects
		/// only when the effects key is present.
		/// </summary>
		protected internal override void LoadFromJson(IxvoTran.Json.JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			
			if (obj.GetValue(global::StringDecoder.Lookup(59991)) != null)
			{
				System.Collections.ArrayList effects = obj[global::StringDecoder.Lookup(59991)].ToArrayList();

				// Clearing before adding makes the loaded list replace the current effects; for
				// example, two current effects and a saved array of three leave exactly three, in
				// saved order.
				Effects.Clear();
				// The count is read once before the loop; each raw element is wrapped in a new
				// JsonValue so ReadEffect receives the same kind of value WriteEffect produced.
				for (int i = 0, count = effects.Count; i < count; i++)
					Effects.Add(context.ReadEffect(
						new IxvoTran.Json.JsonValue(effects[i])));
			}
		}
	}
	
	
	/// <summary>
	/// Defines the look of styled diagram table nodes.
	/// </summary>
	public class TableNodeStyle : DiagramNodeStyle
	{
		/// <summary>
		/// Same defaults as the node style except for the fill color and the two table-only brushes
		/// set at the end.
		/// </summary>
		static TableNodeStyle()
		{
			DefaultTableNodeStyle = new TableNodeStyle();
			DefaultTableNodeStyle.FontFamily = global::StringDecoder.Lookup(54682);
			DefaultTableNodeStyle.FontSize = 9;
			DefaultTableNodeStyle.FontStyle = FontStyle.Regular;
			DefaultTableNodeStyle.FontUnit = GraphicsUnit.Point;
			// Opaque color with red 180, green 160 and blue 160.
			DefaultTableNodeStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(180, 160, 160));
			DefaultTableNodeStyle.Stroke = new IxvoTran.Drawing.SolidBrush(Color.Black);
			DefaultTableNodeStyle.StrokeThickness = 0;
			DefaultTableNodeStyle.StrokeDashStyle = DashStyle.Solid;
			DefaultTableNodeStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, Color.DarkGray));
			DefaultTableNodeStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
			DefaultTableNodeStyle.CellTextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
			// Explicitly stored as null, so CaptionBackBrush returns null for the default table
			// style.
			DefaultTableNodeStyle.CaptionBackBrush = null;
		}
		
		/// <summary>
		/// Public, unlike the two base constructors, so table styles can be created outside the
		/// class; it runs after DiagramNodeStyle's constructor, so the effects list already exists.
		/// </summary>
		public TableNodeStyle()
		{
			cellTextBrushProperty = RegisterProperty(global::StringDecoder.Lookup(55378));
			captionBackBrushProperty = RegisterProperty(global::StringDecoder.Lookup(55355));
		}

		internal static readonly TableNodeStyle DefaultTableNodeStyle;
		private object cellTextBrushProperty;
		private object captionBackBrushProperty;
		
		/// <summary>
		/// Gets or sets text brush for cells of TableNode objects.
		/// </summary>
		public IxvoTran.Drawing.Brush CellTextBrush
		{
			get{ return (IxvoTran.Drawing.Brush)GetValue(cellTextBrushProperty); }
			set{ SetValue(cellTextBrushProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets back brush for captions of TableNode objects.
		/// </summary>
		public IxvoTran.Drawing.Brush CaptionBackBrush
		{
			get{ return (IxvoTran.Drawing.Brush)GetValue(captionBackBrushProperty); }
			set{ SetValue(captionBackBrushProperty, value); }
		}
	}
	
	
	/// <summary>
	/// Defines the look of styled diagram container nodes.
	/// </summary>
	public class ContainerNodeStyle : DiagramNodeStyle
	{
		/// <summary>
		/// Defaults match the node style apart from a white fill; the class adds no properties of
		/// its own.
		/// </summary>
		static ContainerNodeStyle()
		{
			DefaultContainerNodeStyle = new ContainerNodeStyle();
			DefaultContainerNodeStyle.FontFamily = global::StringDecoder.Lookup(55336);
			DefaultContainerNodeStyle.FontSize = 9;
			DefaultContainerNodeStyle.FontStyle = FontStyle.Regular;
			DefaultContainerNodeStyle.FontUnit = GraphicsUnit.Point;
			DefaultContainerNodeStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.White);
			DefaultContainerNodeStyle.Stroke = new IxvoTran.Drawing.SolidBrush(Color.Black);
			DefaultContainerNodeStyle.StrokeThickness = 0;
			DefaultContainerNodeStyle.StrokeDashStyle = DashStyle.Solid;
			DefaultContainerNodeStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, Color.DarkGray));
			DefaultContainerNodeStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
		}
		
		/// <summary>
		/// Adds nothing; the base constructors register all properties and create the effects list.
		/// </summary>
		public ContainerNodeStyle() {}

		internal static readonly ContainerNodeStyle DefaultContainerNodeStyle;
	}

	
	/// <summary>
	/// Defines the look of styled SvgNode nodes.
	/// </summary>
	public class SvgNodeStyle : DiagramNodeStyle
	{
		/// <summary>
		/// Defaults match the container style: white fill, black outline and text, and a
		/// semi-transparent dark gray shadow.
		/// </summary>
		static SvgNodeStyle()
		{
			DefaultSvgNodeStyle = new SvgNodeStyle();
			DefaultSvgNodeStyle.FontFamily = global::StringDecoder.Lookup(55313);
			DefaultSvgNodeStyle.FontSize = 9;
			DefaultSvgNodeStyle.FontStyle = FontStyle.Regular;
			DefaultSvgNodeStyle.FontUnit = GraphicsUnit.Point;
			DefaultSvgNodeStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.White);
			DefaultSvgNodeStyle.Stroke = new IxvoTran.Drawing.SolidBrush(Color.Black);
			DefaultSvgNodeStyle.StrokeThickness = 0;
			DefaultSvgNodeStyle.StrokeDashStyle = DashStyle.Solid;
			DefaultSvgNodeStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, Color.DarkGray));
			DefaultSvgNodeStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
		}
		
		public SvgNodeStyle()
		{}

		internal static readonly SvgNodeStyle DefaultSvgNodeStyle;
	}


	/// <summary>
	/// Defines the look of styled VisioNode nodes.
	/// </summary>
	public class VisioNodeStyle : DiagramNodeStyle
	{
		/// <summary>
		/// Same default values as the SVG and container styles, kept as a separate shared instance.
		/// </summary>
		static VisioNodeStyle()
		{
			DefaultVisioNodeStyle = new VisioNodeStyle();
			DefaultVisioNodeStyle.FontFamily = global::StringDecoder.Lookup(55796);
			DefaultVisioNodeStyle.FontSize = 9;
			DefaultVisioNodeStyle.FontStyle = FontStyle.Regular;
			DefaultVisioNodeStyle.FontUnit = GraphicsUnit.Point;
			DefaultVisioNodeStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.White);
			DefaultVisioNodeStyle.Stroke = new IxvoTran.Drawing.SolidBrush(Color.Black);
			DefaultVisioNodeStyle.StrokeThickness = 0;
			DefaultVisioNodeStyle.StrokeDashStyle = DashStyle.Solid;
			DefaultVisioNodeStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, Color.DarkGray));
			DefaultVisioNodeStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
		}
		
		public VisioNodeStyle()
		{}

		internal static readonly VisioNodeStyle DefaultVisioNodeStyle;
	}
	
	/// <summary>
	/// Defines the look of styled TreeViewNode nodes.
	/// </summary>
	public class TreeViewNodeStyle : DiagramNodeStyle
	{
		/// <summary>
		/// Same default values as the other white-filled node styles, stored in its own shared
		/// instance.
		/// </summary>
		static TreeViewNodeStyle()
		{
			DefaultTreeViewNodeStyle = new TreeViewNodeStyle();
			DefaultTreeViewNodeStyle.FontFamily = global::StringDecoder.Lookup(56113);
			DefaultTreeViewNodeStyle.FontSize = 9;
			DefaultTreeViewNodeStyle.FontStyle = FontStyle.Regular;
			DefaultTreeViewNodeStyle.FontUnit = GraphicsUnit.Point;
			DefaultTreeViewNodeStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.White);
			DefaultTreeViewNodeStyle.Stroke = new IxvoTran.Drawing.SolidBrush(Color.Black);
			DefaultTreeViewNodeStyle.StrokeThickness = 0;
			DefaultTreeViewNodeStyle.StrokeDashStyle = DashStyle.Solid;
			DefaultTreeViewNodeStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, Color.DarkGray));
			DefaultTreeViewNodeStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
		}
		
		public TreeViewNodeStyle()
		{}

		internal static readonly TreeViewNodeStyle DefaultTreeViewNodeStyle;
	}
	

	/// <summary>
	/// Defines the look of styled CompositeNode nodes.
	/// </summary>
	public class CompositeNodeStyle : DiagramNodeStyle
	{
		/// <summary>
		/// Fills the shared default for composite nodes; TextBrush is not set among these defaults.
		/// </summary>
		static CompositeNodeStyle()
		{
			DefaultCompositeNodeStyle = new CompositeNodeStyle();
			DefaultCompositeNodeStyle.FontFamily = global::StringDecoder.Lookup(55537);
			DefaultCompositeNodeStyle.FontSize = 9;
			DefaultCompositeNodeStyle.FontStyle = FontStyle.Regular;
			DefaultCompositeNodeStyle.FontUnit = GraphicsUnit.Point;
			DefaultCompositeNodeStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.White);
			DefaultCompositeNodeStyle.Stroke = new IxvoTran.Drawing.SolidBrush(Color.Black);
			DefaultCompositeNodeStyle.StrokeThickness = 0;
			DefaultCompositeNodeStyle.StrokeDashStyle = DashStyle.Solid;
			DefaultCompositeNodeStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, Color.DarkGray));
		}
		
		public CompositeNodeStyle()
		{}

		internal static readonly CompositeNodeStyle DefaultCompositeNodeStyle;
	}
}
