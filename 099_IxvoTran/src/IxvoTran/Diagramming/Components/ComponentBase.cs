using System;
using System.Drawing;
using System.IO;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Json;

namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// Base class of the components a CompositeNode is made of: a rectangle in its parent's
	/// coordinates that draws itself, measures itself and handles the mouse and keyboard. Written
	/// from its subclasses (ContentComponent, ShapeComponent, EditComponent, ButtonComponent,
	/// CheckBoxComponent, ThumbComponent) and the visitors that walk component trees
	/// (ComponentFinder, ComponentHitTester, ComponentPostLoader, ComponentMethodCaller).
	/// </summary>
	public abstract class ComponentBase
	{
		private string name = "";
		private ComponentBase parent;
		private IComponentHost host;
		private RectangleF bounds;
		private float x;
		private float y;
		private float width = float.NaN;
		private float height = float.NaN;
		private bool visible = true;
		private bool isEnabled = true;
		private bool isHitTestVisible = true;
		private bool isInteractive;
		private bool focusable;
		private object tag;

		/// <summary>
		/// Gets or sets the name the component is found by.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value ?? ""; }
		}

		/// <summary>
		/// Gets or sets the component that holds this one, or null for the root.
		/// </summary>
		public ComponentBase Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		/// <summary>
		/// Gets the host of the component tree: the root's host.
		/// </summary>
		public IComponentHost ParentHost
		{
			get { return parent != null ? parent.ParentHost : host; }
		}

		/// <summary>
		/// Sets the host of a root component.
		/// </summary>
		internal void SetHost(IComponentHost value)
		{
			host = value;
		}

		/// <summary>
		/// Gets or sets the rectangle the component occupies, in its parent's coordinates; the
		/// parent's Arrange sets it.
		/// </summary>
		public RectangleF Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal position the component asks for in its parent.
		/// </summary>
		public float X
		{
			get { return x; }
			set { x = value; InvalidateLayout(); }
		}

		/// <summary>
		/// Gets or sets the vertical position the component asks for in its parent.
		/// </summary>
		public float Y
		{
			get { return y; }
			set { y = value; InvalidateLayout(); }
		}

		/// <summary>
		/// Gets or sets the width the component asks for; NaN sizes it to its content.
		/// </summary>
		public float Width
		{
			get { return width; }
			set { width = value; InvalidateLayout(); }
		}

		/// <summary>
		/// Gets or sets the height the component asks for; NaN sizes it to its content.
		/// </summary>
		public float Height
		{
			get { return height; }
			set { height = value; InvalidateLayout(); }
		}

		/// <summary>
		/// Gets or sets whether the component is drawn.
		/// </summary>
		public bool Visible
		{
			get { return visible; }
			set { visible = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets whether the component takes input.
		/// </summary>
		public bool IsEnabled
		{
			get { return isEnabled; }
			set { isEnabled = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets whether the mouse can hit the component.
		/// </summary>
		public bool IsHitTestVisible
		{
			get { return isHitTestVisible; }
			set { isHitTestVisible = value; }
		}

		/// <summary>
		/// Gets or sets whether the component handles the mouse itself instead of letting the
		/// diagram move its node.
		/// </summary>
		public bool IsInteractive
		{
			get { return isInteractive; }
			set { isInteractive = value; }
		}

		/// <summary>
		/// Gets or sets whether the component can take the keyboard focus.
		/// </summary>
		public bool Focusable
		{
			get { return focusable; }
			set
			{
				focusable = value;
				if (!focusable && IsFocused)
					IsFocused = false;
			}
		}

		/// <summary>
		/// Gets or sets whether the component has the keyboard focus of its host.
		/// </summary>
		public bool IsFocused
		{
			get
			{
				IComponentHost h = ParentHost;
				return h != null && h.FocusedComponent == this;
			}
			set
			{
				IComponentHost h = ParentHost;
				if (h == null || IsFocused == value)
					return;
				if (value && (!focusable || !isEnabled))
					return;
				h.FocusedComponent = value ? this : null;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets any object the application keeps with the component.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		#region Layout

		/// <summary>
		/// Returns the size the component needs within the available size: its Width and Height
		/// where set, else nothing.
		/// </summary>
		public virtual SizeF GetDesiredSize(SizeF availableSize, IGraphics graphics)
		{
			return new SizeF(float.IsNaN(width) ? 0 : width, float.IsNaN(height) ? 0 : height);
		}

		/// <summary>
		/// Places the component in the rectangle its parent gives it.
		/// </summary>
		public virtual void Arrange(RectangleF finalRect, IGraphics graphics)
		{
			bounds = finalRect;
		}

		/// <summary>
		/// Asks the host to lay the components out again.
		/// </summary>
		public void InvalidateLayout()
		{
			Invalidate();
		}

		/// <summary>
		/// Asks the host to redraw the component.
		/// </summary>
		public void Invalidate()
		{
			IComponentHost h = ParentHost;
			if (h == null)
				return;
			RectangleF rect = bounds;
			for (ComponentBase p = parent; p != null; p = p.parent)
				rect.Offset(p.bounds.X, p.bounds.Y);
			h.Invalidate(rect);
		}

		/// <summary>
		/// Converts a point from the host's component coordinates to this component's own, where
		/// its top left corner is the origin.
		/// </summary>
		public PointF ToLocal(PointF point)
		{
			for (ComponentBase c = this; c != null; c = c.parent)
			{
				point.X -= c.bounds.X;
				point.Y -= c.bounds.Y;
			}
			return point;
		}

		#endregion

		#region Drawing and input

		/// <summary>
		/// Draws the component; the graphics is in its parent's coordinates.
		/// </summary>
		public virtual void Draw(IGraphics graphics, RenderOptions options)
		{
		}

		/// <summary>
		/// Called when a mouse button is pressed over the component; the point is in the host's
		/// component coordinates.
		/// </summary>
		public virtual void OnMouseDown(PointF point)
		{
		}

		/// <summary>
		/// Called when the mouse moves while the component handles it.
		/// </summary>
		public virtual void OnMouseMove(PointF point)
		{
		}

		/// <summary>
		/// Called when the mouse button is released.
		/// </summary>
		public virtual void OnMouseUp(PointF point)
		{
		}

		/// <summary>
		/// Called when a key is pressed while the component has the focus; returns whether the
		/// component handled it.
		/// </summary>
		public virtual bool OnKeyDown(Key keyCode, Key modifiers)
		{
			return false;
		}

		/// <summary>
		/// Called when a character is typed while the component has the focus.
		/// </summary>
		public virtual void OnKeyPress(char keyChar)
		{
		}

		/// <summary>
		/// Returns the mouse cursor shown over the component.
		/// </summary>
		public virtual CursorHint GetCursor(PointF point)
		{
			return CursorHint.DontChange;
		}

		#endregion

		#region Visiting

		/// <summary>
		/// Visits the component and, when the visitor enters it, its children.
		/// </summary>
		public void Accept(IComponentVisitor visitor)
		{
			if (visitor.EnterVisit(this))
				VisitChildren(visitor);
			visitor.LeaveVisit(this);
		}

		/// <summary>
		/// Visits the component's children; a component without children has nothing to visit.
		/// </summary>
		protected virtual void VisitChildren(IComponentVisitor visitor)
		{
		}

		/// <summary>
		/// Returns the component with the specified name in this component's tree, or null.
		/// </summary>
		public ComponentBase FindComponent(string componentName)
		{
			ComponentFinder finder = new ComponentFinder(componentName);
			Accept(finder);
			return finder.FoundComponent;
		}

		/// <summary>
		/// Returns the deepest enabled component at a point in this component's parent's
		/// coordinates, or null.
		/// </summary>
		public ComponentBase HitTest(PointF point)
		{
			ComponentHitTester tester = new ComponentHitTester(point);
			Accept(tester);
			return tester.HitComponent;
		}

		#endregion

		#region Persistence

		/// <summary>
		/// Writes the component's settings.
		/// </summary>
		protected internal virtual void SaveTo(BinaryWriter writer, PersistContext context)
		{
			writer.Write(name);
			writer.Write(x);
			writer.Write(y);
			writer.Write(width);
			writer.Write(height);
			writer.Write(visible);
			writer.Write(isEnabled);
			writer.Write(isHitTestVisible);
			writer.Write(isInteractive);
			writer.Write(focusable);
		}

		/// <summary>
		/// Reads what SaveTo wrote.
		/// </summary>
		protected internal virtual void LoadFrom(BinaryReader reader, PersistContext context)
		{
			name = reader.ReadString();
			x = reader.ReadSingle();
			y = reader.ReadSingle();
			width = reader.ReadSingle();
			height = reader.ReadSingle();
			visible = reader.ReadBoolean();
			isEnabled = reader.ReadBoolean();
			isHitTestVisible = reader.ReadBoolean();
			isInteractive = reader.ReadBoolean();
			focusable = reader.ReadBoolean();
		}

		/// <summary>
		/// Writes the component's settings under its XML element.
		/// </summary>
		protected internal virtual void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			context.WriteString(name, "Name", xmlElement);
			context.WriteFloat(x, "X", xmlElement);
			context.WriteFloat(y, "Y", xmlElement);
			context.WriteFloat(width, "Width", xmlElement);
			context.WriteFloat(height, "Height", xmlElement);
			context.WriteBool(visible, "Visible", xmlElement);
			context.WriteBool(isEnabled, "IsEnabled", xmlElement);
		}

		/// <summary>
		/// Reads what SaveToXml wrote.
		/// </summary>
		protected internal virtual void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			name = context.ReadString("Name", xmlElement) ?? "";
			x = context.ReadFloat("X", xmlElement);
			y = context.ReadFloat("Y", xmlElement);
			width = context.ReadFloat("Width", xmlElement);
			height = context.ReadFloat("Height", xmlElement);
			visible = context.ReadBool("Visible", xmlElement, true);
			isEnabled = context.ReadBool("IsEnabled", xmlElement, true);
		}

		/// <summary>
		/// Writes the component's settings into its JSON object.
		/// </summary>
		protected internal virtual void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj.Add("name", name);
			obj.Add("x", x);
			obj.Add("y", y);
			if (!float.IsNaN(width))
				obj.Add("width", width);
			if (!float.IsNaN(height))
				obj.Add("height", height);
			obj.Add("visible", visible);
			obj.Add("isEnabled", isEnabled);
		}

		/// <summary>
		/// Reads what SaveToJson wrote.
		/// </summary>
		protected internal virtual void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			if (obj.GetValue("name") != null)
				name = (string)obj["name"];
			if (obj.GetValue("x") != null)
				x = (float)(double)obj["x"];
			if (obj.GetValue("y") != null)
				y = (float)(double)obj["y"];
			if (obj.GetValue("width") != null)
				width = (float)(double)obj["width"];
			if (obj.GetValue("height") != null)
				height = (float)(double)obj["height"];
			if (obj.GetValue("visible") != null)
				visible = (bool)obj["visible"];
			if (obj.GetValue("isEnabled") != null)
				isEnabled = (bool)obj["isEnabled"];
		}

		/// <summary>
		/// Writes a brush, pen, image or component (or a null) so that LoadObject can read it.
		/// </summary>
		protected void SaveObject(object value, BinaryWriter writer, PersistContext context)
		{
			writer.Write(value != null);
			if (value == null)
				return;
			if (value is IxvoTran.Drawing.Brush)
				context.SaveBrush((IxvoTran.Drawing.Brush)value);
			else if (value is IxvoTran.Drawing.Pen)
				context.SavePen((IxvoTran.Drawing.Pen)value);
			else if (value is Image)
				context.SaveImage((Image)value);
			else if (value is ComponentBase)
				SaveComponent((ComponentBase)value, writer, context);
			else
				throw new ArgumentException("value");
		}

		/// <summary>
		/// Reads what SaveObject wrote.
		/// </summary>
		protected T LoadObject<T>(BinaryReader reader, PersistContext context) where T : class
		{
			if (!reader.ReadBoolean())
				return null;
			if (typeof(IxvoTran.Drawing.Brush).IsAssignableFrom(typeof(T)))
				return context.LoadBrush() as T;
			if (typeof(IxvoTran.Drawing.Pen).IsAssignableFrom(typeof(T)))
				return context.LoadPen() as T;
			if (typeof(Image).IsAssignableFrom(typeof(T)))
				return context.LoadImage() as T;
			return LoadComponent(reader, context) as T;
		}

		/// <summary>
		/// Writes a component with its type name, so that LoadComponent can create it again.
		/// </summary>
		internal static void SaveComponent(ComponentBase component, BinaryWriter writer, PersistContext context)
		{
			writer.Write(component.GetType().Name);
			component.SaveTo(writer, context);
		}

		/// <summary>
		/// Creates a component of the type SaveComponent named and reads its settings.
		/// </summary>
		internal static ComponentBase LoadComponent(BinaryReader reader, PersistContext context)
		{
			Type type = TypeLoader.Load(reader.ReadString());
			if (type == null)
				throw new InvalidOperationException("Unknown component type");
			ComponentBase component = (ComponentBase)Activator.CreateInstance(type, true);
			component.LoadFrom(reader, context);
			return component;
		}

		#endregion
	}
}
