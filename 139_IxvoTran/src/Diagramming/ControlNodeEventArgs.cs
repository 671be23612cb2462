using System;
using System.Xml.Linq;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Provides information about events that relate to a ControlNode.
	/// </summary>
	/// <remarks>
	/// Instances of ControlNodeEventArgs class as passed as a parameter
	/// when several events on DiagramView are raised.
	/// </remarks>
	public class ControlNodeEventArgs : EventArgs
	{
		private XElement element;
		private ControlNode node;
		private bool handled;
		private XmlPersistContext context;

		/// <summary>
		/// Used outside loading; XmlElement and Context stay null.
		/// </summary>
		internal ControlNodeEventArgs(ControlNode node)
		{
			this.node = node;
			this.element = null;
			this.context = null;
		}

		/// <summary>
		/// Used during loading, when handlers can read the node's XML element and the persistence
		/// context.
		/// </summary>
		internal ControlNodeEventArgs(ControlNode node, XElement element, XmlPersistContext context)
		{
			this.node = node;
			this.element = element;
			this.context = context;
		}

		/// <summary>
		/// Gets a reference to the diagram XML element during node deserialization.
		/// </summary>
		public XElement XmlElement
		{
			get { return element; }
		}

		/// <summary>
		/// Gets a reference to the <see cref="ControlNode"/>.
		/// </summary>
		public ControlNode Node
		{
			get { return node; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this event is handled and shouldn't be
		/// forwarded to the hosting DiagramView.
		/// </summary>
		public bool Handled
		{
			get { return handled; }
			set { handled = value; }
		}

		/// <summary>
		/// Null unless the args were created with an XML element and context.
		/// </summary>
		public XmlPersistContext Context
		{
			get { return this.context; }
		}
	}
}
