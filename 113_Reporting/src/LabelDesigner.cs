/*
 * Design-time adorner for a report label. It adds a verb that edits the label's text in a
 * FormulaEditorDialog, paints a translucent backdrop, sample text and a fallback frame, and
 * exposes a FontName property that falls back to the nearest ancestor's font. PreFilterProperties
 * caches the component's font descriptors, which DrawItem, FontName, ShouldSerializeFontName and
 * ResetFontName then read, so those members see null descriptors until property filtering has run.
 * DataSource resolves the parent's data source and member into a list whose item properties become
 * the editor's columns.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTran.Reporting;

class LabelDesigner : ReportItemAdorner
{
	static Brush textShadowBrush;
	static Pen trileBorderBack;
	
	/// <summary>
	/// Both objects are created once and shared by every instance. The pen has width 0, so it draws
	/// a one-pixel hairline at any zoom.
	/// </summary>
	static LabelDesigner()
	{
		textShadowBrush = new SolidBrush(Color.FromArgb(125, Color.White));
		trileBorderBack = new Pen(Color.FromArgb(125, Color.Black), 0);
	}
	
	public LabelDesigner()
	{
	}
	
	public override void Initialize(IComponent component)
	{
		// The verb is added before base.Initialize, under CommandFour, with an image attached
		// through its Properties bag.
		DesignerVerb verb = new DesignerVerb(ResourceStrings.GetString(11410),
			new EventHandler(EditText), DesignerCommands.CommandFour);
		
		verb.Properties[ResourceStrings.GetString(11500)] = IxvoTran.Reporting.Design.Resources.Fx;
		verb.Description = ResourceStrings.GetString(11519);

		Verbs.Add(verb);
		
		base.Initialize(component);
	}
	
	void EditText(object sender, EventArgs e)
	{
		IDesignerHost host = DesignerHost;
		if (host == null)
			return;
			
		if (host.RootComponent == null)
			return;
		
		// Editing needs a root component and the text property. If either is missing, the verb
		// does nothing.
		PropertyDescriptor text = GetPropertyDescriptor(Component, ResourceStrings.GetString(11284));
		if (text == null)
			return;
		
		// The editor's columns are the item properties of DataSource, that is, the fields of the
		// parent's bound list.
		PropertyDescriptorCollection columns =
			ListBindingHelper.GetListItemProperties(DataSource);
		
		using (FormulaEditorDialog editor = new FormulaEditorDialog(Component as IxvoTran.Reporting.Label, columns, host.RootComponent as Report))
		{
			string value = text.GetValue(Component) as String;
			editor.DisplayedText = value;

			// When an IUIService is present it supplies the dialog's owner window. Otherwise
			// ShowDialog gets a null owner.
			IUIService uiService = host.GetService(typeof(IUIService)) as IUIService;
			IWin32Window owner = null;
			if (uiService != null)
				owner = uiService.GetDialogOwnerWindow();

			// The text is written back through the descriptor only on OK, so cancelling leaves the
			// label unchanged.
			if (DialogResult.OK == editor.ShowDialog(owner))
				text.SetValue(Component, editor.DisplayedText);
		}
	}
	
	// Draws the label with its sample text and frame
	public override void DrawItem(Graphics gfx, DrawContext drawContext)
	{
		float angle = RotationAngle;
		RectangleF bounds = DrawingHelpers.SnapRectangleToPixels(BoundingBox, gfx);

		GraphicsState save;
		
		save = gfx.Save();
		RotateGraphics(gfx, angle, bounds);
		
		// Half-transparent white (alpha 125 of 255) lightens whatever lies beneath the label. The
		// state is restored before base.DrawItem, so the base painting is not rotated.
		gfx.FillRectangle(textShadowBrush, bounds);
		
		gfx.Restore(save);

		base.DrawItem(gfx, drawContext);

		save = gfx.Save();
		RotateGraphics(gfx, angle, bounds);

		string fontPath = "";
		PropertyDescriptor fp = GetPropertyDescriptor(Component, ResourceStrings.GetString(11385));
		if (fp != null)
			fontPath = (string)fp.GetValue(Component);
		
		string sampleText = "";
		PropertyDescriptor st = GetPropertyDescriptor(Component, ResourceStrings.GetString(9964));
		if (st != null)
			sampleText = (string)st.GetValue(Component);
			
		// Sample text is painted only when no font path is set and sample text is non-empty. A
		// null font path also skips painting, since null does not equal "".
		if (fontPath == "" && sampleText != "")
		{
			string fontName = null;
			float? fontSize = null;
			FontStyle? fontStyle = null;
			
			if (fontNameProp != null)
				fontName = fontNameProp.GetValue(Component) as string;
			if (fontSizeProp != null)
				fontSize = fontSizeProp.GetValue(Component) as float?;
			if (fontStyleProp != null)
				fontStyle = fontStyleProp.GetValue(Component) as FontStyle?;
				
			// Each font attribute the label leaves null falls back to the DrawContext default. For
			// example, a label with only size 12 set uses the context's name and style at 12
			// points.
			Font font = new Font(fontName ?? drawContext.FontName, fontSize ?? drawContext.FontSize,
				fontStyle ?? drawContext.FontStyle);

			// GenericDefault is used only when the format property is absent. If the property
			// exists but returns null, no text is drawn, though the font is still disposed.
			StringFormat format = StringFormat.GenericDefault;
			PropertyDescriptor textFormat = GetPropertyDescriptor(Component, ResourceStrings.GetString(9927));
			if (textFormat != null)
				format = textFormat.GetValue(Component) as StringFormat;

			if (format != null)
			{
				Color textColor = Color.Black;
				PropertyDescriptor labelColorProperty = GetPropertyDescriptor(Component, ResourceStrings.GetString(9934));
				if (labelColorProperty != null)
					textColor = (Color) labelColorProperty.GetValue(Component);

				using (SolidBrush brush = new SolidBrush(textColor))
				{
					string text = string.Format(ResourceStrings.GetString(9940), sampleText);
					// Text is laid out in the unsnapped BoundingBox, while the backdrop and frame
					// use the pixel-snapped bounds.
					gfx.DrawString(text, font, brush, BoundingBox, format);
				}
			}
			font.Dispose();
		}

		PropertyDescriptor borderProp = GetPropertyDescriptor(Component, ResourceStrings.GetString(9946));
		Border border = null;
		if (borderProp != null)
			border = borderProp.GetValue(Component) as Border;
		
		// The translucent black hairline frame appears only when the label has no border or an
		// empty one.
		if (border == null || border.IsEmpty)
			gfx.DrawRectangle(trileBorderBack, bounds.X, bounds.Y, bounds.Width, bounds.Height);

		gfx.Restore(save);
		
		// DrawOrderNumber runs after the restore, outside the rotation.
		DrawOrderNumber(gfx);
	}
	
	/// <summary>
	/// Caches the font descriptors before the designer's own properties are added to the dictionary.
	/// </summary>
	protected override void PreFilterProperties(IDictionary properties)
	{
		base.PreFilterProperties(properties);
		fontNameProp = properties[ResourceStrings.GetString(9828)] as PropertyDescriptor;
		fontSizeProp = properties[ResourceStrings.GetString(9307)] as PropertyDescriptor;
		fontStyleProp = properties[ResourceStrings.GetString(9602)] as PropertyDescriptor;
		// Swaps the component's font-name entry for a descriptor of the same name on this
		// designer's type, so the property grid goes through the designer's matching property.
		if (fontNameProp != null)
			properties[fontNameProp.Name] = TypeDescriptor.CreateProperty(GetType(), fontNameProp, new Attribute[0]);
		
		properties[ResourceStrings.GetString(9133)] = TypeDescriptor.CreateProperty(GetType(), ResourceStrings.GetString(9133), typeof(object),
			new Attribute[0]);
	}
	
	// Returns the report data source collection using the DataSource and
	// DataMember properties.
	[Browsable(false)]
	[DesignOnly(true)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public object DataSource
	{
		get
		{
			// No parent, no data source property, or a null source gives null. Without a data
			// member property the raw collection is returned. Otherwise ListBindingHelper.GetList
			// picks the member's list out of it.
			IComponent parent = Parent;
			if (parent == null)
				return null;
			
			PropertyDescriptor ds = GetPropertyDescriptor(parent, ResourceStrings.GetString(9194));
			if (ds == null)
				return null;
				
			object collection = ds.GetValue(parent);
			if (collection == null)
				return null;
				
			PropertyDescriptor dm = GetPropertyDescriptor(parent, ResourceStrings.GetString(9036));
			if (dm == null)
				return collection;

			string data = dm.GetValue(parent) as string;
			
			return ListBindingHelper.GetList(collection, data);
		}
	}
	
	[DesignOnly(true)]
	[Category("Appearance")]
	[Description("The font name of the label.")]
	public string FontName
	{
		get
		{
			string fontName = null;
			PropertyDescriptor item = fontNameProp;
			if (item != null)
				fontName = item.GetValue(Component) as string;
			if (fontName == null)
			{
				// Find the first parent with font property set.
				// By default textboxes and labels inherit 
				// the value of this property from their parents.
				
				IDesignerHost host = DesignerHost;
				if (host != null)
				{
					IComponent setting = Component;
					// Climbs designer parents, using the report when a designer has no parent,
					// until some ancestor yields a font name. The loop stops at a component with
					// no ReportItemDesigner, so the result can still be null.
					while (fontName == null)
					{
						ReportItemDesigner designer = host.GetDesigner(setting) as ReportItemDesigner;
						if (designer == null)
							break;
							
						setting = designer.Parent;
						if (setting == null)
							setting = Report;
						
						item = GetPropertyDescriptor(setting, ResourceStrings.GetString(9047));
						if (item != null)
							fontName = item.GetValue(setting) as string;
					}
				}
			}
			
			return fontName;
		}
		set
		{
			IComponentChangeService changeService = ComponentChangeService;
			if (changeService == null)
				return;

			if (fontNameProp != null)
			{
				// The write is wrapped in change notifications so listeners receive the old and
				// new values. Without a change service, or before the descriptor is cached, the
				// value is not set at all.
				changeService.OnComponentChanging(Component, fontNameProp);
				object oldValue = fontNameProp.GetValue(Component);

				fontNameProp.SetValue(Component, value);

				changeService.OnComponentChanged(Component, fontNameProp, oldValue, value);
			}
		}
	}
	
	bool ShouldSerializeFontName()
	{
		if (fontNameProp == null)
			return false;
			
		// Serialized only when a font name is stored on the label.
		return (fontNameProp.GetValue(Component) is string);
	}
	
	void ResetFontName()
	{
		if (fontNameProp == null)
			return;
			
		// Clearing to null removes the label's own value, after which FontName reports the
		// inherited font again.
		fontNameProp.SetValue(Component, null);
	}

	/// <summary>
	/// These stay null until PreFilterProperties finds the matching entries.
	/// </summary>
	PropertyDescriptor fontNameProp;
	PropertyDescriptor fontSizeProp;
	PropertyDescriptor fontStyleProp;
}
