using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace IxvoTran.Reporting.WinForms
{
	/// <summary>
	/// The report editor's designer host: a container whose components get sites and designers,
	/// a service container, and the component change notifications the editor and the designers
	/// listen to. A document is built between Reset (which clears the host and starts loading)
	/// and BeginLoad (which ends loading and raises LoadComplete); EndLoad unloads it.
	/// </summary>
	internal class DesignSurface : IDesignerHost, IContainer, IServiceContainer, IComponentChangeService
	{
		private class Site : ISite, IDictionaryService
		{
			private DesignSurface host;
			private IComponent component;
			private string name;
			private Hashtable dictionary = new Hashtable();

			public Site(DesignSurface host, IComponent component, string name)
			{
				this.host = host;
				this.component = component;
				this.name = name;
			}

			public IComponent Component { get { return component; } }
			public IContainer Container { get { return host; } }
			public bool DesignMode { get { return true; } }

			public string Name
			{
				get { return name; }
				set
				{
					if (name == value)
						return;
					host.CheckName(value);
					string old = name;
					name = value;
					host.OnComponentRename(component, old, value);
				}
			}

			public object GetService(Type serviceType)
			{
				if (serviceType == typeof(IDictionaryService))
					return this;
				return host.GetService(serviceType);
			}

			public object GetKey(object value)
			{
				foreach (DictionaryEntry e in dictionary)
					if (Equals(e.Value, value))
						return e.Key;
				return null;
			}

			public object GetValue(object key) { return dictionary[key]; }
			public void SetValue(object key, object value) { dictionary[key] = value; }
		}

		private class Transaction : DesignerTransaction
		{
			private DesignSurface host;

			public Transaction(DesignSurface host, string description)
				: base(description)
			{
				this.host = host;
			}

			protected override void OnCancel() { host.CloseTransaction(this, false); }
			protected override void OnCommit() { host.CloseTransaction(this, true); }
		}

		private List<IComponent> components = new List<IComponent>();
		private Dictionary<IComponent, IDesigner> designers = new Dictionary<IComponent, IDesigner>();
		private ServiceContainer services;
		private Stack<DesignerTransaction> transactions = new Stack<DesignerTransaction>();
		private IComponent rootComponent;
		private bool loading;

		public DesignSurface()
		{
			services = new ServiceContainer();
			services.AddService(typeof(IDesignerHost), this);
			services.AddService(typeof(IContainer), this);
			services.AddService(typeof(IComponentChangeService), this);
		}

		#region Document

		/// <summary>
		/// Removes every component and starts loading a new document.
		/// </summary>
		public void Reset()
		{
			EndLoad();
			loading = true;
		}

		/// <summary>
		/// Ends the load of the document built since Reset and raises LoadComplete.
		/// </summary>
		public void BeginLoad()
		{
			loading = false;
			if (LoadComplete != null)
				LoadComplete(this, EventArgs.Empty);
		}

		/// <summary>
		/// Unloads the document: every component is removed, the root last.
		/// </summary>
		public void EndLoad()
		{
			bool wasLoading = loading;
			loading = true;
			for (int i = components.Count - 1; i >= 0; i--)
			{
				IComponent component = components[i];
				if (component != rootComponent)
					Remove(component);
			}
			if (rootComponent != null)
				Remove(rootComponent);
			rootComponent = null;
			loading = wasLoading;
		}

		#endregion

		#region IContainer

		public ComponentCollection Components
		{
			get { return new ComponentCollection(components.ToArray()); }
		}

		public void Add(IComponent component)
		{
			Add(component, null);
		}

		/// <summary>
		/// Sites the component under the given (or a created) name and creates its designer; the
		/// first component added becomes the root and gets a root designer.
		/// </summary>
		public void Add(IComponent component, string name)
		{
			if (component == null || components.Contains(component))
				return;

			if (component.Site != null && component.Site.Container != this)
				component.Site.Container.Remove(component);

			if (string.IsNullOrEmpty(name))
			{
				INameCreationService names = GetService(typeof(INameCreationService)) as INameCreationService;
				name = names != null ? names.CreateName(this, component.GetType()) : component.GetType().Name + (components.Count + 1);
			}
			CheckName(name);

			if (ComponentAdding != null)
				ComponentAdding(this, new ComponentEventArgs(component));

			component.Site = new Site(this, component, name);
			components.Add(component);

			bool isRoot = rootComponent == null;
			if (isRoot)
				rootComponent = component;

			IDesigner designer = isRoot
				? TypeDescriptor.CreateDesigner(component, typeof(IRootDesigner))
				: TypeDescriptor.CreateDesigner(component, typeof(IDesigner));
			if (designer != null)
			{
				designers[component] = designer;
				designer.Initialize(component);
			}

			if (ComponentAdded != null)
				ComponentAdded(this, new ComponentEventArgs(component));
		}

		public void Remove(IComponent component)
		{
			if (component == null || !components.Contains(component))
				return;

			if (ComponentRemoving != null)
				ComponentRemoving(this, new ComponentEventArgs(component));

			IDesigner designer;
			if (designers.TryGetValue(component, out designer))
			{
				designers.Remove(component);
				designer.Dispose();
			}

			components.Remove(component);
			if (component == rootComponent)
				rootComponent = null;
			component.Site = null;

			if (ComponentRemoved != null)
				ComponentRemoved(this, new ComponentEventArgs(component));
		}

		public void Dispose()
		{
			EndLoad();
			services.Dispose();
		}

		private void CheckName(string name)
		{
			foreach (IComponent c in components)
				if (c.Site != null && string.Equals(c.Site.Name, name, StringComparison.OrdinalIgnoreCase))
					throw new ArgumentException("A component named " + name + " already exists.");
		}

		#endregion

		#region IDesignerHost

		public IContainer Container { get { return this; } }
		public bool InTransaction { get { return transactions.Count > 0; } }
		public bool Loading { get { return loading; } }
		public IComponent RootComponent { get { return rootComponent; } }
		public string RootComponentClassName { get { return rootComponent != null ? rootComponent.GetType().FullName : null; } }
		public string TransactionDescription { get { return transactions.Count > 0 ? transactions.Peek().Description : null; } }

		public event EventHandler Activated;
		public event EventHandler Deactivated;
		public event EventHandler LoadComplete;
		public event DesignerTransactionCloseEventHandler TransactionClosed;
		public event DesignerTransactionCloseEventHandler TransactionClosing;
		public event EventHandler TransactionOpened;
		public event EventHandler TransactionOpening;

		public void Activate()
		{
			if (Activated != null)
				Activated(this, EventArgs.Empty);
		}

		public IComponent CreateComponent(Type componentClass)
		{
			return CreateComponent(componentClass, null);
		}

		public IComponent CreateComponent(Type componentClass, string name)
		{
			IComponent component = Activator.CreateInstance(componentClass) as IComponent;
			if (component == null)
				throw new ArgumentException(componentClass.FullName + " is not a component.");
			Add(component, name);
			return component;
		}

		public DesignerTransaction CreateTransaction()
		{
			return CreateTransaction(null);
		}

		public DesignerTransaction CreateTransaction(string description)
		{
			if (TransactionOpening != null)
				TransactionOpening(this, EventArgs.Empty);
			Transaction transaction = new Transaction(this, description);
			transactions.Push(transaction);
			if (TransactionOpened != null)
				TransactionOpened(this, EventArgs.Empty);
			return transaction;
		}

		private void CloseTransaction(DesignerTransaction transaction, bool commit)
		{
			bool last = transactions.Count == 1;
			DesignerTransactionCloseEventArgs args = new DesignerTransactionCloseEventArgs(commit, last);
			if (TransactionClosing != null)
				TransactionClosing(this, args);
			if (transactions.Count > 0 && transactions.Peek() == transaction)
				transactions.Pop();
			if (TransactionClosed != null)
				TransactionClosed(this, args);
		}

		public void DestroyComponent(IComponent component)
		{
			if (component == null)
				return;
			Remove(component);
			component.Dispose();
		}

		public IDesigner GetDesigner(IComponent component)
		{
			IDesigner designer;
			if (component != null && designers.TryGetValue(component, out designer))
				return designer;
			return null;
		}

		public Type GetType(string typeName)
		{
			ITypeResolutionService resolver = GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
			if (resolver != null)
				return resolver.GetType(typeName);
			return Type.GetType(typeName);
		}

		#endregion

		#region IServiceContainer

		public void AddService(Type serviceType, object serviceInstance) { services.AddService(serviceType, serviceInstance); }
		public void AddService(Type serviceType, object serviceInstance, bool promote) { services.AddService(serviceType, serviceInstance, promote); }
		public void AddService(Type serviceType, ServiceCreatorCallback callback) { services.AddService(serviceType, callback); }
		public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote) { services.AddService(serviceType, callback, promote); }
		public void RemoveService(Type serviceType) { services.RemoveService(serviceType); }
		public void RemoveService(Type serviceType, bool promote) { services.RemoveService(serviceType, promote); }

		public object GetService(Type serviceType)
		{
			return services.GetService(serviceType);
		}

		#endregion

		#region IComponentChangeService

		public event ComponentEventHandler ComponentAdded;
		public event ComponentEventHandler ComponentAdding;
		public event ComponentChangedEventHandler ComponentChanged;
		public event ComponentChangingEventHandler ComponentChanging;
		public event ComponentEventHandler ComponentRemoved;
		public event ComponentEventHandler ComponentRemoving;
		public event ComponentRenameEventHandler ComponentRename;

		public void OnComponentChanged(object component, MemberDescriptor member, object oldValue, object newValue)
		{
			if (ComponentChanged != null)
				ComponentChanged(this, new ComponentChangedEventArgs(component, member, oldValue, newValue));
		}

		public void OnComponentChanging(object component, MemberDescriptor member)
		{
			if (ComponentChanging != null)
				ComponentChanging(this, new ComponentChangingEventArgs(component, member));
		}

		private void OnComponentRename(object component, string oldName, string newName)
		{
			if (ComponentRename != null)
				ComponentRename(this, new ComponentRenameEventArgs(component, oldName, newName));
		}

		#endregion
	}
}
