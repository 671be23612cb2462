/*
 * Holds the border settings and background brush of a calendar element and turns them into CSS
 * text, render attributes, a property dictionary and a pipe-delimited string. The border and brush
 * objects are created lazily on first access, and their Changed events are forwarded through this
 * style's own Changed event. ToSerializedString and LoadFromSerializedString use one fixed field
 * order, and Equals, GetHashCode and Clone all work through that string. View state follows
 * IStateManager: TrackViewState sets a flag that parts created later also honor, SaveViewState
 * stores the border and brush state under the "Border" and "Background" keys of its own StateBag,
 * and LoadViewState reads those keys back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Converters;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Describes the style of a calendar element.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[ParseChildren(true), PersistChildren(false)]
	[DefaultEvent("Changed")]
	public class Style : IStateManager, ICloneable
	{
		/// <summary>
		/// Initializes a new instance of the Style class using the default values.
		/// </summary>
		public Style()
		{
		}

		/// <summary>
		/// Initializes a new instance of the Style class using the supplied StateBag object.
		/// </summary>
		/// <param name="bag">A StateBag object that contains the attribute values of the new Style object instance.</param>
		public Style(StateBag bag)
		{
			// The bag becomes this style's view state as it is. Its "Border" and "Background"
			// entries are not applied to the borders or brush here; only LoadViewState applies
			// them.
			_viewState = bag;
		}

		internal Style(string formattedStyle) 
		{
			// Clone uses this constructor. The string must have the layout ToSerializedString
			// writes, with at least 22 '|'-separated fields, or the indexing in
			// LoadFromSerializedString throws.
			LoadFromSerializedString(formattedStyle);
		}

		#region Internal

		/// <summary>
		/// Written as field 0 of every serialized string.
		/// </summary>
		internal static int FormatVersion = 4;

		#endregion Internal

		#region Properties

		/// <summary>
		/// Indicates the properties of the border drawn around the element.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.Attribute)]
		[Description("The properties of the border.")]
		public virtual CssBorderStyle Borders
		{
			get
			{
				// The first read creates the borders. Because BuildCssText, ShouldSerialize,
				// Equals and the others read Borders, the first call to any of them can raise
				// Changed.
				if (_borders == null)
				{
					_borders = new CssBorderStyle();
					// Forwards border changes, so subscribers to this style hear about edits made
					// through Borders.
					_borders.Changed += new EventHandler(OnChanged);

					// A part created after TrackViewState was called must start tracking too, or
					// its changes would be missing from SaveViewState.
					if (IsTrackingViewState)
					{
						((IStateManager)_borders).TrackViewState();
					}

					// Creation itself counts as a change, so merely reading Borders for the first
					// time fires Changed.
					OnChanged(this, EventArgs.Empty);
				}
				return _borders;
			}
		}

		/// <summary>
		/// Indicates the type of gradient if any.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.Attribute)]
		[Description("The brush used to paint the interior.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public virtual CssBackground Brush
		{
			get
			{
				// Created lazily in the same way as Borders: hooked to OnChanged, tracking if this
				// style tracks, and raising Changed once on creation.
				if (_brush == null)
				{
					_brush = new CssBackground();
					_brush.Changed += new EventHandler(OnChanged);

					if (IsTrackingViewState)
					{
						((IStateManager)_brush).TrackViewState();
					}

					OnChanged(this, EventArgs.Empty);
				}
				return _brush;
			}
			set
			{
				// A brush assigned through the setter is hooked to OnChanged and tracks view state
				// when this style does, like one created by the getter.
				if (_brush != null)
					_brush.Changed -= new EventHandler(OnChanged);
				// Assigning null leaves _brush null, and the next get builds a fresh
				// CssBackground.
				_brush = value;
				if (_brush != null)
				{
					_brush.Changed += new EventHandler(OnChanged);
					if (IsTrackingViewState)
						((IStateManager)_brush).TrackViewState();
				}
				OnChanged(this, EventArgs.Empty);
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Border declarations come first, then background declarations. Each ends in ';' with no
		/// separator, e.g. "border-style: solid;background-color: #FF0000;".
		/// </summary>
		internal virtual string BuildCssText()
		{
			StringBuilder style = new StringBuilder();

			style.Append(BuildBordersCss());
			style.Append(BuildBrushCss());
			
			return style.ToString();
		}

		/// <summary>
		/// For each of style, color and width, emits either a shorthand declaration, per-side
		/// declarations, or both. Per-side declarations are dropped only when all four sides are
		/// set and equal.
		/// </summary>
		internal virtual string BuildBordersCss()
		{
			StringBuilder borderStyle = new StringBuilder();

			// Each flag is true only when the left value is set and all four sides are equal.
			bool allBorders = HasAllBorders("border-style");
			bool allWidths = HasAllBorders("border-width");
			bool allColors = HasAllBorders("border-color");

			if ((Borders.AllStyle != BorderStyle.NotSet) || allBorders)
			{
				// The shorthand is used either because an All value exists or because the sides
				// agree. An explicit All value wins, so AllStyle=Dashed with all four sides Solid
				// yields only "border-style: dashed;".
				BorderStyle borderStyleToCompare = Borders.AllStyle;
				// The shorthand came from equal sides, so the left value stands for all four. For
				// example, four Solid sides give "border-style: solid;".
				if (borderStyleToCompare == BorderStyle.NotSet)
					borderStyleToCompare = Borders.LeftStyle;

				borderStyle.AppendFormat("border-style: {0};",
					borderStyleToCompare.ToString().ToLowerInvariant());
			}

			// With AllStyle=Dashed and only LeftStyle=Solid, the output is "border-style:
			// dashed;border-left-style: solid;". The later side declaration overrides the
			// shorthand in CSS.
			if ((Borders.LeftStyle != BorderStyle.NotSet) && !allBorders)
				borderStyle.AppendFormat("border-{0}-style: {1};", "left",
					Borders.LeftStyle.ToString().ToLowerInvariant());

			if ((Borders.TopStyle != BorderStyle.NotSet) && !allBorders)
				borderStyle.AppendFormat("border-{0}-style: {1};", "top",
					Borders.TopStyle.ToString().ToLowerInvariant());

			if ((Borders.RightStyle != BorderStyle.NotSet) && !allBorders)
				borderStyle.AppendFormat("border-{0}-style: {1};", "right",
					Borders.RightStyle.ToString().ToLowerInvariant());

			if ((Borders.BottomStyle != BorderStyle.NotSet) && !allBorders)
				borderStyle.AppendFormat("border-{0}-style: {1};", "bottom",
					Borders.BottomStyle.ToString().ToLowerInvariant());

			// ColorTranslator.ToHtml gives "#RRGGBB" for plain ARGB colors and the name for named
			// colors.
			if (!Borders.AllColor.IsEmpty || allColors)
				borderStyle.AppendFormat("border-color: {0};", Borders.AllColor.IsEmpty ? 
					ColorTranslator.ToHtml(Borders.LeftColor) : ColorTranslator.ToHtml(Borders.AllColor));

			if (!Borders.LeftColor.IsEmpty && !allColors)
				borderStyle.AppendFormat("border-{0}-color: {1};", "left",
					ColorTranslator.ToHtml(Borders.LeftColor));

			if (!Borders.TopColor.IsEmpty && !allColors)
				borderStyle.AppendFormat("border-{0}-color: {1};", "top",
					ColorTranslator.ToHtml(Borders.TopColor));

			if (!Borders.RightColor.IsEmpty && !allColors)
				borderStyle.AppendFormat("border-{0}-color: {1};", "right",
					ColorTranslator.ToHtml(Borders.RightColor));

			if (!Borders.BottomColor.IsEmpty && !allColors)
				borderStyle.AppendFormat("border-{0}-color: {1};", "bottom",
					ColorTranslator.ToHtml(Borders.BottomColor));		

			// Widths follow the same shorthand and per-side rules, and ValueConverter.FormatUnit
			// formats them.
			if (!Borders.AllWidth.IsEmpty || allWidths)
				borderStyle.AppendFormat("border-width: {0};", Borders.AllWidth.IsEmpty ? 
					ValueConverter.FormatUnit(Borders.LeftWidth) : ValueConverter.FormatUnit(Borders.AllWidth));

			if (!Borders.LeftWidth.IsEmpty && !allWidths)
				borderStyle.AppendFormat("border-{0}-width: {1};", "left",
					ValueConverter.FormatUnit(Borders.LeftWidth));

			if (!Borders.TopWidth.IsEmpty && !allWidths)
				borderStyle.AppendFormat("border-{0}-width: {1};", "top",
					ValueConverter.FormatUnit(Borders.TopWidth));

			if (!Borders.RightWidth.IsEmpty && !allWidths)
				borderStyle.AppendFormat("border-{0}-width: {1};", "right",
					ValueConverter.FormatUnit(Borders.RightWidth));

			if (!Borders.BottomWidth.IsEmpty && !allWidths)
				borderStyle.AppendFormat("border-{0}-width: {1};", "bottom",
					ValueConverter.FormatUnit(Borders.BottomWidth));		

			return borderStyle.ToString();
		}

		/// <summary>
		/// Emits only the background parts that are set. An Attachment of None and a Repeat of None
		/// write nothing.
		/// </summary>
		internal virtual string BuildBrushCss()
		{
			StringBuilder backgroundStyle = new StringBuilder();

			if (!Brush.Color.IsEmpty)
				backgroundStyle.AppendFormat("background-color: {0};", ColorTranslator.ToHtml(Brush.Color));

			if (Brush.Attachment != BackgroundAttachment.None)
			{
				backgroundStyle.AppendFormat("background-attachment: {0};",
					Brush.Attachment.ToString().ToLowerInvariant());
			}

			if (!String.IsNullOrEmpty(Brush.Image))
			{
				// A value of "none", in any case and with any surrounding whitespace, is written
				// literally. Any other value is wrapped unquoted, e.g. "bg.png" gives
				// "background-image: url(bg.png);".
				backgroundStyle.AppendFormat("background-image: {0};",
					((Brush.Image.Trim().ToLowerInvariant() == "none") ?
						"none" : string.Format("url({0})", Brush.Image)));
			}

			if (!String.IsNullOrEmpty(Brush.PositionX) ||
				!String.IsNullOrEmpty(Brush.PositionY))
			{
				// When PositionX is empty, AppendPxIfNum derives the first value from PositionY.
				// Y="10" gives "background-position: 0px 10;", and Y="50%" gives
				// "background-position: 0 50%;". Y="top" makes X empty, giving
				// "background-position:  top;". X="left" with an empty Y gives
				// "background-position: left ;".
				backgroundStyle.AppendFormat("background-position: {0} {1};",
					(!String.IsNullOrEmpty(Brush.PositionX) ? Brush.PositionX : AppendPxIfNum(Brush.PositionY)),
					Brush.PositionY);
			}

			// Maps the enum to CSS keywords. Any value without a case writes nothing.
			switch (Brush.Repeat)
			{
				case BackgroundRepeat.Repeat:
					backgroundStyle.Append("background-repeat: repeat;");
					break;
				case BackgroundRepeat.NoRepeat:
					backgroundStyle.Append("background-repeat: no-repeat;");
					break;
				case BackgroundRepeat.RepeatX:
					backgroundStyle.Append("background-repeat: repeat-x;");
					break;
				case BackgroundRepeat.RepeatY:
					backgroundStyle.Append("background-repeat: repeat-y;");
					break;
				case BackgroundRepeat.None:
					//no value, indicates that the style property should not be set
					break;
			}

			return backgroundStyle.ToString();
		}

		/// <summary>
		/// Returns "0" if the text contains '%' and "0px" if every character is a digit; otherwise
		/// it returns an empty string. "-5" and "1.5" both contain non-digits, so they yield an
		/// empty string. The only caller passes a non-empty PositionY, since it calls this only
		/// when PositionX is empty.
		/// </summary>
		private string AppendPxIfNum(string str)
		{
			if (str.Contains("%"))
				return "0";

			foreach(var c in str)
				if (!Char.IsDigit(c))
					return String.Empty;

			return "0px";
		}

		/// <summary>
		/// The key selects which property group to compare, and an unrecognized key returns false.
		/// Color equality compares more than ARGB, so Color.Red and Color.FromArgb(255,0,0) count
		/// as different.
		/// </summary>
		private bool HasAllBorders(string borderStyleType)
		{
			if (borderStyleType == "border-style")
			{
				if (Borders.LeftStyle != BorderStyle.NotSet && 
						Borders.LeftStyle == Borders.TopStyle && 
						Borders.TopStyle == Borders.RightStyle && 
						Borders.RightStyle == Borders.BottomStyle)
					return true;

				return false;
			}
			else if (borderStyleType == "border-color")
			{
				if (!Borders.LeftColor.IsEmpty &&
						Borders.LeftColor == Borders.TopColor &&
						Borders.TopColor == Borders.RightColor &&
						Borders.RightColor == Borders.BottomColor)
					return true;

				return false;
			}
			else if (borderStyleType == "border-width")
			{
				if (!Borders.LeftWidth.IsEmpty &&
						Borders.LeftWidth == Borders.TopWidth &&
						Borders.TopWidth == Borders.RightWidth &&
						Borders.RightWidth == Borders.BottomWidth)
					return true;
			
				return false;
			}

			return false;
		}

		/// <summary>
		/// Sums the chosen sides. A side adds its own width only when its style is neither None nor
		/// NotSet and its width is set; otherwise it falls back to AllWidth under the same rules
		/// for AllStyle. Left Solid 2px plus an unset right side with AllStyle Solid and AllWidth
		/// 1px gives 3. Unit.Value ignores the unit type, so 2px and 1em also sum to 3.
		/// </summary>
		internal double GetHorizontalBorderWidth(bool left, bool right)
		{
			if (!left && !right)
				return 0;

			double width = 0;

			if (left)
			{
				if (Borders.LeftStyle != BorderStyle.None && 
						Borders.LeftStyle != BorderStyle.NotSet &&
						!Borders.LeftWidth.IsEmpty)
					width += Borders.LeftWidth.Value;
				else if (Borders.AllStyle != BorderStyle.None && 
						Borders.AllStyle != BorderStyle.NotSet &&
						!Borders.AllWidth.IsEmpty)
					width += Borders.AllWidth.Value;
			}

			if (right)
			{
				if (Borders.RightStyle != BorderStyle.None && 
						Borders.RightStyle != BorderStyle.NotSet &&
						!Borders.RightWidth.IsEmpty)
					width += Borders.RightWidth.Value;
				else if (Borders.AllStyle != BorderStyle.None && 
						Borders.AllStyle != BorderStyle.NotSet &&
						!Borders.AllWidth.IsEmpty)
					width += Borders.AllWidth.Value;
			}

			return width;
		}

		/// <summary>
		/// Mirrors GetHorizontalBorderWidth for the top and bottom sides, with the same fallback to
		/// the All values.
		/// </summary>
		internal double GetVerticalBorderWidth(bool top, bool bottom)
		{
			if (!top && !bottom)
				return 0;

			double width = 0;

			if (top)
			{
				if (Borders.TopStyle != BorderStyle.None && 
						Borders.TopStyle != BorderStyle.NotSet &&
						!Borders.TopWidth.IsEmpty)
					width += Borders.TopWidth.Value;
				else if (Borders.AllStyle != BorderStyle.None && 
						Borders.AllStyle != BorderStyle.NotSet &&
						!Borders.AllWidth.IsEmpty)
					width += Borders.AllWidth.Value;
			}

			if (bottom)
			{
				if (Borders.BottomStyle != BorderStyle.None && 
						Borders.BottomStyle != BorderStyle.NotSet &&
						!Borders.BottomWidth.IsEmpty)
					width += Borders.BottomWidth.Value;
				else if (Borders.AllStyle != BorderStyle.None && 
						Borders.AllStyle != BorderStyle.NotSet &&
						!Borders.AllWidth.IsEmpty)
					width += Borders.AllWidth.Value;
			}

			return width;
		}

		/// <summary>
		/// Renders every border side and always adds the background.
		/// </summary>
		internal virtual void RenderBorders(HtmlTextWriter writer) 
		{
			RenderBorderSide(writer, BorderSide.All);
			RenderBrush(writer);
		}

		/// <summary>
		/// Lets the caller limit borders to particular sides and leave out the background.
		/// </summary>
		internal virtual void RenderBorders(HtmlTextWriter writer, BorderSide bordersSide, bool addBackground) 
		{
			RenderBorderSide(writer, bordersSide);

			if (addBackground)
				RenderBrush(writer);
		}

		internal void RenderBorderSide(HtmlTextWriter writer, BorderSide bordersSide)
		{
			Borders.AddStyleAttributes(writer, bordersSide);
		}

		internal void RenderBrush(HtmlTextWriter writer)
		{
			Brush.AddAttributesToRender(writer);
		}

		/// <summary>
		/// Returns all previously saved style properties.
		/// </summary>
		/// <returns>A Dictionary object containing all style properties.</returns>
		public virtual IDictionary<string, object> GetProperties()
		{
			// Returns one nested dictionary per part, under the keys "Borders" and "Brush", which
			// is the shape SetProperties expects.
			IDictionary<string, object> properties = new Dictionary<string, object>();
			properties.Add("Borders", Borders.GetProperties());
			properties.Add("Brush", Brush.GetProperties());

			return properties;
		}

		/// <summary>
		/// Applies all supplied properties to this Style instance.
		/// </summary>
		/// <param name="dictionary">A Dictionary containing all the style properties to be applied.</param>
		public virtual void SetProperties(IDictionary<string, object> dictionary)
		{
			// A null dictionary is ignored. With the Dictionary class, a missing "Borders" or
			// "Brush" key throws KeyNotFoundException. A value that is not a dictionary reaches
			// the part as null.
			if (dictionary != null)
			{
				TypeConverter enumConverter = new EnumConverter(typeof(TextAlignment));

				Borders.SetProperties(dictionary["Borders"] as IDictionary<string, object>);
				Brush.SetProperties(dictionary["Brush"] as IDictionary<string, object>);
			}
		}

		/// <summary>
		/// Indicates that an aspect of the Style instance has changed.
		/// </summary>
		/// <param name="sender">The object that raised the Changed event.</param>
		/// <param name="e">An EventArgs object that contains the event arguments.</param>
		public virtual void OnChanged(object sender, EventArgs e)
		{
			// The sender is replaced with this style, so subscribers see the style rather than the
			// border or brush that changed. The null check covers the case of no subscribers.
			if (Changed != null)
				Changed(this, e);
		}

		/// <summary>
		/// Writes 22 fields in a fixed order: the version, 15 border fields (All, Bottom, Left,
		/// Right, Top, each as color, style, width) and 6 brush fields. LoadFromSerializedString
		/// must read them in the same order.
		/// </summary>
		internal virtual string ToSerializedString() 
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			StringBuilder sb = new StringBuilder();

			// The invariant culture keeps the version digits the same whatever the current
			// culture.
			sb.Append(FormatVersion.ToString(ci));
			sb.Append("|");
			sb.Append(ValueConverter.FormatColor(this.Borders.AllColor));
			sb.Append("|");
			sb.Append(ValueConverter.ObjectToString(this.Borders.AllStyle));
			sb.Append("|");
			sb.Append(ValueConverter.FormatUnit(this.Borders.AllWidth));
			sb.Append("|");
			sb.Append(ValueConverter.FormatColor(this.Borders.BottomColor));
			sb.Append("|");
			sb.Append(ValueConverter.ObjectToString(this.Borders.BottomStyle));
			sb.Append("|");
			sb.Append(ValueConverter.FormatUnit(this.Borders.BottomWidth));
			sb.Append("|");
			sb.Append(ValueConverter.FormatColor(this.Borders.LeftColor));
			sb.Append("|");
			sb.Append(ValueConverter.ObjectToString(this.Borders.LeftStyle));
			sb.Append("|");
			sb.Append(ValueConverter.FormatUnit(this.Borders.LeftWidth));
			sb.Append("|");
			sb.Append(ValueConverter.FormatColor(this.Borders.RightColor));
			sb.Append("|");
			sb.Append(ValueConverter.ObjectToString(this.Borders.RightStyle));
			sb.Append("|");
			sb.Append(ValueConverter.FormatUnit(this.Borders.RightWidth));
			sb.Append("|");
			sb.Append(ValueConverter.FormatColor(this.Borders.TopColor));
			sb.Append("|");
			sb.Append(ValueConverter.ObjectToString(this.Borders.TopStyle));
			sb.Append("|");
			sb.Append(ValueConverter.FormatUnit(this.Borders.TopWidth));
			sb.Append("|");
			sb.Append(ValueConverter.ObjectToString(this.Brush.Attachment));
			sb.Append("|");
			sb.Append(ValueConverter.FormatColor(this.Brush.Color));
			sb.Append("|");
			// Image and positions are written raw. A null string appends nothing, so it becomes an
			// empty field.
			sb.Append(this.Brush.Image);
			sb.Append("|");
			sb.Append(this.Brush.PositionX);
			sb.Append("|");
			sb.Append(this.Brush.PositionY);
			sb.Append("|");
			sb.Append(ValueConverter.ObjectToString(this.Brush.Repeat));

			return sb.ToString();
		}

		internal virtual void LoadFromSerializedString(string formattedStyle)
		{
			// Fields after the 22nd are ignored.
			string[] _formattedStyle = formattedStyle.Split(new char[] { '|' });

			// _counter walks the fields in the order ToSerializedString wrote them, starting with
			// the version at index 0.
			int _counter = 0;
			int _countFields = ValueConverter.ParseInt32(_formattedStyle[_counter]);
			_counter++;

			this.Borders.AllColor = ValueConverter.ParseColor(_formattedStyle[_counter]);
			_counter++;

			this.Borders.AllStyle = (BorderStyle)ValueConverter.ParseEnum(typeof(BorderStyle),
				_formattedStyle[_counter]);
			_counter++;

			this.Borders.AllWidth = ValueConverter.ParseUnit(_formattedStyle[_counter]);
			_counter++;

			this.Borders.BottomColor = ValueConverter.ParseColor(_formattedStyle[_counter]);
			_counter++;

			this.Borders.BottomStyle = (BorderStyle)ValueConverter.ParseEnum(typeof(BorderStyle), 
				_formattedStyle[_counter]);
			_counter++;

			this.Borders.BottomWidth = ValueConverter.ParseUnit(_formattedStyle[_counter]);
			_counter++;

			this.Borders.LeftColor = ValueConverter.ParseColor(_formattedStyle[_counter]);
			_counter++;

			this.Borders.LeftStyle = (BorderStyle)ValueConverter.ParseEnum(typeof(BorderStyle), 
				_formattedStyle[_counter]);
			_counter++;

			this.Borders.LeftWidth = ValueConverter.ParseUnit(_formattedStyle[_counter]);
			_counter++;

			this.Borders.RightColor = ValueConverter.ParseColor(_formattedStyle[_counter]);
			_counter++;

			this.Borders.RightStyle = (BorderStyle)ValueConverter.ParseEnum(typeof(BorderStyle), 
				_formattedStyle[_counter]);
			_counter++;

			this.Borders.RightWidth = ValueConverter.ParseUnit(_formattedStyle[_counter]);
			_counter++;

			this.Borders.TopColor = ValueConverter.ParseColor(_formattedStyle[_counter]);
			_counter++;

			this.Borders.TopStyle = (BorderStyle)ValueConverter.ParseEnum(typeof(BorderStyle), 
				_formattedStyle[_counter]);
			_counter++;

			this.Borders.TopWidth = ValueConverter.ParseUnit(_formattedStyle[_counter]);
			_counter++;

			this.Brush.Attachment = (BackgroundAttachment)ValueConverter.ParseEnum(typeof(BackgroundAttachment), 
				_formattedStyle[_counter]);
			_counter++;

			this.Brush.Color = ValueConverter.ParseColor(_formattedStyle[_counter]);
			_counter++;

			// An empty field loads as an empty string rather than null. The serialized form is the
			// same either way, so Equals is unaffected.
			this.Brush.Image = _formattedStyle[_counter];
			_counter++;

			this.Brush.PositionX = _formattedStyle[_counter];
			_counter++;

			this.Brush.PositionY = _formattedStyle[_counter];
			_counter++;

			this.Brush.Repeat = (BackgroundRepeat)ValueConverter.ParseEnum(typeof(BackgroundRepeat),
				_formattedStyle[_counter]);
			_counter++;
		}

		/// <summary>
		/// Determines whether the Style instance contains any values.
		/// </summary>
		/// <returns>true if the Border or Background instances, or the ViewState instance, contain a value; otherwise, false.</returns>
		public virtual bool ShouldSerialize()
		{
			// Each check goes through a lazy getter, so it can create the bag, the borders or the
			// brush. The || stops at the first true result.
			return (ViewState.Count > 0 || ShouldSerializeBorders() || ShouldSerializeBrush());
		}

		private bool ShouldSerializeBorders()
		{
			return Borders.ShouldSerialize();
		}

		private bool ShouldSerializeBrush()
		{
			return !(Brush.IsEmpty);
		}

		/// <summary>
		/// Resets the values of the Style instance, including the ViewState, Border, and Background instances, to their default value.
		/// </summary>
		public virtual void Reset()
		{
			// Clearing the bag also drops the saved "Border" and "Background" entries before each
			// part resets its own values.
			ViewState.Clear();
			ResetBorders();
			ResetBrush();
		}

		private void ResetBorders()
		{
			Borders.Reset();
		}

		private void ResetBrush()
		{
			Brush.Reset();
		}
		#endregion Methods

		#region System.Object overrides

		/// <summary>
		/// Determines whether the specified System.Object is equal to the current System.Object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object</param>
		/// <returns>true if the specified object equals the current object; otherwise, false.</returns>
		public override bool Equals(Object obj) 
		{
			// Two styles are equal when their 21 serialized values match. View state, tracking and
			// subscribers are not compared. Comparing can create the borders and brush on both
			// objects.
			Style toCompare = obj as Style;
			if (toCompare == null) 
				return false;
			else
				return (this.ToSerializedString() == toCompare.ToSerializedString());
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms.</returns>
		public override int GetHashCode() 
		{
			// Hashes the same string Equals compares, so equal styles give equal hash codes.
			return this.ToSerializedString().GetHashCode();
		}

		#endregion System.Object overrides

		#region Events

		/// <summary>
		/// Occurs when an aspect of the style has changed.
		/// </summary>
		[Description("Occurs when an aspect of the style has changed.")]
		public event EventHandler Changed;

		#endregion Events

		#region ICloneable methods

		/// <summary>
		/// Round-trips through the serialized string, so the copy has the same border and brush
		/// values but no view state, no tracking and no Changed subscribers.
		/// </summary>
		public virtual object Clone() 
		{
			return new Style( ToSerializedString() );
		}

		#endregion ICloneable methods

		#region IStateManager methods

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal StateBag ViewState 
		{
			get 
			{
				// A bag created after TrackViewState must track too, so that entries set later are
				// recorded.
				if (_viewState == null) 
				{
					_viewState = new StateBag();
					if (IsTrackingViewState)
						((IStateManager)_viewState).TrackViewState();
				}
				return _viewState;
			}
		}

		/// <summary>
		/// Indicates whether the Style instance is tracking changes to its view state.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsTrackingViewState 
		{ 
			// Only TrackViewState sets the flag, and nothing here clears it.
			get { return _marked; } 
		}

		/// <summary>
		/// Loads the saved state of the changed properties of the Style instance.
		/// </summary>
		/// <param name="state">An object that represents the saved view state for the server control.</param>
		public virtual void LoadViewState(object state) 
		{
			// Null state is ignored. The bag is loaded first because the part entries are read
			// from it; applying them creates the parts if needed.
			if (state == null)
				return;
			((IStateManager)ViewState).LoadViewState(state);

			if (ViewState["Border"] != null)
				((IStateManager)Borders).LoadViewState(ViewState["Border"]);
			if (ViewState["Background"] != null)
				((IStateManager)Brush).LoadViewState(ViewState["Background"]);
		}

		/// <summary>
		/// Saves the changed properties view state of the Style, Border, and Background instances.
		/// </summary>
		/// <returns>An object that contains the saved state of the changed properties of the Style instance.</returns>
		public virtual object SaveViewState() 
		{
			// Only parts that already exist are saved. Writing through ViewState creates the bag
			// if it is missing.
			if (_borders != null)
                ViewState["Border"] = ((IStateManager)_borders).SaveViewState();
			if (_brush != null)
                ViewState["Background"] = ((IStateManager)_brush).SaveViewState();

			// StateBag saves only dirty items, so marking everything dirty makes the border and
			// brush entries, and every other item, part of the saved state.
			if (_viewState != null)
				_viewState.SetDirty(true);

			// Null when nothing was ever created, which LoadViewState treats as nothing to load.
			return _viewState == null ? null : ((IStateManager)_viewState).SaveViewState();
		}

		/// <summary>
		/// Tracks the view state changes of the style, border, and background instances across a page postback.
		/// </summary>
		public virtual void TrackViewState() 
		{
			// The flag is set first so that parts created later by the lazy getters also start
			// tracking.
			_marked = true;

			if (_viewState != null)
				((IStateManager)_viewState).TrackViewState();
			if (_borders != null)
				((IStateManager)_borders).TrackViewState();
			if (_brush != null)
				((IStateManager)_brush).TrackViewState();
		}
		#endregion IStateManager methods
		
		#region Fields

		/// <summary>
		/// Null until Borders is first read. The getter is the only place that creates it.
		/// </summary>
		private CssBorderStyle _borders;
		private CssBackground _brush;
		/// <summary>
		/// Set by the StateBag constructor or by the lazy ViewState getter. It stays null until one
		/// of them runs.
		/// </summary>
		internal StateBag _viewState;
		/// <summary>
		/// Backs IsTrackingViewState.
		/// </summary>
		private bool _marked;

		#endregion Fields
	}
}
