namespace IxvoTran.Scheduling
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Text;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Converters;
	using IxvoTran.Drawing;

	/// <summary>
	/// The style of schedule items: a <see cref="HeaderStyle"/> for the item's description text
	/// with the font, alignment, color and margins of its header text and the colors of its
	/// line and fill. Written from its callers (the item settings, the serialization contexts and
	/// the item settings' script converter).
	/// </summary>
	public class ItemStyle : HeaderStyle
	{
		private System.Web.UI.WebControls.Style _headerInnerStyle;
		private Thickness _headerTextMargins;
		private TextAlignment _headerTextAlignment = TextAlignment.Unspecified;
		private Color _headerTextColor = Color.Empty;
		private Color _lineColor = Color.Empty;
		private Color _fillColor = Color.Empty;

		public ItemStyle()
		{
		}

		internal ItemStyle(string serialized)
			: base(serialized)
		{
		}

		private System.Web.UI.WebControls.Style headerInnerStyle
		{
			get
			{
				if (_headerInnerStyle == null)
				{
					_headerInnerStyle = new System.Web.UI.WebControls.Style();
					if (IsTrackingViewState)
						((IStateManager)_headerInnerStyle).TrackViewState();
				}
				return _headerInnerStyle;
			}
		}

		[Description("The font of the item header text.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public FontInfo HeaderFont
		{
			get { return headerInnerStyle.Font; }
		}

		[Description("The margin of the item header text.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public Thickness HeaderTextMargins
		{
			get
			{
				if (_headerTextMargins == null)
				{
					_headerTextMargins = new Thickness();
					_headerTextMargins.Changed += new EventHandler(this.OnChanged);
					if (IsTrackingViewState)
						((IStateManager)_headerTextMargins).TrackViewState();
				}
				return _headerTextMargins;
			}
		}

		[Description("The alignment of the item header text.")]
		[DefaultValue(TextAlignment.Unspecified)]
		[NotifyParentProperty(true)]
		public TextAlignment HeaderTextAlignment
		{
			get { return _headerTextAlignment; }
			set
			{
				if (_headerTextAlignment != value)
				{
					_headerTextAlignment = value;
					OnChanged(this, EventArgs.Empty);
				}
			}
		}

		[Description("The color of the item header text.")]
		[DefaultValue(typeof(Color), "")]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(WebColorConverter))]
		public Color HeaderTextColor
		{
			get { return _headerTextColor; }
			set
			{
				if (_headerTextColor != value)
				{
					_headerTextColor = value;
					OnChanged(this, EventArgs.Empty);
				}
			}
		}

		[Description("The color of the item's line.")]
		[DefaultValue(typeof(Color), "")]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(WebColorConverter))]
		public Color LineColor
		{
			get { return _lineColor; }
			set
			{
				if (_lineColor != value)
				{
					_lineColor = value;
					OnChanged(this, EventArgs.Empty);
				}
			}
		}

		[Description("The color that fills the item.")]
		[DefaultValue(typeof(Color), "")]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(WebColorConverter))]
		public Color FillColor
		{
			get { return _fillColor; }
			set
			{
				if (_fillColor != value)
				{
					_fillColor = value;
					OnChanged(this, EventArgs.Empty);
				}
			}
		}

		internal override string ToSerializedString()
		{
			// The header fields follow the fields of HeaderStyle, in the order they are read back.
			StringBuilder sb = new StringBuilder(base.ToSerializedString());
			sb.Append(separator);
			sb.Append(ValueConverter.FormatBool(HeaderFont.Bold));
			sb.Append(separator);
			sb.Append(ValueConverter.FormatBool(HeaderFont.Italic));
			sb.Append(separator);
			sb.Append(HeaderFont.Name);
			sb.Append(separator);
			sb.Append(ValueConverter.FormatFontNames(HeaderFont.Names));
			sb.Append(separator);
			sb.Append(ValueConverter.FormatFontUnit(HeaderFont.Size));
			sb.Append(separator);
			sb.Append(ValueConverter.ObjectToString(HeaderTextAlignment));
			sb.Append(separator);
			sb.Append(ValueConverter.FormatColor(HeaderTextColor));
			sb.Append(separator);
			sb.Append(ValueConverter.FormatUnit(HeaderTextMargins.Bottom));
			sb.Append(separator);
			sb.Append(ValueConverter.FormatUnit(HeaderTextMargins.Left));
			sb.Append(separator);
			sb.Append(ValueConverter.FormatUnit(HeaderTextMargins.Right));
			sb.Append(separator);
			sb.Append(ValueConverter.FormatUnit(HeaderTextMargins.Top));
			sb.Append(separator);
			sb.Append(ValueConverter.FormatColor(LineColor));
			sb.Append(separator);
			sb.Append(ValueConverter.FormatColor(FillColor));
			return sb.ToString();
		}

		internal override void LoadFromSerializedString(string serialized)
		{
			base.LoadFromSerializedString(serialized);
			string[] fields = serialized.Split(new char[] { '|' });
			// HeaderStyle reads the first 37 fields; a string written by HeaderStyle ends there.
			int i = 37;
			if (fields.Length < i + 13)
				return;
			HeaderFont.Bold = ValueConverter.ParseBool(fields[i++]);
			HeaderFont.Italic = ValueConverter.ParseBool(fields[i++]);
			HeaderFont.Name = fields[i++];
			HeaderFont.Names = ValueConverter.ParseFontNames(fields[i++]);
			HeaderFont.Size = ValueConverter.ParseFontUnit(fields[i++]);
			HeaderTextAlignment = (TextAlignment)ValueConverter.ParseEnum(typeof(TextAlignment), fields[i++]);
			HeaderTextColor = ValueConverter.ParseColor(fields[i++]);
			HeaderTextMargins.Bottom = ValueConverter.ParseUnit(fields[i++]);
			HeaderTextMargins.Left = ValueConverter.ParseUnit(fields[i++]);
			HeaderTextMargins.Right = ValueConverter.ParseUnit(fields[i++]);
			HeaderTextMargins.Top = ValueConverter.ParseUnit(fields[i++]);
			LineColor = ValueConverter.ParseColor(fields[i++]);
			FillColor = ValueConverter.ParseColor(fields[i++]);
		}

		public override bool ShouldSerialize()
		{
			return base.ShouldSerialize() || !headerInnerStyle.IsEmpty || HeaderTextMargins.ShouldSerialize() ||
				_headerTextAlignment != TextAlignment.Unspecified || !_headerTextColor.IsEmpty ||
				!_lineColor.IsEmpty || !_fillColor.IsEmpty;
		}

		public override void Reset()
		{
			base.Reset();
			headerInnerStyle.Reset();
			HeaderTextMargins.Reset();
			HeaderTextAlignment = TextAlignment.Unspecified;
			HeaderTextColor = Color.Empty;
			LineColor = Color.Empty;
			FillColor = Color.Empty;
		}

		public override object Clone()
		{
			ItemStyle style = new ItemStyle(ToSerializedString());
			style.innerStyle.Font.CopyFrom(innerStyle.Font);
			style.headerInnerStyle.Font.CopyFrom(headerInnerStyle.Font);
			return style;
		}

		public override void LoadViewState(object state)
		{
			base.LoadViewState(state);
			if (ViewState["headerInnerStyle"] != null)
				((IStateManager)headerInnerStyle).LoadViewState(ViewState["headerInnerStyle"]);
			if (ViewState["HeaderTextMargins"] != null)
				((IStateManager)HeaderTextMargins).LoadViewState(ViewState["HeaderTextMargins"]);
			if (ViewState["HeaderTextAlignment"] != null)
				HeaderTextAlignment = (TextAlignment)ViewState["HeaderTextAlignment"];
			if (ViewState["HeaderTextColor"] != null)
				HeaderTextColor = (Color)ViewState["HeaderTextColor"];
			if (ViewState["LineColor"] != null)
				LineColor = (Color)ViewState["LineColor"];
			if (ViewState["FillColor"] != null)
				FillColor = (Color)ViewState["FillColor"];
		}

		public override object SaveViewState()
		{
			if (_headerInnerStyle != null)
			{
				_headerInnerStyle.SetDirty();
				ViewState["headerInnerStyle"] = ((IStateManager)_headerInnerStyle).SaveViewState();
			}
			if (_headerTextMargins != null)
				ViewState["HeaderTextMargins"] = ((IStateManager)_headerTextMargins).SaveViewState();
			if (_headerTextAlignment != TextAlignment.Unspecified)
				ViewState["HeaderTextAlignment"] = _headerTextAlignment;
			else
				ViewState.Remove("HeaderTextAlignment");
			if (!_headerTextColor.IsEmpty)
				ViewState["HeaderTextColor"] = _headerTextColor;
			else
				ViewState.Remove("HeaderTextColor");
			if (!_lineColor.IsEmpty)
				ViewState["LineColor"] = _lineColor;
			else
				ViewState.Remove("LineColor");
			if (!_fillColor.IsEmpty)
				ViewState["FillColor"] = _fillColor;
			else
				ViewState.Remove("FillColor");
			return base.SaveViewState();
		}

		public override void TrackViewState()
		{
			base.TrackViewState();
			if (_headerInnerStyle != null)
				((IStateManager)_headerInnerStyle).TrackViewState();
			if (_headerTextMargins != null)
				((IStateManager)_headerTextMargins).TrackViewState();
		}
	}
}
