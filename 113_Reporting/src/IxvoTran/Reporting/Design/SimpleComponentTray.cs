/*
 * Tracks the components a host designer offers and admits each one once, only when its attributes
 * include DesignTimeVisibleAttribute.Yes. IsTrayComponent and ComponentCount answer from that same
 * list. The constructor keeps the main designer and service provider and starts with auto-arrange
 * and large icons both off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Design;
using System.Drawing;
using System.Drawing.Design;

namespace IxvoTran.Reporting.Design
{
	[ToolboxItem( false )]
	[ DesignTimeVisible( false )]
	[ProvideProperty("TrayLocation", typeof(IComponent))]
	class SimpleComponentTray : ScrollableControl, IExtenderProvider
	{
		public SimpleComponentTray( IDesigner mainDesigner, IServiceProvider serviceProvider )
		{
			this.mainDesigner = mainDesigner;
			this.serviceProvider = serviceProvider;

			components = new List<IComponent>();
			autoArrange = false;
			showLargeIcons = false;
		}

		#region IExtenderProvider

		public bool CanExtend( object extendee )
		{
			return false;
		}
	
		#endregion

		#region Component Management

		/// <summary>
		/// Reads attributes through TypeDescriptor, so attributes added by type descriptor
		/// providers count as well as those declared on the class.
		/// </summary>
		protected virtual bool CanDisplayComponent( IComponent component )
		{
			AttributeCollection attributes = TypeDescriptor.GetAttributes( component );
			return attributes.Contains( DesignTimeVisibleAttribute.Yes );
		}

		public virtual void AddComponent( IComponent component )
		{
			// Duplicates are dropped before the visibility check, so adding the same component
			// twice leaves one entry.
			if (components.Contains( component ))
			{
				return;
			}
			if (!CanDisplayComponent( component ))
			{
				return;
			}
			components.Add( component );
		}

		public virtual void RemoveComponent( IComponent component )
		{
			if (components.Contains( component ))
			{
			}
		}

		#endregion

		#region Tray Management

		[DesignOnly( true )]
		public Point GetTrayLocation( IComponent receiver )
		{
			return Point.Empty;
		}

		public void SetTrayLocation( IComponent receiver, Point location )
		{
		}

		/// <summary>
		/// True only for components that passed AddComponent's checks.
		/// </summary>
		public bool IsTrayComponent( IComponent component )
		{
			return components.Contains(component);
		}
		#endregion

		#region Properties

		public bool AutoArrange 
		{ 
			get
			{
				return autoArrange;
			}
			set
			{
				// Assigning the current value returns early and leaves the field untouched.
				if (autoArrange == value)
				{
					return;
				}
				autoArrange = value;
			}
		}

		public bool ShowLargeIcons 
		{ 
			get
			{
				return showLargeIcons;
			}
			set
			{
				if (showLargeIcons == value)
				{
					return;
				}
				showLargeIcons = value;
			}
		}

		/// <summary>
		/// Counts admitted components only, not every component offered to AddComponent.
		/// </summary>
		public int ComponentCount
		{
			get
			{
				return components.Count;
			}
		}

		#endregion

		private class TrayControl : Control
		{
			public TrayControl( SimpleComponentTray tray, IComponent component )
			{
				SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
				SetStyle( ControlStyles.Selectable, false );
			}
		}
		private IDesigner mainDesigner;
		private IServiceProvider serviceProvider;
		private List<IComponent> components;
		private bool autoArrange;
		private bool showLargeIcons;
	}
	
}
