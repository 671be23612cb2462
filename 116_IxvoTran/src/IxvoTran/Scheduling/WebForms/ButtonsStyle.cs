using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections;
using System.ComponentModel;

namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
    /// Represents selected style of buttons, shown whithin
    /// headers of calendar views or day areas within scheduler.
	/// </summary>
	[ParseChildren(true)]
	[PersistChildren(false)]
	[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
	public class ButtonsStyle : IStateManager, Converters.IStyleRenderer, ICloneable
	{
		/// <summary>
		/// Occurs when any property of the object change.
		/// </summary>
        public event EventHandler Changed;

        void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        void ChangedHandler(object sender, EventArgs e)
        {
            OnChanged();
        }

		/// <summary>
		/// Gets or sets the offset of buttons shown in headers.
		/// </summary>
		/// <remarks>
		/// The offset button indicates that time intervals, visible within
		/// the current view can be moved/browsed back (in past) by clicking
		/// this button.
		/// </remarks>
		[DefaultValue(0)]
		[NotifyParentPropertyAttribute(true)]
        [Description("The offset of buttons shown in headers.")]
		public int Offset
		{
			get
			{
				if (ViewState["Offset"] == null)
                    return 0;
                return (int)ViewState["Offset"];
			}
			set 
			{
                // Values from -1 upward pass this check.
                if (value < -1)
                    throw new ArgumentOutOfRangeException("Offset", value,
                        "Offset should be non-negative.");

                // Zero or a negative value removes the entry instead of storing it. The getter
                // then falls back to 0 and ShouldSerialize ignores Offset. Changed is not raised
                // on this path.
                if (value <= 0)
                {
                    ViewState.Remove("Offset");
                    return;
                }

                ViewState["Offset"] = value;

                OnChanged();
			}
		}

        CssBorderStyle borders;
        /// <summary>
        /// Gets the appearance settings of the button borders.
        /// </summary>
        [NotifyParentPropertyAttribute(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Description("The appearance settings of the button borders.")]
        public CssBorderStyle Borders
        {
            get 
            {
                // The border style is created on first access. If tracking has already begun, it
                // is tracked at once so its later changes are saved. Its Changed event is
                // forwarded as this object's Changed.
                if (borders == null)
                {
                    borders = new CssBorderStyle();
                    if (marked)
                        ((IStateManager)borders).TrackViewState();
                    borders.Changed += new EventHandler(ChangedHandler);
                }
                return borders; 
            }
        }

        bool ShouldSerializeBorders()
        {
            return Borders.ShouldSerialize();
        }

        void ResetBorders()
        {
            Borders.Reset();
        }

        Thickness _margins;
        /// <summary>
        /// Gets the margin of button.
        /// </summary>
        [NotifyParentPropertyAttribute(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Description("The margin of button.")]
        public Thickness Margins
        {
            get
            {
                // This is created lazily in the same way as Borders: tracked if already marked,
                // and its changes forwarded.
                if (_margins == null)
                {
                    _margins = new Thickness();
                    if (marked)
                        ((IStateManager)_margins).TrackViewState();
                    _margins.Changed += new EventHandler(ChangedHandler);
                }
                return _margins;
            }
        }

        bool ShouldSerializeMargins()
        {
            return Margins.ShouldSerialize();
        }

        void ResetMargins()
        {
            Margins.Reset();
        }

        CssBackground _buttonFillBrush;
        /// <summary>
        /// Gets the brush used to fill the button.
        /// </summary>
        /// <remarks>
        /// If this property is set to null or empty brush (IxvoTran.Scheduling.Web.CssBackground),
        /// the button area is not filled.
        /// </remarks>
        [NotifyParentPropertyAttribute(true)]
        [Description("The brush for filling the button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        public virtual CssBackground Brush
        {
            get 
            {
                // This is created lazily in the same way as Borders: tracked if already marked,
                // and its changes forwarded.
                if (_buttonFillBrush == null)
                {
                    _buttonFillBrush = new CssBackground();
                    if (marked)
                        ((IStateManager)_buttonFillBrush).TrackViewState();
                    _buttonFillBrush.Changed += new EventHandler(ChangedHandler);
                }
                return _buttonFillBrush;
            }
        }

        bool ShouldSerializeBrush()
        {
            return Brush.ShouldSerialize();
        }

        void ResetBrush()
        {
            Brush.Reset();
        }

        ElementSize _size;
        /// <summary>
        /// Gets the size of button.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [NotifyParentPropertyAttribute(true)]
        [Description("The size of the button.")]
        public virtual ElementSize Size
        {
            get
            {
                // This is created lazily in the same way as Borders: tracked if already marked,
                // and its changes forwarded.
                if (_size == null)
                {
                    _size = new ElementSize();
                    if (marked)
                        ((IStateManager)_size).TrackViewState();
                    _size.Changed += new EventHandler(ChangedHandler);
                }
                return _size;
            }
        }

        bool ShouldSerializeSize()
        {
            // Size counts as set when either dimension has been set.
            return Size.IsWidthSet || Size.IsHeightSet;
        }

        void ResetSize()
        {
            // Clearing both dimensions to Unit.Empty makes ShouldSerializeSize return false, and
            // the height and width checks in AddStyleAttributesToRender then skip them.
            Size.Width = Unit.Empty;
            Size.Height = Unit.Empty;
        }

        internal bool ShouldSerialize()
        {
            // Offset is checked through the raw bag entry, because the entry exists only for
            // positive values.
            return
                ShouldSerializeBorders() ||
                ShouldSerializeBrush() ||
                ShouldSerializeMargins() ||
                ShouldSerializeSize() ||
                ViewState["Offset"] != null;
        }

		/// <summary>
		/// Restores the object to its default settings.
		/// </summary>
		public virtual void Reset()
		{
            ResetBorders();
            ResetBrush();
            ResetMargins();
            ResetSize();
            // Removing the entry makes Offset read as 0 again.
            ViewState.Remove("Offset");
		}

        internal void RenderBrush(HtmlTextWriter output)
        {
            Brush.AddAttributesToRender(output);
        }

        internal void RenderBorders(HtmlTextWriter output)
        {
            Borders.AddStyleAttributes(output, BorderSide.All);
        }

        internal void RenderMargins(HtmlTextWriter output)
        {
            Margins.AddMarginStyle(output);
        }

        internal void RenderMarginsIfSet(HtmlTextWriter output)
        {
            // Padding is written only when every side of the thickness has been set.
            if(Margins.IsAllThicknessSet)
                Margins.AddPaddingStyle(output);
        }

        internal void RenderHeight(HtmlTextWriter output)
        {
            Size.RenderWidth(output);
        }

        internal void RenderWidth(HtmlTextWriter output)
        {
            Size.RenderHeight(output);
        }

        internal void RenderSize(HtmlTextWriter output)
        {
            RenderHeight(output);
            RenderWidth(output);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RenderLegacyHeight(HtmlTextWriter output)
        {
            Size.RenderScaledWidth(output);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RenderLegacySize(HtmlTextWriter output)
        {
            // This uses the scaled output of Size instead of the plain one, and then the same
            // second step as RenderSize.
            RenderLegacyHeight(output);
            RenderWidth(output);
        }

        /// <summary>
        /// Gets a dictionary object that is filled with the view state
        /// values for this style object.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual StateBag ViewState
        {
            get
            {
                if (viewState == null)
                {
                    // The bag is created on first use. It also holds the saved states of the child
                    // objects under the keys "Borders", "Margins", "Size" and "Brush".
                    viewState = new StateBag(false);
                    if (marked)
                        ((IStateManager)viewState).TrackViewState();
                }
                return viewState;
            }
        }

        StateBag viewState;
        bool marked = false;

        bool IStateManager.IsTrackingViewState
        {
            get { return marked; }
        }

        /// <summary>
        /// The child objects' states are stored inside this bag under their own keys, so the bag
        /// must be loaded first and the children read back from it afterwards. Reading a property
        /// such as Borders creates the child if it does not exist yet, and with it the Changed
        /// subscription.
        /// </summary>
        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                ((IStateManager)ViewState).LoadViewState(savedState);

                if (ViewState["Borders"] != null)
                    ((IStateManager)Borders).LoadViewState(ViewState["Borders"]);

                if (ViewState["Margins"] != null)
                    ((IStateManager)Margins).LoadViewState(ViewState["Margins"]);

                if (ViewState["Size"] != null)
                    ((IStateManager)Size).LoadViewState(ViewState["Size"]);

                if (ViewState["Brush"] != null)
                    ((IStateManager)Brush).LoadViewState(ViewState["Brush"]);
            }
        }

        /// <summary>
        /// Each existing child writes its state into the bag before the bag itself is saved. A
        /// child that was never created has its key removed, so an entry loaded on an earlier
        /// request is not saved again. The method returns null when the bag was never created.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            if (borders != null)
                ViewState["Borders"] = ((IStateManager)borders).SaveViewState();
            else
                ViewState.Remove("Borders");

            if (_margins != null)
                ViewState["Margins"] = ((IStateManager)_margins).SaveViewState();
            else
                ViewState.Remove("Margins");

            if (_size != null)
                ViewState["Size"] = ((IStateManager)_size).SaveViewState();
            else
                ViewState.Remove("Size");

            if (_buttonFillBrush != null)
                ViewState["Brush"] = ((IStateManager)_buttonFillBrush).SaveViewState();
            else
                ViewState.Remove("Brush");

            if (viewState != null)
                return ((IStateManager)viewState).SaveViewState();

            return null;
        }

        /// <summary>
        /// Only children that already exist are switched to tracking here. Children created later
        /// see the marked flag in their getters and start tracking at that point, so changes made
        /// after this call are kept across postbacks.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            marked = true;

            if (borders != null)
                ((IStateManager)borders).TrackViewState();

            if (_margins != null)
                ((IStateManager)_margins).TrackViewState();

            if (_size != null)
                ((IStateManager)_size).TrackViewState();

            if (_buttonFillBrush != null)
                ((IStateManager)_buttonFillBrush).TrackViewState();

            if (viewState != null)
                ((IStateManager)viewState).TrackViewState();
        }

        #region Auxiliary properties for rendering

        /// <summary>
        /// Generates the tag attributes into the specified <see cref="T:System.Web.UI.HtmlTextWriter"></see> 
        /// object as part of the opening tag.
        /// </summary>
        /// <param name="output"><see cref="T:System.Web.UI.HtmlTextWriter"></see> object to which attributes are
        /// generated.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddAllAttributesToRender(HtmlTextWriter output)
        {
            // Tag attributes are added before style attributes. Both tables are cleared once they
            // are written.
            AddTagAttributesToRender(output);
            AddStyleAttributesToRender(output);
        }

        /// <summary>
        /// Generates the style attributes into the specified <see cref="T:System.Web.UI.HtmlTextWriter"></see> 
        /// object as part of the opening tag.
        /// </summary>
        /// <param name="output"><see cref="T:System.Web.UI.HtmlTextWriter"></see> object to which attributes are
        /// generated.</param>
        /// <param name="intBorders">Indicates which border is rendereing..</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddStyleAttributesToRender(HtmlTextWriter output, BorderSide intBorders)
        {
            // Borders and margins are written only if they were ever accessed. Brush and Size are
            // read through their getters, so they are always created here.
            if (borders != null)
            {
                this.borders.AddStyleAttributes(output, intBorders);
            }
            Brush.AddAttributesToRender(output);
            if (!Size.Height.IsEmpty)
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.Height, Size.Height.ToString());
            }
            if (!Size.Width.IsEmpty)
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.Width, Size.Width.ToString());
            }
            if (_margins != null)
            {
                _margins.AddMarginStyle(output);
            }
            // The extra style attributes are used once. They are written here and then cleared, so
            // they have to be added again before each render.
            if (styleAttributes != null)
            {
                // A Hashtable does not keep insertion order, so the order of these extra
                // attributes in the output is not fixed.
                foreach (object key in styleAttributes.Keys)
                {
                    if (key is HtmlTextWriterStyle)
                    {
                        output.AddStyleAttribute((HtmlTextWriterStyle)key, (string)styleAttributes[key]);
                    }
                    else
                    {
                        output.AddStyleAttribute((string)key, (string)styleAttributes[key]);
                    }
                }
                styleAttributes.Clear();
            }
        }

        /// <summary>
        /// Generates the style attributes into the specified <see cref="T:System.Web.UI.HtmlTextWriter"></see> 
        /// object as part of the opening tag.
        /// </summary>
        /// <param name="output"><see cref="T:System.Web.UI.HtmlTextWriter"></see> object to which attributes are
        /// generated.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddStyleAttributesToRender(HtmlTextWriter output)
        {
            if (borders != null)
            {
                this.borders.AddStyleAttributes(output, BorderSide.All);
            }
            Brush.AddAttributesToRender(output);
            if (!Size.Height.IsEmpty)
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.Height, Size.Height.ToString());
            }
            if (!Size.Width.IsEmpty)
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.Width, Size.Width.ToString());
            }
            if (_margins != null)
            {
                _margins.AddMarginStyle(output);
            }
            if (styleAttributes != null)
            {
                foreach (object key in styleAttributes.Keys)
                {
                    if (key is HtmlTextWriterStyle)
                    {
                        output.AddStyleAttribute((HtmlTextWriterStyle)key, (string)styleAttributes[key]);
                    }
                    else
                    {
                        output.AddStyleAttribute((string)key, (string)styleAttributes[key]);
                    }
                }
                styleAttributes.Clear();
            }
        }

        /// <summary>
        /// Generates the style attributes into the specified <see cref="T:System.Web.UI.HtmlTextWriter"></see> 
        /// object as part of the opening tag.
        /// </summary>
        /// <param name="output"><see cref="T:System.Web.UI.HtmlTextWriter"></see> object to which attributes are
        /// generated.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddTagAttributesToRender(HtmlTextWriter output)
        {
            // Like the style table, the tag attributes are written once and then cleared.
            if (tagAttributes != null)
            {
                foreach (object key in tagAttributes.Keys)
                {
                    if (key is HtmlTextWriterAttribute)
                    {
                        output.AddAttribute((HtmlTextWriterAttribute)key, (string)tagAttributes[key]);
                    }
                    else
                    {
                        output.AddAttribute((string)key, (string)tagAttributes[key]);
                    }
                }
                tagAttributes.Clear();
            }
        }

        /// <summary>
        /// Occurs when get the key and the value of the style.
        /// </summary>
        /// <param name="key">Key of older version</param>
        /// <param name="value">Value of style.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddStyleAttribute(string key, string value)
        {
            if (this.styleAttributes == null)
            {
                this.styleAttributes = new Hashtable();
            }
            // Hashtable.Add throws if the key is already present, so the same attribute cannot be
            // added twice before a render clears the table. A string key and an enum key that name
            // the same CSS property count as different keys, so both would be written.
            styleAttributes.Add(key, value);
        }


        /// <summary>
        /// Occurs when get the key and the value of the style.
        /// </summary>
        /// <param name="key">Key of older version</param>
        /// <param name="value">Value of style.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddStyleAttribute(HtmlTextWriterStyle key, string value)
        {
            if (this.styleAttributes == null)
            {
                this.styleAttributes = new Hashtable();
            }
            styleAttributes.Add(key, value);
        }

        /// <summary>
        /// Occurs when get the key and the value of the style.
        /// </summary>
        /// <param name="key">Key of older version</param>
        /// <param name="value">Value of the style.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddTagAttribute(string key, string value)
        {
            if (this.tagAttributes == null)
            {
                this.tagAttributes = new Hashtable();
            }
            // This throws on a duplicate key, in the same way as the style table.
            tagAttributes.Add(key, value);
        }

        /// <summary>
        /// Occurs when get the key and the value of the style.
        /// </summary>
        /// <param name="key">Key of older version</param>
        /// <param name="value">Value of the style.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddTagAttribute(HtmlTextWriterAttribute key, string value)
        {
            if (this.tagAttributes == null)
            {
                this.tagAttributes = new Hashtable();
            }
            tagAttributes.Add(key, value);
        }

        Hashtable styleAttributes;
        Hashtable tagAttributes;
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Only the margins, size and borders are cloned. The brush, both attribute tables and
            // the view state bag are assigned by reference, so the copy shares them with this
            // instance. Because the fields are set directly and the getters are bypassed, the
            // copy's Changed event is not hooked to these children, and the copy starts with view
            // state tracking off.
            return new ButtonsStyle()
            {
                _buttonFillBrush = this._buttonFillBrush,
                _margins = (Thickness)this.Margins.Clone(),
                _size = (ElementSize)this.Size.Clone(),
                borders = (CssBorderStyle)this.Borders.Clone(),
                tagAttributes = this.tagAttributes,
                styleAttributes = this.styleAttributes,
                viewState = this.viewState
            };
        }

        #endregion
    }
}
