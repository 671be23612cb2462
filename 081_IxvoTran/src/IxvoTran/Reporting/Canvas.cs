/*
 * A report item that draws nothing itself: when drawn, it raises RenderContents with its data
 * value, page and range counters, graphics and bounds so that subscribers do the drawing.
 * DataField is the only property saved to and loaded from XML, and BindDataSources registers it
 * with the tracker against DataValue. Run produces a copy whose event forwards to the original
 * canvas's handlers.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;

using IxvoTran.Drawing;
using IxvoTran.DataBinding;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Represents a report item that provides a way to
	/// render custom contents within the report.
	/// </summary>
	[Description("Represents a report item that provides a way to render custom contents within the report.")]
	[Designer("IxvoTran.Reporting.Design.CanvasDesigner, IxvoTran.Reporting.Design")]
	[ToolboxItem(false)]
	[ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Require)]
	[ToolboxBitmap(typeof(Canvas), "Canvas")]
	public class Canvas : ReportItem
	{
		/// <summary>
		/// Empty string means unbound; BindDataSources then registers nothing.
		/// </summary>
		private string dataField;
		/// <summary>
		/// Passed unchanged to render handlers; null until DataValue is set.
		/// </summary>
		private object dataValue;

		internal Canvas(Canvas copyFrom) : base(copyFrom)
		{
			this.dataField = copyFrom.DataField;
			this.dataValue = copyFrom.DataValue;
			// The copy's event calls the original's OnRenderContents, so handlers attached to the
			// original are raised with the original as sender, while the args carry the copy's
			// data value.
			RenderContents += copyFrom.OnRenderContentsEventHandler;
		}

		public Canvas()
		{
			this.dataField = "";
			this.dataValue = null;
		}

		internal override void SaveProperties(XmlElement elmItem, XmlSerializationContext serializationContext)
		{
			base.SaveProperties(elmItem, serializationContext);
			// Written only when the helper reports the property should be serialized.
			if (Utilities2.ShouldSerializeProperty(this, "DataField"))
				serializationContext.WriteString(this.DataField, "DataField", elmItem);
		}

		internal override void LoadProperties(XmlElement elmItem, XmlSerializationContext serializationContext)
		{
			base.LoadProperties(elmItem, serializationContext);

			// If the element is absent, DataField keeps its current value, "" for a new canvas.
			if (Utilities2.SelectSingleElement(elmItem, "DataField") != null)
				this.DataField = serializationContext.ReadString("DataField", elmItem);
		}

		internal override ReportItem Run(Report copyReport)
		{
			// copyReport is not used; the copy is built only from this canvas.
			return new Canvas(this);
		}

		internal override void BindDataSources(Report copyReport, DataSourceTracker dataSourceTracker)
		{
			// Null or empty fields skip binding, so DataValue stays as copied.
			if (!string.IsNullOrEmpty(dataField))
				dataSourceTracker.AddProperty(dataField, "DataValue");
		}

		internal override void DrawCore(IGraphics g, RectangleF drawingBounds, DrawContext drawingContext)
		{
			OnRenderContents(new DrawCanvasEventArgs(
				dataValue, PageCurrent, PageCount,
				RangeItemCurrent, RangeItemCount, g, drawingBounds)
				);
		}

		private void OnRenderContentsEventHandler(object sender, DrawCanvasEventArgs e)
		{
			OnRenderContents(e);
		}


		/// <summary>
		/// Receives notification that the canvas should draw its contents.
		/// </summary>
		/// <param name="e">Contains information about the graphics and bounds of the canvas.</param>
		protected virtual void OnRenderContents(DrawCanvasEventArgs e)
		{
			// With no subscribers, the canvas draws nothing.
			if (RenderContents != null)
				RenderContents(this, e);
		}

		[Description("Raised to enable you to perform custom rendering within the canvas.")]
		public event EventHandler<DrawCanvasEventArgs> RenderContents;



		/// <summary>
		/// Gets or sets the name of the data field to bind to.
		/// </summary>
		[Category("Data")]
		[Description("The name of the data field to bind to.")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
		[DefaultValue("")]
		[Browsable(true)]
		public string DataField
		{
			get { return this.dataField; }
			set { this.dataField = value; }
		}

		/// <summary>
		/// Gets or sets the data value to bind to.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal object DataValue
		{
			get { return this.dataValue; }
			set { this.dataValue = value; }
		}
	}
}
