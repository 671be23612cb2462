/*
 * Stores CSS background settings (attachment, color, image, repeat and an X/Y position) in a
 * StateBag that is created on first use, and turns them into inline style attributes, a
 * shorthand-style string, a JSON string or a dictionary. The dictionary form can be read back
 * through SetProperties. Each setter either stores its value or removes the key when given the
 * default, then raises Changed. Because of this, an unset property reads as its default, and
 * ShouldSerialize and IsEmpty can tell whether anything is set. Through IStateManager the values
 * are saved and restored with the owner's view state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Sets or retrieves up to five separate background properties of the object.
    /// </summary>
    [ParseChildren( true )]
    [PersistChildren( false )]
    [TypeConverter( typeof( ExpandableObjectConverter ) )]
    [Description( "Sets or retrieves up to five separate background properties of the object." )]
    public class CssBackground : IStateManager
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the class <see cref="IxvoTran.Scheduling.CssBackground" />.
        /// </summary>
        public CssBackground()
        {
        }

        #endregion

        #region Style
        /// <summary>
        /// Adds HTML attributes and styles that need to be rendered to the specified System.Web.UI.HtmlTextWriter.
        /// This method is primarily used by control developers.
        /// </summary>
        /// <param name="writer"></param>
        [Description( "Adds HTML attributes and styles that need to be rendered to the specified System.Web.UI.HtmlTextWriter. This method is primarily used by control developers." )]
        internal virtual void AddAttributesToRender( HtmlTextWriter writer )
        {            
            // Color is written first. When Image is the literal "none" (compared after Trim and
            // ToLower, so " None " also matches), "!important" is appended to the HTML color. Any
            // other image, or no image, writes the plain color from ColorTranslator.ToHtml.
            if ( ! Color.IsEmpty )
            {
				if ( !string.IsNullOrEmpty( Image ) )
				{
					if ( Image.Trim().ToLower() == "none" )
						writer.AddStyleAttribute(
							HtmlTextWriterStyle.BackgroundColor,
							System.Drawing.ColorTranslator.ToHtml( Color ) + "!important" );
					else
						writer.AddStyleAttribute(
							HtmlTextWriterStyle.BackgroundColor,
							System.Drawing.ColorTranslator.ToHtml( Color ) );
				}
				else
					writer.AddStyleAttribute(
						HtmlTextWriterStyle.BackgroundColor,
						System.Drawing.ColorTranslator.ToHtml( Color ) );
            }

            // None is the unset value and writes nothing; other values are the enum name
            // lowercased, e.g. Fixed becomes "fixed".
            if ( Attachment != BackgroundAttachment.None )
            {
                writer.AddStyleAttribute( "background-attachment", Attachment.ToString().ToLower() );
            }

			// The image text is written exactly as stored, without any url() wrapping. A value of
			// "none" in any case or spacing is skipped here, because it only changes how the color
			// is written above.
			if ( !string.IsNullOrEmpty( Image ) )
			{
                if (Image.Trim().ToLower() != "none")
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, Image);
                }
            }

            // Both coordinates give "X Y". Only X gives X alone. Only Y gives Y preceded by a
            // space. For example PositionX "10px" with an empty PositionY writes "10px", while
            // PositionY "top" alone writes " top".
            if ( ! string.IsNullOrEmpty( PositionX ) || ! string.IsNullOrEmpty( PositionY ) )
            {
                if ( ! string.IsNullOrEmpty( PositionX ) && ! string.IsNullOrEmpty( PositionY ) )
                {
                    writer.AddStyleAttribute( "background-position", PositionX + " " + PositionY );
                }
                else if ( ! string.IsNullOrEmpty( PositionX ) )
                {
                    writer.AddStyleAttribute( "background-position", PositionX );
                }
                else if ( ! string.IsNullOrEmpty( PositionY ) )
                {
                    writer.AddStyleAttribute( "background-position", " " + PositionY );
                }
            }

            // Maps the enum to its CSS keyword; None matches no case, so an unset Repeat writes no
            // background-repeat attribute.
            switch ( Repeat )
            {
                case BackgroundRepeat.Repeat:
                    writer.AddStyleAttribute( "background-repeat", "repeat" );
                    break;
                case BackgroundRepeat.NoRepeat:
                    writer.AddStyleAttribute( "background-repeat", "no-repeat" );
                    break;
                case BackgroundRepeat.RepeatX:
                    writer.AddStyleAttribute( "background-repeat", "repeat-x" );
                    break;
                case BackgroundRepeat.RepeatY:
                    writer.AddStyleAttribute( "background-repeat", "repeat-y" );
                    break;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised when the properties changed.
        /// </summary>
        [Description( "Raised when the properties changed." )]
        public event EventHandler Changed;
        /// <summary>
        /// Called by every setter even when the value is unchanged or a key that is already absent
        /// is removed, so listeners may receive events for no real change.
        /// </summary>
        private void OnChanged()
        {
            if ( Changed != null ) Changed( this, EventArgs.Empty );
        }
        #endregion

        #region Properties

        /// <summary>
        /// Specifies how the background image is attached to the object within the document.
        /// </summary>
        [Description( "Specifies how the background image is attached to the object within the document." )]
        [DefaultValue( BackgroundAttachment.None )]
        [NotifyParentProperty( true )]
        public BackgroundAttachment Attachment
        {
            get
            {
                // Reading ViewState creates the bag on first access; a missing key means the
                // property was never set or was reset, and reads as None.
                object o = ViewState["Attachment"];
                return ( ( o == null ) ? BackgroundAttachment.None : ( BackgroundAttachment )o );
            }
            set
            {
				// Removing the key instead of storing None keeps unset properties out of saved
				// view state and lets ShouldSerializeAttachment and IsEmpty report them as unset.
				if ( value == BackgroundAttachment.None )
				{
                    ViewState.Remove( "Attachment" );
                    OnChanged();
                }
                else
                {
                    ViewState["Attachment"] = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// The background color of the object.
        /// </summary>
		[Description( "The background color of the object." )]
        [NotifyParentProperty( true )]
        [TypeConverter( typeof( WebColorConverter ) )]
        [DefaultValue( typeof( Color ), "" )]
		public Color Color
        {
            get
            {
                // A missing key reads as Color.Empty, the value the setter treats as "no color".
                object o = ViewState["Color"];
                return ( ( o == null ) ? System.Drawing.Color.Empty : ( Color )o );
            }
            set
            {
				// An empty color clears the key, so ShouldSerializeColor becomes false and no
				// background-color is rendered.
				if ( value.IsEmpty )
				{
                    ViewState.Remove( "Color" );
                    OnChanged();
                }
                else
                {
                    ViewState["Color"] = value;
                    OnChanged();
                }

            }
        }

        /// <summary>
        /// The background image of the object.
        /// </summary>
		[Description( "The background image of the object." )]
        [UrlProperty]
        [Editor( typeof( System.Web.UI.Design.UrlEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string Image
        {
            get
            {
                // Returns string.Empty rather than null when unset, so callers can test with
                // IsNullOrEmpty or compare directly.
                object o = ViewState["Image"];
                return ( ( o == null ) ? string.Empty : o.ToString() );
            }
            set
            {
				// Both null and empty clear the key, while whitespace-only text is stored as
				// given.
				if ( string.IsNullOrEmpty( value ) )
				{
                    ViewState.Remove( "Image" );
                    OnChanged();
                }
                else
                {
                    ViewState["Image"] = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Specifies the repeat style of the background image.
        /// </summary>
        [Description( "Specifies the repeat style of the background image." )]
        [DefaultValue( BackgroundRepeat.None )]
        [NotifyParentProperty( true )]
        public BackgroundRepeat Repeat
        {
            get
            {
                // A missing key reads as None, which renders no repeat style and serializes as "".
                object o = ViewState["Repeat"];
                return ( ( o == null ) ? BackgroundRepeat.None : ( BackgroundRepeat )o );
            }
            set
            {
				if ( value == BackgroundRepeat.None )
				{
                    ViewState.Remove( "Repeat" );
                    OnChanged();
                }
                else
                {
                    ViewState["Repeat"] = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// The X-coordinate of the CSS background-position property.
        /// </summary>
        [Description( "The X-coordinate of the CSS background-position property." )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string PositionX
        {
            get
            {
                // Free text stored verbatim, e.g. "10px", "50%" or "left"; no validation is done
                // here.
                object o = ViewState["PositionX"];
                return ( ( o == null ) ? string.Empty : o.ToString() );
            }
            set
            {
				// Null or empty clears the key, so the position is then rendered from PositionY
				// alone or not at all.
				if ( string.IsNullOrEmpty( value ) )
				{
                    ViewState.Remove( "PositionX" );
                    OnChanged();
                }
                else
                {
                    ViewState["PositionX"] = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// The Y-coordinate of the CSS background-position property.
        /// </summary>
        [Description( "The Y-coordinate of the CSS background-position property." )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string PositionY
        {
            get
            {
                // Same storage rule as PositionX; the two coordinates are kept independently and
                // only combined when rendered.
                object o = ViewState["PositionY"];
                return ( ( o == null ) ? string.Empty : o.ToString() );
            }
            set
            {
				if ( string.IsNullOrEmpty( value ) )
				{
                    ViewState.Remove( "PositionY" );
                    OnChanged();
                }
                else
                {
                    ViewState["PositionY"] = value;
                    OnChanged();
                }
            }
        }

		/// <summary>
		/// Gets a value indicating whether the properties should be serialized at design time.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool IsEmpty
        {
            // True only when none of the six properties holds a non-default value.
            get
            {
                return ! ShouldSerialize();
            }
        }

        #endregion

        #region Serialize
        /// <summary>
        /// Returns true as soon as any one property is set; the order of checks only affects which
        /// check short-circuits first.
        /// </summary>
        internal bool ShouldSerialize()
        {
            if ( ShouldSerializeAttachment() ) return true;
            if ( ShouldSerializeColor() ) return true;
            if ( ShouldSerializeImage() ) return true;
            if ( ShouldSerializeRepeat() ) return true;
            if ( ShouldSerializePositionX() ) return true;
            if ( ShouldSerializePositionY() ) return true;
            return false;
        }

        private bool ShouldSerializeAttachment()
        {
            // True for any Attachment value other than the enum's zero value.
            return ( Attachment == 0 ) ? false : true;
        }

        private bool ShouldSerializeColor()
        {
            return ! Color.IsEmpty;
        }

        private bool ShouldSerializeImage()
        {
            return ! string.IsNullOrEmpty( Image );
        }

        private bool ShouldSerializeRepeat()
        {
            // True for any Repeat value other than the enum's zero value.
            return ( Repeat == 0 ) ? false : true;
        }

        private bool ShouldSerializePositionX()
        {
            return ! string.IsNullOrEmpty( PositionX );
        }

        private bool ShouldSerializePositionY()
        {
            return ! string.IsNullOrEmpty( PositionY );
        }

        /// <summary>
        /// Each reset goes through its property setter, so every key is removed and Changed is
        /// raised once per property, six times in all.
        /// </summary>
        internal void Reset()
        {
            ResetAttachment();
            ResetColor();
            ResetImage();
            ResetRepeat();
            ResetPositionX();
            ResetPositionY();
        }

        private void ResetAttachment()
        {
            Attachment = BackgroundAttachment.None;
        }

        private void ResetColor()
        {
            Color = System.Drawing.Color.Empty;
        }

        private void ResetImage()
        {
            Image = string.Empty;
        }

        private void ResetRepeat()
        {
            Repeat = BackgroundRepeat.None;
        }

        private void ResetPositionX()
        {
            PositionX = string.Empty;
        }

        private void ResetPositionY()
        {
            PositionY = string.Empty;
        }
        #endregion

		#region Load From Json
		/// <summary>
		/// The Get*Value methods give each property's CSS text, or "" when unset; ToJsonString and
		/// GetProperties both build on them.
		/// </summary>
		internal string GetAttachmentValue()
		{
			if ( Attachment != BackgroundAttachment.None )
			{
				// Produces the lowercased enum name, e.g. Scroll becomes "scroll", which
				// ParseAttachment maps back to the same value.
				return Attachment.ToString().ToLower();
			}

			return "";
		}

		internal string GetColorValue()
		{
			if ( ! Color.IsEmpty )
			{
				// Uses the same HTML form that SetProperties reads back with
				// ColorTranslator.FromHtml.
				return System.Drawing.ColorTranslator.ToHtml( Color );
			}

			return "";
		}

		internal string GetImageValue()
		{
			if ( ! string.IsNullOrEmpty( Image ) )
			{
				return Image;
			}

			return "";
		}

		internal string GetPositionXValue()
		{
			if ( !string.IsNullOrEmpty( PositionX ) )
			{
				return PositionX;
			}

			return "";
		}

		internal string GetPositionYValue()
		{
			if ( !string.IsNullOrEmpty( PositionY ) )
			{
				return PositionY;
			}

			return "";
		}

		/// <summary>
		/// Uses the same keyword mapping as AddAttributesToRender and ParseRepeat; None yields "".
		/// </summary>
		internal string GetRepeatValue()
		{
			string strResult = "";

			switch ( Repeat )
			{
				case BackgroundRepeat.Repeat:
					strResult = "repeat";
					break;
				case BackgroundRepeat.NoRepeat:
					strResult = "no-repeat";
					break;
				case BackgroundRepeat.RepeatX:
					strResult = "repeat-x";
					break;
				case BackgroundRepeat.RepeatY:
					strResult = "repeat-y";
					break;
			}

			return strResult;
		}

		/// <summary>
		/// Resets to None first, so text that matches no case (such as "" or "local") leaves the
		/// property unset. Matching is exact and case-sensitive, which is why SetProperties
		/// lowercases the text before calling this. A recognized value runs the setter twice,
		/// raising Changed twice.
		/// </summary>
		internal void ParseAttachment( string strAttachment )
		{
			Attachment = BackgroundAttachment.None;

			switch ( strAttachment )
			{
				case "fixed":
					Attachment = BackgroundAttachment.Fixed;
					break;

				case "scroll":
					Attachment = BackgroundAttachment.Scroll;
					break;
			}
		}

		/// <summary>
		/// Same pattern as ParseAttachment: reset to None, then set only on an exact lowercase
		/// keyword such as "repeat-x".
		/// </summary>
		internal void ParseRepeat( string strRepeat )
		{
			Repeat = BackgroundRepeat.None;

			switch ( strRepeat )
			{
				case "repeat":
					Repeat = BackgroundRepeat.Repeat;
					break;

				case "no-repeat":
					Repeat = BackgroundRepeat.NoRepeat;
					break;

				case "repeat-x":
					Repeat = BackgroundRepeat.RepeatX;
					break;

				case "repeat-y":
					Repeat = BackgroundRepeat.RepeatY;
					break;
			}
		}
		#endregion

		#region Json
		/// <summary>
		/// Gets the JSON representation of the CssBackground object.
		/// </summary>
		[Description( "Gets the JSON representation of the CssBackground object." )]
		public string ToJsonString()
		{
			// An object with nothing set yields "" rather than an empty JSON object. Otherwise all
			// six keys are always written, with unset ones as "", and values are placed verbatim
			// between quotes.
			if ( ! IsEmpty )
			{
				StringBuilder sb = new StringBuilder();

				sb.Append( "{" );
				sb.Append( "\"" + "Attachment" + "\":" );
				sb.Append( "\"" + GetAttachmentValue() + "\"," );
				sb.Append( "\"" + "Color" + "\":" );
				sb.Append( "\"" + GetColorValue() + "\"," );
				sb.Append( "\"" + "Image" + "\":" );
				sb.Append( "\"" + GetImageValue() + "\"," );
				sb.Append( "\"" + "PositionX" + "\":" );
				sb.Append( "\"" + GetPositionXValue() + "\"," );
				sb.Append( "\"" + "PositionY" + "\":" );
				sb.Append( "\"" + GetPositionYValue() + "\"," );
				sb.Append( "\"" + "Repeat" + "\":" );
				sb.Append( "\"" + GetRepeatValue() + "\"" );
				sb.Append( "}" );

				return sb.ToString();
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Creates a dicionary which represents the properties of a CssBackground JSON object.
		/// </summary>
		public System.Collections.Generic.IDictionary<string, object> GetProperties()
		{
			// Unlike ToJsonString, this always returns all six keys, even when every value is "".
			System.Collections.Generic.Dictionary<string, object> dict
				= new System.Collections.Generic.Dictionary<string, object>();

			dict.Add( "Attachment", GetAttachmentValue() );
			dict.Add( "Color", GetColorValue() );
			dict.Add( "Image", GetImageValue() );
			dict.Add( "PositionX", GetPositionXValue() );
			dict.Add( "PositionY", GetPositionYValue() );
			dict.Add( "Repeat", GetRepeatValue() );

			return dict;
		}

		/// <summary>
		/// Sets the CssBackground object with the specified dictionary.
		/// </summary>
		public void SetProperties( System.Collections.Generic.IDictionary<string, object> dictionary )
		{
			// A null dictionary leaves the current values untouched. Each key is read through the
			// indexer, so the dictionary needs all six keys, as GetProperties supplies them; a
			// missing key makes an IDictionary indexer throw.
			if ( null != dictionary )
			{
				// Attachment and Repeat text is lowercased before parsing, so "Fixed" or
				// "NO-REPEAT" are accepted. Image and position text is kept in its original case.
				ParseAttachment( dictionary["Attachment"] != null ? dictionary["Attachment"].ToString().ToLower() : string.Empty );
				// Reads the color in HTML form, matching what GetColorValue writes.
				Color = System.Drawing.ColorTranslator.FromHtml( dictionary["Color"] != null ? dictionary["Color"].ToString() : string.Empty );
				Image = dictionary["Image"] != null ? dictionary["Image"].ToString() : string.Empty;
				PositionX = dictionary["PositionX"] != null ? dictionary["PositionX"].ToString() : string.Empty;
				PositionY = dictionary["PositionY"] != null ? dictionary["PositionY"].ToString() : string.Empty;
				ParseRepeat( dictionary["Repeat"] != null ? dictionary["Repeat"].ToString().ToLower() : string.Empty );
			}
		}

		#endregion

        #region ObjectModel
        /// <summary>
        /// Returns a <see cref="String"/> that represents this instance. 
        /// </summary>
        public override string ToString()
        {
            // Builds a shorthand-like string in this order: color, image, repeat, attachment,
            // positions. For example, a color, Image "a.png", Repeat NoRepeat and positions
            // "left"/"top" give "<html color> url(a.png) no-repeat left top". With no color set,
            // the result starts with a space.
            StringBuilder builder = new StringBuilder();

            if ( !Color.IsEmpty )
            {
                builder.Append( System.Drawing.ColorTranslator.ToHtml( Color ) );
            }

            if ( !string.IsNullOrEmpty( Image ) )
            {
                // Here "none" is compared with ToLower but without Trim, and "!important" is
                // appended directly after the color. With no color it is the whole string.
                if ( Image.ToLower() == "none" )
                {
                    builder.Append( "!important" );
                }
                else
                {
                    builder.Append( " " );
                    builder.Append( "url(" );
                    builder.Append( Image );
                    builder.Append( ")" );
                }
            }

            switch ( Repeat )
            {
                case BackgroundRepeat.Repeat:
                    builder.Append( " repeat" );
                    break;
                case BackgroundRepeat.NoRepeat:
                    builder.Append( " no-repeat" );
                    break;
                case BackgroundRepeat.RepeatX:
                    builder.Append( " repeat-x" );
                    break;
                case BackgroundRepeat.RepeatY:
                    builder.Append( " repeat-y" );
                    break;
            }

            // Appended as the lowercased enum name, preceded by a space.
            if ( Attachment != BackgroundAttachment.None )
            {
                builder.Append( " " );
                builder.Append( Attachment.ToString().ToLower() );
            }

            // Unlike AddAttributesToRender, each coordinate here is preceded by a single space,
            // whether one or both are set.
            if ( ! string.IsNullOrEmpty( PositionX ) && ! string.IsNullOrEmpty( PositionY ) )
            {
                builder.Append( " " );
                builder.Append( PositionX );
                builder.Append( " " );
                builder.Append( PositionY );
            }
            else
            {
                if ( ! string.IsNullOrEmpty( PositionX ) )
                {
                    builder.Append( " " );
                    builder.Append( PositionX );
                }
                if ( ! string.IsNullOrEmpty( PositionY ) )
                {
                    builder.Append( " " );
                    builder.Append( PositionY );
                }
            }
            // An object with nothing set returns "".
            return builder.ToString();
        }

        #endregion

        #region IStateManager
        /// <summary>
        /// Set by TrackViewState and not cleared anywhere in this class; a bag created later is put
        /// into tracking mode straight away.
        /// </summary>
        private bool tracking;
        /// <summary>
        /// Stays null until the ViewState property is first read, whether by a getter or a setter,
        /// so a never-touched background saves null.
        /// </summary>
        private StateBag viewState;

        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        protected virtual StateBag ViewState
        {
            get
            {
                // A bag created after tracking has begun must start tracking at once, or changes
                // made to it would not be recorded as dirty.
                if ( viewState == null )
                {
                    viewState = new StateBag();
                    if ( tracking ) ( ( IStateManager )viewState ).TrackViewState();
                }
                return viewState;
            }
        }

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return tracking;
            }
        }

        /// <summary>
        /// Goes through the ViewState property so a bag is created if needed before loading; a null
        /// state is ignored and leaves current values as they are.
        /// </summary>
        void IStateManager.LoadViewState( object viewState )
        {
            if ( viewState != null ) ( ( IStateManager )ViewState ).LoadViewState( viewState );
        }

        /// <summary>
        /// SetDirty(true) marks every stored entry, so the whole contents are saved, including
        /// values set before tracking began. If no bag was ever created, null is saved.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            if ( viewState != null )
            {
                viewState.SetDirty( true );
                return ( ( IStateManager )viewState ).SaveViewState();
            }
            return null;
        }

        /// <summary>
        /// Switches on tracking for an existing bag here; a bag created later gets it from the
        /// ViewState getter.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            tracking = true;
            if ( viewState != null ) ( ( IStateManager )viewState ).TrackViewState();
        }
        #endregion
    }
}
