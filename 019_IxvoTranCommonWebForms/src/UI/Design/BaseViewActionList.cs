using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;

namespace IxvoTran.UI.WebForms.Design
{
    /// <summary>
    /// Base of the controls' smart-tag panels. It also serves the collection editors it opens
    /// as their context, with no instance, so the editors find the control through
    /// <see cref="DesignerActionList.Component"/>.
    /// </summary>
    public class BaseViewActionList : DesignerActionList, ITypeDescriptorContext
    {
        public BaseViewActionList(IComponent component) : base(component)
        {
        }

        /// <summary>
        /// Gets the control the panel edits.
        /// </summary>
        public Control Host
        {
            get { return Component as Control; }
        }

        /// <summary>
        /// Sets a property of the control through its property descriptor, so the designer
        /// records the change.
        /// </summary>
        protected void SetControlProperty(string propertyName, object value)
        {
            TypeDescriptor.GetProperties(Component)[propertyName].SetValue(Component, value);
        }

        /// <summary>
        /// Returns the panel's items; derived lists add their own.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            return new DesignerActionItemCollection();
        }

        #region ITypeDescriptorContext

        IContainer ITypeDescriptorContext.Container
        {
            get { return Component.Site != null ? Component.Site.Container : null; }
        }

        object ITypeDescriptorContext.Instance
        {
            get { return null; }
        }

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return null; }
        }

        bool ITypeDescriptorContext.OnComponentChanging()
        {
            return true;
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
        }

        #endregion
    }
}
