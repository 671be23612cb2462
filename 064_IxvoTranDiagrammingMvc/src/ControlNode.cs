namespace IxvoTran.Diagramming.Mvc
{
	/// <summary>
	/// Represents diagram node that can host a custom UI.
	/// </summary>
	public class ControlNode : DiagramNode
	{
		private string template;

		/// <summary>
		/// Initializes a new ControlNode instance.
		/// </summary>
		public ControlNode()
		{
			// Every constructor starts the node with hatch-frame handles.
			this.HandlesStyle = HandlesStyle.HatchFrame;
		}

		/// <summary>
		/// Initializes a new ControlNode instance within
		/// the specified diagram.
		/// </summary>
		public ControlNode(IxvoTran.Diagramming.Diagram diagram) : 
			base(diagram)
		{
			this.HandlesStyle = HandlesStyle.HatchFrame;
		}

		/// <summary>
		/// Initializes a new ControlNode instance as a copy of a prototype.
		/// </summary>
		public ControlNode(ControlNode prototype) : base(prototype)
		{
			this.HandlesStyle = HandlesStyle.HatchFrame;
			this.Template = prototype.Template;
		}

		/// <summary>
		/// Makes a copy of ControlNode instance.
		/// </summary>
		public override DiagramItem Clone(bool clipboard)
		{
			// The clipboard flag does not change the result; the copy constructor carries the
			// template over to the new node.
			return new ControlNode(this);
		}

		/// <summary>
		/// Gets or sets the template of the UI hosted by this node.
		/// </summary>
		public string Template
		{
			get { return template; }
			set { template = value; }
		}

		protected override void SaveToXml(System.Xml.XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteEnum(HandlesStyle, "HandlesStyle", xmlElement);
			context.WriteString(this.Template, "Template", xmlElement);
		}

		protected override void LoadFromXml(System.Xml.XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			// The saved handle style replaces whatever the constructor or the base load set.
			HandlesStyle = (IxvoTran.Diagramming.HandlesStyle)context.ReadEnum("HandlesStyle", xmlElement);
			Template = context.ReadString("Template", xmlElement);
		}

		protected override void SaveToJson(IxvoTran.Json.JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);

			obj.Add("text", this.Text);
			obj.Add("template", this.Template);
		}

		protected override void LoadFromJson(IxvoTran.Json.JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);

			// A missing key leaves the current value, so JSON without text or template keeps what
			// the node already holds.
			if (obj.GetValue("text") != null)
				this.Text = (string)obj["text"];

			if (obj.GetValue("template") != null)
				this.Template = obj["template"].ToString();
		}
	}
}
