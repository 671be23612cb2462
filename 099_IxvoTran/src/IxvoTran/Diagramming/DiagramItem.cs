using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Json;
using System.Drawing.Drawing2D;

namespace IxvoTran.Diagramming
{
	// The animations' attribute enumeration; the global Command2 of FeedElemRefAttributes.cs is
	// another type.
	using Command2 = IxvoTran.Diagramming.Animations.Command2;

	/// <summary>
	/// Base class of the items a diagram holds: nodes and links. An item keeps its appearance
	/// (brush, pen, text brush, font, shadow), its place in the drawing order (layer and
	/// z-index), the user's data (Tag, Id, ToolTip) and the flags that govern interaction and
	/// layout. What an item does not set it takes from its style, its diagram's theme and the
	/// default style of its class.
	/// </summary>
	/// <remarks>
	/// DiagramItem stands in no version of this product's sources; the class is written from its
	/// callers: the diagram core (Diagram, persistence, animations, commands, layouts), the
	/// derived items and the WinForms view, with the public surface listed by
	/// Fluent/DiagramItemExtensions.
	/// </remarks>
	public abstract partial class DiagramItem : IPersists
	{
		#region Construction

		/// <summary>
		/// Initializes a new item that is not yet part of a diagram.
		/// </summary>
		protected DiagramItem()
		{
			visible = true;
			printable = true;
			weight = 1;
			layerIndex = -1;
			opacity = 1;
			textPadding = new Thickness(0);
		}

		/// <summary>
		/// Initializes a new item for the specified diagram, with the diagram's shadow offsets.
		/// The item becomes part of the diagram when it is added to the diagram's items.
		/// </summary>
		protected DiagramItem(Diagram parent)
			: this()
		{
			this.parent = parent;
			if (parent != null)
			{
				shadowOffsetX = parent.ShadowOffsetX;
				shadowOffsetY = parent.ShadowOffsetY;
			}
		}

		/// <summary>
		/// Sets the diagram the item belongs to; the binary loader calls it for items it creates
		/// through their constructors.
		/// </summary>
		internal virtual void eck(Diagram diagram)
		{
			parent = diagram;
		}

		#endregion

		#region Diagram membership

		internal Diagram parent;

		/// <summary>
		/// Gets the diagram this item belongs to.
		/// </summary>
		[Browsable(false)]
		public Diagram Parent
		{
			get { return parent; }
		}

		/// <summary>
		/// Gets the unit of measure of the item's coordinates: its diagram's, or millimeters.
		/// </summary>
		[Browsable(false)]
		public MeasureUnit MeasureUnit
		{
			get { return parent != null ? parent.MeasureUnit : MeasureUnit.Millimeter; }
		}

		internal int runtimeIndex = -1;

		/// <summary>
		/// Gets the position of the item in the order the diagram last saved its items in (nodes
		/// first, then links), by which saved references name it.
		/// </summary>
		[Browsable(false)]
		public int RuntimeIndex
		{
			get { return runtimeIndex; }
		}

		internal ulong uniqueId;

		/// <summary>
		/// Gets the number the diagram gave the item when it was added; it orders items of the
		/// same layer and z-index.
		/// </summary>
		[Browsable(false)]
		public ulong UniqueId
		{
			get { return uniqueId; }
		}

		/// <summary>
		/// Gets whether the item belongs to another object (a container, a table) rather than
		/// directly to the diagram, so that its layout is managed by its owner.
		/// </summary>
		internal virtual bool IsOwned
		{
			get { return false; }
		}

		#endregion

		#region Appearance

		private IxvoTran.Drawing.Brush brush;
		private IxvoTran.Drawing.Pen pen;
		private IxvoTran.Drawing.Brush textBrush;
		private IxvoTran.Drawing.Brush shadowBrush;
		private Font font;
		private Thickness textPadding;
		private float shadowOffsetX;
		private float shadowOffsetY;
		private float opacity;
		private DiagramItemStyle style;
		internal string text = "";

