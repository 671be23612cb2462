using System.Reflection;
using System.Windows.Forms;
using IxvoTran.Diagramming.WinForms.Controllers;
using System;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <summary>
	/// Interacts with the mouse to accept user input for link or node interactions.
	/// The type of the items created is taken from <see cref="DiagramView.CustomNodeType"/> and <see cref="DiagramView.CustomLinkType"/>.
	/// The new node and link types <b>must derive</b> from DiagramNode or DiagramLink types respectively. 
	/// The new types <b>must have a constructor taking a Diagram or one with zero parameters.</b>
	/// </summary>
	public class CustomTypesBehavior : LinkNodesBehavior<DiagramNode>
	{
		/// A simple constructor to set the DiagramView of the DiagramItem associated with it.
		protected internal CustomTypesBehavior(DiagramView diagramView)
			: base(diagramView, null)
		{
		}

		#region Methods

		/// Create a new node from <see cref="DiagramView.CustomNodeType"/> type.
		/// If neither a constructor with 1 Diagram parameter nor one with 0 parameters is valid, returns null.
		protected internal override DiagramNode CreateNode()
		{
			DiagramNode result = null;
			// The lookup uses the runtime type of Diagram, so a type whose constructor takes only
			// the base Diagram class is not found when Diagram is a derived type.
			ConstructorInfo ci = DiagramView.CustomNodeType.GetConstructor(new Type[] { Diagram.GetType() });
			if (ci != null)
			{
				result = ci.Invoke(new object[] { Diagram }) as DiagramNode;
				// If the constructed object is not a DiagramNode, the cast yields null and the
				// parameterless constructor is tried next.
				if (result is not null)
					return result;
			}

			// Reached when there is no Diagram constructor or it produced no DiagramNode; the
			// result stays null if this also fails.
			ci = DiagramView.CustomNodeType.GetConstructor(Type.EmptyTypes);
			if (ci != null)
				result = ci.Invoke(null) as DiagramNode;

			return result;
		}

		/// Create a new link from <see cref="DiagramView.CustomLinkType"/> type.
		/// If neither a constructor with 1 Diagram parameter nor one with 0 parameters is valid, returns null.
		protected internal override DiagramLink CreateLink()
		{
			DiagramLink result = null;
			// As with nodes, the constructor is matched against the exact runtime type of Diagram.
			ConstructorInfo ci = DiagramView.CustomLinkType.GetConstructor(new Type[] { Diagram.GetType() });
			if (ci != null)
			{
				result = ci.Invoke(new object[] { Diagram }) as DiagramLink;
				// A non-DiagramLink object casts to null, which falls through to the parameterless
				// constructor.
				if (result is not null)
					return result;
			}

			ci = DiagramView.CustomLinkType.GetConstructor(Type.EmptyTypes);
			if (ci != null)
				result = ci.Invoke(null) as DiagramLink;

			return result;
		}

		#endregion
	}
}
