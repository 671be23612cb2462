using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A node drawn by a data template: its own, or the diagram's NodeTemplate, with the node as
	/// the data context. Written from its callers (the diagram's class registry).
	/// </summary>
	public class TemplatedNode : DiagramNode
	{
		/// <summary>Initializes a new instance of the TemplatedNode class.</summary>
		public TemplatedNode()
			: this((Diagram)null)
		{
		}

		/// <summary>Initializes a new instance of the TemplatedNode class for a diagram.</summary>
		public TemplatedNode(Diagram parent)
			: base(parent)
		{
		}

		/// <summary>Initializes a new instance with the properties of another node.</summary>
		public TemplatedNode(TemplatedNode prototype)
			: base(prototype)
		{
			template = prototype.template;
		}

		/// <inheritdoc/>
		public override DiagramItem Clone(bool clipboard)
		{
			return new TemplatedNode(this);
		}

		/// <summary>Gets or sets the template of the node; null uses the diagram's NodeTemplate.</summary>
		public DataTemplate Template
		{
			get { return template; }
			set { template = value; RaiseTemplateInvalidated(); }
		}

		/// <summary>Returns an element built from the template, with the node as its data.</summary>
		internal override FrameworkElement CreateRenderer(bool providePlaceholder, bool catchExceptions)
		{
			DataTemplate t = template ?? (Parent != null ? Parent.NodeTemplate : null);
			if (t == null)
				return null;
			ContentPresenter presenter = new ContentPresenter();
			presenter.Content = this;
			presenter.ContentTemplate = t;
			return presenter;
		}

		private DataTemplate template;
	}
}
