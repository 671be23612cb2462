using System.IO;
using System.Linq;
using System.Xml;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	///Represents specialized nodes that host ASP.NET controls.
	/// </summary>
	public class ControlNode : DiagramNode
	{
		/// <summary>
		///Initializes a new instance of the <see cref="T:IxvoTran.Diagramming.WebForms.ControlNode"/> class.
		/// </summary>
		public ControlNode()
			: base()
		{
			// Set after the base constructor runs so that control nodes always start with a dashed
			// frame, whatever default the base applies.
			HandlesStyle = HandlesStyle.DashFrame;
		}

		/// <summary>
		///Initializes a new instance of the <see cref="T:IxvoTran.Diagramming.WebForms.ControlNode"/> class.
		/// </summary>
		public ControlNode(Diagram diagram)
			: base(diagram)
		{
			// Same default as the parameterless constructor; the diagram passed in does not change
			// it.
			HandlesStyle = HandlesStyle.DashFrame;
		}

		/// <summary>
		///Initializes a new instance of the <see cref="T:IxvoTran.Diagramming.WebForms.ControlNode"/> class.
		///Initializes a new instance of the ControlNode class.
		/// </summary>
		///<param name="prototype">Node prototype.</param>
		public ControlNode(ControlNode prototype)
			: base(prototype)
		{
			// The copy takes the dashed frame rather than the prototype's handle style. Template
			// is copied as the same string reference.
			HandlesStyle = HandlesStyle.DashFrame;
			Template = prototype.Template;
		}
		
		/// <summary>
		/// Clones this DiagramItem to produce a stand-alone copy, 
		/// that can be added to the Diagram.Items collection.
		/// </summary>
		public override DiagramItem Clone(bool clipboard)
		{
			// The clipboard flag is ignored, so clipboard and ordinary copies are built the same
			// way.
			return new ControlNode(this);
		}

		/// <summary>
		///Overridden. Writes the contents of the diagram item to the specified <see cref="T:System.IO.BinaryWriter"/>.
		/// </summary>
		///<param name="writer">The writer to write data to.</param>
		///<param name="context">Information about diagram items that are transferred to/from the archive.</param>
		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			// Must stay after the base data and match the read order in LoadFrom.
			// BinaryWriter.Write(string) throws on null, so an unset Template is written as an
			// empty string.
			writer.Write(Template ?? string.Empty);
		}

		/// <summary>
		///Overridden. Reads data from the specified <see cref="T:System.IO.BinaryReader"/>.
		/// </summary>
		///<param name="reader">The reader to read data from.</param>
		///<param name="context">Information about diagram items that are transferred to/from the archive.</param>
		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			// Reads in exactly the order SaveTo wrote: base fields first, then Template.
			Template = reader.ReadString();
		}

		/// <summary>
		///Overridden. Writes the contents of the diagram item to the specified <see cref="T:System.Xml.XmlElement"/>.
		/// </summary>
		///<param name="xmlElement">The XML element that the data is written to.</param>
		///<param name="context">Information about diagram items that are transferred to/from the archive.</param>
		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			// XML also stores HandlesStyle, so a loaded node can end up with a frame other than
			// the constructor's dashed default.
			context.WriteEnum(HandlesStyle, "HandlesStyle", xmlElement);
			context.WriteString(Template, "Template", xmlElement);
		}

		/// <summary>
		///Overridden. Reads data from the specified <see cref="T:System.Xml.XmlElement"/>.
		/// </summary>
		///<param name="xmlElement">The XML element which contains the data.</param>
		///<param name="context">Information about diagram items that are transferred to/from the archive.</param>
		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			// The cast expects the stored value to be a valid HandlesStyle name, as written by
			// SaveToXml.
			HandlesStyle = (HandlesStyle)context.ReadEnum("HandlesStyle", xmlElement);
			Template = context.ReadString("Template", xmlElement);
		}

		/// <summary>
		///Overridden. Writes the contents of the diagram item to the specified <see cref="T:IxvoTran.Json.JsonObject"/>.
		/// </summary>
		///<param name="obj">The JSON object that the data is written to.</param>
		///<param name="context">Information about diagram items that are transferred to/from the archive.</param>
		protected internal override void SaveToJson(IxvoTran.Json.JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			// Text is written here next to Template so that LoadFromJson can restore it.
			obj.Add("Text", Text);
			obj.Add("Template", Template);
		}

		/// <summary>
		///Overridden. Reads data from the specified <see cref="T:IxvoTran.Json.JsonObject"/>.
		/// </summary>
		///<param name="obj">The JSON object that contains the data.</param>
		///<param name="context">Information about diagram items that are transferred to/from the archive.</param>
		protected internal override void LoadFromJson(IxvoTran.Json.JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);

			// Missing keys leave the current values in place, so older JSON without these fields
			// still loads.
			if (obj.GetValue("Text") != null)
				this.Text = (string)obj["Text"];

			// ToString accepts any JSON value here, while Text above must hold a string for its
			// cast to succeed.
			if (obj.GetValue("Template") != null)
				this.Template = obj["Template"].ToString();
		}

		private string mTemplate;
		/// <summary>
		///Gets or sets the path to the user control file. When this property is set the method expands the control template in place of the node caption.
		/// </summary>
		public string Template
		{
			get
			{
				return mTemplate;
			}
			set
			{
				mTemplate = value;
			}
		}
	}
}
