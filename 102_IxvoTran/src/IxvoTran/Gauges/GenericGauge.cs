using System;
using System.ComponentModel;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// A gauge holding scales of one kind. Its visual tree is the gauge's template, the
	/// decorations of its style around the container of its scales, and it answers the values its
	/// scales and their elements leave to the gauge: the defaults of its style.
	/// </summary>
	/// <typeparam name="T">The kind of the scales.</typeparam>
	public abstract class GenericGauge<T> : BaseGauge where T : BaseScale
	{
		ObservableCollection<T> scales;
		VisualElementContainer scaleContainer;
		VisualElement template;

		/// <summary>
		/// Initializes a new instance of the <see cref="GenericGauge{T}"/> class.
		/// </summary>
		protected GenericGauge()
		{
		}

		/// <summary>
		/// Gets or sets the scales of the gauge.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("The scales contained in the gauge.")]
		public ObservableCollection<T> Scales
		{
			get
			{
				EnsureScales();
				return scales;
			}
			set
			{
				EnsureScales();
				scales.CollectionChanged -= OnScalesChanged;
				foreach (T scale in scales)
					ScaleContainer.Children.Remove(scale);

				scales = value ?? new ObservableCollection<T>();
				scales.CollectionChanged += OnScalesChanged;
				foreach (T scale in scales)
					ScaleContainer.Children.Add(scale);
				NotifyVisualChanged();
			}
		}

		/// <summary>
		/// The scales are made on first use: CreateGaugeVisual reaches them from the base
		/// constructor, before the constructors of the gauges run.
		/// </summary>
		private void EnsureScales()
		{
			if (scales == null)
			{
				scales = new ObservableCollection<T>();
				scales.CollectionChanged += OnScalesChanged;
			}
		}

		private VisualElementContainer ScaleContainer
		{
			get
			{
				if (scaleContainer == null)
					scaleContainer = new VisualElementContainer();
				return scaleContainer;
			}
		}

		private void OnScalesChanged(object sender, NotifyCollectionChangedEventArgs<T> e)
		{
			if (e.OldItems != null)
				foreach (T scale in e.OldItems)
					ScaleContainer.Children.Remove(scale);
			if (e.NewItems != null)
				foreach (T scale in e.NewItems)
					ScaleContainer.Children.Add(scale);
		}

		internal override VisualElement CreateGaugeVisual()
		{
			VisualElement root = base.CreateGaugeVisual();
			EnsureScales();

			// The container of the scales moves from the old template to the new one.
			VisualElementContainer oldParent = ScaleContainer.parent as VisualElementContainer;
			if (oldParent != null)
				oldParent.Children.Remove(ScaleContainer);

			template = null;
			visualContainer.Children.Clear();
			visualContainer.Children.Add(GetContent());

			visualContainer.QueryAmbientPropertyValue -= OnQueryAmbientPropertyValue;
			visualContainer.QueryAmbientPropertyValue += OnQueryAmbientPropertyValue;
			return root;
		}

		/// <summary>
		/// Returns the content of the gauge: its template.
		/// </summary>
		internal virtual VisualElement GetContent()
		{
			if (template == null)
				template = CreateDefaultTemplate();
			return template;
		}

		/// <summary>
		/// Returns the template of the gauge; the base template is the container of the scales.
		/// </summary>
		internal virtual VisualElement CreateDefaultTemplate()
		{
			return ScaleContainer;
		}

		/// <summary>
		/// Drops the template, so that it is made anew with the gauge's current settings.
		/// </summary>
		internal void InvalidateTemplateCache()
		{
			RebuildVisuals();
		}

		/// <summary>
		/// Lays the whole gauge out anew at the next drawing.
		/// </summary>
		internal void InvalidateMeasure()
		{
			NotifyVisualChanged();
		}

		/// <summary>
		/// The style of the gauge changed: the decorations are made anew and the scales, whose
		/// defaults follow the style, are laid out anew.
		/// </summary>
		internal void OnDisplayStyleChanged()
		{
			InvalidateTemplateCache();
			foreach (T scale in Scales)
				scale.OnDisplayStyleChanged(true);
		}

		/// <summary>
		/// Answers the values the elements of the gauge leave to it.
		/// </summary>
		private void OnQueryAmbientPropertyValue(object sender, AmbientPropertyEventArgs e)
		{
			e.PropertyValue = GetParameterForTemplate(TemplateParameter(e.PropertyName));
		}

		/// <summary>
		/// The template parameter that a scale's property is bound to: a scale's place and margin
		/// follow the gauge's orientation; every other property is its own parameter.
		/// </summary>
		private static string TemplateParameter(string propertyName)
		{
			switch (propertyName)
			{
				case "Left":
					return "OrientationLeft";
				case "Top":
					return "OrientationTop";
				case nameof(VisualElement.Margin):
					return "OrientationMargin";
				default:
					return propertyName;
			}
		}

		/// <summary>
		/// Returns the value of a template parameter; the base gives the default of the style.
		/// </summary>
		internal virtual object GetParameterForTemplate(string property)
		{
			return GetObjectPropertyBaseDefaultValue(property);
		}

		/// <summary>
		/// Returns the default a gauge gives to a property of its scales and pointers, or null.
		/// </summary>
		internal virtual object GetObjectPropertyBaseDefaultValue(string propertyName)
		{
			return null;
		}
	}
}
