/*
 * Link-drawing behavior whose node factory creates ControlNodes, each hosting a control
 * instantiated from the diagram's DefaultControlType.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.IO.IsolatedStorage;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Lets users connect Control instances with links.
	/// </summary>
	public class LinkControlsBehavior : LinkNodesBehavior
	{
		public LinkControlsBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		protected internal override DiagramNode CreateNode()
		{
			// DefaultControlType is read on every call, so changing it affects only nodes created
			// afterwards.
			return new ControlNode(Diagram, ControlNode.InstantiateControl(Diagram.DefaultControlType));
		}
	}
}
