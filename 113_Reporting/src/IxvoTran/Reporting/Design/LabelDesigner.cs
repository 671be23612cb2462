/*
 * Designs a label item. An Edit Text verb opens a TextDialog that offers the fields of the
 * parent's data source. Drawing fills a translucent background rotated by RotationAngle, then
 * draws the base design. When the label has no text, it shows its data field in parentheses, and
 * it draws an outline when there is no border. The FontName property is replaced by this
 * designer's version, which shows the name inherited from enclosing items when the label has none
 * of its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;

namespace IxvoTran.Reporting.Design
{
	class LabelDesigner : RectDesigner
	{
		/// <summary>
		/// Shared by all label designers and created once in the static constructor.
		/// </summary>
		private static Brush brush;
		private static Pen pen;

		/// <summary>
		/// Original descriptors captured in PreFilterProperties. The designer reads the label's own
		/// font values through them because the FontName entry is replaced.
		/// </summary>
		private PropertyDescriptor fontNameProperty;
		private PropertyDescriptor fontSizeProperty;
		private PropertyDescriptor fontStyleProperty;

		static LabelDesigner()
		{
			brush = new SolidBrush(Color.FromArgb(125, Color.White));
			pen = new Pen(Color.FromArgb(125, Color.Black), 0);
		}
		
		public LabelDesigner() : base()
		{
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			DesignerVerb editVerb = new DesignerVerb(
				"Edit &Text...", new EventHandler(OnEditTextVerb), 
				MenuCommands.EditText);
			editVerb.Properties["Image"] = Resources.Fx;
			editVerb.Description = "Edit the text displayed in the label.";
			Verbs.Add (editVerb);

			base.Initialize (component);
		}

		#region Overrides

		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
			base.PreFilterProperties (properties);

			// Captured before the FontName entry is swapped out, so they still read the label
			// itself.
			fontNameProperty = properties["FontName"] as PropertyDescriptor;
			fontSizeProperty = properties["FontSize"] as PropertyDescriptor;
			fontStyleProperty = properties["FontStyle"] as PropertyDescriptor;
			// Only FontName is replaced, by a descriptor for this designer's FontName; size and
			// style keep their original descriptors.
			if (fontNameProperty != null)
				properties["FontName"] = TypeDescriptor.CreateProperty(GetType(),
					fontNameProperty, new Attribute[] {});
            
			// Adds the same parent-derived DataSource that CanvasDesigner uses; OnEditTextVerb
			// reads it.
			properties["DataSource"] = TypeDescriptor.CreateProperty(GetType(), 
				"DataSource", typeof(object), new Attribute[] {});
		}

		#endregion

		#region Commands

		void OnEditTextVerb(object sender, EventArgs e)
		{
			IDesignerHost host = DesignerHost;
			if (host == null)
				return;
			if (host.RootComponent == null)
				return;

			PropertyDescriptor textProperty = GetProperty(
				Component, "Text");
			if (textProperty == null)
				return;

			// The fields offered in the dialog are the item properties of the parent's resolved
			// data source.
			PropertyDescriptorCollection props = 
				System.Windows.Forms.ListBindingHelper.GetListItemProperties(DataSource);
			using (TextDialog dlg = new TextDialog(Component as Label, props,
				host.RootComponent as Report))
			{
				string currentText = textProperty.GetValue(Component) as string;
				dlg.DisplayedText = currentText;			
			
				IUIService ui = host.GetService(typeof(IUIService)) as IUIService;
				// The dialog is owned by the design environment's window when an IUIService
				// exists; otherwise the owner is null.
				IWin32Window owner = null;
				if (ui != null)
					owner = ui.GetDialogOwnerWindow();
				// Text is written back only on OK.
				if (dlg.ShowDialog(owner) == DialogResult.OK)
					textProperty.SetValue(Component, dlg.DisplayedText);		
			}
		}

		#endregion

		public override void DrawDesign(Graphics graphics, DrawContext context)
		{
			float angle = RotationAngle;
			RectangleF bounds = IxvoTran.Reporting.Utilities.AlignToDevice(this.BoundingBox, graphics);

			// fill the background
			GraphicsState state = graphics.Save();
			Rotate(graphics, angle, bounds);
			graphics.FillRectangle(brush, bounds);
			graphics.Restore(state);

			base.DrawDesign (graphics, context);

			state = graphics.Save();
			Rotate(graphics, angle, bounds);

			string text = "";
			PropertyDescriptor textProperty = GetProperty(Component, "Text");
			if (textProperty != null)
				text = (string)textProperty.GetValue(Component);

			string dataField = "";
			PropertyDescriptor dataFieldProperty = GetProperty(Component, "DataField");
			if (dataFieldProperty != null)
				dataField = (string)dataFieldProperty.GetValue(Component);

			// show the bound field when the label has no text
			if (text == "" && dataField != "")
			{
				string fontName = null;
				float? fontSize = null;
				System.Drawing.FontStyle? fontStyle = null;
				if (fontNameProperty != null)
					fontName = fontNameProperty.GetValue(Component) as string;
				if (fontSizeProperty != null)
					fontSize = fontSizeProperty.GetValue(Component) as float?;
				if (fontStyleProperty != null)
					fontStyle = fontStyleProperty.GetValue(Component) as System.Drawing.FontStyle?;

				// Each font part the label leaves null falls back to the draw context's value.
				Font font = new Font(fontName ?? context.FontName,
					fontSize ?? context.FontSize, fontStyle ?? context.FontStyle);

				StringFormat format = StringFormat.GenericDefault;
				PropertyDescriptor formatProperty = GetProperty(Component, "Format");
				if (formatProperty != null)
					format = formatProperty.GetValue(Component) as StringFormat;

				// A Format property whose value is not a StringFormat gives null here, and the
				// placeholder is skipped.
				if (format != null)
				{
					Color textColor = Color.Black;
					PropertyDescriptor colorProperty = GetProperty(Component, "Color");
					if (colorProperty != null)
						textColor = (Color)colorProperty.GetValue(Component);

					using (SolidBrush textBrush = new SolidBrush(textColor))
					{
						string fieldText = string.Format("({0})", dataField);
						graphics.DrawString(fieldText, font, textBrush, BoundingBox, format);
					}
				}

				font.Dispose();
			}

			// draw the outline only when the label has no border
			PropertyDescriptor borderProperty = GetProperty(Component, "Border");
			Border border = null;
			if (borderProperty != null)
				border = borderProperty.GetValue(Component) as Border;
			// The outline stands in for a missing or empty border.
			if (border == null || border.IsEmpty)
				graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);

			graphics.Restore(state);

			DrawOrderingNumber(graphics);
		}

		[DesignOnly(true)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DataSource
		{
			get
			{
				IComponent container = Parent;
				if (container == null)
					return null;

				PropertyDescriptor dataSourceProperty = GetProperty(
					container, "DataSource");
				if (dataSourceProperty == null)
					return null;

				object dataSource = dataSourceProperty.GetValue(container);
				if (dataSource == null)
					return null;

				PropertyDescriptor dataMemberProperty = GetProperty(
					container, "DataMember");
				if (dataMemberProperty == null)
					return dataSource;
				
				string dataMember = dataMemberProperty.GetValue(container) as string;
				return System.Windows.Forms.ListBindingHelper.GetList(
					dataSource, dataMember);
			}
		}

		#region Hidden overrides

		[
		Description("The font name of the label."), DesignOnly(true), Category("Appearance")
		]
		public string FontName
		{
			// If the label's own name is null, this climbs through parent designers, then the
			// Report when there is no parent. It stops at the first FontName found or at a
			// component without a ReportItemDesigner.
			get
			{
				string fontName = null;
				PropertyDescriptor fontProperty = fontNameProperty;
				if (fontProperty != null)
					fontName = fontProperty.GetValue(Component) as string;

				if (fontName == null)
				{
					IDesignerHost host = DesignerHost;
					if (host != null)
					{
						IComponent content = Component;
						while (fontName == null)
						{
							ReportItemDesigner dsg = host.GetDesigner(content) as ReportItemDesigner;
							if (dsg == null)
								break;
							content = dsg.Parent;
							if (content == null)
								content = this.Report;

							fontProperty = GetProperty(content, "FontName");
							if (fontProperty != null)
								fontName = fontProperty.GetValue(content) as string;
						}
					}
				}

				return fontName;
			}
			set
			{
				// Raising changing and changed events around the write lets the designer record
				// the edit. Without a change service the value is ignored.
				IComponentChangeService service = ComponentChangeService;
				if (service == null)
					return;
				
				if (fontNameProperty != null)
				{
					service.OnComponentChanging(Component, fontNameProperty);
					object oldValue = fontNameProperty.GetValue(Component);
					fontNameProperty.SetValue(Component, value);
					service.OnComponentChanged(Component, fontNameProperty, oldValue, value);
				}
			}
		}

		/// <summary>
		/// Only the label's own name is serialized, never an inherited one.
		/// </summary>
		private bool ShouldSerializeFontName()
		{
			if (fontNameProperty == null)
				return false;
			string fontName = fontNameProperty.GetValue(Component) as string;
			return fontName != null;
		}

		private void ResetFontName()
		{
			if (fontNameProperty == null)
				return;
			// Setting null restores inheritance from enclosing items.
			fontNameProperty.SetValue(Component, null);
		}

		#endregion
	}
}
