/*
 * Holds a border description made of one style, width and color for all four sides, plus optional
 * overrides for each side. It turns that description into CSS style attributes, a JSON string or a
 * string dictionary. Every property setter stores its value in a private field and then raises
 * Changed. The renderer and text helpers resolve each side by using its own value when set and the
 * all-sides value otherwise. Through IStateManager, the fields are copied into a lazily created
 * StateBag when view state is saved, and copied back when it is loaded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents the borders of the WebCalendar object.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Description("Represents the border of an object. ")]
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class CssBorderStyle : IStateManager, ICloneable
    {
        /// <summary>
        /// Every property setter calls this after storing its value, even when the new value equals
        /// the old one; with no subscribers it does nothing. CopyFrom and SetProperties assign
        /// through the setters, so one call to either raises Changed fifteen times.
        /// </summary>
        [Description("Fires the Changed external event. ")]
        private void OnChange()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Copies all fifteen border values from another instance through the public setters, so
        /// widths pass the negative-width check again and Changed fires once per assignment. Only
        /// the border values move; this instance's view state bag and tracking flag stay as they
        /// are. A null source returns false and changes nothing; any other source returns true.
        /// </summary>
        public bool CopyFrom(CssBorderStyle value)
        {
            if (value == null)
            {
                return false;
            }

            // Changed subscribers see intermediate states while this runs: after the first
            // assignment the object holds the new AllColor alongside every other old value.
            AllColor = value.AllColor;
            AllStyle = value.AllStyle;
            AllWidth = value.AllWidth;

            BottomColor = value.BottomColor;
            BottomStyle = value.BottomStyle;
            BottomWidth = value.BottomWidth;

            LeftColor = value.LeftColor;
            LeftStyle = value.LeftStyle;
            LeftWidth = value.LeftWidth;

            RightColor = value.RightColor;
            RightStyle = value.RightStyle;
            RightWidth = value.RightWidth;

            TopColor = value.TopColor;
            TopStyle = value.TopStyle;
            TopWidth = value.TopWidth;

            return true;
        }

        /// <summary>
        /// Adds CSS declarations for the requested sides to the writer's pending style attributes,
        /// resolving each side's value against the All value. When all four sides are requested and
        /// their own values agree, one set of border-style, border-width and border-color
        /// declarations is written. Otherwise each requested side is handled in the order bottom,
        /// left, top, right. Each side gets either one shorthand declaration or separate style,
        /// width and color declarations. Sides not named in the flags get nothing.
        /// </summary>
        internal virtual void AddStyleAttributes(HtmlTextWriter writer, BorderSide sides)
        {
            // To apply a border style to all four borders the
            // BorderStyle, BorderWidth, BorderColor attributes
            // must be used instead of BorderBottomStyle,
            // BorderBottomWidth, BorderBottomColor, BorderTopStyle,
            // BorderTopWidth, BorderTopColor, BorderLeftStyle,
            // BorderLeftWidth, BorderLeftColor, BorderRightStyle,
            // BorderRightWidth and BorderRightColor
            bool oneBordersShorthandAttr =
                sides == BorderSide.All &&
                BottomColor == LeftColor && BottomColor == RightColor && BottomColor == TopColor &&
                LeftStyle == BottomStyle && LeftStyle == RightStyle && LeftStyle == TopStyle &&
                BottomWidth == RightWidth && BottomWidth == TopWidth && BottomWidth == LeftWidth;

            // The equality test compares only the per-side fields, not the All values, so it also
            // holds when every side is unset and only All values are given; Top then stands for
            // all four sides. Example: all sides empty, AllStyle Solid and AllWidth 1px give
            // border-style Solid and border-width 1px. No color declaration is added, since
            // TopColor and AllColor are both empty.
            if (oneBordersShorthandAttr)
            {
                // When any All* value is set, each property takes the common side value and falls
                // back to the All value when the sides leave it unset.
                if (AllStyle != BorderStyle.NotSet || !AllWidth.IsEmpty ||
                    !AllColor.IsEmpty)
                {
                    // TopStyle wins over AllStyle when set; the declaration is skipped only when
                    // both are NotSet.
                    if (TopStyle != BorderStyle.NotSet || AllStyle != BorderStyle.NotSet)
                        writer.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle,
                                    (TopStyle == BorderStyle.NotSet ? AllStyle : TopStyle).ToString());

                    // Width follows the same rule as style: TopWidth when not empty, otherwise
                    // AllWidth, and nothing when both are empty.
                    if (!TopWidth.IsEmpty || !AllWidth.IsEmpty)
                        writer.AddStyleAttribute(HtmlTextWriterStyle.BorderWidth,
                                    TopWidth.IsEmpty ? AllWidth.ToString() : TopWidth.ToString());

                    // ColorTranslator.ToHtml turns the chosen color into its HTML form: a name for
                    // a known color, a hex value otherwise.
                    if (!TopColor.IsEmpty || !AllColor.IsEmpty)
                        writer.AddStyleAttribute(HtmlTextWriterStyle.BorderColor,
                                    ColorTranslator.ToHtml(TopColor.IsEmpty ? AllColor : TopColor));
                }
                else
                {
                    // Reached when the sides agree but no All value is set, so the Top values are
                    // written as they are. If TopStyle, TopWidth and TopColor are all unset,
                    // nothing at all is added to the writer.
                    if (TopStyle != BorderStyle.NotSet)
                        writer.AddStyleAttribute("border-style", TopStyle.ToString());

                    if (!TopWidth.IsEmpty)
                        writer.AddStyleAttribute("border-width", TopWidth.ToString());

                    if (!TopColor.IsEmpty)
                        writer.AddStyleAttribute("border-color",
                                    ColorTranslator.ToHtml(TopColor));
                }
            }
            else
            {
                // Bottom border
                if ((sides & BorderSide.Bottom) == BorderSide.Bottom)
                {
                    // A complete triple is written as one border-bottom shorthand, with style,
                    // width and color each taken from the side or from All. Example: BottomStyle
                    // NotSet, AllStyle Solid, BottomWidth 2px, BottomColor empty and AllColor
                    // rendered as #FF0000 give border-bottom: Solid 2px #FF0000.
                    if (IsBottomBorderSet)
                    {
                        StringBuilder border =
                            new StringBuilder((BottomStyle == BorderStyle.NotSet ? AllStyle : BottomStyle).ToString());

                        border.Append(" ");
                        border.Append(BottomWidth.IsEmpty ? AllWidth.ToString() : BottomWidth.ToString());
                        border.Append(" ");
                        border.Append(ColorTranslator.ToHtml(BottomColor.IsEmpty ? AllColor : BottomColor));

                        writer.AddStyleAttribute("border-bottom", border.ToString());
                    }
                    else
                    {
                        // With an incomplete triple, each part that resolves is written on its
                        // own. A bottom side whose only resolved part is a color, from BottomColor
                        // or AllColor, gets just border-bottom-color.
                        if (BottomStyle != BorderStyle.NotSet ||
                            AllStyle != BorderStyle.NotSet)
                        {
                            writer.AddStyleAttribute("border-bottom-style",
                                BottomStyle == BorderStyle.NotSet ? AllStyle.ToString() :
                                    BottomStyle.ToString());
                        }

                        if (!BottomWidth.IsEmpty || !AllWidth.IsEmpty)
                        {
                            writer.AddStyleAttribute("border-bottom-width",
                                BottomWidth.IsEmpty ? AllWidth.ToString() : BottomWidth.ToString());
                        }

                        if (!BottomColor.IsEmpty || !AllColor.IsEmpty)
                        {
                            writer.AddStyleAttribute("border-bottom-color",
                                ColorTranslator.ToHtml(BottomColor.IsEmpty ? AllColor : BottomColor));
                        }

                    }
                }

                // Left border
                if ((sides & BorderSide.Left) == BorderSide.Left)
                {
                    // The left side uses the same resolution as the bottom: shorthand when all
                    // three parts resolve, separate declarations otherwise.
                    if (IsLeftBorderSet)
                    {
                        StringBuilder border =
                            new StringBuilder((LeftStyle == BorderStyle.NotSet ? AllStyle : LeftStyle).ToString());

                        border.Append(" ");
                        border.Append(LeftWidth.IsEmpty ? AllWidth.ToString() : LeftWidth.ToString());
                        border.Append(" ");
                        border.Append(ColorTranslator.ToHtml(LeftColor.IsEmpty ? AllColor : LeftColor));

                        writer.AddStyleAttribute("border-left", border.ToString());
                    }
                    else
                    {
                        if (LeftStyle != BorderStyle.NotSet ||
                            AllStyle != BorderStyle.NotSet)
                        {
                            writer.AddStyleAttribute("border-left-style",
                                LeftStyle == BorderStyle.NotSet ? AllStyle.ToString() :
                                    LeftStyle.ToString());
                        }

                        if (!LeftWidth.IsEmpty || !AllWidth.IsEmpty)
                        {
                            writer.AddStyleAttribute("border-left-width",
                                LeftWidth.IsEmpty ? AllWidth.ToString() : LeftWidth.ToString());
                        }

                        if (!LeftColor.IsEmpty || !AllColor.IsEmpty)
                        {
                            writer.AddStyleAttribute("border-left-color",
                                ColorTranslator.ToHtml(LeftColor.IsEmpty ? AllColor : LeftColor));
                        }

                    }
                }

                // Top border
                if ((sides & BorderSide.Top) == BorderSide.Top)
                {
                    // Top is handled here only on the per-side path; on the agreeing-sides path
                    // above, its values already stood for all four sides.
                    if (IsTopBorderSet)
                    {
                        StringBuilder border =
                            new StringBuilder((TopStyle == BorderStyle.NotSet ? AllStyle : TopStyle).ToString());

                        border.Append(" ");
                        border.Append(TopWidth.IsEmpty ? AllWidth.ToString() : TopWidth.ToString());
                        border.Append(" ");
                        border.Append(ColorTranslator.ToHtml(TopColor.IsEmpty ? AllColor : TopColor));

                        writer.AddStyleAttribute("border-top", border.ToString());
                    }
                    else
                    {
                        if (TopStyle != BorderStyle.NotSet ||
                            AllStyle != BorderStyle.NotSet)
                        {
                            writer.AddStyleAttribute("border-top-style",
                                TopStyle == BorderStyle.NotSet ? AllStyle.ToString() :
                                    TopStyle.ToString());
                        }

                        if (!TopWidth.IsEmpty || !AllWidth.IsEmpty)
                        {
                            writer.AddStyleAttribute("border-top-width",
                                TopWidth.IsEmpty ? AllWidth.ToString() : TopWidth.ToString());
                        }

                        if (!TopColor.IsEmpty || !AllColor.IsEmpty)
                        {
                            writer.AddStyleAttribute("border-top-color",
                                ColorTranslator.ToHtml(TopColor.IsEmpty ? AllColor : TopColor));
                        }

                    }
                }

                // Right border
                if ((sides & BorderSide.Right) == BorderSide.Right)
                {
                    // Last of the four sides; like the others, it is skipped entirely when its
                    // flag is absent from sides.
                    if (IsRightBorderSet)
                    {
                        StringBuilder border =
                            new StringBuilder((RightStyle == BorderStyle.NotSet ? AllStyle : RightStyle).ToString());

                        border.Append(" ");
                        border.Append(RightWidth.IsEmpty ? AllWidth.ToString() : RightWidth.ToString());
                        border.Append(" ");
                        border.Append(ColorTranslator.ToHtml(RightColor.IsEmpty ? AllColor : RightColor));

                        writer.AddStyleAttribute("border-right", border.ToString());
                    }
                    else
                    {
                        if (RightStyle != BorderStyle.NotSet ||
                            AllStyle != BorderStyle.NotSet)
                        {
                            writer.AddStyleAttribute("border-right-style",
                                RightStyle == BorderStyle.NotSet ? AllStyle.ToString() :
                                    RightStyle.ToString());
                        }

                        if (!RightWidth.IsEmpty || !AllWidth.IsEmpty)
                        {
                            writer.AddStyleAttribute("border-right-width",
                                RightWidth.IsEmpty ? AllWidth.ToString() : RightWidth.ToString());
                        }

                        if (!RightColor.IsEmpty || !AllColor.IsEmpty)
                        {
                            writer.AddStyleAttribute("border-right-color",
                                ColorTranslator.ToHtml(RightColor.IsEmpty ? AllColor : RightColor));
                        }

                    }
                }
            }
        }

        ///<summary>
        /// Raised when the properties changed.
        ///</summary>
        [Description("Raised when the properties changed.")]
        public event EventHandler Changed;


        /// <summary>
        /// Gets or sets the BorderStyle enumeration value that specifies the border style for all four borders of the WebCalendar.
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("The style of all borders of the object.")]
        [DefaultValue(BorderStyle.NotSet)]
        public virtual BorderStyle AllStyle
        {
            // Any BorderStyle value is stored without checks. NotSet here means a side whose own
            // style is also NotSet has no style to fall back to.
            get { return _allBordersStyle; }
            set
            {
                _allBordersStyle = value;
                OnChange();
            }
        }

        [TypeConverter(typeof(WebColorConverter))]
        [DefaultValue(typeof(Color), "")]
        [Description("The color of all four borders of the object.")]
        [NotifyParentProperty(true)]
        public virtual Color AllColor
        {
            // Color.Empty marks the value as unset. Any other color, including a transparent one,
            // counts as set for fallback, rendering and serialization.
            get { return _allBorderColor; }
            set
            {
                _allBorderColor = value;
                OnChange();
            }
        }

        /// <summary>
        /// Gets or sets the border width of the WebCalendar.
        /// </summary>
        [DefaultValue(typeof(Unit), "")]
        [Description("The width of all four borders of the object.")]
        [NotifyParentProperty(true)]
        public virtual Unit AllWidth
        {
            get { return _allBorderWidth; }
            set
            {
                // A negative width is replaced by Unit.Empty rather than rejected. So -2px leaves
                // AllWidth unset, and sides without their own width render no width. Zero is kept,
                // so 0px counts as a set width. Unit.Empty itself passes the test, because its
                // value is 0.
                if (value.Value < 0)
                    _allBorderWidth = Unit.Empty;
                else
                    _allBorderWidth = value;

                OnChange();
            }
        }

        /// <summary>
        /// Overrides AllStyle for the left side whenever it is not NotSet. BorderStyle.None is a
        /// real value, so it does override and suppresses the All fallback.
        /// </summary>
        [DefaultValue(BorderStyle.NotSet)]
        [Description("The style of the left border of the object. ")]
        [NotifyParentProperty(true)]
        public virtual BorderStyle LeftStyle
        {
            get { return _leftStyle; }
            set
            {
                _leftStyle = value;
                OnChange();
            }
        }

        /// <summary>
        /// Overrides AllColor for the left side unless it is Color.Empty.
        /// </summary>
        [TypeConverter(typeof(WebColorConverter))]
        [DefaultValue(typeof(Color), "")]
        [Description("The color of the left border of the object.")]
        [NotifyParentProperty(true)]
        public virtual Color LeftColor
        {
            get { return _leftBorderColor; }
            set
            {
                _leftBorderColor = value;
                OnChange();
            }
        }

        /// <summary>
        /// Clamped like AllWidth: a negative value becomes Unit.Empty, which makes the left side
        /// fall back to AllWidth.
        /// </summary>
        [DefaultValue(typeof(Unit), "")]
        [Description("The width of the left border of the object. ")]
        [NotifyParentProperty(true)]
        public virtual Unit LeftWidth
        {
            get { return _leftWidth; }
            set
            {
                if (value.Value < 0)
                    _leftWidth = Unit.Empty;
                else
                    _leftWidth = value;

                OnChange();
            }
        }

        /// <summary>
        /// Same override rule as LeftStyle, applied to the right side.
        /// </summary>
        [DefaultValue(BorderStyle.NotSet)]
        [Description("The style of the right border of the object. ")]
        [NotifyParentProperty(true)]
        public virtual BorderStyle RightStyle
        {
            get { return _rightStyle; }
            set
            {
                _rightStyle = value;
                OnChange();
            }
        }

        [TypeConverter(typeof(WebColorConverter))]
        [DefaultValue(typeof(Color), "")]
        [Description("The color of the right border of the object. ")]
        [NotifyParentProperty(true)]
        public virtual Color RightColor
        {
            get { return _rightBorderColor; }
            set
            {
                _rightBorderColor = value;
                OnChange();
            }
        }

        /// <summary>
        /// Negative values become Unit.Empty, so the right side then uses AllWidth.
        /// </summary>
        [DefaultValue(typeof(Unit), "")]
        [Description("The width of the right border of the object.")]
        [NotifyParentProperty(true)]
        public virtual Unit RightWidth
        {
            get { return _rightWidth; }
            set
            {
                if (value.Value < 0)
                    _rightWidth = Unit.Empty;
                else
                    _rightWidth = value;

                OnChange();
            }
        }

        /// <summary>
        /// TopStyle also decides the shared border-style whenever AddStyleAttributes takes the
        /// agreeing-sides path.
        /// </summary>
        [DefaultValue(BorderStyle.NotSet)]
        [Description("The style of the top border of the object. ")]
        [NotifyParentProperty(true)]
        public virtual BorderStyle TopStyle
        {
            get { return _topStyle; }
            set
            {
                _topStyle = value;
                OnChange();
            }
        }

        [TypeConverter(typeof(WebColorConverter))]
        [DefaultValue(typeof(Color), "")]
        [Description("The color of the top border of the object. ")]
        [NotifyParentProperty(true)]
        public virtual Color TopColor
        {
            get { return _topBorderColor; }
            set
            {
                _topBorderColor = value;
                OnChange();
            }
        }

        /// <summary>
        /// Negative values become Unit.Empty; TopWidth is also the width written for all sides on
        /// the agreeing-sides path.
        /// </summary>
        [DefaultValue(typeof(Unit), "")]
        [Description("The width of the top border of the object.")]
        [NotifyParentProperty(true)]
        public virtual Unit TopWidth
        {
            get { return _topWidth; }
            set
            {
                if (value.Value < 0)
                    _topWidth = Unit.Empty;
                else
                    _topWidth = value;

                OnChange();
            }
        }

        /// <summary>
        /// Same override rule as the other side styles, applied to the bottom side.
        /// </summary>
        [DefaultValue(BorderStyle.NotSet)]
        [Description("The style of the bottom border of the object. ")]
        [NotifyParentProperty(true)]
        public virtual BorderStyle BottomStyle
        {
            get { return _bottomStyle; }
            set
            {
                _bottomStyle = value;
                OnChange();
            }
        }

        [TypeConverter(typeof(WebColorConverter))]
        [DefaultValue(typeof(Color), "")]
        [Description("The color of the bottom border of the object. ")]
        [NotifyParentProperty(true)]
        public virtual Color BottomColor
        {
            get { return _bottomBorderColor; }
            set
            {
                _bottomBorderColor = value;
                OnChange();
            }
        }

        /// <summary>
        /// Negative values become Unit.Empty, and the bottom side then uses AllWidth.
        /// </summary>
        [DefaultValue(typeof(Unit), "")]
        [Description("The width of the bottom border of the object.")]
        [NotifyParentProperty(true)]
        public virtual Unit BottomWidth
        {
            get { return _bottomWidth; }
            set
            {
                if (value.Value < 0)
                    _bottomWidth = Unit.Empty;
                else
                    _bottomWidth = value;

                OnChange();
            }
        }



        /// <summary>
        /// True only when the top side's style, width and color can all be resolved, each from the
        /// Top value or the All value. Example: TopStyle Dashed and AllWidth 1px with no color
        /// anywhere gives false, so AddStyleAttributes writes separate declarations instead of the
        /// border-top shorthand.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal virtual bool IsTopBorderSet
        {
            get
            {
                if ((TopStyle != BorderStyle.NotSet || AllStyle != BorderStyle.NotSet) &&
                    (!TopWidth.IsEmpty || !AllWidth.IsEmpty) &&
                    (!TopColor.IsEmpty || !AllColor.IsEmpty))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The same three-part test for the bottom side; it decides between the border-bottom
        /// shorthand and separate declarations.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal virtual bool IsBottomBorderSet
        {
            get
            {
                if ((BottomStyle != BorderStyle.NotSet || AllStyle != BorderStyle.NotSet) &&
                    (!BottomWidth.IsEmpty || !AllWidth.IsEmpty) &&
                    (!BottomColor.IsEmpty || !AllColor.IsEmpty))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The same three-part test for the left side, resolving each part against the All values.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal virtual bool IsLeftBorderSet
        {
            get
            {
                if ((LeftStyle != BorderStyle.NotSet || AllStyle != BorderStyle.NotSet) &&
                    (!LeftWidth.IsEmpty || !AllWidth.IsEmpty) &&
                    (!LeftColor.IsEmpty || !AllColor.IsEmpty))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The same three-part test for the right side.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal virtual bool IsRightBorderSet
        {
            get
            {
                if ((RightStyle != BorderStyle.NotSet || AllStyle != BorderStyle.NotSet) &&
                    (!RightWidth.IsEmpty || !AllWidth.IsEmpty) &&
                    (!RightColor.IsEmpty || !AllColor.IsEmpty))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// True when no side has a complete triple, so partial settings still count as empty. An
        /// object with only AllColor set reports IsEmpty. ToJsonString then returns {}, although
        /// AddStyleAttributes would still write a color.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEmpty
        {
            get
            {
                return !IsTopBorderSet &&
                    !IsRightBorderSet &&
                    !IsLeftBorderSet &&
                    !IsBottomBorderSet;
            }
        }

        /// <summary>
        /// Resolved width: the side's own value when set, else AllWidth. The result is Unit.Empty
        /// when neither is set, so callers must check IsEmpty on it.
        /// </summary>
        public Unit GetLeftWidth()
        {
            if (!LeftWidth.IsEmpty)
                return LeftWidth;

            return AllWidth;
        }
        public Unit GetRightWidth()
        {
            if (!RightWidth.IsEmpty)
                return RightWidth;

            return AllWidth;
        }
        public Unit GetTopWidth()
        {
            if (!TopWidth.IsEmpty)
                return TopWidth;

            return AllWidth;
        }
        public Unit GetBottomWidth()
        {
            if (!BottomWidth.IsEmpty)
                return BottomWidth;

            return AllWidth;
        }

        /// <summary>
        /// Resolves like GetTopWidth but reads the fields directly and returns text formatted with
        /// the invariant culture. A width of 1.5px is therefore written with a period whatever the
        /// server culture. Returns an empty string when neither width is set.
        /// </summary>
        internal string GetTopWidthText()
        {
            if (!_topWidth.IsEmpty)
                return _topWidth.ToString(CultureInfo.InvariantCulture);

            if (!_allBorderWidth.IsEmpty)
                return _allBorderWidth.ToString(CultureInfo.InvariantCulture);

            return "";
        }
        /// <summary>
        /// Left-side counterpart of GetTopWidthText, with the same invariant formatting and
        /// empty-string result.
        /// </summary>
        internal string GetLeftWidthText()
        {
            if (!_leftWidth.IsEmpty)
                return _leftWidth.ToString(CultureInfo.InvariantCulture);

            if (!_allBorderWidth.IsEmpty)
                return _allBorderWidth.ToString(CultureInfo.InvariantCulture);

            return "";
        }
        internal string GetRightWidthText()
        {
            if (!_rightWidth.IsEmpty)
                return _rightWidth.ToString(CultureInfo.InvariantCulture);

            if (!_allBorderWidth.IsEmpty)
                return _allBorderWidth.ToString(CultureInfo.InvariantCulture);

            return "";
        }
        internal string GetBottomWidthText()
        {
            if (!_bottomWidth.IsEmpty)
                return _bottomWidth.ToString(CultureInfo.InvariantCulture);

            if (!_allBorderWidth.IsEmpty)
                return _allBorderWidth.ToString(CultureInfo.InvariantCulture);

            return "";
        }

        /// <summary>
        /// Returns the enum name, such as Dashed, rather than a lowercase CSS keyword. An empty
        /// string means neither TopStyle nor AllStyle is set.
        /// </summary>
        internal string GetTopStyleText()
        {
            if (_topStyle != BorderStyle.NotSet)
                return _topStyle.ToString();

            if (_allBordersStyle != BorderStyle.NotSet)
                return _allBordersStyle.ToString();

            return "";
        }
        /// <summary>
        /// Left-side counterpart of GetTopStyleText.
        /// </summary>
        internal string GetLeftStyleText()
        {
            if (_leftStyle != BorderStyle.NotSet)
                return _leftStyle.ToString();

            if (_allBordersStyle != BorderStyle.NotSet)
                return _allBordersStyle.ToString();

            return "";
        }
        internal string GetRightStyleText()
        {
            if (_rightStyle != BorderStyle.NotSet)
                return _rightStyle.ToString();

            if (_allBordersStyle != BorderStyle.NotSet)
                return _allBordersStyle.ToString();

            return "";
        }
        internal string GetBottomStyleText()
        {
            if (_bottomStyle != BorderStyle.NotSet)
                return _bottomStyle.ToString();

            if (_allBordersStyle != BorderStyle.NotSet)
                return _allBordersStyle.ToString();

            return "";
        }

        /// <summary>
        /// Returns the HTML color of the top side, or of All when the top color is empty. When
        /// neither is set, it returns an empty string.
        /// </summary>
        internal string GetTopColorHtml()
        {
            if (!_topBorderColor.IsEmpty)
                return ColorTranslator.ToHtml(_topBorderColor);

            if (!_allBorderColor.IsEmpty)
                return ColorTranslator.ToHtml(_allBorderColor);

            return "";
        }
        /// <summary>
        /// Left-side counterpart of GetTopColorHtml.
        /// </summary>
        internal string GetLeftColorHtml()
        {
            if (!_leftBorderColor.IsEmpty)
                return ColorTranslator.ToHtml(_leftBorderColor);

            if (!_allBorderColor.IsEmpty)
                return ColorTranslator.ToHtml(_allBorderColor);

            return "";
        }
        internal string GetRightColorHtml()
        {
            if (!_rightBorderColor.IsEmpty)
                return ColorTranslator.ToHtml(_rightBorderColor);

            if (!_allBorderColor.IsEmpty)
                return ColorTranslator.ToHtml(_allBorderColor);

            return "";
        }
        internal string GetBottomColorHtml()
        {
            if (!_bottomBorderColor.IsEmpty)
                return ColorTranslator.ToHtml(_bottomBorderColor);

            if (!_allBorderColor.IsEmpty)
                return ColorTranslator.ToHtml(_allBorderColor);

            return "";
        }

        /// <summary>
        /// Maps lowercase CSS keywords to BorderStyle by exact, case-sensitive match. Anything else
        /// yields NotSet, including an empty string, null and capitalized names such as Solid. It
        /// accepts the lowercase names GetProperties writes, so a style survives a round trip:
        /// Solid is written as solid and parsed back to Solid.
        /// </summary>
        internal BorderStyle ParseBorderStyle(string borderStyle)
        {
            BorderStyle result = BorderStyle.NotSet;

            switch (borderStyle)
            {
                // none maps to BorderStyle.None, an explicit no-border value. It differs from
                // NotSet, which would let a side fall back to AllStyle.
                case "none":
                    result = BorderStyle.None;
                    break;
                case "dotted":
                    result = BorderStyle.Dotted;
                    break;
                case "dashed":
                    result = BorderStyle.Dashed;
                    break;
                case "solid":
                    result = BorderStyle.Solid;
                    break;
                case "double":
                    result = BorderStyle.Double;
                    break;
                case "groove":
                    result = BorderStyle.Groove;
                    break;
                case "ridge":
                    result = BorderStyle.Ridge;
                    break;

                case "inset":
                    result = BorderStyle.Inset;
                    break;
                case "outset":
                    result = BorderStyle.Outset;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets the JSON representation of the CssBorderStyle object.
        /// </summary>
        [Description("Gets the JSON representation of the CssBorderStyle object.")]
        public string ToJsonString()
        {
            // Returns {} whenever IsEmpty is true, even if some single parts are set. Otherwise
            // the text is built by hand with twelve keys in a fixed order. Every value is
            // resolved, so unset parts appear as empty strings, never as NotSet.
            if (IsEmpty)
                return "{}";

            StringBuilder json = new StringBuilder();

            // Every value is written as a quoted string, widths included. The last pair closes
            // without a trailing comma, so the result stays valid JSON.
            json.Append("{ ");

            json.Append("\"AllWidth\": \"");
            json.Append(this.GetTopWidthText());
            json.Append("\", ");

            json.Append("\"AllColor\": \"");
            json.Append(this.GetTopColorHtml());
            json.Append("\", ");

            json.Append("\"AllStyle\": \"");
            json.Append(this.GetTopStyleText());
            json.Append("\", ");

            // The side keys carry resolved values, so a side without its own width still shows
            // AllWidth here.
            json.Append("\"LeftWidth\": \"");
            json.Append(this.GetLeftWidthText());
            json.Append("\", ");

            json.Append("\"LeftColor\": \"");
            json.Append(this.GetLeftColorHtml());
            json.Append("\", ");

            json.Append("\"LeftStyle\": \"");
            json.Append(this.GetLeftStyleText());
            json.Append("\", ");

            json.Append("\"RightWidth\": \"");
            json.Append(this.GetRightWidthText());
            json.Append("\", ");

            json.Append("\"RightColor\": \"");
            json.Append(this.GetRightColorHtml());
            json.Append("\", ");

            json.Append("\"RightStyle\": \"");
            json.Append(this.GetRightStyleText());
            json.Append("\", ");

            json.Append("\"BottomWidth\": \"");
            json.Append(this.GetBottomWidthText());
            json.Append("\", ");

            json.Append("\"BottomColor\": \"");
            json.Append(this.GetBottomColorHtml());
            json.Append("\", ");

            json.Append("\"BottomStyle\": \"");
            json.Append(this.GetBottomStyleText());
            json.Append("\"");

            json.Append(" }");

            return json.ToString();
        }

        /// <summary>
        /// Unlike ToJsonString, this reports each property's own value with no fallback. An unset
        /// side therefore shows an empty style even when AllStyle is set. The dictionary has
        /// fifteen keys. Styles are lowercased to match what ParseBorderStyle accepts, and NotSet
        /// becomes an empty string.
        /// </summary>
        public IDictionary<string, Object> GetProperties()
        {
            Dictionary<string, Object> result = new Dictionary<string, object>();

            result.Add("AllWidth", AllWidth.ToString());
            result.Add("AllColor", ColorTranslator.ToHtml(AllColor));
            result.Add("AllStyle", AllStyle == BorderStyle.NotSet ? String.Empty : AllStyle.ToString().ToLower());

            result.Add("LeftWidth", LeftWidth.ToString());
            result.Add("LeftColor", ColorTranslator.ToHtml(LeftColor));
            result.Add("LeftStyle", LeftStyle == BorderStyle.NotSet ? String.Empty : LeftStyle.ToString().ToLower());

            result.Add("RightWidth", RightWidth.ToString());
            result.Add("RightColor", ColorTranslator.ToHtml(RightColor));
            result.Add("RightStyle", RightStyle == BorderStyle.NotSet ? String.Empty : RightStyle.ToString().ToLower());

            result.Add("TopWidth", TopWidth.ToString());
            result.Add("TopColor", ColorTranslator.ToHtml(TopColor));
            result.Add("TopStyle", TopStyle == BorderStyle.NotSet ? String.Empty : TopStyle.ToString().ToLower());

            result.Add("BottomWidth", BottomWidth.ToString());
            result.Add("BottomColor", ColorTranslator.ToHtml(BottomColor));
            result.Add("BottomStyle", BottomStyle == BorderStyle.NotSet ? String.Empty : BottomStyle.ToString().ToLower());

            return result;
        }

        /// <summary>
        /// Overwrites all fifteen values through the setters, so negative widths become empty and
        /// Changed fires once per assignment. Each key is read through the indexer, so the
        /// dictionary is expected to hold every key GetProperties produces. A null value is treated
        /// as an empty string, which ParseBorderStyle turns into NotSet. A null dictionary leaves
        /// the object unchanged.
        /// </summary>
        public void SetProperties(IDictionary<string, Object> dictionary)
        {
            if (dictionary == null)
                return;

            // One converter instance parses every width string, such as 2px or 50%.
            UnitConverter converter = new UnitConverter();

            AllWidth = (Unit)converter.ConvertFromString((dictionary["AllWidth"] != null) ? dictionary["AllWidth"].ToString() : string.Empty);
            AllColor = ColorTranslator.FromHtml((dictionary["AllColor"] != null) ? dictionary["AllColor"].ToString() : string.Empty);
            // Style text must be lowercase to be recognized; a value like Solid becomes NotSet.
            AllStyle = this.ParseBorderStyle((dictionary["AllStyle"] != null) ? dictionary["AllStyle"].ToString() : string.Empty);

            LeftWidth = (Unit)converter.ConvertFromString((dictionary["LeftWidth"] != null) ? dictionary["LeftWidth"].ToString() : string.Empty);
            LeftColor = ColorTranslator.FromHtml((dictionary["LeftColor"] != null) ? dictionary["LeftColor"].ToString() : string.Empty);
            LeftStyle = this.ParseBorderStyle((dictionary["LeftStyle"] != null) ? dictionary["LeftStyle"].ToString() : string.Empty);

            RightWidth = (Unit)converter.ConvertFromString((dictionary["RightWidth"] != null) ? dictionary["RightWidth"].ToString() : string.Empty);
            RightColor = ColorTranslator.FromHtml((dictionary["RightColor"] != null) ? dictionary["RightColor"].ToString() : string.Empty);
            RightStyle = this.ParseBorderStyle((dictionary["RightStyle"] != null) ? dictionary["RightStyle"].ToString() : string.Empty);

            TopWidth = (Unit)converter.ConvertFromString((dictionary["TopWidth"] != null) ? dictionary["TopWidth"].ToString() : string.Empty);
            TopColor = ColorTranslator.FromHtml((dictionary["TopColor"] != null) ? dictionary["TopColor"].ToString() : string.Empty);
            TopStyle = this.ParseBorderStyle((dictionary["TopStyle"] != null) ? dictionary["TopStyle"].ToString() : string.Empty);

            BottomWidth = (Unit)converter.ConvertFromString((dictionary["BottomWidth"] != null) ? dictionary["BottomWidth"].ToString() : string.Empty);
            BottomColor = ColorTranslator.FromHtml((dictionary["BottomColor"] != null) ? dictionary["BottomColor"].ToString() : string.Empty);
            BottomStyle = this.ParseBorderStyle((dictionary["BottomStyle"] != null) ? dictionary["BottomStyle"].ToString() : string.Empty);
        }

        /// <summary>
        /// True when the StateBag holds any entry or any field differs from its unset value; the
        /// checks stop at the first hit. Reading ViewState here creates the bag if it does not
        /// exist yet.
        /// </summary>
        internal bool ShouldSerialize()
        {
            if (ViewState.Count > 0) return true;
            if (ShouldSerializeAllStyle()) return true;
            if (ShouldSerializeAllColor()) return true;
            if (ShouldSerializeAllWidth()) return true;
            if (ShouldSerializeLeftStyle()) return true;
            if (ShouldSerializeLeftColor()) return true;
            if (ShouldSerializeLeftWidth()) return true;
            if (ShouldSerializeRightStyle()) return true;
            if (ShouldSerializeRightColor()) return true;
            if (ShouldSerializeRightWidth()) return true;
            if (ShouldSerializeTopStyle()) return true;
            if (ShouldSerializeTopColor()) return true;
            if (ShouldSerializeTopWidth()) return true;
            if (ShouldSerializeBottomStyle()) return true;
            if (ShouldSerializeBottomColor()) return true;
            if (ShouldSerializeBottomWidth()) return true;

            return false;
        }

        /// <summary>
        /// The component model finds private ShouldSerialize&lt;Property&gt; methods by name
        /// through reflection and uses them to decide whether a property is persisted. Each returns
        /// true when its field is not the unset value.
        /// </summary>
        private bool ShouldSerializeAllStyle()
        {
            return (_allBordersStyle != BorderStyle.NotSet);
        }

        private bool ShouldSerializeAllColor()
        {
            return ((_allBorderColor != Color.Empty));
        }

        private bool ShouldSerializeAllWidth()
        {
            return (!_allBorderWidth.IsEmpty);
        }

        private bool ShouldSerializeLeftStyle()
        {
            return (_leftStyle != BorderStyle.NotSet);
        }

        private bool ShouldSerializeLeftColor()
        {
            return ((_leftBorderColor != Color.Empty));
        }

        private bool ShouldSerializeLeftWidth()
        {
            return (!_leftWidth.IsEmpty);
        }

        private bool ShouldSerializeRightStyle()
        {
            return (_rightStyle != BorderStyle.NotSet);
        }

        private bool ShouldSerializeRightColor()
        {
            return ((_rightBorderColor != Color.Empty));
        }

        private bool ShouldSerializeRightWidth()
        {
            return (!_rightWidth.IsEmpty);
        }

        private bool ShouldSerializeTopStyle()
        {
            return (_topStyle != BorderStyle.NotSet);
        }

        private bool ShouldSerializeTopColor()
        {
            return ((_topBorderColor != Color.Empty));
        }

        private bool ShouldSerializeTopWidth()
        {
            return (!_topWidth.IsEmpty);
        }

        private bool ShouldSerializeBottomStyle()
        {
            return (_bottomStyle != BorderStyle.NotSet);
        }

        private bool ShouldSerializeBottomColor()
        {
            return ((_bottomBorderColor != Color.Empty));
        }

        private bool ShouldSerializeBottomWidth()
        {
            return (!_bottomWidth.IsEmpty);
        }

        /// <summary>
        /// Clears the view state bag and returns every value to unset. Most of the resets write
        /// fields directly and raise no Changed event; ResetLeftWidth goes through the setter and
        /// raises it once.
        /// </summary>
        internal void Reset()
        {
            ViewState.Clear();
            ResetAllColor();
            ResetAllStyle();
            ResetAllWidth();
            ResetLeftColor();
            ResetLeftStyle();
            ResetLeftWidth();
            ResetRightColor();
            ResetRightStyle();
            ResetRightWidth();
            ResetTopColor();
            ResetTopStyle();
            ResetTopWidth();
            ResetBottomColor();
            ResetBottomStyle();
            ResetBottomWidth();
        }

        /// <summary>
        /// The component model can find Reset&lt;Property&gt; methods like this one by name to
        /// restore a property to its default.
        /// </summary>
        private void ResetAllColor()
        {
            _allBorderColor = Color.Empty;
        }

        private void ResetAllStyle()
        {
            _allBordersStyle = BorderStyle.NotSet;
        }

        private void ResetAllWidth()
        {
            _allBorderWidth = Unit.Empty;
        }

        private void ResetLeftColor()
        {
            _leftBorderColor = Color.Empty;
        }

        private void ResetLeftStyle()
        {
            _leftStyle = BorderStyle.NotSet;
        }

        private void ResetLeftWidth()
        {
            // Goes through the LeftWidth setter, so this reset raises Changed, while its
            // neighbours do not.
            LeftWidth = Unit.Empty;
        }

        private void ResetRightColor()
        {
            _rightBorderColor = Color.Empty;
        }

        private void ResetRightStyle()
        {
            _rightStyle = BorderStyle.NotSet;
        }

        private void ResetRightWidth()
        {
            _rightWidth = Unit.Empty;
        }

        private void ResetTopColor()
        {
            _topBorderColor = Color.Empty;
        }

        private void ResetTopStyle()
        {
            _topStyle = BorderStyle.NotSet;
        }

        private void ResetTopWidth()
        {
            _topWidth = Unit.Empty;
        }

        private void ResetBottomColor()
        {
            _bottomBorderColor = Color.Empty;
        }

        private void ResetBottomStyle()
        {
            _bottomStyle = BorderStyle.NotSet;
        }

        private void ResetBottomWidth()
        {
            _bottomWidth = Unit.Empty;
        }

        /// <summary>
        /// Backing fields: one style, width and color triple for all sides, and one per side. A
        /// side value overrides the All value when set. NotSet, Color.Empty and Unit.Empty mean
        /// unset, and a new instance starts with every field unset.
        /// </summary>
        private Color _allBorderColor;
        private BorderStyle _allBordersStyle;
        private Unit _allBorderWidth;

        private Color _bottomBorderColor;
        private BorderStyle _bottomStyle;
        private Unit _bottomWidth;

        private Color _leftBorderColor;
        private BorderStyle _leftStyle;
        private Unit _leftWidth;

        private Color _rightBorderColor;
        private BorderStyle _rightStyle;
        private Unit _rightWidth;

        private Color _topBorderColor;
        private BorderStyle _topStyle;
        private Unit _topWidth;

        /// <summary>
        /// Copies all fifteen fields into the StateBag under their field names, unset ones
        /// included, so saved state always carries every key. Reading ViewState here creates the
        /// bag if needed, and SaveViewState relies on that.
        /// </summary>
        void SaveChanges()
        {
            ViewState["_allBorderColor"] = _allBorderColor;
            ViewState["_allBordersStyle"] = _allBordersStyle;
            ViewState["_allBorderWidth"] = _allBorderWidth;
            ViewState["_bottomBorderColor"] = _bottomBorderColor;
            ViewState["_bottomStyle"] = _bottomStyle;
            ViewState["_bottomWidth"] = _bottomWidth;
            ViewState["_leftBorderColor"] = _leftBorderColor;
            ViewState["_leftStyle"] = _leftStyle;
            ViewState["_leftWidth"] = _leftWidth;
            ViewState["_rightBorderColor"] = _rightBorderColor;
            ViewState["_rightStyle"] = _rightStyle;
            ViewState["_rightWidth"] = _rightWidth;
            ViewState["_topBorderColor"] = _topBorderColor;
            ViewState["_topStyle"] = _topStyle;
            ViewState["_topWidth"] = _topWidth;
        }

        /// <summary>
        /// Copies entries from the bag straight into the fields and skips missing keys, so those
        /// fields keep their current values. It bypasses the setters, so neither Changed nor the
        /// negative-width check runs. Each cast requires the entry to have the type SaveChanges
        /// stored.
        /// </summary>
        void LoadChanges()
        {
            if (ViewState["_allBordersStyle"] != null)
                _allBordersStyle = (BorderStyle)ViewState["_allBordersStyle"];
            if (ViewState["_allBorderColor"] != null)
                _allBorderColor = (Color)ViewState["_allBorderColor"];
            if (ViewState["_allBorderWidth"] != null)
                _allBorderWidth = (Unit)ViewState["_allBorderWidth"];

            if (ViewState["_leftStyle"] != null)
                _leftStyle = (BorderStyle)ViewState["_leftStyle"];
            if (ViewState["_leftBorderColor"] != null)
                _leftBorderColor = (Color)ViewState["_leftBorderColor"];
            if (ViewState["_leftWidth"] != null)
                _leftWidth = (Unit)ViewState["_leftWidth"];

            if (ViewState["_rightStyle"] != null)
                _rightStyle = (BorderStyle)ViewState["_rightStyle"];
            if (ViewState["_rightBorderColor"] != null)
                _rightBorderColor = (Color)ViewState["_rightBorderColor"];
            if (ViewState["_rightWidth"] != null)
                _rightWidth = (Unit)ViewState["_rightWidth"];

            if (ViewState["_topStyle"] != null)
                _topStyle = (BorderStyle)ViewState["_topStyle"];
            if (ViewState["_topBorderColor"] != null)
                _topBorderColor = (Color)ViewState["_topBorderColor"];
            if (ViewState["_topWidth"] != null)
                _topWidth = (Unit)ViewState["_topWidth"];

            if (ViewState["_bottomStyle"] != null)
                _bottomStyle = (BorderStyle)ViewState["_bottomStyle"];
            if (ViewState["_bottomBorderColor"] != null)
                _bottomBorderColor = (Color)ViewState["_bottomBorderColor"];
            if (ViewState["_bottomWidth"] != null)
                _bottomWidth = (Unit)ViewState["_bottomWidth"];
        }

        /// <summary>
        /// Created on the first read of the ViewState property, not in a constructor.
        /// </summary>
        private StateBag viewState;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual StateBag ViewState
        {
            get
            {
                if (viewState == null)
                {
                    // Passing false makes keys case-sensitive, matching the exact field names
                    // SaveChanges and LoadChanges use. A bag created after tracking began is
                    // switched to tracking at once.
                    viewState = new StateBag(false);
                    if (tracking)
                        ((IStateManager)viewState).TrackViewState();
                }
                return viewState;
            }
        }

        /// <summary>
        /// Set by TrackViewState and copied by Clone; it lets a bag created later start tracking
        /// straight away.
        /// </summary>
        bool tracking = false;

        bool IStateManager.IsTrackingViewState
        {
            get { return tracking; }
        }

        /// <summary>
        /// A null state means nothing was saved, and the fields keep their values. Otherwise the
        /// bag is restored first and LoadChanges then reads from it, so these two steps must stay
        /// in this order.
        /// </summary>
        void IStateManager.LoadViewState(object state)
        {
            if (state != null)
            {
                ((IStateManager)ViewState).LoadViewState(state);
                LoadChanges();
            }
        }

        /// <summary>
        /// SaveChanges fills the bag, which also makes sure it exists, so the null checks below
        /// always find a bag. Marking every entry dirty makes StateBag include each one in its
        /// saved state, since it otherwise saves only items changed while tracking.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            SaveChanges();

            if (viewState != null)
                viewState.SetDirty(true);
            return viewState != null ? ((IStateManager)viewState).SaveViewState() : null;
        }

        /// <summary>
        /// Turns tracking on for this object and for an existing bag; a bag created later picks it
        /// up in the ViewState getter.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            tracking = true;

            if (viewState != null)
                ((IStateManager)viewState).TrackViewState();
        }

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        public object Clone()
        {
            // Copies the fifteen fields directly, bypassing the setters, so the copy raises no
            // Changed event. Handlers attached to this object's Changed event are not carried over
            // to the copy.
            CssBorderStyle copy = new CssBorderStyle();
            copy._allBorderColor = _allBorderColor;
            copy._allBordersStyle = _allBordersStyle;
            copy._allBorderWidth = _allBorderWidth;
            copy._bottomBorderColor = _bottomBorderColor;
            copy._bottomStyle = _bottomStyle;
            copy._bottomWidth = _bottomWidth;
            copy._leftBorderColor = _leftBorderColor;
            copy._leftStyle = _leftStyle;
            copy._leftWidth = _leftWidth;
            copy._rightBorderColor = _rightBorderColor;
            copy._rightStyle = _rightStyle;
            copy._rightWidth = _rightWidth;
            copy._topBorderColor = _topBorderColor;
            copy._topStyle = _topStyle;
            copy._topWidth = _topWidth;
            // The StateBag is not copied: the clone gets its own, created on first use, so view
            // state written through one object is not seen by the other.
            copy.tracking = tracking;

            return copy;
        }
    }
}
