using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A node that hosts a WPF element: the element is the node's renderer, placed and sized by
	/// the node's bounds, and either takes the mouse itself or leaves it to the diagram. Written
	/// from its callers (the diagram's item collections, ItemListView, the presenters).
	/// </summary>
	public class ControlNode : DiagramNode
	{
		/// <summary>
		/// Whether the presenters rebuild the renderers of control nodes when they are shown
		/// again (ContainerPresenter.UpdateRenderers reads it).
		/// </summary>
		internal static bool Resolve;

		/// <summary>
		/// Whether the hosted controls are kept when their presenters are rebuilt
		/// (DiagramPresenter reads it).
		/// </summary>
		internal static bool m_ControlsPersist;

		/// <summary>Initializes a new instance of the ControlNode class.</summary>
		public ControlNode()
			: this((Diagram)null)
		{
		}

		/// <summary>Initializes a new instance of the ControlNode class for a diagram.</summary>
		public ControlNode(Diagram parent)
			: base(parent)
		{
		}

		/// <summary>Initializes a new control node hosting an element.</summary>
		public ControlNode(Diagram parent, UIElement control)
			: base(parent)
		{
			Control = control;
		}

		/// <summary>Initializes a new instance with the properties of another control node;
		/// the element is copied through the CopyHostedControl event, or else through XAML.</summary>
		public ControlNode(ControlNode prototype)
			: base(prototype)
		{
			mouseInputMode = prototype.mouseInputMode;
			CopyHostedControlEventArgs e = new CopyHostedControlEventArgs(prototype, prototype.control);
			if (prototype.control != null && prototype.Parent != null)
				prototype.Parent.RaiseControlEvent(e);
			if (e.Copy != null)
				Control = e.Copy;
			else if (prototype.control != null)
			{
				try
				{
					Control = (UIElement)XamlReader.Parse(XamlWriter.Save(prototype.control));
				}
				catch (Exception)
				{
					Control = null;
				}
			}
		}

		/// <inheritdoc/>
		public override DiagramItem Clone(bool clipboard)
		{
			return new ControlNode(this);
		}

		/// <summary>
		/// Returns a node that hosts an element; the node gets the element's size.
		/// </summary>
		public static ControlNode Create(UIElement control)
		{
			return Create(control, null);
		}

		/// <summary>
		/// Returns a node of a diagram that hosts an element; the node gets the element's size.
		/// </summary>
		public static ControlNode Create(UIElement control, Diagram diagram)
		{
			ControlNode node = new ControlNode(diagram, control);
			FrameworkElement element = control as FrameworkElement;
			double width = element != null && !double.IsNaN(element.Width) ? element.Width : 100;
			double height = element != null && !double.IsNaN(element.Height) ? element.Height : 50;
			if (diagram != null)
			{
				width = GraphicsUnit.WpfPoint.Convert(width, diagram.MeasureUnit);
				height = GraphicsUnit.WpfPoint.Convert(height, diagram.MeasureUnit);
			}
			node.SetBounds(new Rect(0, 0, width, height), false, false);
			return node;
		}

		/// <summary>Gets or sets the hosted element.</summary>
		public UIElement Control
		{
			get { return control; }
			set
			{
				if (control != null)
					Diagram.SetDiagramItem(control, null);
				control = value;
				if (control != null)
					Diagram.SetDiagramItem(control, this);
				RaiseTemplateInvalidated();
			}
		}

		/// <summary>Gets or sets whether the mouse is handled by the diagram or the element.</summary>
		public MouseInputMode MouseInputMode
		{
			get { return mouseInputMode; }
			set { mouseInputMode = value; }
		}

		/// <summary>Returns the hosted element as the node's renderer.</summary>
		internal override FrameworkElement CreateRenderer(bool providePlaceholder, bool catchExceptions)
		{
			FrameworkElement element = control as FrameworkElement;
			if (element == null)
				return null;
			DependencyObject parent = LogicalTreeHelper.GetParent(element) ?? System.Windows.Media.VisualTreeHelper.GetParent(element);
			Panel panel = parent as Panel;
			if (panel != null)
				panel.Children.Remove(element);
			ContentControl host = parent as ContentControl;
			if (host != null)
				host.Content = null;
			return element;
		}

		/// <inheritdoc/>
		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteEnum(mouseInputMode, "MouseInputMode", xmlElement);
			if (control != null)
				context.WriteXaml(control, "Control", xmlElement);
		}

		/// <inheritdoc/>
		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			mouseInputMode = (MouseInputMode)context.ReadEnum("MouseInputMode", xmlElement, MouseInputMode.HandledByHostedControl);
			if (context.SelectNode(xmlElement, "Control") != null)
				Control = context.ReadXaml("Control", xmlElement) as UIElement;
			if (Parent != null)
				Parent.RaiseControlEvent(new ControlNodeEventArgs(this, control));
		}

		private UIElement control;
		private MouseInputMode mouseInputMode = MouseInputMode.HandledByHostedControl;
	}
}