		/// <summary>
		/// Gets or sets the text of the item. ShapeNode, DiagramLink and FreeFormNode draw it.
		/// </summary>
		public virtual string Text
		{
			get { return text; }
			set { text = value ?? ""; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the brush that fills the item; null takes it from the style.
		/// </summary>
		public IxvoTran.Drawing.Brush Brush
		{
			get { return brush; }
			set { brush = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the pen the item is outlined with; null takes it from the style.
		/// </summary>
		public IxvoTran.Drawing.Pen Pen
		{
			get { return pen; }
			set { pen = value; Repaint(); }
		}

		/// <summary>
		/// Gets the width of the item's effective pen.
		/// </summary>
		[Browsable(false)]
		public float PenWidth
		{
			get { return EffectivePenWidth; }
		}

		/// <summary>
		/// Gets or sets the brush the item's text is drawn with; null takes it from the style.
		/// </summary>
		public IxvoTran.Drawing.Brush TextBrush
		{
			get { return textBrush; }
			set { textBrush = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the brush of the item's shadow; null takes it from the style.
		/// </summary>
		public IxvoTran.Drawing.Brush ShadowBrush
		{
			get { return shadowBrush; }
			set { shadowBrush = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the font of the item's text; null takes it from the style.
		/// </summary>
		public Font Font
		{
			get { return font; }
			set { font = value; OnFontChanged(); Repaint(); }
		}

		/// <summary>
		/// Gets or sets the space between the item's border and its text.
		/// </summary>
		public Thickness TextPadding
		{
			get { return textPadding; }
			set { textPadding = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the horizontal offset of the item's shadow.
		/// </summary>
		public float ShadowOffsetX
		{
			get { return shadowOffsetX; }
			set { Repaint(); shadowOffsetX = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the vertical offset of the item's shadow.
		/// </summary>
		public float ShadowOffsetY
		{
			get { return shadowOffsetY; }
			set { Repaint(); shadowOffsetY = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the opacity the item is drawn with, from 0 (transparent) to 1.
		/// </summary>
		public float Opacity
		{
			get { return opacity; }
			set { opacity = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the style the item takes the settings it does not set itself from.
		/// </summary>
		public DiagramItemStyle Style
		{
			get { return style; }
			set { style = value; effectiveFont = null; Repaint(); }
		}

		/// <summary>
		/// Returns the default style of the item's class.
		/// </summary>
		internal virtual DiagramItemStyle GetDefaultStyle()
		{
			return DiagramItemStyle.DefaultItemStyle;
		}

		/// <summary>
		/// Returns the first value of a setting found along the item's style, its diagram's theme
		/// styles for the item's class and its base classes, and the class's default style.
		/// </summary>
		internal T GetStyleValue<T>(Func<DiagramItemStyle, T> read) where T : class
		{
			if (style != null)
			{
				T value = read(style);
				if (value != null)
					return value;
			}

			if (parent != null && parent.Theme != null)
			{
				foreach (Style themeStyle in parent.Theme.EnumerateStyleHierarchy(GetType()))
				{
					DiagramItemStyle itemStyle = themeStyle as DiagramItemStyle;
					if (itemStyle != null)
					{
						T value = read(itemStyle);
						if (value != null)
							return value;
					}
				}
			}

			DiagramItemStyle defaultStyle = GetDefaultStyle();
			T result = defaultStyle != null ? read(defaultStyle) : null;
			return result ?? read(DiagramItemStyle.DefaultItemStyle);
		}

		/// <summary>
		/// Gets the brush the item is filled with: its own, its style's, or the default; an
		/// animation's fill color replaces it while the animation runs.
		/// </summary>
		[Browsable(false)]
		public IxvoTran.Drawing.Brush EffectiveBrush
		{
			get
			{
				object color = GetAnimationValue(Command2.FillColor);
				if (color is Color)
					return new IxvoTran.Drawing.SolidBrush((Color)color);
				return brush ?? GetStyleValue(s => s.Brush);
			}
		}

		/// <summary>
		/// Gets the pen the item is outlined with: its own, or one made from its style's stroke;
		/// an animation's stroke color replaces the color while the animation runs.
		/// </summary>
		[Browsable(false)]
		public IxvoTran.Drawing.Pen EffectivePen
		{
			get
			{
				IxvoTran.Drawing.Pen result = pen;
				if (result == null)
				{
					IxvoTran.Drawing.Brush stroke = GetStyleValue(s => s.Stroke);
					object thickness = GetStyleValue(s => (object)s.StrokeThickness);
					object dash = GetStyleValue(s => (object)s.StrokeDashStyle);
					result = stroke != null ?
						new IxvoTran.Drawing.Pen(stroke, thickness is double ? (float)(double)thickness : 0) :
						new IxvoTran.Drawing.Pen(Color.Black, 0);
					if (dash is DashStyle)
						result.DashStyle = (DashStyle)dash;
				}

				object color = GetAnimationValue(Command2.StrokeColor);
				if (color is Color)
				{
					result = (IxvoTran.Drawing.Pen)result.Clone();
					result.Color = (Color)color;
				}
				return result;
			}
		}

		/// <summary>
		/// Gets the width of the effective pen.
		/// </summary>
		[Browsable(false)]
		public float EffectivePenWidth
		{
#if MAUI
			get { return (float)EffectivePen.Width; }
#else
			get { return EffectivePen.Width; }
#endif
		}

		/// <summary>
		/// Gets the brush the item's text is drawn with.
		/// </summary>
		[Browsable(false)]
		public IxvoTran.Drawing.Brush EffectiveTextBrush
		{
			get { return textBrush ?? GetStyleValue(s => s.TextBrush); }
		}

		/// <summary>
		/// Gets the brush of the item's shadow.
		/// </summary>
		[Browsable(false)]
		public IxvoTran.Drawing.Brush EffectiveShadowBrush
		{
			get
			{
				return shadowBrush ?? (parent != null ? parent.ShadowBrush : null) ??
					GetStyleValue(s => s.ShadowBrush);
			}
		}

		private Font effectiveFont;

		/// <summary>
		/// Gets the font of the item's text: its own, or one made from its style's font settings.
		/// </summary>
		[Browsable(false)]
		public Font EffectiveFont
		{
			get
			{
				if (font != null)
					return font;
				if (effectiveFont == null)
				{
					string family = GetStyleValue(s => s.FontFamily);
					object size = GetStyleValue(s => (object)s.FontSize);
					object fontStyle = GetStyleValue(s => (object)s.FontStyle);
					object unit = GetStyleValue(s => (object)s.FontUnit);
					effectiveFont = new Font(family ?? FontFamily.GenericSansSerif.Name,
						size is float ? (float)size : 9,
						fontStyle is FontStyle ? (FontStyle)fontStyle : FontStyle.Regular,
						unit is GraphicsUnit ? (GraphicsUnit)unit : GraphicsUnit.Point);
				}
				return effectiveFont;
			}
		}

		/// <summary>
		/// Disposes the font EffectiveFont made from the style settings; a new one is made when
		/// it is needed again.
		/// </summary>
		internal void ReleaseEffectiveFont()
		{
			if (effectiveFont != null)
				effectiveFont.Dispose();
			effectiveFont = null;
		}

		/// <summary>
		/// Called when the item's font changes, so that derived items can lay their text out again.
		/// </summary>
		internal virtual void OnFontChanged()
		{
			effectiveFont = null;
		}

		#endregion

		#region Data and flags

		private object tag;
		private object id;
		private string toolTip;
		private string hyperLink;
		private bool locked;
		private bool selected;
		private bool visible;
		private bool printable;
		private bool ignoreLayout;
		private float weight;
		private int zIndex;
		private int layerIndex;
		private Hashtable runtimeData;
		private Hashtable traits;

		/// <summary>
		/// Gets or sets any object the application keeps with the item.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Gets or sets an identifier the application gives the item.
		/// </summary>
		public object Id
		{
			get { return id; }
			set { id = value; }
		}

		/// <summary>
		/// Gets or sets the text shown in a tooltip over the item.
		/// </summary>
		public string ToolTip
		{
			get { return toolTip; }
			set { toolTip = value; }
		}

		/// <summary>
		/// Gets or sets a hyperlink associated with the item.
		/// </summary>
		public string HyperLink
		{
			get { return hyperLink; }
			set { hyperLink = value; }
		}

		/// <summary>
		/// Gets or sets whether the user can modify the item.
		/// </summary>
		public bool Locked
		{
			get { return locked; }
			set { locked = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether the item is selected.
		/// </summary>
		public bool Selected
		{
			get { return selected; }
			set
			{
				if (selected == value)
					return;
				if (parent != null && parent.Selection != null)
				{
					if (value)
						parent.Selection.AddItem(this);
					else
						parent.Selection.RemoveItem(this);
				}
				else
				{
					selected = value;
				}
				Repaint();
			}
		}

		/// <summary>
		/// Sets the selected flag without going through the diagram's selection; the selection
		/// calls it when it adds or removes the item.
		/// </summary>
		internal void SetSelected(bool value)
		{
			selected = value;
		}

		/// <summary>
		/// Gets or sets whether the item is drawn and can be hit.
		/// </summary>
		public bool Visible
		{
			get { return visible; }
			set { visible = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether the item is printed and exported.
		/// </summary>
		public bool Printable
		{
			get { return printable; }
			set { printable = value; }
		}

		/// <summary>
		/// Gets or sets whether automatic layouts leave the item where it is.
		/// </summary>
		public bool IgnoreLayout
		{
			get { return ignoreLayout; }
			set { ignoreLayout = value; }
		}

		/// <summary>
		/// Gets or sets the weight of the item in layouts and path finding.
		/// </summary>
		public float Weight
		{
			get { return weight; }
			set { weight = value; }
		}

		/// <summary>
		/// Gets or sets the position of the item in the drawing order of its layer.
		/// </summary>
		public int ZIndex
		{
			get { return zIndex; }
			set
			{
				if (zIndex == value)
					return;
				zIndex = value;
				if (parent != null)
					parent.InvalidateZOrder();
				Repaint();
			}
		}

		/// <summary>
		/// Gets or sets the index of the layer the item belongs to, or -1 for none.
		/// </summary>
		public int LayerIndex
		{
			get { return layerIndex; }
			set
			{
				if (layerIndex == value)
					return;
				layerIndex = value;
				if (parent != null)
					parent.InvalidateZOrder();
				Repaint();
			}
		}

		/// <summary>
		/// Gets a table where the diagram core keeps data about the item while it runs (for
		/// example the vertex a layout made for it); it is not saved.
		/// </summary>
		[Browsable(false)]
		public Hashtable RuntimeData
		{
			get
			{
				if (runtimeData == null)
					runtimeData = new Hashtable();
				return runtimeData;
			}
		}

		/// <summary>
		/// Gets a table of values that layouts read for the item (its layer, its lane, whether it
		/// is an assistant...), keyed by the layouts' trait enumerations.
		/// </summary>
		[Browsable(false)]
		public Hashtable LayoutTraits
		{
			get
			{
				if (traits == null)
					traits = new Hashtable();
				return traits;
			}
		}

		/// <summary>
		/// The same table as LayoutTraits.
		/// </summary>
		internal Hashtable Traits
		{
			get { return LayoutTraits; }
		}

		internal Group subordinateGroup;

		/// <summary>
		/// Gets the group of the items attached to this one (this item is its master), or null.
		/// </summary>
		[Browsable(false)]
		public Group SubordinateGroup
		{
			get { return subordinateGroup; }
		}

		internal Group masterGroup;

		/// <summary>
		/// Gets the group this item is attached to as a subordinate, or null.
		/// </summary>
		[Browsable(false)]
		public Group MasterGroup
		{
			get { return masterGroup; }
		}

		#endregion

		#region Animation values

		private Dictionary<Command2, object> animationValues;

		/// <summary>
		/// Sets a value that an animation shows in place of the item's own while it runs.
		/// </summary>
		internal void eco(Command2 attribute, object value)
		{
			if (animationValues == null)
				animationValues = new Dictionary<Command2, object>();
			animationValues[attribute] = value;
			OnAnimationValueChanged(attribute);
		}

		/// <summary>
		/// Drops a value set by eco, so the item shows its own again.
		/// </summary>
		internal void ecq(Command2 attribute)
		{
			if (animationValues != null && animationValues.Remove(attribute))
				OnAnimationValueChanged(attribute);
		}

		/// <summary>
		/// Returns the value an animation set for the attribute, or null.
		/// </summary>
		internal object GetAnimationValue(Command2 attribute)
		{
			object value;
			if (animationValues != null && animationValues.TryGetValue(attribute, out value))
				return value;
			return null;
		}

		/// <summary>
		/// Called when an animation sets or drops a value.
		/// </summary>
		internal virtual void OnAnimationValueChanged(Command2 attribute)
		{
		}

		#endregion

		#region Geometry and hit testing

		/// <summary>
		/// Returns the rectangle that bounds the item.
		/// </summary>
		public abstract RectangleF GetBounds();

		/// <summary>
		/// Gets the bounds as the item stores them, before rotation.
		/// </summary>
		internal virtual RectangleF BoundsStorage
		{
			get { return GetBounds(); }
		}

		/// <summary>
		/// Returns true when the point lies on the item.
		/// </summary>
		public abstract bool ContainsPoint(PointF point);

		/// <summary>
		/// Returns the handle of the item at the point, or null.
		/// </summary>
		public AdjustmentHandle HitTestHandle(PointF point)
		{
			return HitTestHandle(point, parent != null ? parent.AdjustmentHandlesSize / 2 : 1);
		}

		/// <summary>
		/// Returns the handle of the item within the specified distance of the point, or null.
		/// </summary>
		public virtual AdjustmentHandle HitTestHandle(PointF point, float distance)
		{
			return null;
		}

		/// <summary>
		/// Gets whether the item shows selection handles.
		/// </summary>
		internal virtual bool ShowsHandles()
		{
			return true;
		}

		/// <summary>
		/// Returns the rectangle that must be redrawn when the item changes: its bounds with its
		/// pen, its shadow and its handles.
		/// </summary>
		public virtual RectangleF GetRepaintRect(bool includeConnected)
		{
			RectangleF rect = GetBounds();
			float handle = parent != null ? parent.AdjustmentHandlesSize : 2;
			float pad = handle + EffectivePenWidth;
			rect.Inflate(pad, pad);

			if (shadowOffsetX != 0 || shadowOffsetY != 0)
			{
				RectangleF shadow = rect;
				shadow.Offset(shadowOffsetX, shadowOffsetY);
				rect = RectangleF.Union(rect, shadow);
			}
			return rect;
		}

		/// <summary>
		/// Returns the horizontal scroll bar of the item, for items that scroll their content.
		/// </summary>
		internal virtual ScrollBarManipulator GetHScrollBar()
		{
			return null;
		}

		#endregion

		#region Drawing

		/// <summary>
		/// Draws the item.
		/// </summary>
		public abstract void Draw(IGraphics graphics, RenderOptions options);

		/// <summary>
		/// Draws the item's shadow.
		/// </summary>
		public abstract void DrawShadow(IGraphics graphics, RenderOptions options);

		/// <summary>
		/// Draws the selection handles of the item.
		/// </summary>
		public virtual void DrawHandles(IGraphics graphics, HandlesVisualStyle style, RenderOptions options)
		{
		}

		/// <summary>
		/// Asks the diagram to redraw the item.
		/// </summary>
		public void Repaint()
		{
			if (parent != null)
				parent.Invalidate(GetRepaintRect(false));
		}

		#endregion

		#region Manipulators

		private List<Manipulators.Manipulator> manipulators;

		/// <summary>
		/// Gets the manipulators of the item: the buttons, scroll bars and other controls drawn
		/// on it that handle the mouse themselves.
		/// </summary>
		[Browsable(false)]
		public IList<Manipulators.Manipulator> Manipulators
		{
			get
			{
				if (manipulators == null)
					manipulators = new List<Manipulators.Manipulator>();
				return manipulators;
			}
		}

		/// <summary>
		/// Adds a manipulator to the item.
		/// </summary>
		internal void AddManipulator(Manipulators.Manipulator manipulator)
		{
			if (!Manipulators.Contains(manipulator))
				Manipulators.Add(manipulator);
			Repaint();
		}

		/// <summary>
		/// Removes a manipulator from the item.
		/// </summary>
		internal void RemoveManipulator(Manipulators.Manipulator manipulator)
		{
			if (manipulators != null)
				manipulators.Remove(manipulator);
			Repaint();
		}

		/// <summary>
		/// Drops the manipulators a copy took from its original.
		/// </summary>
		internal void ResetManipulators()
		{
			manipulators = null;
		}

		/// <summary>
		/// Returns the enabled manipulator at a point in diagram coordinates, or null. Points are
		/// handed to manipulators that draw in local coordinates in the node's unrotated frame.
		/// </summary>
		public Manipulators.Manipulator HitTestManipulators(PointF point)
		{
			if (manipulators == null)
				return null;
			DiagramNode node = this as DiagramNode;
			for (int i = manipulators.Count - 1; i >= 0; i--)
			{
				Manipulators.Manipulator manipulator = manipulators[i];
				if (!manipulator.IsEnabled)
					continue;
				PointF local = manipulator.DrawsInLocalCoordinates() && node != null ?
					node.TransformPointToNodeCoordinates(point) : point;
				if (manipulator.HitTest(local) || manipulator.NeedsMouseMessages(local))
					return manipulator;
			}
			return null;
		}

		/// <summary>
		/// Draws the item's manipulators, in the node's rotated frame for those that draw in local
		/// coordinates.
		/// </summary>
		internal void DrawManipulators(IGraphics graphics)
		{
			if (manipulators == null || manipulators.Count == 0)
				return;
			DiagramNode node = this as DiagramNode;
			foreach (Manipulators.Manipulator manipulator in manipulators)
			{
				var state = graphics.Save();
				if (manipulator.DrawsInLocalCoordinates() && node != null && node.RotationAngle != 0)
				{
					PointF c = node.GetCenter();
					graphics.TranslateTransform(c.X, c.Y);
					graphics.RotateTransform(node.RotationAngle);
					graphics.TranslateTransform(-c.X, -c.Y);
				}
				manipulator.Draw(graphics);
				graphics.Restore(state);
			}
		}

		#endregion

		#region State and properties (undo)

		/// <summary>
		/// Returns a record of the item's state, from which RestoreState sets it back.
		/// </summary>
		public virtual DiagramItemState SaveState()
		{
			DiagramItemState state = new DiagramItemState();
			SaveState(state);
			return state;
		}

		/// <summary>
		/// Fills a state record with the values of the item.
		/// </summary>
		internal void SaveState(DiagramItemState state)
		{
			state.zIndex = zIndex;
			state.selected = selected;
			state.locked = locked;
			state.toolTip = toolTip;
			state.ignoreLayout = ignoreLayout;
			state.visible = visible;
			state.id = id;
			if (traits != null)
			{
				state.layoutTraits = new Dictionary<object, object>();
				foreach (DictionaryEntry entry in traits)
					state.layoutTraits[entry.Key] = entry.Value;
			}
		}

		/// <summary>
		/// Sets the item back to a state saved by SaveState.
		/// </summary>
		public virtual void RestoreState(DiagramItemState state)
		{
			ZIndex = state.zIndex;
			locked = state.locked;
			toolTip = state.toolTip as string;
			ignoreLayout = state.ignoreLayout;
			visible = state.visible;
			id = state.id;
			traits = null;
			if (state.layoutTraits != null)
				foreach (KeyValuePair<object, object> entry in state.layoutTraits)
					LayoutTraits[entry.Key] = entry.Value;
			Repaint();
		}

		/// <summary>
		/// Creates an empty record of the item's settings, of the kind SaveProperties fills.
		/// </summary>
		internal virtual DiagramItemProperties CreateProperties()
		{
			return new DiagramItemProperties();
		}

		/// <summary>
		/// Copies the item's settings into the record.
		/// </summary>
		internal virtual void SaveProperties(DiagramItemProperties props)
		{
			props.Brush = brush;
			props.Pen = pen;
			props.TextBrush = textBrush;
			props.ShadowBrush = shadowBrush;
			props.Font = font;
			props.TextPadding = textPadding;
			props.ShadowOffsetX = shadowOffsetX;
			props.ShadowOffsetY = shadowOffsetY;
			props.Tag = tag;
			props.Id = id;
			props.ToolTip = toolTip;
			props.HyperLink = hyperLink;
			props.Locked = locked;
			props.Visible = visible;
			props.Printable = printable;
			props.IgnoreLayout = ignoreLayout;
			props.Weight = weight;
			props.ZIndex = zIndex;
			props.LayerIndex = layerIndex;
			props.Style = style;
		}

		/// <summary>
		/// Sets the item's settings back from the record.
		/// </summary>
		internal virtual void RestoreProperties(DiagramItemProperties props)
		{
			brush = props.Brush;
			pen = props.Pen;
			textBrush = props.TextBrush;
			shadowBrush = props.ShadowBrush;
			font = props.Font;
			effectiveFont = null;
			textPadding = props.TextPadding;
			shadowOffsetX = props.ShadowOffsetX;
			shadowOffsetY = props.ShadowOffsetY;
			tag = props.Tag;
			id = props.Id;
			toolTip = props.ToolTip;
			hyperLink = props.HyperLink;
			locked = props.Locked;
			visible = props.Visible;
			printable = props.Printable;
			ignoreLayout = props.IgnoreLayout;
			weight = props.Weight;
			style = props.Style;
			ZIndex = props.ZIndex;
			LayerIndex = props.LayerIndex;
			Repaint();
		}

		#endregion

		#region Cloning

		/// <summary>
		/// Returns a copy of the item that is not part of any diagram. With
		/// <paramref name="clipboard"/> set the copy is meant for the clipboard.
		/// </summary>
		public virtual DiagramItem Clone(bool clipboard)
		{
			DiagramItem copy = (DiagramItem)MemberwiseClone();
			copy.runtimeData = null;
			copy.traits = traits != null ? (Hashtable)traits.Clone() : null;
			copy.animationValues = null;
			copy.selected = false;
			copy.subordinateGroup = null;
			copy.masterGroup = null;
			copy.effectiveFont = null;
			copy.manipulators = null;
			return copy;
		}

		#endregion

		#region Persistence

		int IPersists.GetClassId()
		{
			return GetClassId();
		}

		void IPersists.SaveTo(BinaryWriter writer, PersistContext context)
		{
			SaveTo(writer, context);
		}

		void IPersists.LoadFrom(BinaryReader reader, PersistContext context)
		{
			LoadFrom(reader, context);
		}

		void IPersists.SetReference(int refId, object target, PersistContext context)
		{
			SetReference(refId, target);
		}

		/// <summary>
		/// Returns the number of the item's class in the binary format.
		/// </summary>
		internal abstract int GetClassId();

		/// <summary>
		/// Writes the item's settings.
		/// </summary>
		protected internal virtual void SaveTo(BinaryWriter writer, PersistContext context)
		{
			context.SaveBrush(brush);
			context.SavePen(pen);
			context.SaveBrush(textBrush);
			context.SaveBrush(shadowBrush);
			writer.Write(font != null);
			if (font != null)
				context.SaveFont(font);
			context.SaveThickness(textPadding);
			writer.Write(shadowOffsetX);
			writer.Write(shadowOffsetY);
			writer.Write(toolTip ?? "");
			writer.Write(hyperLink ?? "");
			writer.Write(locked);
			writer.Write(visible);
			writer.Write(printable);
			writer.Write(ignoreLayout);
			writer.Write(weight);
			writer.Write(zIndex);
			writer.Write(layerIndex);
			context.SaveTag("Tag", tag, this);
			context.SaveTag("Id", id, this);
		}

		/// <summary>
		/// Reads what SaveTo wrote.
		/// </summary>
		protected internal virtual void LoadFrom(BinaryReader reader, PersistContext context)
		{
			brush = context.LoadBrush();
			pen = context.LoadPen();
			textBrush = context.LoadBrush();
			shadowBrush = context.LoadBrush();
			font = reader.ReadBoolean() ? context.LoadFont() : null;
			effectiveFont = null;
			textPadding = context.LoadThickness();
			shadowOffsetX = reader.ReadSingle();
			shadowOffsetY = reader.ReadSingle();
			toolTip = reader.ReadString();
			hyperLink = reader.ReadString();
			locked = reader.ReadBoolean();
			visible = reader.ReadBoolean();
			printable = reader.ReadBoolean();
			ignoreLayout = reader.ReadBoolean();
			weight = reader.ReadSingle();
			zIndex = reader.ReadInt32();
			layerIndex = reader.ReadInt32();
			tag = context.LoadTag("Tag", this);
			id = context.LoadTag("Id", this);
		}

		/// <summary>
		/// Receives an object that SaveTo saved as a reference.
		/// </summary>
		internal virtual void SetReference(int refId, object target)
		{
		}

		/// <summary>
		/// Called when the whole diagram has been loaded.
		/// </summary>
		internal virtual void OnLoad()
		{
		}

		/// <summary>
		/// Writes the item's settings under its XML element.
		/// </summary>
		protected internal virtual void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			context.WriteBrush(brush, "Brush", xmlElement);
			context.WritePen(pen, "Pen", xmlElement);
			context.WriteBrush(textBrush, "TextBrush", xmlElement);
			context.WriteBrush(shadowBrush, "ShadowBrush", xmlElement);
			if (font != null)
				context.WriteFont(font, "Font", xmlElement);
			context.WriteThickness(textPadding, "TextPadding", xmlElement);
			context.WriteFloat(shadowOffsetX, "ShadowOffsetX", xmlElement);
			context.WriteFloat(shadowOffsetY, "ShadowOffsetY", xmlElement);
			context.WriteString(toolTip, "ToolTip", xmlElement);
			context.WriteString(hyperLink, "HyperLink", xmlElement);
			context.WriteBool(locked, "Locked", xmlElement);
			context.WriteBool(visible, "Visible", xmlElement);
			context.WriteBool(printable, "Printable", xmlElement);
			context.WriteBool(ignoreLayout, "IgnoreLayout", xmlElement);
			context.WriteFloat(weight, "Weight", xmlElement);
			context.WriteInt(zIndex, "ZIndex", xmlElement);
			context.WriteInt(layerIndex, "LayerIndex", xmlElement);
			if (id is string)
				context.WriteString((string)id, "Id", xmlElement);
			if (tag is string)
				context.WriteString((string)tag, "Tag", xmlElement);
		}

		/// <summary>
		/// Reads the properties of a custom item from a document of the older XML format that
		/// DiagramLoader reads, where an item's element is positioned at the reader. The item
		/// classes of the library have their own records in that format, so the base reads
		/// nothing; a custom item class overrides it to read what its own version wrote.
		/// </summary>
		internal virtual void LoadObsolete(XmlReader reader, System.Collections.SortedList brushes, DiagramLoader loader)
		{
		}

		/// <summary>
		/// Reads what SaveToXml wrote.
		/// </summary>
		protected internal virtual void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			brush = context.ReadBrush("Brush", xmlElement);
			pen = context.ReadPen("Pen", xmlElement);
			textBrush = context.ReadBrush("TextBrush", xmlElement);
			shadowBrush = context.ReadBrush("ShadowBrush", xmlElement);
			font = context.ReadFont("Font", xmlElement);
			effectiveFont = null;
			textPadding = context.ReadThickness("TextPadding", xmlElement);
			shadowOffsetX = context.ReadFloat("ShadowOffsetX", xmlElement);
			shadowOffsetY = context.ReadFloat("ShadowOffsetY", xmlElement);
			toolTip = context.ReadString("ToolTip", xmlElement);
			hyperLink = context.ReadString("HyperLink", xmlElement);
			locked = context.ReadBool("Locked", xmlElement);
			visible = context.ReadBool("Visible", xmlElement, true);
			printable = context.ReadBool("Printable", xmlElement, true);
			ignoreLayout = context.ReadBool("IgnoreLayout", xmlElement);
			weight = context.ReadFloat("Weight", xmlElement);
			zIndex = context.ReadInt("ZIndex", xmlElement);
			layerIndex = context.ReadInt("LayerIndex", xmlElement);
			if (context.SelectNode(xmlElement, "Id") != null)
				id = context.ReadString("Id", xmlElement);
			if (context.SelectNode(xmlElement, "Tag") != null)
				tag = context.ReadString("Tag", xmlElement);
		}

		/// <summary>
		/// Writes the item's settings into its JSON object.
		/// </summary>
		protected internal virtual void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			if (brush != null)
				obj.Add("brush", context.WriteBrush(brush));
			if (pen != null)
				obj.Add("pen", context.WritePen(pen));
			if (textBrush != null)
				obj.Add("textBrush", context.WriteBrush(textBrush));
			if (shadowBrush != null)
				obj.Add("shadowBrush", context.WriteBrush(shadowBrush));
			if (font != null)
				obj.Add("font", context.WriteFont(font));
			obj.Add("shadowOffsetX", shadowOffsetX);
			obj.Add("shadowOffsetY", shadowOffsetY);
			if (toolTip != null)
				obj.Add("toolTip", toolTip);
			if (hyperLink != null)
				obj.Add("hyperLink", hyperLink);
			obj.Add("locked", locked);
			obj.Add("visible", visible);
			obj.Add("printable", printable);
			obj.Add("ignoreLayout", ignoreLayout);
			obj.Add("weight", weight);
			obj.Add("zIndex", zIndex);
			obj.Add("layerIndex", layerIndex);
			if (id is string)
				obj.Add("userId", (string)id);
			if (tag is string)
				obj.Add("tag", (string)tag);
		}

		/// <summary>
		/// Reads what SaveToJson wrote.
		/// </summary>
		protected internal virtual void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			if (obj.GetValue("brush") != null)
				brush = context.ReadBrush(obj["brush"]);
			if (obj.GetValue("pen") != null)
				pen = context.ReadPen(obj["pen"]);
			if (obj.GetValue("textBrush") != null)
				textBrush = context.ReadBrush(obj["textBrush"]);
			if (obj.GetValue("shadowBrush") != null)
				shadowBrush = context.ReadBrush(obj["shadowBrush"]);
			if (obj.GetValue("font") != null)
				font = context.ReadFont(obj["font"] as JsonObject);
			effectiveFont = null;
			if (obj.GetValue("shadowOffsetX") != null)
				shadowOffsetX = (float)(double)obj["shadowOffsetX"];
			if (obj.GetValue("shadowOffsetY") != null)
				shadowOffsetY = (float)(double)obj["shadowOffsetY"];
			if (obj.GetValue("toolTip") != null)
				toolTip = (string)obj["toolTip"];
			if (obj.GetValue("hyperLink") != null)
				hyperLink = (string)obj["hyperLink"];
			if (obj.GetValue("locked") != null)
				locked = (bool)obj["locked"];
			if (obj.GetValue("visible") != null)
				visible = (bool)obj["visible"];
			if (obj.GetValue("printable") != null)
				printable = (bool)obj["printable"];
			if (obj.GetValue("ignoreLayout") != null)
				ignoreLayout = (bool)obj["ignoreLayout"];
			if (obj.GetValue("weight") != null)
				weight = (float)(double)obj["weight"];
			if (obj.GetValue("zIndex") != null)
				zIndex = (int)obj["zIndex"];
			if (obj.GetValue("layerIndex") != null)
				layerIndex = (int)obj["layerIndex"];
			// "id" is the number JsonPersistContext saves the item under; the item's own Id is
			// kept under another key.
			if (obj.GetValue("userId") != null)
				id = (string)obj["userId"];
			if (obj.GetValue("tag") != null)
				tag = (string)obj["tag"];
		}

		#endregion
	}
}
