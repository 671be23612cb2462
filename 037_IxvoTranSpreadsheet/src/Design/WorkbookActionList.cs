/*
 * Supplies the workbook's smart-tag panel and the editing path shared by its items and the
 * designer verbs. EditWorksheets and EditNamedRanges look up a property by name and wrap the
 * designer in an EditorServiceContext. They then run that property's UITypeEditor. The nested
 * context serves as type-descriptor context, service provider and editor service at once. It
 * forwards other service requests to the component's site and routes dialogs through IUIService
 * when that service exists.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxvoTran.Spreadsheet.Design
{
	class WorkbookActionList : DesignerActionList
	{
		/// <summary>
		/// Lets a UITypeEditor run outside the property grid; EditProperty hands the editor this
		/// same object as both context and provider.
		/// </summary>
		private class EditorServiceContext : ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
		{
			private ComponentDesigner designer;

			private PropertyDescriptor property;

			private IComponentChangeService changeService;

			/// <summary>
			/// Resolved through GetService on first use and cached in the field afterwards.
			/// </summary>
			private IComponentChangeService ChangeService
			{
				get
				{
					if (this.changeService == null)
					{
						this.changeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
					}

					return this.changeService;
				}
			}

			public IContainer Container
			{
				get
				{
					if (this.designer.Component.Site != null)
					{
						return this.designer.Component.Site.Container;
					}

					return null;
				}
			}

			public object Instance => this.designer.Component;

			public PropertyDescriptor PropertyDescriptor => this.property;

			public EditorServiceContext(ComponentDesigner designer, PropertyDescriptor property)
			{
				this.designer = designer;
				this.property = property;
				// With no property given, falls back to the component's default property, but
				// keeps it only if its type implements ICollection; otherwise PropertyDescriptor
				// stays null.
				if (property == null)
				{
					property = TypeDescriptor.GetDefaultProperty(designer.Component);
					if (property != null && typeof(ICollection).IsAssignableFrom(property.PropertyType))
					{
						this.property = property;
					}
				}
			}

			public void OnComponentChanged()
			{
				this.ChangeService.OnComponentChanged(this.designer.Component, this.property, null, null);
			}

			/// <summary>
			/// Returns false when the checkout was cancelled, so a caller can abandon the edit; any
			/// other CheckoutException propagates.
			/// </summary>
			public bool OnComponentChanging()
			{
				try
				{
					this.ChangeService.OnComponentChanging(this.designer.Component, this.property);
				}
				catch (CheckoutException ex)
				{
					if (ex != CheckoutException.Canceled)
					{
						throw;
					}

					return false;
				}

				return true;
			}

			public object GetService(Type serviceType)
			{
				// Answers these two itself so the editor can show its dialog here; every other
				// service comes from the component's site, or is null if the component is unsited.
				if (serviceType == typeof(ITypeDescriptorContext) || serviceType == typeof(IWindowsFormsEditorService))
				{
					return this;
				}

				if (this.designer.Component.Site != null)
				{
					return this.designer.Component.Site.GetService(serviceType);
				}

				return null;
			}

			/// <summary>
			/// Drop-down hosting has no effect; only ShowDialog shows UI.
			/// </summary>
			public void CloseDropDown()
			{
			}

			public void DropDownControl(Control control)
			{
			}

			public DialogResult ShowDialog(Form dialog)
			{
				IUIService iUIService = (IUIService)this.GetService(typeof(IUIService));
				if (iUIService != null)
				{
					return iUIService.ShowDialog(dialog);
				}

				// Without IUIService the dialog is owned by the component only if it implements
				// IWin32Window; otherwise the cast gives null and the dialog is shown without an
				// owner.
				return dialog.ShowDialog(this.designer.Component as IWin32Window);
			}
		}

		private WorkbookDesigner designer;

		public WorkbookActionList(WorkbookDesigner designer, IComponent component)
			: base(component)
		{
			this.designer = designer;
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection designerActionItemCollection = new DesignerActionItemCollection();
			// Both method items below pass the header's text as their category, which groups them
			// under this header.
			designerActionItemCollection.Add(new DesignerActionHeaderItem(ig.fkn(62792)));
			designerActionItemCollection.Add(new DesignerActionMethodItem(this, ig.fkn(62832), ig.fkn(62738), ig.fkn(62792), ig.fkn(62775)));
			designerActionItemCollection.Add(new DesignerActionMethodItem(this, ig.fkn(62680), ig.fkn(62656), ig.fkn(62792), ig.fkn(62699)));
			return designerActionItemCollection;
		}

		public void EditWorksheets()
		{
			this.EditProperty(ig.fkn(62602));
		}

		public void EditNamedRanges()
		{
			this.EditProperty(ig.fkn(62655));
		}

		private void EditProperty(string propertyName)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(base.Component)[propertyName];
			WorkbookActionList.EditorServiceContext context = new WorkbookActionList.EditorServiceContext(this.designer, property);
			UITypeEditor uITypeEditor = property.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
			object value = property.GetValue(base.Component);
			object newValue = uITypeEditor.EditValue(context, context, value);
			// An editor may change the collection in place and return the same object; only a
			// different instance is written back through the descriptor.
			if (newValue != value)
			{
				try
				{
					// A CheckoutException during the write is swallowed, leaving the property at
					// its previous value.
					property.SetValue(base.Component, newValue);
				}
				catch (CheckoutException)
				{
				}
			}
		}
	}
}
