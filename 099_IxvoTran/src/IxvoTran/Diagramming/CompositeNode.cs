using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using IxvoTran.Diagramming.Components;
using IxvoTran.Drawing;
using IxvoTran.Json;
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
#else
using GdiBrush = System.Drawing.Brush;
#endif

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A node made of components (buttons, check boxes, edit boxes, shapes...). Its Root
	/// component is arranged in the node's bounds and draws the others; the node hosts the tree:
	/// it redraws the parts that change, keeps the focused component in its diagram and runs the
	/// components' timers. Written from its callers (Diagram's class registry, Theme and the
	/// component classes' use of IComponentHost).
	/// </summary>
	public class CompositeNode : DiagramNode, IComponentHost
	{
		private ComponentBase root;
		private ComponentBase focusedComponent;
		private bool clipToOutline = true;

		/// <summary>
		/// Gets or sets whether the node's components are clipped to the node's bounds when
		/// drawn (the web converters carry it to their client).
		/// </summary>
		public bool ClipToOutline
		{
			get { return clipToOutline; }
			set { clipToOutline = value; Repaint(); }
		}
		private readonly Dictionary<object, System.Threading.Timer> timers =
			new Dictionary<object, System.Threading.Timer>();

		/// <summary>
		/// Initializes a new composite node that is not yet part of a diagram.
		/// </summary>
		public CompositeNode()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new composite node for the specified diagram.
		/// </summary>
		public CompositeNode(Diagram parent)
			: base(parent)
		{
		}

		internal override DiagramItemStyle GetDefaultStyle()
		{
			return CompositeNodeStyle.DefaultCompositeNodeStyle;
		}

		/// <summary>
		/// Gets or sets the component the node shows; it fills the node's bounds.
		/// </summary>
		public ComponentBase Root
		{
			get { return root; }
			set
			{
				if (root != null)
					root.SetHost(null);
				root = value;
				if (root != null)
				{
					root.Parent = null;
					root.SetHost(this);
					root.Accept(new ComponentPostLoader());
				}
				Repaint();
			}
		}

		/// <summary>
		/// Returns the component with the specified name, or null.
		/// </summary>
		public ComponentBase FindComponent(string name)
		{
			return root != null ? root.FindComponent(name) : null;
		}

		/// <summary>
		/// Returns the deepest enabled component at a point in diagram coordinates, or null.
		/// </summary>
		public ComponentBase HitTestComponent(PointF point)
		{
			if (root == null)
				return null;
			Arrange();
			return root.HitTest(ToComponentPoint(point));
		}

		/// <summary>
		/// Converts a point in diagram coordinates to the components' coordinates, whose origin is
		/// the node's top left corner.
		/// </summary>
		public PointF ToComponentPoint(PointF point)
		{
			PointF local = GetRelativePos(point);
			RectangleF bounds = Bounds;
			return new PointF(local.X - bounds.X, local.Y - bounds.Y);
		}

		/// <summary>
		/// Lays the root component out in the node's bounds.
		/// </summary>
		internal void Arrange()
		{
			if (root == null)
				return;
			RectangleF bounds = Bounds;
			root.Arrange(new RectangleF(0, 0, bounds.Width, bounds.Height), null);
		}

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			RectangleF bounds = Bounds;
			var state = graphics.Save();
			if (RotationAngle != 0)
			{
				PointF c = GetCenter();
				graphics.TranslateTransform(c.X, c.Y);
				graphics.RotateTransform(RotationAngle);
				graphics.TranslateTransform(-c.X, -c.Y);
			}

			if (options.EnableInterior && Brush != null)
				using (GdiBrush brush = Brush.CreateGdiBrush(bounds))
					graphics.FillRectangle(brush, bounds);

			if (root != null)
			{
				root.Arrange(new RectangleF(0, 0, bounds.Width, bounds.Height), graphics);
				var clip = graphics.Save();
				if (clipToOutline)
					graphics.IntersectClip(bounds);
				graphics.TranslateTransform(bounds.X, bounds.Y);
				root.Draw(graphics, options);
				graphics.Restore(clip);
			}
			graphics.Restore(state);
		}

		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
			if (Brush != null)
				DrawBoundsShadow(graphics, options);
		}

		#region IComponentHost

		void IComponentHost.Invalidate(RectangleF rect)
		{
			RectangleF bounds = Bounds;
			rect.Offset(bounds.X, bounds.Y);
			if (Parent != null)
				Parent.Invalidate(GetRotatedBounds(rect, GetCenter(), RotationAngle));
		}

		/// <summary>
		/// Gets or sets the component of this node that has the keyboard focus; while the node is
		/// in a diagram it is the diagram's focused component.
		/// </summary>
		public ComponentBase FocusedComponent
		{
			get
			{
				if (Parent != null)
				{
					ComponentBase focused = Parent.FocusedComponent;
					return focused != null && focused.ParentHost == this ? focused : null;
				}
				return focusedComponent;
			}
			set
			{
				focusedComponent = value;
				if (Parent != null)
					Parent.FocusedComponent = value;
			}
		}

		object IComponentHost.StartTimer(int interval, EventHandler handler)
		{
			object key = new object();
			System.Threading.Timer timer = new System.Threading.Timer(
				s => handler(this, EventArgs.Empty), null, interval, interval);
			lock (timers)
				timers[key] = timer;
			return key;
		}

		void IComponentHost.StopTimer(object timer)
		{
			System.Threading.Timer t;
			lock (timers)
			{
				if (!timers.TryGetValue(timer, out t))
					return;
				timers.Remove(timer);
			}
			t.Dispose();
		}

		#endregion

		public override DiagramItem Clone(bool clipboard)
		{
			CompositeNode copy = (CompositeNode)base.Clone(clipboard);
			copy.root = null;
			copy.focusedComponent = null;
			return copy;
		}

		internal override int GetClassId()
		{
			return 23;
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			writer.Write(root != null);
			if (root != null)
				ComponentBase.SaveComponent(root, writer, context);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			Root = reader.ReadBoolean() ? ComponentBase.LoadComponent(reader, context) : null;
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			if (root != null)
			{
				XmlElement rootElement = context.AddChildElement("Root", xmlElement);
				rootElement.SetAttribute("Type", root.GetType().Name);
				root.SaveToXml(rootElement, context);
			}
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			XmlElement rootElement = context.SelectNode(xmlElement, "Root");
			if (rootElement != null)
			{
				Type type = TypeLoader.Load(rootElement.GetAttribute("Type"));
				if (type != null)
				{
					ComponentBase component = (ComponentBase)Activator.CreateInstance(type, true);
					component.LoadFromXml(rootElement, context);
					Root = component;
				}
			}
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			if (root != null)
			{
				JsonObject rootObj = new JsonObject();
				rootObj.Add("type", root.GetType().Name);
				root.SaveToJson(rootObj, context);
				obj.Add("root", rootObj);
			}
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			JsonObject rootObj = obj.GetValue("root") as JsonObject;
			if (rootObj != null && rootObj.GetValue("type") != null)
			{
				Type type = TypeLoader.Load((string)rootObj["type"]);
				if (type != null)
				{
					ComponentBase component = (ComponentBase)Activator.CreateInstance(type, true);
					component.LoadFromJson(rootObj, context);
					Root = component;
				}
			}
		}
	}
}
