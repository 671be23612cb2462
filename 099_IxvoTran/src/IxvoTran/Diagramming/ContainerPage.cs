/*
 * Holds one page of a paged container: a title plus the diagram nodes and links shown on it. Saves
 * and restores them in binary, XML and JSON forms through persist contexts. The binary form writes
 * both collections as whole objects, while XML and JSON store only item references or ids that the
 * context resolves. Setting the title through the property asks the owning node, if set, to
 * refresh its caption.
 */
using System.Xml;
using System.IO;
using System.Collections;

namespace IxvoTran.Diagramming
{
	public class ContainerPage
	{
		/// <summary>
		/// When null, title changes notify no owner.
		/// </summary>
		internal PagedContainerNode ownerNode;

		public ContainerPage()
		{
		}

		/// <summary>
		/// Copies only the title; the copy starts with its own empty node and link collections.
		/// </summary>
		public ContainerPage(ContainerPage prototype)
		{
			Title = prototype.Title;
		}

		internal void WriteBinaryState(BinaryWriter output, PersistContext context)
		{
			// A null title is saved as an empty string, so it reads back as empty, not null; these
			// three writes must stay in the order ReadBinaryState reads them.
			output.Write(title ?? "");
			context.SaveObject(nodes);
			context.SaveObject(links);
		}

		internal void ReadBinaryState(BinaryReader input, PersistContext context)
		{
			// Assigns the field directly, so no caption refresh happens, and both collections are
			// replaced by the loaded objects.
			title = input.ReadString();
			nodes = (DiagramNodeCollection)context.LoadObject();
			links = (DiagramLinkCollection)context.LoadObject();
		}

		internal void WriteXmlState(XmlElement elem, XmlPersistContext context)
		{
			context.WriteString(Title, "Title", elem);
			XmlElement elemNodes = context.AddChildElement("Nodes", elem);
			foreach (DiagramNode node in nodes)
				context.WriteItemReference(node, "Node", elemNodes);
			XmlElement elemLinks = context.AddChildElement("Links", elem);
			foreach (DiagramLink link in links)
				context.WriteItemReference(link, "Link", elemLinks);
		}

		internal void ReadXmlState(XmlElement elem, XmlPersistContext context)
		{
			Title = context.ReadString("Title", elem);

			XmlElement elemNodes = context.SelectNode(elem, "Nodes");
			XmlNodeList nodeData = elemNodes.SelectNodes("Node");
			foreach (XmlElement nodeElem in nodeData)
			{
				DiagramNode node = context.ReadItemReference(nodeElem) as DiagramNode;
				// References that do not resolve to a node are skipped; items are appended to
				// whatever the collection already holds.
				if (node != null) nodes.Add(node);
			}

			XmlElement elemLinks = context.SelectNode(elem, "Links");
			XmlNodeList linkData = elemLinks.SelectNodes("Link");
			foreach (XmlElement linkElem in linkData)
			{
				DiagramLink link = context.ReadItemReference(linkElem) as DiagramLink;
				if (link != null) links.Add(link);
			}
		}

		internal void WriteJsonState(IxvoTran.Json.JsonObject json, JsonPersistContext context)
		{
			json.Add("title", Title);
			// Empty collections are left out of the JSON; ReadJsonState treats a missing key as
			// nothing to add.
			if(nodes.Count > 0)
			{
				System.Collections.ArrayList nodeIds = new System.Collections.ArrayList();
				foreach (DiagramNode node in nodes)
					nodeIds.Add(context.WriteItemId(node));
				json.Add("nodes", new Json.JsonValue(nodeIds));
			}
			if(links.Count > 0)
			{
				System.Collections.ArrayList linkIds = new System.Collections.ArrayList();
				foreach (DiagramLink link in links)
					linkIds.Add(context.WriteItemId(link));
				json.Add("links", new Json.JsonValue(linkIds));
			}
		}

		internal void ReadJsonState(IxvoTran.Json.JsonObject json, JsonPersistContext context)
		{
			if(json.GetValue("title") != null)
				Title = json["title"].ToString();
			if(json.ContainsKey("nodes"))
			{
				var nodeIds = context.ReadIntArray(json["nodes"]);
				foreach (int nodeId in nodeIds)
				{
					DiagramNode node = (DiagramNode)context.ReadItemId(nodeId);
					nodes.Add(node);
				}
			}
			if(json.ContainsKey("links"))
			{
				var linkIds = context.ReadIntArray(json["links"]);
				foreach (int linkId in linkIds)
				{
					DiagramLink link = (DiagramLink)context.ReadItemId(linkId);
					links.Add(link);
				}
			}
		}

		public string Title
		{
			get { return title; }
			set
			{
				// Setting the same title again returns early, so the owner is not asked to
				// refresh.
				if (title == value)
					return;

				title = value;
				if (ownerNode != null)
					ownerNode.RefreshCaption(this);
			}
		}

		/// <summary>
		/// Gets the nodes that are currently displayed on this page.
		/// </summary>
		public DiagramNodeCollection Nodes
		{
			get { return nodes; }
		}

		/// <summary>
		/// Gets the links that are currently displayed on this page.
		/// </summary>
		public DiagramLinkCollection Links
		{
			get { return links; }
		}

		string title;
		DiagramNodeCollection nodes = new DiagramNodeCollection();
		DiagramLinkCollection links = new DiagramLinkCollection();
	}
}
