using IxvoTran.Json.Wpf;
using System.Collections;
using System.Xml;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents a page within a container node.
	/// </summary>
	public class ContainerPage
	{
		/// <summary>
		/// Initializes a new instance of the ContainerPage class.
		/// </summary>
		public ContainerPage()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ContainerPage class.
		/// </summary>
		/// <param name="prototype">The prototype ContainerPage.</param>
		public ContainerPage(ContainerPage prototype)
		{
            // Only the title is copied; the new page starts with empty Nodes and Links and no
            // owning container.
            Title = prototype.Title;
        }

		internal void WriteXml(XmlElement element, XmlPersistContext context)
		{
			context.WriteString(Title, "Title", element);

			XmlElement nodesElem = context.AddChildElement("Nodes", element);

			foreach (DiagramNode node in nodes)
                context.WriteItemReference(node, "ref", nodesElem);

			XmlElement linksElem = context.AddChildElement("Links", element);

			foreach (DiagramLink link in links)
				context.WriteItemReference(link, "ref", linksElem);
		}

		internal void ReadXml(XmlElement element, XmlPersistContext context)
		{
			Title = context.ReadString("Title", element);

            // A missing Nodes or Links element makes SelectNode return null and the loop throw, so
            // WriteXml always writes both elements, even when empty.
            XmlElement nodesElem = context.SelectNode(element, "Nodes");
            foreach (XmlElement childElem in nodesElem.SelectNodes("ref"))
			{
                // References that resolve to null or to another item type are skipped, so a page
                // never holds a null or mistyped entry.
                if (context.ReadItemReference(childElem) is DiagramNode node)
                    nodes.Add(node);
            }

			XmlElement linksElem = context.SelectNode(element, "Links");
			foreach (XmlElement childElem in linksElem.SelectNodes("ref"))
			{
                if (context.ReadItemReference(childElem) is DiagramLink link)
                    links.Add(link);
            }
		}

		internal void WriteJson(JsonObject jo, JsonPersistContext context)
		{
			jo.Add("Title", Title);

			// Empty collections are left out, and ReadJson checks ContainsKey before reading, so a
			// page without items still loads.
			if (nodes.Count > 0)
			{
				ArrayList nids = new ArrayList();
				foreach (DiagramNode node in nodes)
					nids.Add(context.WriteItemId(node));
				jo.Add("Nodes", new JsonValue(nids));
			}

			if (links.Count > 0)
			{
				ArrayList lids = new ArrayList();
				foreach (DiagramLink link in links)
					lids.Add(context.WriteItemId(link));
				jo.Add("Links", new JsonValue(lids));
			}
		}

		internal void ReadJson(JsonObject jo, JsonPersistContext context)
		{
			if (jo.GetValue("Title") != null)
				Title = jo["Title"].ToString();

			if (jo.ContainsKey("Nodes"))
			{
				foreach (int nid in context.ReadIntArray(jo["Nodes"]))
				{
					// Unlike ReadXml, this casts directly: an id that resolves to the wrong item
					// type throws, and an unresolved id adds null.
					DiagramNode node = (DiagramNode)context.ReadItemId((JsonValue)nid);
					nodes.Add(node);
				}
			}
			if (jo.ContainsKey("Links"))
			{
				foreach (int lid in context.ReadIntArray(jo["Links"]))
				{
					DiagramLink link = (DiagramLink)context.ReadItemId((JsonValue)lid);
					links.Add(link);
				}
			}
		}

		/// <summary>
		/// Gets or sets the title of the container page.
		/// </summary>
		public string Title
        {
            get
            {
                return title;
            }
            set
            {
				// Setting an equal title returns early, so the pages indicator is not redrawn
				// needlessly.
				if (title == value)
					return;
            
                title = value;
                // A page not yet attached to a PagedContainerNode has no indicator to refresh.
                if (container != null)
                    container.invalidatePagesIndicator(this);
            }
        }

		/// <summary>
		/// Gets the collection of nodes in the container page.
		/// </summary>
        /// <remarks>
        /// The nodes of a container page are a subset of the nodes contained inside the page's parent container.
        /// </remarks>
        public DiagramNodeCollection Nodes
        {
            get
            {
                return nodes;
            }
        }

		/// <summary>
		/// Gets the collection of links in the container page.
		/// </summary>
        public DiagramLinkCollection Links
        {
            get
            {
                return links;
            }
        }

        /// <summary>
        /// Set by the owning container; while null, title changes notify nobody.
        /// </summary>
        internal PagedContainerNode container;
        private string title;
        private DiagramNodeCollection nodes = new DiagramNodeCollection();
        private DiagramLinkCollection links = new DiagramLinkCollection();
    }
}
