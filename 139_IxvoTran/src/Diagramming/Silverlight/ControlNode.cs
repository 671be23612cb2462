using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Represents a diagram node that can host FrameworkElements.
	/// </summary>
	public class ControlNode : DiagramNode
	{
		/// <summary>
		/// The hosted element lives inside containerCanvas, which is the node's content; the two
		/// must be kept in step by the Control setter.
		/// </summary>
		private FrameworkElement control;
		private Canvas containerCanvas;

		/// <summary>
		/// Initializes a new instance of the ControlNode class.
		/// </summary>
		public ControlNode()
		{
			Init();
		}

		/// <summary>
		/// Initializes a new instance of the ControlNode class.
		/// </summary>
		/// <param name="diagram">The diagram to which this node belongs.</param>
		public ControlNode(Diagram diagram)
			: base(diagram)
		{
			Init();
		}

		/// <summary>
		/// Initializes a new ControlNode instance.
		/// </summary>
		/// <param name="parent">Specifies the diagram to which the node will be added.</param>
		/// <param name="control">Specifies the control that the node will host.</param>
		public ControlNode(
			Diagram parent,
			FrameworkElement control)
			: base(parent)
		{
			Init();
			Control = control;
		}

		/// <summary>
		/// Initializes this ControlNode instance as a copy of the specified one.
		/// </summary>
		/// <param name="prototype">Specifies the node to copy.</param>
		/// <param name="control">Specifies the control that the new node will host.</param>
		public ControlNode(ControlNode prototype, FrameworkElement control)
			: base(prototype)
		{
			Init();
			Control = control;
		}

		private void Init()
		{
			// The canvas must exist before Control is assigned, since the setter adds the control
			// to its children.
			this.Content = containerCanvas = new Canvas();
			// Every node starts hosting a placeholder; constructors given a control replace it
			// afterwards.
			Control = new FilledRectangle();
		}

		/// <summary>
		/// Reflects the contents of the item in the visuals that represent it.
		/// </summary>
		protected internal override void UpdateVisuals()
		{
			base.UpdateVisuals();

			// Resizes the hosted control to the node size on every visual update.
			if (control != null)
				Utilities.SetSize(control, Size);
		}

		internal static FrameworkElement InstantiateControl(Type controlType)
		{
			// Requires a public parameterless constructor; otherwise GetConstructor returns null
			// and Invoke throws.
			ConstructorInfo constructor = controlType.GetConstructor(Type.EmptyTypes);
			return (FrameworkElement)constructor.Invoke(null);
		}

		/// <summary>
		/// Gets or sets the control of the node.
		/// </summary>
		public FrameworkElement Control
		{
			get { return control; }
			set
			{
				// Skipping same-value assignment avoids removing and re-adding the element to the
				// canvas.
				if (control == value)
					return;

				if (control != null)
					containerCanvas.Children.Remove(control);

				control = value;

				if (value != null)
					containerCanvas.Children.Add(value);
			}
		}

		/// <summary>
		/// Serializes the node to an xml element.
		/// </summary>
		/// <param name="xmlElement">The destination XmlElement.</param>
		/// <param name="context">Diagram persist context</param>
		protected internal override void SaveToXml(
			XElement xmlElement,
			XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);

			context.WriteControl(this, "Control", xmlElement);
		}

		/// <summary>
		/// Loads the based on an XML element.
		/// </summary>
		/// <param name="xmlElement">The source XmlElement.</param>
		/// <param name="context">Diagram persist context</param>
		protected internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);

			// The "UIElement" name is read before "Control", so when both are present the latter
			// wins.
			context.ReadControl(this, "UIElement", xmlElement);
			context.ReadControl(this, "Control", xmlElement);
		}

		/// <summary>
		/// Creates a ControlNodeState instance to be passed to SaveState.
		/// </summary>
		/// <returns>A new instance of the ControlNodeState class.</returns>
		protected internal override DiagramItemState CreateState()
		{
			return new ControlNodeState();
		}

		/// <summary>
		/// Writes the current item state to the passed object.
		/// </summary>
		/// <returns>The previously created ControlNodeState with information about
		/// the current object state written inside.</returns>
		protected internal override DiagramItemState SaveState()
		{
			// Relies on CreateState returning a ControlNodeState; the base call is expected to
			// create the state through it.
			ControlNodeState controlNodeState = base.SaveState() as ControlNodeState;
			controlNodeState.control = control;
			return controlNodeState;
		}

		/// <summary>
		/// Restores the item from the state passed.
		/// </summary>
		/// <param name="itemState">The ControlNodeState that contains the state to restore.</param>
		protected internal override void RestoreState(DiagramItemState itemState)
		{
			base.RestoreState(itemState);

			ControlNodeState controlNodeState = (ControlNodeState)itemState;
			// Goes through the setter so the restored control is swapped into the canvas.
			this.Control = controlNodeState.control;
		}

		internal override Panel Adorner
		{
			get { return containerCanvas; }
		}
	}
}
