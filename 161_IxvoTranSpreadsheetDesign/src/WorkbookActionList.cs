/*
 * Supplies the workbook's smart-tag panel, with one header and two commands that open the editors
 * for the Worksheets and NamedRanges properties. Each command looks up the property on the
 * component, asks it for its UITypeEditor, and runs that editor through a private context object.
 * That object also acts as the editor service, so a collection editor can read the workbook from
 * Context.Instance and show its dialog through the designer's UI service. Change notifications go
 * through the component change service found via the component's site. A canceled checkout is
 * treated as a quiet refusal rather than an error.
 */
namespace IxvoTran.Spreadsheet.Design
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;

    class WorkbookActionList : DesignerActionList
    {
        WorkbookDesigner designer;
        public WorkbookActionList(WorkbookDesigner designer, IComponent component)
            : base(component)
        {
            this.designer = designer;
        }

        /// <summary>
        /// Items are listed under the Workbook category, and each method item names a public method
        /// of this class that is invoked by name when the entry is clicked.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection actionItems = new DesignerActionItemCollection();
            actionItems.Add(new DesignerActionHeaderItem("Workbook"));
            int m = actionItems.Add(new DesignerActionMethodItem(this, "EditWorksheets", 
                "Edit Worksheets...", "Workbook", "Contains the Worksheets collection."));
            int n = actionItems.Add(new DesignerActionMethodItem(this, "EditNamedRanges", 
                "Edit NamedRanges...", "Workbook", "Contains the NamedRanges collection."));

            return actionItems;
        }

        public void EditWorksheets()
        {
            EditValue("Worksheets");
        }

        public void EditNamedRanges()
        {
            EditValue("NamedRanges");
        }

        private void EditValue(string propName)
        {
            PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)[propName];
            // Built with this list's designer, so the context's Instance resolves to the workbook
            // component and its PropertyDescriptor is the property being edited.
            TypeDescriptorContext tdc = new TypeDescriptorContext(designer, prop);
            UITypeEditor e = prop.GetEditor(typeof(UITypeEditor)) as UITypeEditor;

            object value = prop.GetValue(Component);
            // The context is passed twice: once as the ITypeDescriptorContext, and once as the
            // IServiceProvider the editor queries for IWindowsFormsEditorService.
            object result = e.EditValue(tdc, tdc, value);
            // This is a reference comparison, so an editor that changes the collection in place
            // and returns the same object causes no SetValue; a CheckoutException during the set
            // is swallowed and the command ends silently.
            if (result != value)
            {
                try
                {
                    prop.SetValue(Component, result);
                }
                catch (CheckoutException)
                {
                }
            }
        }

        /// <summary>
        /// Acts as both the type descriptor context and the Windows Forms editor service for a
        /// single edit, holding the designer and the target property.
        /// </summary>
        private class TypeDescriptorContext :
                ITypeDescriptorContext, IWindowsFormsEditorService
        {
            private ComponentDesigner designer;
            private PropertyDescriptor targetProperty;
            private IComponentChangeService changeService;

            public TypeDescriptorContext
                (ComponentDesigner designer, PropertyDescriptor property)
            {
                this.designer = designer;
                this.targetProperty = property;
                // With no property given, falls back to the component's default property, but only
                // when that property's type implements ICollection; otherwise PropertyDescriptor
                // stays null.
                if (property == null)
                {
                    property = TypeDescriptor.GetDefaultProperty(designer.Component);
                    if (property != null)
                    {
                        if (typeof(ICollection).IsAssignableFrom(property.PropertyType))
                        {
                            targetProperty = property;
                        }
                    }
                }
            }

            public void OnComponentChanged()
            {
                ChangeService.OnComponentChanged(designer.Component, targetProperty, null, null);
            }

            /// <summary>
            /// Returns false when the change service reports a canceled checkout, so the caller can
            /// abandon the edit; any other checkout failure is rethrown.
            /// </summary>
            public bool OnComponentChanging()
            {
                try
                {
                    ChangeService.OnComponentChanging(designer.Component, targetProperty);
                }
                catch (CheckoutException ex)
                {
                    if (CheckoutException.Canceled != ex)
                        throw;
                    return false;
                }

                return true;
            }

            public object GetService(Type serviceType)
            {
                // Answers with itself for the two interfaces it implements and forwards every
                // other request to the component's site, returning null when the component is not
                // sited.
                if ((serviceType == typeof(ITypeDescriptorContext)) || 
                    (serviceType == typeof(IWindowsFormsEditorService)))
                    return this;
                if (designer.Component.Site != null)
                    return designer.Component.Site.GetService(serviceType);
                return null;
            }

            public void CloseDropDown()
            {
            }

            public void DropDownControl(System.Windows.Forms.Control control)
            {
            }

            public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.Form dialog)
            {
                // Prefers the designer's IUIService so the dialog is shown by the design
                // environment. Without that service, the component is used as owner only if it is
                // an IWin32Window; otherwise the cast yields null.
                IUIService uiService = (IUIService)GetService(typeof(IUIService));
                if (uiService != null)
                    return uiService.ShowDialog(dialog);
                return dialog.ShowDialog(designer.Component as System.Windows.Forms.IWin32Window);
            }

            public IContainer Container
            {
                get
                {
                    if (designer.Component.Site != null)
                        return designer.Component.Site.Container;
                    return null;
                }
            }

            public object Instance
            {
                get
                {
                    return designer.Component;
                }
            }

            public PropertyDescriptor PropertyDescriptor
            {
                get
                {
                    return this.targetProperty;
                }
            }

            private IComponentChangeService ChangeService
            {
                get
                {
                    // Looked up on first use and cached; if the lookup returns null, it is tried
                    // again on the next access.
                    if (changeService == null)
                        changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                    return changeService;
                }
            }
        }
    }
}
#pragma warning restore 169
#pragma warning restore 649
