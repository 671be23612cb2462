using System;
using System.Windows;
using System.Xml;
using System.Windows.Automation;

using System.Windows.Controls;
using System.Windows.Media;
using Brush = System.Windows.Media.Brush;
using System.Xml.Serialization;
using System.Linq;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf.Lanes
{
	/// <summary>
	/// Represents a cell in a grid.
	/// </summary>
	internal class Cell : ICell
	{
		/// <summary>
		/// Saves the cell to an XML element.
		/// </summary>
		/// <param name="element">The element to save the cell to.</param>
		/// <param name="context">An object that applies context to serialization of some expandable objects.</param>
		internal void SaveToXml(XmlElement element, XmlPersistContext context)
		{
			XmlElement styleElement = context.AddChildElement("Style", element);
			// The style is written to a child element named "Style". LoadFromXml looks for this
			// same name, so the two must be changed together.
			style.SaveToXml(styleElement, context);
		}

		/// <summary>
		/// Restores the cell from an XML element.
		/// </summary>
		/// <param name="element">The element to restore the cell from.</param>
		/// <param name="context">An object that applies context to serialization of some expandable objects.</param>
		internal void LoadFromXml(XmlElement element, XmlPersistContext context)
		{
			XmlElement styleElement = element.SelectSingleNode("Style") as XmlElement;
			// If the "Style" child is missing, a null element is passed on to the style loader.
			style.LoadFromXml(styleElement, context);
		}

		/// <summary>
		/// Saves the cell to a JSON object.
		/// </summary>
		/// <param name="obj">The JSON object to save the cell to.</param>
		/// <param name="context">An object that applies context to serialization of some expandable objects.</param>
		internal void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			JsonObject styleValue = new JsonObject();
			// The style is stored under the lowercase key "style". LoadFromJson reads the same
			// key.
			Style.SaveToJson(styleValue, context);

			obj.Add("style", styleValue);
		}

		/// <summary>
		/// Restores the cell from a JSON object.
		/// </summary>
		/// <param name="obj">The JSON object to restore the cell from.</param>
		/// <param name="context">An object that applies context to serialization of some expandable objects.</param>
		internal void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			// When the key is absent, the cell keeps the default style it was given when
			// constructed.
			if (obj.GetValue("style") != null)
				Style.LoadFromJson((JsonObject)obj["style"], context);
		}

		/// <summary>
		/// Handles the style change.
		/// </summary>
		/// <param name="sender">The object that originates the event.</param>
		/// <param name="e">Information about the event.</param>
		private void OnStyleChanged(object sender, EventArgs e)
		{
			// Changes to the style's properties are forwarded as cell changes, so the owning
			// matrix hears about them without subscribing to each style.
			OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the value of a property of the cell is changed.
		/// </summary>
		internal event EventHandler Changed;

		/// <summary>
		/// Called when the value of a property of the cell is changed.
		/// </summary>
		/// <param name="e">Information about the event.</param>
		private void OnChanged(EventArgs e)
		{
			if (this.Changed != null)
				this.Changed(this, e);
		}

		/// <summary>
		/// Initializes an instance of the <see cref="Cell" /> class.
		/// </summary>
		public Cell()
		{
			// Each cell starts with its own Style instance. Cells share a style only when one is
			// explicitly assigned to several of them.
			style = new Style();
			style.Changed += OnStyleChanged;
		}

		/// <summary>
		/// Gets or sets the cell style.
		/// </summary>
		/// <value>A <see cref="Style" />. Cannot be <c>null</c>.</value>
		/// <exception cref="ArgumentNullException">Value is set to null.</exception>
		public Style Style
		{
			get { return style; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("The style of a cell cannot be null.");

				// Assigning the same instance does nothing, so it neither re-subscribes the
				// handler nor raises Changed.
				if (style == value)
					return;

				// The handler is moved from the old style to the new one. Without this, the old
				// style would keep notifying this cell, and a style shared with other cells would
				// fire for all of them.
				style.Changed -= OnStyleChanged;
				style = value;
				style.Changed += OnStyleChanged;

				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// The cell style.
		/// </summary>
		private Style style;
	}
}
