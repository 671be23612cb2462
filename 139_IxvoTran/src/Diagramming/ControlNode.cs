using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Reflection;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents an item of the <see cref="Diagram"/> that can host a <b>UI</b> element.
	/// </summary>
	/// <remarks>
	/// You can assign to a <b>ControlNode</b> an arbitrary <b>FrameworkElement</b>. 
	/// <para />
	/// The frameworks element can be located to upper-left corner, as well as fitted to the node's boundaries, 
	/// depending on the value of its horizontal and vertical alignment.
	/// <para />
	/// Note that when element is resized it's <b>Width</b> and <b>Height</b> properties are updated.
	/// </remarks>
	/// <example>The following code example illustrates how to create a node and assign a <see cref="FilledRectangle"/> control to it.
	/// <code lang="C#">
	/// ControlNode node = (ControlNode)diagram.Factory.CreateControlNode(0, 0, 40, 40);
	/// FilledRectangle rect = new FilledRectangle();
	/// rect.FillBrush = new SolidColorBrush(Colors.Blue);
	/// rect.HorizontalAlignment = HorizontalAlignment.Stretch;
	/// rect.VerticalAlignment = VerticalAlignment.Stretch;
	/// node.Control = rect;
	/// </code>
	/// </example>
	public class ControlNode : DiagramNode
	{
		FrameworkElement control;
		Canvas containerCanvas;

		/// <include file='Docs/API.xml' path='doc/node/init' />
		public ControlNode()
		{
			Init();
		}

		/// <include file='Docs/API.xml' path='doc/node/init' />
		public ControlNode(Diagram diagram) : base(diagram)
		{
			Init();
		}

		/// <include file='Docs/API.xml' path='doc/node/param' />
		public ControlNode(Diagram parent, FrameworkElement control) : base(parent)
		{
			Init();
			Control = control;
		}

		/// <include file='Docs/API.xml' path='doc/node/prototype' />
		public ControlNode(ControlNode prototype, FrameworkElement control) : base(prototype)
		{
			Init();
			Control = control;
		}

		void Init()
		{
			// The container canvas must exist before Control is assigned, because the Control
			// setter adds to and removes from containerCanvas without a null check. For that
			// reason every constructor calls Init first.
			Content = containerCanvas = new Canvas();
			// Every node starts with a FilledRectangle. Constructors that take an element replace
			// it through the setter, which also removes the default rectangle from the canvas.
			Control = new FilledRectangle();
		}

        #region Persistence
		/// <summary>
		/// Saves node properties to XML.
		/// </summary>
		protected internal override void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteControl(this, "Control", xmlElement);
		}

		/// <summary>
		/// Loads node properties from XML.
		/// </summary>
		protected internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
            base.LoadFromXml(xmlElement, context);
            // Loading accepts both the "UIElement" and the "Control" names, while SaveToXml writes
            // only "Control". "Control" is read last.
            context.ReadControl(this, "UIElement", xmlElement);
			context.ReadControl(this, "Control", xmlElement);
		}
        #endregion

		/// <summary>
		/// Creates an empty <b>ControlNodeState</b> instance.
		/// </summary>
		/// <returns>The newly created state instance.</returns>
		protected internal override DiagramItemState CreateState()
		{
			return new ControlNodeState();
		}

		/// <summary>
		/// Saves the state of the item.
		/// </summary>
		/// <returns>A new state instance that represents the state of the item.</returns>
		protected internal override DiagramItemState SaveState()
		{
			// The "as" cast depends on the base state being a ControlNodeState, which this class's
			// CreateState supplies. Only the element reference is stored.
			ControlNodeState state = base.SaveState() as ControlNodeState;
			state.control = this.control;
			return state;
		}

		/// <summary>
		/// Restores the state of the item.
		/// </summary>
		/// <param name="itemState">The state that will be restored.</param>
		protected internal override void RestoreState(DiagramItemState itemState)
		{
			base.RestoreState(itemState);
			ControlNodeState controlState = (ControlNodeState)itemState;
            // Going through the property rather than the field detaches the current element from
            // the canvas and attaches the restored one.
            Control = controlState.control;
		}

        protected internal override void UpdateVisuals(bool updateEffects)
        {
            base.UpdateVisuals(updateEffects);
            if (control != null)
                control.SetSize(Size); // we apply the size whereas the node is autosized or not  
        }

        internal static FrameworkElement InstantiateControl(Type controlType)
        {
            // controlType must derive from FrameworkElement and have a public parameterless
            // constructor.
            ConstructorInfo info = controlType.GetConstructor(Type.EmptyTypes);
            return (FrameworkElement)info.Invoke(null);
        }

        /// <summary>
        /// Gets the adorner that draws the decorations for this item.
        /// </summary>
        internal override Panel Adorner
        {
            get
            {
                // The adorner is the same canvas that hosts the element.
                return containerCanvas;
            }
        }

        /// <summary>
        /// Assigns custom <b>FrameworkElement</b> to the node.
        /// </summary>
		public FrameworkElement Control
		{
			get { return control; }
			set
			{
                // Assigning the same instance does nothing, which avoids a remove-and-add of the
                // element. Assigning null only removes the current element.
                if (control == value)
                    return;
                if (control != null)
                    containerCanvas.Children.Remove(control);
                control = value;
                if (value != null)
                    containerCanvas.Children.Add(value);
            }
		}
	}
}
