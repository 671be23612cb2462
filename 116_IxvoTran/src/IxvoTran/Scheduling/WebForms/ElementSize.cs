using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IxvoTran.Scheduling.WebForms
{
    [
    ParseChildren(true),
    PersistChildren(false),
    TypeConverter(typeof(ExpandableObjectConverter))
    ]
    public class ElementSize : IStateManager, ICloneable
    {
        private StateBag _viewState;
        private bool _tracking;
        private EventHandler changed;

        public ElementSize()
        {
        }

        /// <summary>
        /// Gets or sets the height of the element.
        /// </summary>
        /// <value>The height of the element.</value>
        [
        NotifyParentProperty(true),
        DefaultValue(typeof(Unit), "")
        ]
        public Unit Height
        {
            // An absent entry reads as Unit.Empty, so an unset height and a height cleared with -1
            // look the same to callers.
            get { return ViewState["Height"] == null ? Unit.Empty : (Unit)ViewState["Height"]; }
            set
            {
                //blocks negative values for length parameters
                if (value.Value != -1d && value.Value < 0)
                {
                    // -1 is let through as a reset value, so only other negatives are rejected
                    // here.
                    throw new ArgumentException("Length parameter \"" + value.ToString() + "\" out of range. It must be non negative value.", "value");
                }
                // Assigning -1 removes the stored height and raises no Changed event, so listeners
                // are not told about a reset.
                if (value.Value == -1d)
                {
                    ViewState["Height"] = null;
                }
                else
                {
                    ViewState["Height"] = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the element.
        /// </summary>
        /// <value>The width of the element.</value>
        [
        NotifyParentProperty(true),
        DefaultValue(typeof(Unit), "")
        ]
        public Unit Width
        {
            // An absent entry reads as Unit.Empty, so an unset width and a width cleared with -1
            // look the same to callers.
            get { return ViewState["Width"] == null ? Unit.Empty : (Unit)ViewState["Width"]; }
            set
            {
                //blocks negative values for length parameters
                if (value.Value != -1d && value.Value < 0)
                {
                    // -1 is let through as a reset value, so only other negatives are rejected
                    // here.
                    throw new ArgumentException("Length parameter \"" + value.ToString() + "\" out of range. It must be non negative value.", "value");
                }
                // Assigning -1 removes the stored width and raises no Changed event, so listeners
                // are not told about a reset.
                if (value.Value == -1d)
                {
                    ViewState["Width"] = null;
                }
                else
                {
                    ViewState["Width"] = value;
                    OnChanged();
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal StateBag ViewState
        {
            get
            {
                // The bag is created on first use. If tracking has already started, it must track
                // too, or values set now would not be marked dirty and would be left out of the
                // saved state.
                if (_viewState == null)
                {
                    _viewState = new StateBag();
                    if (_tracking)
                    {
                        ((IStateManager)_viewState).TrackViewState();
                    }
                }
                return _viewState;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEmpty
        {
            get
            {
                // Empty only when neither dimension holds a non-empty unit.
                return !IsHeightSet && !IsWidthSet;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Width property has been set for this element size.
        /// </summary>
        /// <value><c>true</c> if the Width property has been set; 
        /// otherwise, <c>false</c>.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsWidthSet
        {
            get
            {
                return !this.Width.IsEmpty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Height property has been set for this element size.
        /// </summary>
        /// <value><c>true</c> if the Height property has been set; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsHeightSet
        {
            get
            {
                return !this.Height.IsEmpty;
            }
        }

        /// <summary>
        /// Sets the element's width in the output stream.
        /// </summary>
        /// <param name="writer">The System.Web.UI.HtmlTextWriter that represents the
        /// output stream to render HTML content on the client</param>
        internal void RenderWidth(HtmlTextWriter writer)
        {
            // An empty width adds no style, so the element keeps its default sizing.
            if (!Width.IsEmpty)
            {
                // AddStyleAttribute only queues the style for the next RenderBeginTag call on this
                // writer, so callers must render the tag afterwards.
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width,
                    Width.ToString());
            }
        }

        /// <summary>
        /// Sets the element's height in the output stream.
        /// </summary>
        /// <param name="writer">The System.Web.UI.HtmlTextWriter that represents the
        /// output stream to render HTML content on the client</param>
        internal void RenderHeight(HtmlTextWriter writer)
        {
            if (!Height.IsEmpty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height,
                    Height.ToString());
            }
        }

        internal void RenderSize(HtmlTextWriter writer)
        {
            RenderWidth(writer);
            RenderHeight(writer);
        }

        internal void RenderScaledWidth(HtmlTextWriter writer)
        {
            // The width is doubled but keeps its unit type. For example, 120px becomes 240px and
            // 40% becomes 80%.
            if (!Width.IsEmpty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width,
                    new Unit(Width.Value * 2, Width.Type).ToString());
            }
        }

        /// <summary>
        /// Only the width is scaled; the height is written unchanged.
        /// </summary>
        internal void RenderScaledSize(HtmlTextWriter writer)
        {
            RenderScaledWidth(writer);
            RenderHeight(writer);
        }

        public event EventHandler Changed
        {
            add { changed += value; }
            remove { changed -= value; }
        }

        /// <summary>
        /// The event is raised only after a non-negative value has been stored.
        /// </summary>
        private void OnChanged()
        {
            if (changed != null)
                changed(this, EventArgs.Empty);
        }

        #region IStateManager Members
        bool IStateManager.IsTrackingViewState
        {
            get { return _tracking; }
        }

        void IStateManager.LoadViewState(object state)
        {
            // A null state means nothing was saved, so the bag is not created just to load
            // nothing.
            if (state != null)
            {
                ((IStateManager)ViewState).LoadViewState(state);
            }
        }

        object IStateManager.SaveViewState()
        {
            // When the bag was never created, null is saved and the round trip stays empty.
            if (_viewState != null)
            {
                return ((IStateManager)_viewState).SaveViewState();
            }
            return null;
        }

        void IStateManager.TrackViewState()
        {
            // The flag is kept so that a bag created later starts tracking as well (see
            // ViewState).
            _tracking = true;

            if (_viewState != null)
            {
                ((IStateManager)_viewState).TrackViewState();
            }
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// Creates a new ElementSize that
        /// is a copy of the current ElementSize instance.
        /// </summary>
        /// <returns>A new ElementSize that
        /// is a copy of this instance.</returns>
        public object Clone()
        {
            // Values are copied through the setters, so they are checked again and raise Changed
            // on the copy. The copy has no subscribers yet, and tracking state is not carried
            // over.
            ElementSize dst = new ElementSize();

            dst.Height = this.Height;
            dst.Width = this.Width;

            return dst;
        }
        #endregion
    }
}
