using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace IxvoTran.Diagramming.Silverlight
{
    /// <summary>
	/// Defines a strategy for handling mouse input. 
	/// </summary>
	/// <remarks>
	/// All service diagrams are free to implement custom interaction strategies via this class.
	/// </remarks>
    public abstract class Interaction
    {
        private Diagram diagram;

        /// <summary>
        /// Returns true when the press was accepted; BehaviorBase always returns true and defers
        /// the real decision until the mouse has moved.
        /// </summary>
        protected internal abstract bool OnMouseDown(MouseButtonEventArgs e);
        protected internal abstract void OnMouseMove(MouseEventArgs e);
        protected internal abstract void OnMouseUp(MouseButtonEventArgs e);
            
        /// <summary>
        /// Initializes a new instance of an Interaction class.
        /// </summary>
        /// <param name="diagram"> Initial value of Diagram property.</param>
        protected Interaction(Diagram diagram)
        {
            Diagram = diagram;
        }

        /// <summary>
        /// Gets parent <see cref="Diagram"/> of this interaction object.
        /// </summary>
        protected Diagram Diagram
        {
            get { return diagram; }
            private set { diagram = value; }
        }

        /// <summary>
        /// Defaults to allowing auto-scroll while dragging; derived interactions may override to
        /// turn it off.
        /// </summary>
        internal virtual bool SupportsAutoScroll()
        {
            return true;
        }

        /// <summary>
        /// Empty by default; derived classes override it to abandon an operation in progress and
        /// reset their state.
        /// </summary>
        internal virtual void Cancel()
        {
        }
    }
}
