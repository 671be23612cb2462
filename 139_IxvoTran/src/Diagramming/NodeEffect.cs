using System.Xml.Linq;
using System.Windows;
using System.ComponentModel;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Property-change arguments that also carry a RequiresPrepare flag. The flag is false unless a
    /// caller passes true.
    /// </summary>
    internal class EffectPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        private bool requiresPrepare;

        /// <summary>
        /// The single-argument form always sets RequiresPrepare to false.
        /// </summary>
        public EffectPropertyChangedEventArgs(string propertyName)
            : this(propertyName, false)
        {
        }

        public EffectPropertyChangedEventArgs(string propertyName, bool requiresPrepare)
            : base(propertyName)
        {
            this.requiresPrepare = requiresPrepare;
        }

        public bool RequiresPrepare
        {
            get { return this.requiresPrepare; }
        }
    }

    /// <summary>
    /// Base class for effects that modify how a diagram node is rendered.
    /// </summary>
    /// <remarks>
    /// NodeEffect is the base class for all effects in the IxvoTran library. 
    /// A node effect applies and renders a visual distortion to the shape of 
    /// the diagram node it is assigned to.
    /// </remarks>
    public abstract class NodeEffect : INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of NodeEffect class, 
        /// to which derived classes must delegate.
        /// </summary>
        /// <remarks>
        /// Initializes a new instance of the NodeEffect class.
        /// </remarks>
        protected NodeEffect()
        {
        }

        /// <summary>
        /// Empty by default, so an effect with nothing to persist need not override this or
        /// LoadFromXml.
        /// </summary>
        internal virtual void SaveToXml(XElement xmlElement, XmlPersistContext context)
        {
        }

        internal virtual void LoadFromXml(XElement xmlElement, XmlPersistContext context)
        {
        }

        /// <summary>
        /// No-op by default. Derived effects override Prepare and Apply as needed.
        /// </summary>
        internal virtual void Prepare(DiagramNode node)
        {
        }

        internal virtual void Apply(DiagramNode node, DiagramNode.EffectParams effectParams)
        {
        }

        internal void RaisePropertyChanged(string propertyName)
        {
            // Plain notifications never request Prepare.
            RaisePropertyChanged(propertyName, false);
        }

        internal void RaisePropertyChanged(string propertyName, bool requiresPrepare)
        {
            // With no subscribers nothing is raised and no arguments object is created.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new EffectPropertyChangedEventArgs(propertyName, requiresPrepare));
        }

        /// <summary>
        /// Occurs when one of the properties of the node effect changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns a clone of the NodeEffect object.
        /// </summary>
        /// <returns>A NodeEffect object containing a copy of the effect.</returns>
        public abstract object Clone();
    }
}
