using System;
using System.Drawing;
using System.IO;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Json;

namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// A component that holds one child component, its Content, inside a padding; buttons draw
	/// their frame and then their content. Written from its subclasses (ButtonComponent,
	/// CheckBoxComponent), which call its Draw, GetDesiredSize, OnKeyDown and persistence.
	/// </summary>
	public class ContentComponent : ComponentBase
	{
		private ComponentBase content;
		private Thickness padding;

		/// <summary>
		/// Gets or sets the component shown inside this one.
		/// </summary>
		public ComponentBase Content
		{
			get { return content; }
			set
			{
				if (content != null)
					content.Parent = null;
				content = value;
				if (content != null)
					content.Parent = this;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the space between the component's edges and its content.
		/// </summary>
		public Thickness Padding
		{
			get { return padding; }
			set { padding = value; InvalidateLayout(); }
		}

		public override SizeF GetDesiredSize(SizeF availableSize, IGraphics graphics)
		{
			SizeF size = SizeF.Empty;
			if (content != null && content.Visible)
			{
				SizeF available = new SizeF(Math.Max(0, availableSize.Width - padding.Width),
					Math.Max(0, availableSize.Height - padding.Height));
				size = content.GetDesiredSize(available, graphics);
			}
			size = new SizeF(size.Width + padding.Width, size.Height + padding.Height);
			if (!float.IsNaN(Width))
				size.Width = Width;
			if (!float.IsNaN(Height))
				size.Height = Height;
			return size;
		}

		public override void Arrange(RectangleF finalRect, IGraphics graphics)
		{
			base.Arrange(finalRect, graphics);
			if (content != null)
				content.Arrange(new RectangleF(padding.Left, padding.Top,
					Math.Max(0, finalRect.Width - padding.Width),
					Math.Max(0, finalRect.Height - padding.Height)), graphics);
		}

		/// <summary>
		/// Draws the content, in this component's coordinates.
		/// </summary>
		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			if (!Visible || content == null || !content.Visible)
				return;
			RectangleF bounds = Bounds;
			var state = graphics.Save();
			graphics.TranslateTransform(bounds.X, bounds.Y);
			content.Draw(graphics, options);
			graphics.Restore(state);
		}

		/// <summary>
		/// Hands the key to the content.
		/// </summary>
		public override bool OnKeyDown(Key keyCode, Key modifiers)
		{
			return content != null && content.OnKeyDown(keyCode, modifiers);
		}

		protected override void VisitChildren(IComponentVisitor visitor)
		{
			if (content != null)
				content.Accept(visitor);
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			context.SaveThickness(padding);
			SaveObject(content, writer, context);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			padding = context.LoadThickness();
			Content = LoadObject<ComponentBase>(reader, context);
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteThickness(padding, "Padding", xmlElement);
			if (content != null)
			{
				XmlElement contentElement = context.AddChildElement("Content", xmlElement);
				contentElement.SetAttribute("Type", content.GetType().Name);
				content.SaveToXml(contentElement, context);
			}
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			padding = context.ReadThickness("Padding", xmlElement);
			XmlElement contentElement = context.SelectNode(xmlElement, "Content");
			if (contentElement != null)
			{
				Type type = TypeLoader.Load(contentElement.GetAttribute("Type"));
				if (type != null)
				{
					ComponentBase component = (ComponentBase)Activator.CreateInstance(type, true);
					component.LoadFromXml(contentElement, context);
					Content = component;
				}
			}
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add("padding", context.WriteThickness(padding));
			if (content != null)
			{
				JsonObject contentObj = new JsonObject();
				contentObj.Add("type", content.GetType().Name);
				content.SaveToJson(contentObj, context);
				obj.Add("content", contentObj);
			}
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("padding") != null)
				padding = context.ReadThickness(obj["padding"]);
			JsonObject contentObj = obj.GetValue("content") as JsonObject;
			if (contentObj != null && contentObj.GetValue("type") != null)
			{
				Type type = TypeLoader.Load((string)contentObj["type"]);
				if (type != null)
				{
					ComponentBase component = (ComponentBase)Activator.CreateInstance(type, true);
					component.LoadFromJson(contentObj, context);
					Content = component;
				}
			}
		}
	}
}
