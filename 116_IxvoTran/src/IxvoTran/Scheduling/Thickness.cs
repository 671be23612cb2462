/*
 * Holds four side widths plus a shared All width as ASP.NET Unit values, and renders them as
 * inline margin or padding style attributes, a JSON-style fragment or a string dictionary. The
 * GetLeft, GetRight, GetTop and GetBottom methods fall back to All when their side is empty. View
 * state works in a fixed order: TrackViewState snapshots the current values into a dictionary,
 * SaveViewState stores only the values that now differ from that snapshot in a lazily created
 * StateBag, and LoadViewState copies stored values back into the fields. Every public setter turns
 * a negative value into Unit.Empty and raises Changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using System.Web.UI.Design.WebControls;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Security.Permissions;
using System.Web;

namespace IxvoTran.Scheduling
{
    ///<summary>Describes the thickness of a frame around a rectangle. Four double values describe the Left, Top, Right, and Bottom sides of the rectangle, respectively. </summary>
    [Description("Describes the thickness of a frame around a rectangle. Four double values describe the Left, Top, Right, and Bottom sides of the rectangle, respectively. ")]
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [PersistChildren(false)]
    [ParseChildren(true)]
    public class Thickness : IStateManager, ICloneable
    {
        /// <summary>
        /// Snapshot of the five values taken when tracking starts, keyed by the same strings the
        /// StateBag uses. It stays null until TrackViewState runs, and CheckDirtyView skips all
        /// work while it is null.
        /// </summary>
        private Dictionary<string, object> thicknessProp;
        /// <summary>
        /// Created only on first use through PropertiesState, so SaveViewState returns null when
        /// nothing has ever touched it.
        /// </summary>
        private StateBag viewState;
        /// <summary>
        /// Set by TrackViewState and never cleared here. PropertiesState reads it so that a bag
        /// created after tracking began also tracks.
        /// </summary>
        private bool isTrackingViewState;

        /// <summary>
        /// Unit.Empty means not set. All is a fallback for any side that is empty, and it takes
        /// part in rendering and in the Get methods but not in Equals.
        /// </summary>
        private Unit _allThickness = Unit.Empty;
        private Unit _left = Unit.Empty;
        private Unit _right = Unit.Empty;
        private Unit _top = Unit.Empty;
        private Unit _bottom = Unit.Empty;

        ///<summary>Thickness class constructor</summary>
        public Thickness()
        { }

        #region Private

        //Save the state of the thickness property
        private void SaveState()
        {
            // Creates the snapshot on the first call. Later calls only overwrite entries whose
            // values changed, so all five keys exist after any call.
            if (thicknessProp == null)
                thicknessProp = new Dictionary<string, object>();

            // Each block adds the key if it is missing and otherwise refreshes the stored value.
            // This keeps every key that CheckDirtyView reads present.
            if (!thicknessProp.ContainsKey("alltickness"))
                thicknessProp.Add("alltickness", _allThickness);
            else if ((Unit)thicknessProp["alltickness"] != _allThickness)
                thicknessProp["alltickness"] = _allThickness;

            if (!thicknessProp.ContainsKey("bottom"))
                thicknessProp.Add("bottom", _bottom);
            else if ((Unit)thicknessProp["bottom"] != _bottom)
                thicknessProp["bottom"] = _bottom;

            if (!thicknessProp.ContainsKey("left"))
                thicknessProp.Add("left", _left);
            else if ((Unit)thicknessProp["left"] != _left)
                thicknessProp["left"] = _left;

            if (!thicknessProp.ContainsKey("right"))
                thicknessProp.Add("right", _right);
            else if ((Unit)thicknessProp["right"] != _right)
                thicknessProp["right"] = _right;

            if (!thicknessProp.ContainsKey("top"))
                thicknessProp.Add("top", _top);
            else if ((Unit)thicknessProp["top"] != _top)
                thicknessProp["top"] = _top;
        }
        //Checks for the changes in the viewstate
        //if there are some changes than store them in the memory
        private void CheckDirtyView()
        {
            // Without a snapshot there is nothing to compare against, so the bag keeps whatever it
            // already holds.
            if (thicknessProp == null)
                return;

            // A value that differs from the snapshot goes into the bag, and a value that matches
            // it is removed. For example, with a snapshot Left of 5px, setting Left to 8px stores
            // 8px, and setting it back to 5px removes the entry, so only real changes are
            // persisted.
            if ((Unit)thicknessProp["alltickness"] != _allThickness)
                PropertiesState["alltickness"] = _allThickness;
            else
                PropertiesState.Remove("alltickness");

            if ((Unit)thicknessProp["bottom"] != _bottom)
                PropertiesState["bottom"] = _bottom;
            else
                PropertiesState.Remove("bottom");

            if ((Unit)thicknessProp["left"] != _left)
                PropertiesState["left"] = _left;
            else
                PropertiesState.Remove("left");

            if ((Unit)thicknessProp["right"] != _right)
                PropertiesState["right"] = _right;
            else
                PropertiesState.Remove("right");

            if ((Unit)thicknessProp["top"] != _top)
                PropertiesState["top"] = _top;
            else
                PropertiesState.Remove("top");
        }
        //Load existing thickness
        private void LoadLastState()
        {
            // StateBag returns null for a missing key, so only the values that were saved as
            // changed overwrite the fields. The others keep their current values.
            if (PropertiesState["alltickness"] != null)
                _allThickness = ((Unit)PropertiesState["alltickness"]);

            if (PropertiesState["bottom"] != null)
                _bottom = ((Unit)PropertiesState["bottom"]);

            if (PropertiesState["left"] != null)
                _left = ((Unit)PropertiesState["left"]);

            if (PropertiesState["right"] != null)
                _right = ((Unit)PropertiesState["right"]);

            if (PropertiesState["top"] != null)
                _top = ((Unit)PropertiesState["top"]);
        }

        //To remember the existing property while the state is changed
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private StateBag PropertiesState
        {
            // Lazy creation keeps a Thickness that is never changed from allocating a StateBag.
            // The false argument makes key lookups case-sensitive.
            get
            {
                //If the state is null we will create it
                if (viewState == null)
                {
                    // StateBag marks entries dirty for saving only while it tracks. A bag created
                    // after TrackViewState must therefore start tracking at once, or values
                    // written by CheckDirtyView would not be saved.
                    viewState = new StateBag(false);
                    //Start tracking the new state if the thickness is already tracking
                    if (isTrackingViewState)
                        ((IStateManager)viewState).TrackViewState();
                }
                return viewState;
            }
        }
        /// <summary>
        /// Reports the flag set by TrackViewState. No method shown here clears it.
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return isTrackingViewState;
            }
        }

        /// <summary>
        /// A null saved state leaves the fields untouched. Otherwise the bag is filled first and
        /// then copied into the fields, and that order matters because LoadLastState reads from the
        /// bag.
        /// </summary>
        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                //Load the current state 
                ((IStateManager)PropertiesState).LoadViewState(savedState);
                LoadLastState();
            }
        }

        /// <summary>
        /// Refreshes the bag from the differences against the snapshot before saving, so changes
        /// made after TrackViewState reach the saved state.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            CheckDirtyView();

            if (viewState != null)
                //Save the current state in the view state
                return ((IStateManager)viewState).SaveViewState();
            else
                return null;
        }

        /// <summary>
        /// Taking the snapshot here fixes the baseline for later comparisons. Values loaded or set
        /// before this call count as unchanged unless they change again.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            isTrackingViewState = true;

            SaveState();

            //Track state if changed
            if (viewState != null)
                ((IStateManager)viewState).TrackViewState();
        }
        #endregion

        #region Public properties
        /// <summary>Specifies all thickness values. </summary>
        [Description("Specifies all thickness values.")]
        [DefaultValue(typeof(Unit), "")]
        [NotifyParentProperty(true)]
        public virtual Unit All
        {
            // A negative value such as -3px is stored as Unit.Empty, while 0 is kept. Changed
            // fires on every assignment, even when the value is the same.
            get { return _allThickness; }
            set
            {
                if (value.Value < 0)
                    _allThickness = Unit.Empty;
                else
                    _allThickness = value;

                OnPropertyChanged();
            }
        }
        /// <summary>Gets or sets the width, in Unit(s), of the left side of the bounding rectangle.</summary>
        [Description("The width, in Unit(s), of the left side of the bounding rectangle.")]
        [DefaultValue(typeof(Unit), "")]
        [NotifyParentProperty(true)]
        public virtual Unit Left
        {
            // Like All, a negative width becomes Unit.Empty and Changed fires on every set.
            get { return _left; }
            set
            {
                if (value.Value < 0)
                    _left = Unit.Empty;
                else
                    _left = value;

                OnPropertyChanged();
            }
        }
        /// <summary>Gets or sets the width, in Unit(s), of the right side of the bounding rectangle. </summary>
        [Description("The width, in Unit(s), of the right side of the bounding rectangle.")]
        [DefaultValue(typeof(Unit), "")]
        [NotifyParentProperty(true)]
        public virtual Unit Right
        {
            // Follows the same negative-to-empty rule and raises Changed on every set.
            get { return _right; }
            set
            {
                if (value.Value < 0)
                    _right = Unit.Empty;
                else
                    _right = value;

                OnPropertyChanged();
            }
        }
        /// <summary>Gets or sets the width, in Unit(s), of the upper side of the bounding rectangle. </summary>
        [Description("The width, in Unit(s), of the upper side of the bounding rectangle.")]
        [DefaultValue(typeof(Unit), "")]
        [NotifyParentProperty(true)]
        public virtual Unit Top
        {
            // Follows the same negative-to-empty rule and raises Changed on every set.
            get { return _top; }
            set
            {
                if (value.Value < 0)
                    _top = Unit.Empty;
                else
                    _top = value;

                OnPropertyChanged();
            }
        }
        /// <summary>Gets or sets the width, in Unit(s), of the lower side of the bounding rectangle. </summary>
        [Description("Gets or sets the width, in Unit(s), of the lower side of the bounding rectangle.")]
        [DefaultValue(typeof(Unit), "")]
        [NotifyParentProperty(true)]
        public virtual Unit Bottom
        {
            // Follows the same negative-to-empty rule and raises Changed on every set.
            get { return _bottom; }
            set
            {
                if (value.Value < 0)
                    _bottom = Unit.Empty;
                else
                    _bottom = value;

                OnPropertyChanged();
            }
        }

        /// <summary>Checks if the Bottom property is set. </summary>
        [Description("Checks if the Bottom property is set.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsBottomSet
        {
            // These flags test only the raw property. An empty Bottom reports false even when All
            // would supply a value to GetBottom.
            get { return !Bottom.IsEmpty; }
        }
        /// <summary>Checks if the Top property is set. </summary>
        [Description("Checks if the Top property is set.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsTopSet
        {
            get { return !Top.IsEmpty; }
        }
        /// <summary>Checks if the Right property is set. </summary>
        [Description("Checks if the Right property is set.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsRightSet
        {
            get { return !Right.IsEmpty; }
        }
        /// <summary>Checks if the Left property is set. </summary>
        [Description("Checks if the Left property is set.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsLeftSet
        {
            get { return !Left.IsEmpty; }
        }
        /// <summary>Checks if the All property is set. </summary>
        [Description("Checks if the All property is set.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsAllThicknessSet
        {
            get { return !All.IsEmpty; }
        }
        #endregion

        #region Internal methods
        /// <summary>Add Thickness object as margin style to the render. </summary>
        [Description("Add Thickness object as margin style to the render.")]
        internal virtual void AddMarginStyle(HtmlTextWriter writer)
        {
            // Four equal, non-empty sides become one margin shorthand, and this check comes before
            // All. For example, sides all 5px with All set to 10px render margin:5px.
            if (!Left.IsEmpty && Left.Equals(Right) && Left.Equals(Top) && Left.Equals(Bottom))
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Margin, Left.ToString());
            }
            else if (!_allThickness.IsEmpty)
            {
                // When the sides are not all equal but All is set, only All is written and the
                // individual sides are ignored. For example, Left=5px with All=10px renders
                // margin:10px.
                writer.AddStyleAttribute(HtmlTextWriterStyle.Margin, _allThickness.ToString());
            }
            else
            {
                // This branch runs only when All is empty. Each non-empty side writes its own
                // margin attribute, and empty sides write nothing.
                if (!Bottom.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.MarginBottom, Bottom.ToString());
                }
                else if(!_allThickness.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.MarginBottom, _allThickness.ToString());
                }
                if (!Left.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.MarginLeft, Left.ToString());
                }
                else if (!_allThickness.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.MarginLeft, _allThickness.ToString());
                }
                if (!Right.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.MarginRight, Right.ToString());
                }
                else if (!_allThickness.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.MarginRight, _allThickness.ToString());
                }
                if (!Top.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.MarginTop, Top.ToString());
                }
                else if (!_allThickness.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.MarginTop, _allThickness.ToString());
                }
            }
        }
        /// <summary>Add Thickness object as padding style to the render. </summary>
        [Description("Add Thickness object as padding style to the render.")]
        internal virtual void AddPaddingStyle(HtmlTextWriter writer)
        {
            // Uses the same precedence as AddMarginStyle with padding attributes: four equal sides
            // first, then All alone, then the individual non-empty sides.
            if (!Left.IsEmpty && Left.Equals(Right) && Left.Equals(Top) && Left.Equals(Bottom))
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, Left.ToString());
            }
            else if (!All.IsEmpty)
            {
                // All wins over unequal sides here. For example, Top=2px and All=6px render
                // padding:6px.
                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, All.ToString());
            }
            else
            {
                // This branch is reached only with All empty, so each side appears only when it
                // has its own value.
                if (!Bottom.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingBottom, Bottom.ToString());
                }
                else if (!All.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingBottom, All.ToString());
                }
                if (!Left.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingLeft, Left.ToString());
                }
                else if (!All.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingLeft, All.ToString());
                }
                if (!Right.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingRight, Right.ToString());
                }
                else if (!All.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingRight, All.ToString());
                }
                if (!Top.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingTop, Top.ToString());
                }
                else if (!All.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingTop, All.ToString());
                }
            }
        }
        /// <summary>Set Thickness property to default values. </summary>
        [Description("Set Thickness property to default values.")]
        public void SetToDefault()
        {
            // Clears only the four sides and leaves All in place. Each assignment goes through its
            // setter, so Changed fires four times.
            Bottom = Unit.Empty;
            Left = Unit.Empty;
            Right = Unit.Empty;
            Top = Unit.Empty;
        }
        /// <summary>Copies the values of the specified Thickness to the respective properties of the current Thickness. </summary>
        [Description("Copies the values of the specified Thickness to the respective properties of the current Thickness.")]
        public void CopyFrom(Thickness value)
        {
            // A null source leaves this instance unchanged. Otherwise all five values pass through
            // the setters, so negative values become empty and Changed fires five times.
            if (value == null)
                return;

            All = value.All;
            Bottom = value.Bottom;
            Left = value.Left;
            Right = value.Right;
            Top = value.Top;
        }

        ///<summary>Checks whether two objects are equal</summary>
        ///<param name="obj">The tested object</param>
        ///<returns>True if the objects are equal, false otherwise</returns>
        public override bool Equals(object obj)
        {
            // Compares only the four sides and ignores All. Two instances whose All values differ
            // are equal when their sides match.
            Thickness th = obj as Thickness;

            if (th != null &&
                Left == th.Left &&
                Right == th.Right &&
                Top == th.Top &&
                Bottom == th.Bottom)
                return true;
            else
                return false;
        }
        ///<summary>Computes the object hash code</summary>
        public override int GetHashCode()
        {
            // XOR of the four sides; All is left out, matching Equals.
            return Bottom.GetHashCode() ^
                   Left.GetHashCode() ^
                   Right.GetHashCode() ^
                   Top.GetHashCode();
        }
        #endregion

        #region Event Handlers
        ///<summary>Raised when a property of the Thickness class has changed.</summary>
        [Description("Raised when a property of the Thickness class has changed.")]
        public event EventHandler Changed;

        //To invoke the Thickness Changed event
        [Description("Fires the Changed external event. ")]
        private void OnPropertyChanged()
        {
            // Handlers run synchronously on the setter's thread, after the field has been updated.
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
        #endregion

        #region Methods

        ///<summary>Returns the thickness object left border</summary>
        public string GetLeft()
        {
            // The side value comes first, then All, then an empty string. For example, Left empty
            // with All=4px returns "4px".
            if (!_left.IsEmpty)
                return _left.ToString();
            else if (!_allThickness.IsEmpty)
                return _allThickness.ToString();
            else
                return "";
        }
        ///<summary>Returns the thickness object right border</summary>
        public string GetRight()
        {
            if (!_right.IsEmpty)
                return _right.ToString();
            else if (!_allThickness.IsEmpty)
                return _allThickness.ToString();
            else
                return "";
        }
        ///<summary>Returns the thickness object top border</summary>
        public string GetTop()
        {
            if (!_top.IsEmpty)
                return _top.ToString();
            else if (!_allThickness.IsEmpty)
                return _allThickness.ToString();
            else
                return "";
        }
        ///<summary>Returns the thickness object bottom border</summary>
        public string GetBottom()
        {
            if (!_bottom.IsEmpty)
                return _bottom.ToString();
            else if (!_allThickness.IsEmpty)
                return _allThickness.ToString();
            else
                return "";
        }

        ///<summary>Returns the thickness object as json string</summary>
        public string GetAsJsonString()
        {
            // Builds comma-separated name/value pairs without enclosing braces, so a caller can
            // embed them in a larger object. Each value comes from a Get method and so falls back
            // to All. For example, Top=2px and All=4px give
            // "Top":"2px","Left":"4px","Right":"4px","Bottom":"4px".
            StringBuilder sb = new StringBuilder();
            sb.Append("\"Top\":\"");
            sb.Append(this.GetTop());
            sb.Append("\",");
            sb.Append("\"Left\":\"");
            sb.Append(this.GetLeft());
            sb.Append("\",");
            sb.Append("\"Right\":\"");
            sb.Append(this.GetRight());
            sb.Append("\",");
            sb.Append("\"Bottom\":\"");
            sb.Append(this.GetBottom());
            sb.Append("\"");
            return sb.ToString();
        }

        ///<summary>Returns the thickness properties</summary>
        public IDictionary<string, object> GetProperties()
        {
            // Stores the raw values as strings under lower-case keys, with no fallback to All. It
            // is the counterpart of SetProperties, which reads the same five keys.
            Dictionary<string, object> diction = new Dictionary<string, object>();

            diction.Add("all", this.All.ToString());
            diction.Add("left", this.Left.ToString());
            diction.Add("right", this.Right.ToString());
            diction.Add("top", this.Top.ToString());
            diction.Add("bottom", this.Bottom.ToString());

            return diction;
        }

        ///<summary>Sets the thickness properties</summary>
        ///<param name="diction">Dictionary containing a thickness properties</param>
        public void SetProperties(IDictionary<string, object> diction)
        {
            // A null dictionary is ignored. All five keys must be present, because a plain
            // Dictionary indexer throws for a missing key. A null value is converted as an empty
            // string.
            if (diction != null)
            {
                UnitConverter uc = new UnitConverter();
                // Each string is parsed by UnitConverter and passed through the setter, so a
                // parsed negative width becomes empty and Changed fires once per key.
                this.All = (Unit)uc.ConvertFromString(diction["all"] != null ? diction["all"].ToString() : string.Empty);
                this.Left = (Unit)uc.ConvertFromString(diction["left"] != null ? diction["left"].ToString() : string.Empty);
                this.Right = (Unit)uc.ConvertFromString(diction["right"] != null ? diction["right"].ToString() : string.Empty);
                this.Top = (Unit)uc.ConvertFromString(diction["top"] != null ? diction["top"].ToString() : string.Empty);
                this.Bottom = (Unit)uc.ConvertFromString(diction["bottom"] != null ? diction["bottom"].ToString() : string.Empty);
            }
        }
        #endregion

        #region Designer Support Functions
        /// <summary>
        /// Reading PropertiesState creates the bag if it does not exist yet. Any stored changed
        /// value, or any non-empty value, makes the object worth serializing.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return (PropertiesState.Count > 0 || ShouldSerializeAll() || ShouldSerializeLeft() || ShouldSerializeRight() || ShouldSerializeTop() || ShouldSerializeBottom());
        }

        /// <summary>
        /// Returns true whenever All holds a value, whether or not any side is set.
        /// </summary>
        private bool ShouldSerializeAll()
        {
            return (!All.IsEmpty);
        }

        /// <summary>
        /// Returns true whenever Left holds its own value, whether or not All is set.
        /// </summary>
        private bool ShouldSerializeLeft()
        {
            return (!Left.IsEmpty);
        }

        /// <summary>
        /// Returns true whenever Right holds its own value, whether or not All is set.
        /// </summary>
        private bool ShouldSerializeRight()
        {
            return (!Right.IsEmpty);
        }

        /// <summary>
        /// Returns true whenever Top holds its own value, whether or not All is set.
        /// </summary>
        private bool ShouldSerializeTop()
        {
            return (!Top.IsEmpty);
        }

        /// <summary>
        /// Returns true whenever Bottom holds its own value, whether or not All is set.
        /// </summary>
        private bool ShouldSerializeBottom()
        {
            return (!Bottom.IsEmpty);
        }

        /// <summary>
        /// Clears the stored changes first and then empties all five values through the setters,
        /// which raises Changed five times. The snapshot dictionary is not cleared.
        /// </summary>
        internal void Reset()
        {
            // This empties the bag, so SaveViewState writes only the values that differ from the
            // snapshot once this reset is done.
            PropertiesState.Clear();
            ResetAll();
            ResetLeft();
            ResetRight();
            ResetTop();
            ResetBottom();
        }

        /// <summary>
        /// Going through the All setter means Changed fires even if All was already empty.
        /// </summary>
        private void ResetAll()
        {
            All = Unit.Empty;
        }

        /// <summary>
        /// Going through the Left setter means Changed fires even if Left was already empty.
        /// </summary>
        private void ResetLeft()
        {
            Left = Unit.Empty;
        }

        /// <summary>
        /// Going through the Right setter means Changed fires even if Right was already empty.
        /// </summary>
        private void ResetRight()
        {
            Right = Unit.Empty;
        }

        /// <summary>
        /// Going through the Top setter means Changed fires even if Top was already empty.
        /// </summary>
        private void ResetTop()
        {
            Top = Unit.Empty;
        }

        /// <summary>
        /// Going through the Bottom setter means Changed fires even if Bottom was already empty.
        /// </summary>
        private void ResetBottom()
        {
            Bottom = Unit.Empty;
        }
        #endregion

        /// <summary>
        /// Creates a new System.Object that is a copy of the current instance.
        /// </summary>
        /// <returns>A copy of this instance of System.Object.</returns>

        public object Clone()
        {
            //Copy with its own state snapshot
            return new Thickness()
            {
                _allThickness = _allThickness,
                _bottom = _bottom,
                _left = _left,
                _right = _right,
                _top = _top,
                thicknessProp = thicknessProp != null ? new Dictionary<string, object>(thicknessProp) : null,
                isTrackingViewState = isTrackingViewState
            };
        }
    }
}
