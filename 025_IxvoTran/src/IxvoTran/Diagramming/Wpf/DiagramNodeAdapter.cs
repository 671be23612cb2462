using System;




using System.IO;

using SystemWindows = System.Windows;

using System.Windows.Controls;

using System.Windows.Controls.Primitives;



using System.Windows.Markup;


using System.Windows.Media.Animation;



using System.Xml;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Diagram item that holds an UserControl and can be used both
	/// as a diagram node and a decorator for another diagram item.
	/// </summary>
	public class DiagramNodeAdapter : DiagramNode
	{
		static DiagramNodeAdapter()
		{
			SystemWindows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
				typeof(DiagramNodeAdapter),
				new SystemWindows.FrameworkPropertyMetadata(typeof(DiagramNodeAdapter)));
		}

		/// <summary>
		/// Initializes a new instance of the DiagramNodeAdapter class.
		/// </summary>
		internal DiagramNodeAdapter(Diagram d) :
			base()
		{
			handlesStyle = d.AdapterHandlesStyle;

			MouseInputMode = MouseInputMode.HandledByDiagram;

			adapterCreated = true;
		}

		public DiagramNodeAdapter(Diagram parent, SystemWindows.UIElement item) : base()
		{
			control = item;

			// Set the Diagram property of the UIElement of the node
			SystemWindows.UIElement elementUIElement = Control as SystemWindows.UIElement;
			Diagram.SetDiagramItem(elementUIElement, this);

			handlesStyle = parent == null ? HandlesStyle.SquareHandles : parent.AdapterHandlesStyle;

			MouseInputMode = MouseInputMode.HandledByDiagram;

			adapterCreated = true;
		}

		public DiagramNodeAdapter(SystemWindows.UIElement item) : this((Diagram)null, item)
		{
		}

		public DiagramNodeAdapter(DiagramNodeAdapter prototype) : base(prototype)
		{
			sizeSyncMode = prototype.sizeSyncMode;
			MouseInputMode = prototype.MouseInputMode;

			if (prototype.control != null)
			{
				control = cloneControl(prototype.control);
				Diagram.SetDiagramItem(control, this);
			}
		}

		public DiagramNodeAdapter(DiagramNodeAdapter prototype, SystemWindows.UIElement element) : base(prototype)
		{
			sizeSyncMode = prototype.sizeSyncMode;
			MouseInputMode = prototype.MouseInputMode;

			control = element;
			Diagram.SetDiagramItem(control, this);
		}

		internal override void initBaseSize()
		{
			baseSize = Diagram.wpfUnit.Convert(new SystemWindows.Rect(0, 0, 20, 20), Diagram.defaultUnit).Size;
		}

		/// <summary>
		/// Hooks size change event of new adapted control.
		/// </summary>
		protected internal override void OnAdd()
		{
			base.OnAdd();

			var control = this.control as SystemWindows.FrameworkElement;
			if (control != null)
				control.SizeChanged += onAdapteeSizeChanged;
		}

		/// <summary>
		/// Unhooks size change event of the old adapted control.
		/// </summary>
		protected internal override void OnRemove()
		{
			base.OnRemove();

			var control = this.control as SystemWindows.FrameworkElement;
			if (control != null)
				control.SizeChanged -= onAdapteeSizeChanged;
		}

		private void onAdapteeSizeChanged(object sender, SystemWindows.SizeChangedEventArgs e)
		{
			switch (sizeSyncMode)
			{
				case SizeSyncMode.Measure:
				{
					if (e.NewSize != Bounds.Size)
					{
						var bounds = Bounds;
						bounds.Width = e.NewSize.Width;
						bounds.Height = e.NewSize.Height;
						Bounds = bounds;
					}
					break;
				}
			}
		}

		protected internal override void OnSizeChanged()
		{
			base.OnSizeChanged();

			SystemWindows.FrameworkElement element = this.control as SystemWindows.FrameworkElement;

			if (element != null)
			{
				SystemWindows.Size s = Utilities.ScaleSize(this.Size, element.DesiredSize);

				if (sizeSyncMode == SizeSyncMode.Arrange)
				{
					element.Measure(s);
					element.Arrange(new SystemWindows.Rect(s));
				}

				if (sizeSyncMode == SizeSyncMode.SetSize)
				{
					element.Width = s.Width;
					element.Height = s.Height;
				}
			}
		}

		/// <summary>
		/// Gets the item that is being adapted (decorated).
		/// </summary>
		internal static DiagramNode GetDecorated(SystemWindows.UIElement element, Diagram owner)
		{
			return DiagramNodeAdapter.GetDecorated(element) ?? new DiagramNodeAdapter(owner, element);
		}

		/// <summary>
		/// Gets the item that is being adapted (decorated).
		/// </summary>
		internal static DiagramNode GetDecorated(SystemWindows.UIElement element)
		{
			return (element as DiagramNode) ??
					Diagram.GetDiagramItem(element as SystemWindows.UIElement) as DiagramNode;
		}

		/// <summary>
		/// Saves item to XmlElement object.
		/// </summary>
		/// <param name="xmlElement"></param>
		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);

			XmlElement elem = context.AddChildElement("ControlData", xmlElement);
			bool saved = Parent.OnItemSaving(this, elem, context);
			if (!saved)
			{
				xmlElement.RemoveChild(elem);
				context.WriteXaml(control, "ControlData", xmlElement);
			}

			context.WriteEnum(SizeSyncMode, "SizeSyncMode", xmlElement);
			context.WriteEnum(MouseInputMode, "MouseInputMode", xmlElement);
		}

		/// <summary>
		/// Loads item from XmlElement object.
		/// </summary>
		/// <param name="xmlElement"></param>
		protected internal override void LoadFromXml(XmlElement xmlElement,
			XmlPersistContext context)
		{
			int cv = context.ClassVersion;
			if (cv < 2)
			{
				control = (SystemWindows.UIElement)context.ReadXaml("Control", xmlElement);
				Diagram.SetDiagramItem(control, this);
			}
			else
			{
				XmlElement elem = xmlElement.SelectSingleNode("ControlData") as XmlElement;
				if ((elem != null) && !Parent.OnItemLoading(this, elem, context))
				{
					control = (SystemWindows.UIElement)context.ReadXaml("ControlData", xmlElement);
					Diagram.SetDiagramItem(control, this);
				}
			}
			base.LoadFromXml(xmlElement, context);

			SizeSyncMode = (SizeSyncMode)context.ReadEnum(
				"SizeSyncMode", xmlElement, SizeSyncMode.Arrange);
			MouseInputMode = (MouseInputMode)context.ReadEnum(
				"MouseInputMode", xmlElement, MouseInputMode.HandledByDiagram);
		}

		/// <summary>
		/// Creates a copy of the item.
		/// </summary>
		/// <returns>A newly created DiagramItem instance.</returns>
		public override DiagramItem Clone(bool clipboard)
		{
			return new DiagramNodeAdapter(this);
		}

		#region Control Clone
		private SystemWindows.UIElement cloneControl(SystemWindows.UIElement element)
		{
			ICloneable cloneable = element as ICloneable;

			if (cloneable != null)
				return (SystemWindows.UIElement)cloneable.Clone();

			try
			{
				string xaml = XamlWriter.Save(element);
				var reader = XmlReader.Create(new System.IO.StringReader(xaml));
				return (SystemWindows.UIElement)XamlReader.Load(reader);
			}
			catch (Exception) { }

			var ctor = element.GetType().GetConstructor(Type.EmptyTypes);
			if (ctor != null)
				return (SystemWindows.UIElement)ctor.Invoke(new object[0]);

			return null;
		}
		#endregion

		/// <summary>
		/// Measures the adapted control.
		/// </summary>
		/// <param name="availableSize">
		/// The available size that has been given by the parent. This is soft constraint.
		/// May be infinity (when the parent will be sized to content).</param>
		/// <returns>The desired size</returns>
		protected override SystemWindows.Size MeasureOverride(SystemWindows.Size availableSize)
		{
			if (control == null)
				return base.MeasureOverride(availableSize);

			switch (sizeSyncMode)
			{
				case SizeSyncMode.Measure:
					control.Measure(availableSize);
					return control.DesiredSize;

				default:
					var desired = base.MeasureOverride(availableSize);
					control.Measure(desired);
					return desired;
			}
		}

		internal override void setVisible(bool value)
		{
			base.setVisible(value);

			if (control != null)
				control.Visibility = Visibility;
		}

		/// <summary>
		/// Gets the UI element this diagram item represents.
		/// </summary>
		public override SystemWindows.UIElement UIElement
		{
			get { return control; }
		}

		/// <summary>
		/// Gets or sets the UserControl held by the node.
		/// </summary>
		public SystemWindows.UIElement Control
		{
			get { return control; }
			set
			{
				var oldElement = control as SystemWindows.FrameworkElement;
				if (oldElement != null)
					oldElement.SizeChanged -= onAdapteeSizeChanged;

				control = value;
				Diagram.SetDiagramItem(control, this);

				var newElement = control as SystemWindows.FrameworkElement;
				if (newElement != null && Parent != null)
					newElement.SizeChanged += onAdapteeSizeChanged;
			}
		}

		/// <summary>
		/// Gets or sets the SizeSyncMode property.
		/// </summary>
		public SizeSyncMode SizeSyncMode
		{
			get { return sizeSyncMode; }
			set { sizeSyncMode = value; }
		}

		/// <summary>
		/// Gets or sets the MouseInputMode property.
		/// </summary>
		public MouseInputMode MouseInputMode
		{
			get { return mouseInputMode; }
			set { mouseInputMode = value; }
		}

		/// <summary>
		/// Gets or sets a value that determines if the node is visible or should be hidden.
		/// </summary>
		public override bool Visible
		{
			get { return base.Visible; }
			set
			{
				base.Visible = value;

				// Apply visibility to the control
				if (control != null)
					control.Visibility = Visibility;
			}
		}

		internal static bool adapterCreated;

		private MouseInputMode mouseInputMode;
		private SystemWindows.UIElement control;
		private SizeSyncMode sizeSyncMode;
	}
}
