/*
 * Implements a report item that shows text, where the text is compiled as a script whenever it is
 * assigned through the Text property and is evaluated at render and measure time. SaveProperties
 * and LoadProperties map each property to its own XML element. Run makes a copy of the label for
 * each run, and BindDataSources registers either the data field or the script's identifiers with
 * the tracker. DrawCore renders the evaluated text, and MeasureText reports a size when AutoSize
 * is on. Font settings left null fall back to the values in the DrawContext or to the arguments
 * passed to MeasureText. Scripts can read values stored through IVirtualPropertyProvider by way of
 * LabelEvaluationContext.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using System.Drawing.Drawing2D;
using IxvoTran.Text;
using IxvoTran.Drawing;
using IxvoTran.DataBinding;
using IxvoTran.Scripting;
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Reporting
{
    /// <summary>
    /// Represents a static text on the report.
    /// </summary>
	[Designer("IxvoTran.Reporting.Design.LabelDesigner, IxvoTran.Reporting.Design")]
	[ToolboxBitmap(typeof(Label), "Label")]
	[ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Require)]
	[Description("Represents a static text on the report.")]
	[ToolboxItem(false)]
	public class Label : ReportItem, IVirtualPropertyProvider
	{
		internal override void SaveProperties(XmlElement xml, XmlSerializationContext context)
		{
			// The base item's elements are written first. After that, each label property is
			// written only when ShouldSerializeProperty reports that it needs saving.
			base.SaveProperties(xml, context);	
		
			if (Utilities2.ShouldSerializeProperty(this, "Background"))
				context.WriteBrush(this.Background, "background", xml);

			if (Utilities2.ShouldSerializeProperty(this, "Border"))
				context.WriteBorder(this.Border, "border", xml);

			if (Utilities2.ShouldSerializeProperty(this, "Color"))
				context.WriteColor(this.Color, "color", xml);

			if (Utilities2.ShouldSerializeProperty(this, "DataField"))
				context.WriteString(this.DataField, "data-field", xml);

			if (Utilities2.ShouldSerializeProperty(this, "FontName"))
				context.WriteString(this.fontName, "font-name", xml);

			if (Utilities2.ShouldSerializeProperty(this, "FontSize"))
				context.WriteFloat(this.fontSize.Value, "font-size", xml);

			if (Utilities2.ShouldSerializeProperty(this, "FontStyle"))
				context.WriteEnum(this.fontStyle.Value, "font-style", xml);

			if (Utilities2.ShouldSerializeProperty(this, "Format"))
				context.WriteStringFormat(this.Format, "string-format", xml);

			if (Utilities2.ShouldSerializeProperty(this, "Padding"))
				context.WriteMargins(this.Padding, "padding", xml);

			if (Utilities2.ShouldSerializeProperty(this, "RotationAngle"))
				context.WriteFloat(this.RotationAngle, "rotation-angle", xml);

			// The source text is saved, not its evaluated result, and the script is compiled again
			// when the text is loaded.
			if (Utilities2.ShouldSerializeProperty(this, "Text"))
				context.WriteString(this.Text, "text", xml);

			if (Utilities2.ShouldSerializeProperty(this, "AutoSize"))
				context.WriteBool(this.AutoSize, "auto-size", xml);
		}

		internal override void LoadProperties(XmlElement xml, XmlSerializationContext context)
		{
			// Every element is optional, and a missing one leaves the value set by the constructor
			// in place.
			base.LoadProperties(xml, context);

			if (Utilities2.SelectSingleElement(xml, "background") != null)
				this.Background = context.ReadBrush("background", xml);
			if (Utilities2.SelectSingleElement(xml, "border") != null)
				this.Border = context.ReadBorder("border", xml);

			if (Utilities2.SelectSingleElement(xml, "color") != null)
				this.Color = context.ReadColor("color", xml);
			if (Utilities2.SelectSingleElement(xml, "data-field") != null)
				this.DataField = context.ReadString("data-field", xml);

			if (Utilities2.SelectSingleElement(xml, "font-name") != null)
            {
				// A "font-name" element holds only the font name; size and style are read from their
				// own elements below.
				this.fontName = context.ReadString("font-name", xml);
            }
            else
            {
				// The fallback element is consulted only when no "font-name" element exists.
				if (Utilities2.SelectSingleElement(xml, StringTable.zs(13697)) != null)
					this.fontName = context.ReadString(StringTable.zs(13697), xml);
            }
			if (Utilities2.SelectSingleElement(xml, "font-size") != null)
				this.fontSize = context.ReadFloat("font-size", xml);				
			if (Utilities2.SelectSingleElement(xml, "font-style") != null)
				this.fontStyle = (FontStyle)context.ReadEnum("font-style", xml);				
			if (Utilities2.SelectSingleElement(xml, "string-format") != null)
				this.Format = context.ReadStringFormat("string-format", xml);
			if (Utilities2.SelectSingleElement(xml, "padding") != null)
				this.Padding = context.ReadMargins("padding", xml);
			if (Utilities2.SelectSingleElement(xml, "rotation-angle") != null)
				this.RotationAngle = context.ReadFloat("rotation-angle", xml);
			// This goes through the Text setter, so loading also compiles the text into byteCode.
			if (Utilities2.SelectSingleElement(xml, "text") != null)
				this.Text = context.ReadString("text", xml);
			if (Utilities2.SelectSingleElement(xml, "auto-size") != null)
				this.AutoSize = context.ReadBool("auto-size", xml);
		}

		/// <summary>
		/// Holds the script source of the label text, which is shown as it stands in design mode.
		/// </summary>
		private string text;
		private string fontName;
		/// <summary>
		/// A null fontSize or fontStyle means the value is inherited at draw time from the
		/// DrawContext, or from the arguments passed to MeasureText.
		/// </summary>
		private float? fontSize;
		private FontStyle? fontStyle;
		private Color color;
		private IxvoTran.Drawing.Brush brush;
		/// <summary>
		/// Holds the StringFormat that stores the alignment; Alignment and LineAlignment read and
		/// write this object directly.
		/// </summary>
		private StringFormat flags;
		private string data;
		private Margins padding;
		private Border border;
		private float rotation;
		private bool autoSize;
		/// <summary>
		/// The compiled form of text. It stays null until Text is assigned through its setter, and
		/// while it is null EvaluateText returns the raw text.
		/// </summary>
		private ByteCode byteCode;
		/// <summary>
		/// Maps a property name to a LabelVariable.
		/// </summary>
		private Hashtable virtualProperties;

		/// <summary>
		/// The text is assigned to the field rather than the property, so byteCode starts out null
		/// and no compilation happens here.
		/// </summary>
		public Label()
		{
			this.text = "";
			this.color = Color.Black;
			this.brush = null;
			this.flags = new StringFormat();
			this.flags.Alignment = StringAlignment.Near;
			this.flags.LineAlignment = StringAlignment.Center;
			this.data = "";
			this.border = new Border();
			this.rotation = 0f;
			this.autoSize = false;
			this.padding = new Margins();
			this.byteCode = null;
			this.virtualProperties = new Hashtable();
		}

		/// <summary>
		/// This is used by Run. The brush, format and border are cloned so a run copy can change
		/// them independently, while the compiled byteCode reference is shared.
		/// </summary>
		internal Label(Label label)
			: base(label)
		{
			this.text = label.Text;
			this.fontName = label.FontName;
			this.fontSize = label.FontSize;
			this.fontStyle = label.FontStyle;
			this.color = label.Color;
			if (label.Background != null)
				this.brush = label.Background.Clone() as IxvoTran.Drawing.Brush;
			else
				this.brush = null;
			if (label.Format != null)
				this.flags = label.Format.Clone() as StringFormat;
			else
				this.flags = null;
			this.data = label.DataField;
			if (label.Border != null)
				this.border = label.Border.Clone() as Border;
			else
				this.border = null;
			this.rotation = label.RotationAngle;
			this.autoSize = label.AutoSize;
			this.padding = label.padding.Clone();
			this.byteCode = label.byteCode;
			// The Hashtable copy is shallow, so both labels share the same LabelVariable objects.
			// Setting an existing name through SetValue on one label therefore changes it on the
			// other.
			this.virtualProperties = new Hashtable(label.virtualProperties);
		}

		/// <summary>
		/// Resolves names and functions for the label's script, covering report parameters, virtual
		/// properties and aggregates over the label's DataContext.
		/// </summary>
		private sealed class LabelEvaluationContext : EvaluationContext
        {
			/// <summary>
			/// Holds the parameters whose expressions are being evaluated at this moment, and is
			/// used to detect cycles.
			/// </summary>
			private Stack<ReportParameter> evaluating;
			private Label label;
			private Report report;
			// used as a Report.Parameters syntax
			private object parameters;

			internal LabelEvaluationContext(Label label, Report report)
				: base(label)
            {
				this.label = label;
				this.report = report;
				this.evaluating = new Stack<ReportParameter>();
				// With no report, the script has no "report" or "parameters" locals.
				if (report != null)
				{
					LocalVars.Add("report", report);
					// A new object that serves only as a token, which EvaluateMember matches by
					// reference.
					this.parameters = new object();
					LocalVars.Add("parameters", this.parameters);
				}
            }

            public override object EvaluateIdentifier(string name)
            {
				// "parameters" resolves to the report itself. Because EvaluateMember treats the
				// report and the token alike, "parameters.X" resolves the same way either way.
				if (name == "parameters")
					return this.report;
				
				// support script access to registered virtual properties
				if (label.virtualProperties.ContainsKey(name))
					return (label.virtualProperties[name] as LabelVariable).Value;

				// An identifier that cannot be resolved evaluates to its own name as a string.
				return base.EvaluateIdentifier(name) ?? name;
			}

			public override object EvaluateMember(object x, string prop, bool eval)
			{
				// Parameter names are compared case-sensitively, and the first match wins.
				if (x != null && (x == this.report || x == this.parameters))
					foreach (var parameter in report.Parameters)
						if (parameter.Name == prop)
						{
							// If parameter A's expression reads parameters.A, A is already on the
							// stack and this throws. EvaluateText then displays the exception
							// message in its place.
							if (this.evaluating.Contains(parameter))
								throw new InvalidOperationException("Recursive parameter expression during evaluation");
							// When eval is false, a ParameterView is returned so that members such
							// as .Value are resolved later.
							if (eval)
								return EvaluateParameter(parameter);
							return new ParameterView(parameter, this);
						}

				// support script access to registered virtual properties
				if (x == label && label.virtualProperties.ContainsKey(prop))
					return (label.virtualProperties[prop] as LabelVariable).Value;

				return base.EvaluateMember(x, prop, eval);
			}

			/// <summary>
			/// Values that are not expressions are returned unchanged. An empty expression gives
			/// null.
			/// </summary>
			private object EvaluateParameter(ReportParameter parameter)
            {
				if (parameter.Type != ReportParameterType.Expression)
					return parameter.Value;

				var expression = parameter.Value as string;
				if (string.IsNullOrEmpty(expression))
					return null;

				// The expression is compiled again on every evaluation.
				var code = Compiler.Compile(expression, false);

				// set to prevent recursive evaluation
				PushParameter(parameter);

				try
				{
					return code.Evaluate(this);
				}
				finally
				{
					// unset prior to return, even when evaluation throws
					PopParameter();
				}
			}

            public override object InvokeFunction(string name, params object[] args)
            {
				switch (name)
				{
					case "curpage":
						return this.label.PageCurrent;
					// Both of these names return PageCount.
					case "parameters_count":
					case "pagecount":
						return this.label.PageCount;
					case "range_item":
						return label.RangeItemCurrent;
					case "range_count":
						return label.RangeItemCount;
					// Takes the property name in args[0]. Items that are null or lack the property
					// are skipped and not counted; for example, values 2 and 4 plus one item
					// without the property give 3. A DataContext that is not enumerable, or no
					// matches at all, gives an int 0.
					case "avg":
						string avgProp = ToString(args[0]);
						IEnumerable avgSource = label.DataContext as IEnumerable;
						if (avgSource == null)
							return 0;

						double sum = 0;
						int count = 0;
						foreach (object avgItem in avgSource)
						{
							if (avgItem == null)
								continue;

							var avgDesc = System.ComponentModel.TypeDescriptor.GetProperties(avgItem)[avgProp];
							if (avgDesc != null)
							{
								// The conversion uses the context culture, so numeric strings are
								// parsed according to that culture.
								sum += Convert.ToDouble(avgDesc.GetValue(avgItem), this.CultureInfo);
								count++;
							}
						}

						if (count == 0)
							return 0;

						return sum / count;
					case "sum":
						string sumProp = ToString(args[0]);
						IEnumerable sumSource = label.DataContext as IEnumerable;
						// Unlike the other aggregates, sum also returns 0 when the property name
						// is empty.
						if (sumSource == null || string.IsNullOrEmpty(sumProp))
							return 0;

						double n = 0;
						foreach (object sumItem in sumSource)
						{
							if (sumItem == null)
								continue;

							var sumDesc = System.ComponentModel.TypeDescriptor.GetProperties(sumItem)[sumProp];
							if (sumDesc != null)
								n += Convert.ToDouble(sumDesc.GetValue(sumItem), this.CultureInfo);
						}

						return n;
					case "min":
						string minProp = ToString(args[0]);
						IEnumerable minSource = label.DataContext as IEnumerable;
						if (minSource == null)
							return 0;

						// Null means no value has been seen yet, which keeps the first value from
						// being compared against 0.
						double? min = null;
						foreach (object minItem in minSource)
						{
							if (minItem == null)
								continue;

							var minDesc = System.ComponentModel.TypeDescriptor.GetProperties(minItem)[minProp];
							if (minDesc != null)
							{
								double minValue = Convert.ToDouble(minDesc.GetValue(minItem), this.CultureInfo);
								if (min.HasValue)
									min = Math.Min(min.Value, minValue);
								else
									min = minValue;
							}
						}

						// When no item had the property, the result is 0.0.
						return min.GetValueOrDefault();
					case "max":
						string maxProp = ToString(args[0]);
						IEnumerable maxSource = label.DataContext as IEnumerable;
						if (maxSource == null)
							return 0;

						double? max = null;
						foreach (object maxItem in maxSource)
						{
							if (maxItem == null)
								continue;

							var maxDesc = System.ComponentModel.TypeDescriptor.GetProperties(maxItem)[maxProp];
							if (maxDesc != null)
							{
								double maxValue = Convert.ToDouble(maxDesc.GetValue(maxItem), this.CultureInfo);
								if (max.HasValue)
									max = Math.Max(max.Value, maxValue);
								else
									max = maxValue;
							}
						}

						return max.GetValueOrDefault();
					// Counts every item, null ones included, and needs no argument.
					case "count":
						int dataCount = 0;
						IEnumerable dataSource = label.DataContext as IEnumerable;
						if (dataSource == null)
							return dataCount;

						foreach (object dataItem in dataSource)
							dataCount++;

						return dataCount;
					case "median":
						string medianProp = ToString(args[0]);
						IEnumerable medianSource = label.DataContext as IEnumerable;
						if (medianSource == null)
							return 0;

						// Example: the values 5, 1, 3 and 2 sort to 1, 2, 3, 5, and the even count
						// gives (2+3)/2 = 2.5. With three values, the one at index 1 is returned.
						var items = new System.Collections.Generic.List<double>();
						foreach(var medianItem in medianSource)
                        {
							if (medianItem == null)
								continue;

							var medianDesc = System.ComponentModel.TypeDescriptor.GetProperties(medianItem)[medianProp];
							if (medianDesc != null)
                            {
								items.Add(Convert.ToDouble(medianDesc.GetValue(medianItem), this.CultureInfo));
							}
						}

						var medianCount = items.Count;
						if (medianCount == 0)
							return 0;

						items.Sort();
						if (medianCount % 2 == 0)
							return (items[medianCount / 2 - 1] + items[medianCount / 2]) / 2;
						else
							return items[medianCount / 2];
				}

				// Any other function name is handled by the base context.
				return base.InvokeFunction(name, args);
            }

			private string ToString(object obj)
			{
				return Convert.ToString(obj, this.CultureInfo);
			}

			private void PushParameter(ReportParameter parameter)
            {
				this.evaluating.Push(parameter);
            }

			private void PopParameter()
            {
				this.evaluating.Pop();
            }

			private bool IsParameterEvaluating(ReportParameter parameter)
            {
				return this.evaluating.Contains(parameter);
            }

			/// <summary>
			/// Used as an object returned when evaluating `parameters.paramName`.
			/// Used to support the syntax `.Value` to get the actual value of the parameter.
			/// </summary>
			internal class ParameterView
			{
				private ReportParameter param;
				private LabelEvaluationContext c;
				
				public ParameterView(ReportParameter p, LabelEvaluationContext c)
				{
					this.param = p;
					this.c = c;
				}

				public string Name
                {
					get { return param.Name; }
				}

				public string Description
                {
					get { return param.Description; }
				}

				public ReportParameterType Type
                {
					get { return param.Type; }
				}
				
				public object Value
                {
					get
                    {
						return c.EvaluateParameter(param);
                    }
                }
			}
		}

		/// <summary>
		/// Holds the name and value of a virtual property.
		/// </summary>
		/// <seealso cref="IxvoTran.DataBinding.IVirtualPropertyProvider"/>
		private class LabelVariable
		{
			private string name;
			private object value;

			public LabelVariable(string name)
            {
				this.name = name;
            }

			public string Name
            {
                get { return name; }
            }

			public object Value
			{
				get { return value; }
				set { this.value = value; }
			}
		}

		object IVirtualPropertyProvider.GetValue(string name)
        {
			// The Hashtable indexer returns null for a missing key, so unknown names give null.
			var prop = virtualProperties[name] as LabelVariable;
			if (prop == null)
				return null;
			return prop.Value;
        }

		void IVirtualPropertyProvider.SetValue(string name, object val)
        {
			// The entry is created on the first set, and later sets overwrite its value.
			var prop = virtualProperties[name] as LabelVariable;
			if (prop == null)
            {
				prop = new LabelVariable(name);
				virtualProperties[name] = prop;
            }
			prop.Value = val;
        }

		internal override void DrawCore(IGraphics g, RectangleF layout, DrawContext context)
        {
			// Font settings left unset on the label come from the DrawContext.
			string font = fontName;
			if (font == null)
				font = context.FontName;

			Font fnt = new Font(font, 
				fontSize == null ? context.FontSize : fontSize.Value, 
				fontStyle == null ? context.FontStyle : fontStyle.Value);
			
			string textToDraw = this.text;

			// Design mode shows the script source. Otherwise the evaluated result is drawn.
			if (!context.DesignMode)
				textToDraw = EvaluateText();

			// Only the text is inset by the padding; the background and border fill the whole
			// layout.
			RectangleF paddedLayout = Utilities2.ShrinkByMargins(layout, padding);
			
			// build the formatted text
			IxvoTran.Text.StyledText text = new StyledText();
			// If the styled text cannot be set up, the background and border are still drawn but
			// no text is.
			try 
			{
				text.Setup(textToDraw, g, fnt);
			}
			catch
			{
				text = null;
			}			

			// The state is saved before the transforms so the Restore below removes the rotation
			// before later items are drawn.
			GraphicsState state = g.Save();
			// The rotation is about the centre of the padded area. For example, a padded area of
			// (10,20,100,40) has its centre at (60,40): the code moves there, rotates, then moves
			// back.
			g.TranslateTransform(paddedLayout.X + paddedLayout.Width / 2, paddedLayout.Y + paddedLayout.Height / 2);
			g.RotateTransform(rotation);
			g.TranslateTransform(-(paddedLayout.X + paddedLayout.Width / 2), -(paddedLayout.Y + paddedLayout.Height / 2));

			Painter.FillBackground(brush, g, layout);
			Painter.DrawBorder(border, g, layout);

			if (text != null)
				Painter.DrawText(text, g, fnt, paddedLayout, flags, color);

			g.Restore(state);

			fnt.Dispose();
		}

		/// <summary>
		/// Returns the raw text when nothing is compiled, and "" when the result is null. Any
		/// exception becomes the displayed text, so drawing always gets a string.
		/// </summary>
		private string EvaluateText()
        {
			if (byteCode == null)
				return text;

			try
            {
				// A new context is created for each evaluation, so its cycle-tracking stack starts
				// empty every time.
				LabelEvaluationContext evalContext = new LabelEvaluationContext(this, Report);
			
				var result = byteCode.Evaluate(evalContext);
				if (result == null)
					return "";
				return result.ToString();
            }
			catch(Exception ex)
            {
				return ex.Message;
            }
        }

		/// <summary>
		/// Each report run draws from a copy made by the copy constructor, not from the original
		/// label.
		/// </summary>
		internal override ReportItem Run(Report report)
		{
			return new Label(this);
		}

		internal override void BindDataSources(Report report, DataSourceTracker tracker)
        {
			// A DataField takes precedence and is bound to Text. Otherwise, each identifier in the
			// script is registered under its own name.
			if (!string.IsNullOrEmpty(this.data))
            {
				tracker.AddProperty(this.data, "Text");
				return;
			}
			else if (byteCode != null)
            {
				foreach (var name in byteCode.Identifiers)
					tracker.AddProperty(name, name);
			}
        }

		internal override LayoutNode CreateVisibleWrapper(LayoutNode parent)
		{
			// A hidden label produces no layout node.
			if (!this.Visible)
				return null;
		
			return new LabelNode(this, parent);
		}
		
		/// <summary>
		/// Measures the text only when AutoSize is on; otherwise the base measurement is used.
		/// </summary>
		internal override SizeF? MeasureText(System.Drawing.Graphics g, string fontName, float fontSize, FontStyle fontStyle, RectangleF paddedArea)
        {
			if (this.autoSize)
            {
				var padded = Utilities2.ShrinkByMargins(paddedArea, this.padding);

				// Label settings override the arguments passed in, which act as the defaults.
				var font = new Font(this.fontName ?? fontName, this.fontSize.GetValueOrDefault(fontSize), 
					this.fontStyle.GetValueOrDefault(fontStyle));

					var txt = EvaluateText();
					SizeF size = SizeF.Empty;
					// Empty text is measured as the width of "A" and the height of one font line,
					// so an empty auto-size label keeps a single line of height.
					if (string.IsNullOrEmpty(txt))
						size = new SizeF(g.MeasureString("A", font, new SizeF(padded.Width, float.MaxValue), this.flags).Width, font.GetHeight(g));
					else
                    {
						IxvoTran.Text.StyledText text = new StyledText();
						try
						{
							text.Setup(txt, new IxvoTran.Drawing.GdiGraphics(g), font);
						}
						catch
						{
							// If setup fails, size stays empty and only the padding contributes to
							// the result.
							text = null;
						}
						if (text != null)
                        {
							// The plain text of the styled result is measured rather than the
							// script output as it stands.
							txt = text.PlainText;
							size = g.MeasureString(txt, font, new SizeF(padded.Width, float.MaxValue), this.flags);
                        }
                    }

				font.Dispose();

				// The padding is added back because measuring took place inside the padded width;
				// for example, 80 wide with a padding of 5 on the left and 5 on the right gives
				// 90.
				size.Width += this.padding.Left + this.padding.Right;
				size.Height += this.padding.Top + this.padding.Bottom;

				return size;
            }

			return base.MeasureText(g, fontName, fontSize, fontStyle, paddedArea);
		}

		/// <summary>
		/// The label text.
		/// </summary>
		[Category("Appearance"), Description("The label text.")]
		[DefaultValue("")]
		[Editor("IxvoTran.Reporting.Design.LabelTextEditor, IxvoTran.Reporting.Design", 
			typeof(System.Drawing.Design.UITypeEditor))]
		public string Text
		{
			get { return this.text; }
			set
			{
				// Assigning the same string skips compilation.
				if (this.text == value)
					return;

				// Null or empty text gives ByteCode.Empty rather than null, so EvaluateText
				// evaluates it.
				if (string.IsNullOrEmpty(value))
				{
					this.byteCode = IxvoTran.Scripting.ByteCode.Empty();
				}
				else
				{
					// Compilation happens before the field is updated, so if Compile throws, the
					// previous text is kept.
					this.byteCode = IxvoTran.Scripting.Compiler.Compile(value, false);
				}

				this.text = value;
			}
		}

		/// <summary>
		/// The font of the label.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("The font of the label."), Category("Appearance")]
		[Obsolete("Use the FontName, FontSize, and FontStyle properties instead.")]
		public Font Font
		{
			// Returns a new Font only when the name, size and style are all set; otherwise it
			// returns null.
			get
			{
				if (!string.IsNullOrEmpty(this.fontName))
					if (this.fontSize != null)
						if (this.fontStyle != null)
							return new Font(this.fontName, fontSize.Value, fontStyle.Value);
				return null;
			}
			set
			{
				// A null value clears all three settings, so drawing falls back to the context
				// font.
				if (value == null)
				{
					this.fontName = null;
					this.fontSize = null;
					this.fontStyle = null;
					return;
				}

				this.fontName = value.Name;
				this.fontSize = value.Size;
				this.fontStyle = value.Style;
			}
		}

		/// <summary>
		/// The font of the label.
		/// </summary>
		[Category("Appearance"), Description("The font of the label.")]
		[DefaultValue(null)]
		public string FontName
		{
			get { return this.fontName; }
			set { this.fontName = value; }
		}

		/// <summary>
		/// The font size of the label.
		/// </summary>
		[Category("Appearance"), Description("The font size of the label..")]
		[DefaultValue(null)]
		public float? FontSize
		{
			get { return this.fontSize; }
			set { this.fontSize = value; }
		}

		/// <summary>
		/// The font style of the label.
		/// </summary>
		[Category("Appearance"), Description("The font style of the label.")]
		[DefaultValue(null)]
		public FontStyle? FontStyle
		{
			get { return this.fontStyle; }
			set { this.fontStyle = value; }
		}

		/// <summary>
		/// The font color of the label.
		/// </summary>
		[Category("Appearance"), Description("The color of the label text.")]
		public Color Color
		{
			get { return this.color; }
			set { this.color = value; }
		}
		/// <summary>
		/// Color has no DefaultValue, so the value black is treated as the default through this
		/// ShouldSerialize/Reset pair.
		/// </summary>
		private bool ShouldSerializeColor()
		{ return this.color != Color.Black; }
		private void ResetColor()
		{ this.Color = Color.Black; }

		/// <summary>
		/// The label background.
		/// </summary>
		[Category("Appearance"), Description("The brush that will be used to fill the label background.")]
		[DefaultValue(null)]
		public IxvoTran.Drawing.Brush Background
		{
			get { return this.brush; }
			set { this.brush = value; }
		}

		/// <summary>
		/// The string alignemnt of the label.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StringFormat Format
		{
			get { return this.flags; }
			set { this.flags = value; }
		}

		/// <summary>
		/// Horizontal alignment of the text in the label.
		/// </summary>
		[Category("Appearance"), Description("The alignment of the text displayed in the label.")]
		[DefaultValue(typeof(StringAlignment), "Near")]
		public StringAlignment Alignment
		{
			// This works on the Format object, so it needs Format to be non-null.
			get { return flags.Alignment; }
			set { flags.Alignment = value; }
		}

		/// <summary>
		/// Vertical alignment of the text in the label.
		/// </summary>
		[Category("Appearance"), Description("The vertical alignment of the text displayed in the label.")]
		[DefaultValue(typeof(StringAlignment), "Center")]
		public StringAlignment LineAlignment
		{
			get { return flags.LineAlignment; }
			set { flags.LineAlignment = value; }
		}

		/// <summary>
		/// The name of the data field to bind to.
		/// </summary>
		[Category("Data"), Description("The name of the data field to bind to.")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", 
			typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public string DataField
		{
			get { return data; }
			set { data = value; }
		}

		/// <summary>
		/// The border of the label.
		/// </summary>
		[Browsable(true), Category("Appearance"), Description("The border of the label.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Border Border
        {
			get { return border; }
			set { border = value; }
        }
		/// <summary>
		/// The border is serialized only when it is not empty, and resetting it empties the
		/// existing object in place.
		/// </summary>
		private bool ShouldSerializeBorder()
		{ return !border.IsEmpty; }
		private void ResetBorder()
		{ border.MakeEmpty(); }

		/// <summary>
		/// Gets or sets the rotation angle for the label text.
		/// </summary>
		[Browsable(true), Category("Appearance"), Description("The rotation angle of the label text."),
		DefaultValue(0.0f)]
		public float RotationAngle
        {
			get { return rotation; }
			set { rotation = value; }
        }

		/// <summary>
		/// Gets or sets a value controlling whether the label should resize to display the text given its font size and style.
		/// </summary>
		[Browsable(true), Category("Layout"), 
		 Description("Specifies whether the label automatically resizes to prevent its text from trimming."),
		 DefaultValue(false)]
		public bool AutoSize
        {
			// This is read only by MeasureText.
			get { return autoSize; }
			set { autoSize = value; }
        }

		/// <summary>
		/// Gets or sets the padding for the label text.
		/// </summary>
		[Browsable(true), Category("Appearance"), 
		DefaultValue(typeof(Margins), "0"), 
		Description("The padding of the label text.")]
		public Margins Padding
        {
			get { return this.padding; }
			set { this.padding = value; }
        }
	}
}
