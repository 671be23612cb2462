using System;

using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Xml.Linq;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Defines the layer of drawing to which diagrams items are associated with.
	/// </summary>
	/// <remarks>A layer can be instantiated by application, then added to the
	/// Layers collection of the Diagram.
	/// </remarks>
	/// <seealso cref="Diagram.Layers"/>
	public class Layer : DependencyObject
	{
		private int zIndex;
		private Diagram diagram;

		/// <summary>
		/// Initializes a new Layer.
		/// </summary>
		public Layer()
			: base()
		{
		}

		/// <summary>
		/// Writes the z-index, visibility, lock state and title as named values; LoadFromXml reads
		/// back the same four names.
		/// </summary>
		internal void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			context.WriteInt(this.zIndex, "ZIndex", xmlElement);
			context.WriteBool(this.Visible, "Visible", xmlElement);
			context.WriteBool(this.Locked, "Locked", xmlElement);
			context.WriteString(this.Title, "Title", xmlElement);
		}

		/// <summary>
		/// Visible and Locked are set through their properties, so loading into a layer already in
		/// a diagram runs the change callbacks, which mark the diagram dirty and may deselect
		/// items.
		/// </summary>
		internal void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			this.zIndex = context.ReadInt("ZIndex", xmlElement);
			this.Visible = context.ReadBool("Visible", xmlElement);
			this.Locked = context.ReadBool("Locked", xmlElement);
			this.Title = context.ReadString("Title", xmlElement);
		}

		private void UpdateItemsVisibility()
		{
			if (diagram == null)
				return;

			// While the diagram's layer visibility is flagged invalid, a full re-arrange is
			// requested instead of updating each item here.
			if (diagram.layersVisibilityInvalid)
			{
				diagram.InvalidateArrange();
				return;
			}

			// Items refer to their layer by its position in the diagram's layer list, so a layer
			// that is not in that list has no items to update.
			int iLayer = diagram.Layers.IndexOf(this);
			if (iLayer == -1)
				return;

			foreach (DiagramItem item in diagram.Items)
			{
				if (item.LayerIndex == iLayer)
					item.UpdateVisibility(Visible);
			}
		}

		private void DeselectItems()
		{
			if (diagram == null)
				return;

			// Items are matched by layer position, as in UpdateItemsVisibility; a layer missing
			// from the list deselects nothing.
			int iLayer = diagram.Layers.IndexOf(this);
			if (iLayer == -1)
				return;

			foreach (DiagramItem item in diagram.Items)
			{
				if (item.LayerIndex == iLayer)
					diagram.Selection.RemoveItem(item);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the position in Z-order of the DiagramItems
		/// of the Layer.
		/// </summary>
		public int ZIndex
		{
			get
			{
				return zIndex;
			}
			set
			{
				// Z-order is invalidated only when the value actually changes.
				if (zIndex != value)
				{
					zIndex = value;
					if (this.diagram != null)
						this.diagram.InvalidateZOrder();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether items in this layer are visible.
		/// </summary>
		/// <remarks>Deselects any invisible items.</remarks>
		public bool Visible
		{
			get
			{
				return (bool)GetValue(Layer.VisibleProperty);
			}
			set
			{
				SetValue(Layer.VisibleProperty, value);
			}
		}

		private static void OnVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Layer layer = (Layer)d;
			
			layer.OnVisibleChange((bool)e.OldValue, (bool)e.NewValue);
		}

		/// <summary>
		/// Changes made before the layer is attached to a diagram only store the value; nothing is
		/// updated or marked dirty.
		/// </summary>
		private void OnVisibleChange(bool oldValue, bool newValue)
		{
			if (this.diagram == null)
				return;

			UpdateItemsVisibility();
			diagram.SetDirty();

			// Hidden items are dropped from the selection; showing the layer again does not
			// reselect them.
			if (newValue == false)
				DeselectItems();
		}

		/// <summary>
		/// Gets or sets a value indicating whether items in this layer are locked.
		/// </summary>
		/// <remarks>Deselects locked items.</remarks>
		public bool Locked
		{
			get
			{
				return (bool)GetValue(Layer.LockedProperty);
			}
			set
			{
				SetValue(Layer.LockedProperty, value);
			}
		}

		private static void OnLockedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Layer layer = (Layer)d;
			
			layer.OnLockedChange((bool)e.OldValue, (bool)e.NewValue);
		}

		private void OnLockedChange(bool oldValue, bool newValue)
		{
			if (this.diagram == null)
				return;

			diagram.SetDirty();

			// Locking deselects the layer's items; unlocking leaves the selection as it is.
			if (newValue == true)
				DeselectItems();
		}

		/// <summary>
		/// Gets or sets a value indicating the title of the layer.
		/// </summary>
		public string Title
		{
			get
			{
				return (string)GetValue(Layer.TitleProperty);
			}
			set
			{
				SetValue(Layer.TitleProperty, value);
			}
		}

		private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Layer layer = (Layer)d;
			if (layer.Diagram != null)
				layer.Diagram.SetDirty();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the layer is the active layer of the diagram.
		/// </summary>
		/// <remarks>Setting this property to <b>true</b> sets the value of the diagram's ActiveLayer property
		/// to the index of this layer.</remarks>
		public bool Active
		{
			get
			{
				return (bool)GetValue(Layer.ActiveProperty);
			}
			set
			{
				SetValue(Layer.ActiveProperty, value);
			}
		}

		private static void OnActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Layer layer = (Layer)d;

			// Only a change to true updates the diagram; setting Active to false leaves the
			// diagram's ActiveLayer unchanged.
			if (e.NewValue != null && layer.Diagram != null)
			{
				// If the layer is not in the diagram's list, IndexOf gives -1 and that value is
				// assigned to ActiveLayer.
				if ((bool)e.NewValue == true)
					layer.Diagram.ActiveLayer = layer.Diagram.Layers.IndexOf(layer);
			}
		}

		/// <summary>
		/// Get the diagram to which the layer is added.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Diagram Diagram
		{
			get
			{
				return diagram;
			}
			set
			{
				diagram = value;
			}
		}

		/// <summary>
		/// Layers are visible by default, unlocked and inactive, and the title defaults to an empty
		/// string.
		/// </summary>
		public static readonly DependencyProperty VisibleProperty =
				  DependencyProperty.Register("Visible", typeof(bool), typeof(Layer),
				  new PropertyMetadata(true, new PropertyChangedCallback(OnVisibleChanged)));

		public static readonly DependencyProperty LockedProperty =
				  DependencyProperty.Register("Locked", typeof(bool), typeof(Layer),
				  new PropertyMetadata(false, new PropertyChangedCallback(OnLockedChanged)));

		public static readonly DependencyProperty TitleProperty =
				  DependencyProperty.Register("Title", typeof(string), typeof(Layer),
				  new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnTitleChanged)));

		public static readonly DependencyProperty ActiveProperty =
				  DependencyProperty.Register("Active", typeof(bool), typeof(Layer),
				  new PropertyMetadata(false, new PropertyChangedCallback(OnActiveChanged)));
	}
}
