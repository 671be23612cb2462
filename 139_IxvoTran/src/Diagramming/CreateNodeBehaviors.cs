using System.Windows.Input;
using System.Windows.Interop;
using System;
using System.Windows;
using System.Windows.Printing;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Allows users to add control nodes by drawing them with a mouse.
    /// </summary>
    /// <remarks>
    /// The behavior performs the same way as <see cref="DrawNodesBehavior"/>,
    /// but instead of shape nodes, it creates control nodes. The type of controls to
    /// be added is specified by the <see cref="Diagram.DefaultControlType"/> property.
    /// </remarks>
    /// <example>
    /// The following sample demonstrates how to activate the behavior and control it via
    /// user interface:
    /// <code>
    /// private void checkBox10_Click(object sender, EventArgs e)
    /// {
    ///     // controls can be drawn on diagram surface by holding down Shift key
    ///     DrawControlsBehavior behavior = new DrawControlsBehavior(diagram1);
    ///     behavior.KeyModifiers = ModifierKeys.Shift;
    ///     diagram1.ActiveTool = behavior;
    /// }
    /// </code>
    /// </example>
    public class DrawControlsBehavior : DrawNodesBehavior
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawControlsBehavior"/> class.
        /// </summary>
        /// <param name="diagram">The diagram to which this behavior is to be bound.</param>
        public DrawControlsBehavior(Diagram diagram)
            : base(diagram)
        {
        }

        /// <summary>
        /// Instantiates a new control node of the appropriate type.
        /// </summary>
        /// <returns>A new <strong>ControlNode</strong> instance.</returns>
        /// <remarks>
        /// This method creates a new control node of type specified by the diagram's
        /// <see cref="Diagram.DefaultControlType"/> property.
        /// </remarks>
        protected internal override DiagramNode CreateNode()
        {
            // The control comes from ControlNode.InstantiateControl with the diagram's
            // DefaultControlType at the moment of drawing, so changing that property affects only
            // nodes drawn afterwards. The node is built against this behavior's diagram, the one
            // passed to the constructor.
            return new ControlNode(
                Diagram, ControlNode.InstantiateControl(
                Diagram.DefaultControlType));
        }
        
    }


    /// <summary>
    /// Allows users to add container nodes by drawing them with a mouse.
    /// </summary>
    public class DrawContainersBehavior : DrawNodesBehavior
    {
        /// <summary>
        /// Initializes a new instance of the DrawContainersBehavior class.
        /// </summary>
        /// <param name="diagram">Diagram instance</param>
        /// <remarks>This constructor is required for serialization and should not be
        /// used by user code.</remarks>
        protected internal DrawContainersBehavior(Diagram diagram) : base(diagram)
        {
        }

        /// <summary>
        /// Creates a new container node.
        /// </summary>
        /// <returns>A container node.</returns>
        protected internal override DiagramNode CreateNode()
        {
            // Each drawn rectangle yields a fresh ContainerNode bound to this behavior's diagram.
            // Size and position are left to the base DrawNodesBehavior, which only asks this
            // method for an instance.
            return new ContainerNode(Diagram);
        }
    }
}
