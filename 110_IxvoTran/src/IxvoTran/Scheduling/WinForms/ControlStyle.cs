using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

using IxvoTran.Drawing;
using Brush = IxvoTran.Drawing.Brush;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Represents a style for calendar child controls.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class ControlStyle
	{
		/// <summary>
		/// All values start unset so every property reads from the theme until assigned.
		/// </summary>
		internal ControlStyle(Calendar calendar)
		{
			this.calendar = calendar;

			this.buttonFillBrush = null;
			this.buttonFillBrushOver = null;
			this.buttonFillBrushDown = null;
			this.buttonBorderColor = Color.Empty;
			
			this.hscrollFillBrush = null;
			this.hscrollFillBrushOver = null;
			this.hscrollFillBrushDown = null;
			this.hscrollBackBrush = null;
			this.hscrollBackBrushDark = null;
			this.hscrollBorderColor = Color.Empty;
			
			this.vscrollFillBrush = null;
			this.vscrollFillBrushOver = null;
			this.vscrollFillBrushDown = null;
			this.vscrollBackBrush = null;
			this.vscrollBackBrushDark = null;
			this.vscrollBorderColor = Color.Empty;

			this.vscrollWidth = -1;
			this.hscrollHeight = -1;
		}

		/// <summary>
		/// True when any property holds a local value, so a style with only inherited values is
		/// left out of serialization.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return ShouldSerializeButtonBorderColor() || 
				ShouldSerializeButtonFillBrush() ||
				ShouldSerializeButtonFillBrushDown() ||
				ShouldSerializeButtonFillBrushOver() ||
				ShouldSerializeHScrollBarBackBrush() || 
				ShouldSerializeHScrollBarBackBrushDark() || 
				ShouldSerializeHScrollBarBorderColor() ||
				ShouldSerializeHScrollBarFillBrush() ||
				ShouldSerializeHScrollBarFillBrushDown() ||
				ShouldSerializeHScrollBarFillBrushOver() ||
				ShouldSerializeVScrollBarBackBrush() || 
				ShouldSerializeVScrollBarBackBrushDark() || 
				ShouldSerializeVScrollBarBorderColor() ||
				ShouldSerializeVScrollBarFillBrush() ||
				ShouldSerializeVScrollBarFillBrushDown() ||
				ShouldSerializeVScrollBarFillBrushOver() ||
				ShouldSerializeVScrollBarWidth()  ||
				ShouldSerializeHScrollBarHeight();
		}

		/// <summary>
		/// Clears every local override through the property setters, so Changed may fire once for
		/// each value that was set.
		/// </summary>
		internal void Reset()
		{
			ResetButtonBorderColor();
			ResetButtonFillBrush();
			ResetButtonFillBrushDown();
			ResetButtonFillBrushOver();

			ResetHScrollBarBackBrush();
			ResetHScrollBarBackBrushDark();
			ResetHScrollBarBorderColor();
			ResetHScrollBarFillBrush();
			ResetHScrollBarFillBrushDown();
			ResetHScrollBarFillBrushOver();

			ResetVScrollBarBackBrush();
			ResetVScrollBarBackBrushDark();
			ResetVScrollBarBorderColor();
			ResetVScrollBarFillBrush();
			ResetVScrollBarFillBrushDown();
			ResetVScrollBarFillBrushOver();
			
			ResetVScrollBarWidth();
			ResetHScrollBarHeight();
		}

		/// <summary>
		/// Gets or sets the brush used to fill the background of button 
		/// child controls when they are neither 
		/// pushed nor the mouse pointer hovers over them.
		/// </summary>
		[Description("The brush used to fill the background of button " +
			 "child controls when they are neither " +
			 "pushed nor the mouse pointer hovers over them.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Brush ButtonFillBrush
		{
			get
			{
				// Local value first, then the calendar theme, and null when there is no calendar.
				// Every brush and color property below uses the same order.
				if (buttonFillBrush != null)
					return buttonFillBrush;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.ButtonFillBrush;
				else
					return null;
			}

			set
			{
				// An equal assignment returns early, so Changed fires only on a real change.
				if (buttonFillBrush == value)
					return;

				buttonFillBrush = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeButtonFillBrush()
		{
			return buttonFillBrush != null;
		}

		private void ResetButtonFillBrush()
		{
			this.ButtonFillBrush = null;
		}

		/// <summary>
		/// Gets or sets the brush used to fill the background of button 
		/// child controls when the mouse pointer hovers over them.
		/// </summary>
		[Description("The brush used to fill the background of button " +
			 "child controls when the mouse pointer hovers over them.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Brush ButtonFillBrushOver
		{
			get
			{
				if (buttonFillBrushOver != null)
					return buttonFillBrushOver;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.ButtonFillBrushOver;
				else
					return null;
			}

			set
			{
				if (buttonFillBrushOver == value)
					return;

				buttonFillBrushOver = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeButtonFillBrushOver()
		{
			return buttonFillBrushOver != null;
		}

		private void ResetButtonFillBrushOver()
		{
			this.ButtonFillBrushOver = null;
		}

		/// <summary>
		/// Gets or sets the brush used to fill the background of button 
		/// child controls when they are pushed down.
		/// </summary>
		[Description("The brush used to fill the background of button " +
			 "child controls when they are pushed down.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Brush ButtonFillBrushDown
		{
			get
			{
				if (buttonFillBrushDown != null)
					return buttonFillBrushDown;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.ButtonFillBrushDown;
				else
					return null;
			}

			set
			{
				if (buttonFillBrushDown == value)
					return;

				buttonFillBrushDown = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeButtonFillBrushDown()
		{
			return buttonFillBrushDown != null;
		}

		private void ResetButtonFillBrushDown()
		{
			this.ButtonFillBrushDown = null;
		}

		/// <summary>
		/// Gets or sets the color used to draw 
		/// the buttons' border lines.
		/// </summary>
		[Description("The color used to draw " +
			 "the buttons border lines.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color ButtonBorderColor
		{
			get
			{
				// Color.Empty means unset, so it cannot be stored as a real override; assigning it
				// clears the local value.
				if (!buttonBorderColor.Equals(Color.Empty))
					return buttonBorderColor;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.ButtonBorderColor;
				else
					return Color.Empty;
			}

			set
			{
				// Colors are compared by value, since Color is a struct.
				if (buttonBorderColor.Equals(value))
					return;

				buttonBorderColor = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeButtonBorderColor()
		{
			return !buttonBorderColor.Equals(Color.Empty);
		}

		private void ResetButtonBorderColor()
		{
			this.ButtonBorderColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the brush used to fill the elements of the horizontal scrollbar 
		/// when they are neither pushed nor the mouse pointer hovers over them.
		/// </summary>
		[Description("The brush used to fill the elements of the horizontal " +
			 "scrollbar " + 
			 "when they are neither " +
			 "pushed nor the mouse pointer hovers over them.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Brush HScrollBarFillBrush
		{
			get
			{
				if (hscrollFillBrush != null)
					return hscrollFillBrush;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.HScrollBarFillBrush;
				else
					return null;
			}

			set
			{
				if (hscrollFillBrush == value)
					return;

				hscrollFillBrush = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeHScrollBarFillBrush()
		{
			return hscrollFillBrush != null;
		}

		private void ResetHScrollBarFillBrush()
		{
			this.HScrollBarFillBrush = null;
		}

		/// <summary>
		/// Gets or sets the brush used to fill the elements of the horizontal scroll bar 
		/// when the mouse pointer hovers over them.
		/// </summary>
		[Description("The brush used to fill the elements of the horizontal scroll" +
			     " bar when the mouse pointer hovers over them.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Brush HScrollBarFillBrushOver
		{
			get
			{
				if (hscrollFillBrushOver != null)
					return hscrollFillBrushOver;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.HScrollBarFillBrushOver;
				else
					return null;
			}

			set
			{
				if (hscrollFillBrushOver == value)
					return;

				hscrollFillBrushOver = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeHScrollBarFillBrushOver()
		{
			return hscrollFillBrushOver != null;
		}

		private void ResetHScrollBarFillBrushOver()
		{
			this.HScrollBarFillBrushOver = null;
		}

		/// <summary>
		/// Gets or sets the brush used to fill the elements of the horizontal scrollbar 
		/// when they are pushed down.
		/// </summary>
		[Description("The brush used to fill the elements of the horizontal scrollbar " +
			 "when they are pushed down.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Brush HScrollBarFillBrushDown
		{
			get
			{
				if (hscrollFillBrushDown != null)
					return hscrollFillBrushDown;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.HScrollBarFillBrushDown;
				else
					return null;
			}

			set
			{
				if (hscrollFillBrushDown == value)
					return;

				hscrollFillBrushDown = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeHScrollBarFillBrushDown()
		{
			return hscrollFillBrushDown != null;
		}

		private void ResetHScrollBarFillBrushDown()
		{
			this.HScrollBarFillBrushDown = null;
		}

		/// <summary>
		/// Gets or sets the brush used to fill the background of the horizontal scrollbar.
		/// </summary>
		[Description("The brush used to fill the background of the horizontal scrollbar.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Brush HScrollBarBackBrush
		{
			get
			{
				if (hscrollBackBrush != null)
					return hscrollBackBrush;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.HScrollBarBackBrush;
				else
					return null;
			}

			set
			{
				if (hscrollBackBrush == value)
					return;

				hscrollBackBrush = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeHScrollBarBackBrush()
		{
			return hscrollBackBrush != null;
		}

		private void ResetHScrollBarBackBrush()
		{
			this.HScrollBarBackBrush = null;
		}

		/// <summary>
		/// Gets or sets the brush used to fill the horizontal scroll bar's 
		/// background when the user clicks to make large change.
		/// </summary>
		[Description("The brush used to fill the horizontal scroll bar's " +
			 "background when the user clicks to make large change.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Brush HScrollBarBackBrushDark
		{
			get
			{
				if (hscrollBackBrushDark != null)
					return hscrollBackBrushDark;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.HScrollBarBackBrushDark;
				else
					return null;
			}

			set
			{
				if (hscrollBackBrushDark == value)
					return;

				hscrollBackBrushDark = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeHScrollBarBackBrushDark()
		{
			return hscrollBackBrushDark != null;
		}

		private void ResetHScrollBarBackBrushDark()
		{
			this.HScrollBarBackBrushDark = null;
		}

		/// <summary>
		/// Gets or sets the color used to draw 
		/// the horizontal scrollbar border lines.
		/// </summary>
		[Description("The color used to draw " +
			 "the horizontal scrollbar border lines.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color HScrollBarBorderColor
		{
			get
			{
				if (!hscrollBorderColor.Equals(Color.Empty))
					return hscrollBorderColor;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.HScrollBarBorderColor;
				else
					return Color.Empty;
			}

			set
			{
				if (hscrollBorderColor.Equals(value))
					return;

				hscrollBorderColor = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeHScrollBarBorderColor()
		{
			return !hscrollBorderColor.Equals(Color.Empty);
		}

		private void ResetHScrollBarBorderColor()
		{
			this.HScrollBarBorderColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the brush used to fill the elements of the vertical scrollbar 
		/// when they are neither pushed nor the mouse pointer hovers over them.
		/// </summary>
		[Description("The brush used to fill the elements of the vertical " +
			 "scrollbar " + 
			 "when they are neither " +
			 "pushed nor the mouse pointer hovers over them.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Brush VScrollBarFillBrush
		{
			get
			{
				if (vscrollFillBrush != null)
					return vscrollFillBrush;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.VScrollBarFillBrush;
				else
					return null;
			}

			set
			{
				if (vscrollFillBrush == value)
					return;

				vscrollFillBrush = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeVScrollBarFillBrush()
		{
			return vscrollFillBrush != null;
		}

		private void ResetVScrollBarFillBrush()
		{
			this.VScrollBarFillBrush = null;
		}


		/// <summary>
		/// Gets or sets the brush used to fill the elements of the vertical scroll bar 
		/// when the mouse pointer hovers over them.
		/// </summary>
		[Description("The brush used to fill the elements of the vertical scroll" +
			 " bar when the mouse pointer hovers over them.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Brush VScrollBarFillBrushOver
		{
			get
			{
				if (vscrollFillBrushOver != null)
					return vscrollFillBrushOver;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.VScrollBarFillBrushOver;
				else
					return null;
			}

			set
			{
				if (vscrollFillBrushOver == value)
					return;

				vscrollFillBrushOver = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeVScrollBarFillBrushOver()
		{
			return vscrollFillBrushOver != null;
		}

		private void ResetVScrollBarFillBrushOver()
		{
			this.VScrollBarFillBrushOver = null;
		}

		/// <summary>
		/// Gets or sets the brush used to fill the elements of the vertical scrollbar 
		/// when they are pushed down.
		/// </summary>
		[Description("The brush used to fill the elements of the vertical scrollbar " +
			 "when they are pushed down.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Brush VScrollBarFillBrushDown
		{
			get
			{
				if (vscrollFillBrushDown != null)
					return vscrollFillBrushDown;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.VScrollBarFillBrushDown;
				else
					return null;
			}

			set
			{
				if (vscrollFillBrushDown == value)
					return;

				vscrollFillBrushDown = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeVScrollBarFillBrushDown()
		{
			return vscrollFillBrushDown != null;
		}

		private void ResetVScrollBarFillBrushDown()
		{
			this.VScrollBarFillBrushDown = null;
		}

		/// <summary>
		/// Gets or sets the brush used to fill the background of the vertical scrollbar.
		/// </summary>
		[Description("The brush used to fill the background of the vertical scrollbar.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Brush VScrollBarBackBrush
		{
			get
			{
				if (vscrollBackBrush != null)
					return vscrollBackBrush;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.VScrollBarBackBrush;
				else
					return null;
			}

			set
			{
				if (vscrollBackBrush == value)
					return;

				vscrollBackBrush = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeVScrollBarBackBrush()
		{
			return vscrollBackBrush != null;
		}

		private void ResetVScrollBarBackBrush()
		{
			this.VScrollBarBackBrush = null;
		}

		/// <summary>
		/// Gets or sets the brush used to fill the background of the 
		/// vertical scrollbar when a user clicks on the scrollbar shaft 
		/// in order to scroll a page up or down.
		/// </summary>
		[Description("The brush used to fill the background of " + 
			 "the vertical scrollbar when a user clicks on the scrollbar shaft " +
			 "in order to scroll a page up or down.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Brush VScrollBarBackBrushDark
		{
			get
			{
				if (vscrollBackBrushDark != null)
					return vscrollBackBrushDark;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.VScrollBarBackBrushDark;
				else
					return null;
			}

			set
			{
				if (vscrollBackBrushDark == value)
					return;

				vscrollBackBrushDark = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeVScrollBarBackBrushDark()
		{
			return vscrollBackBrushDark != null;
		}

		private void ResetVScrollBarBackBrushDark()
		{
			this.VScrollBarBackBrushDark = null;
		}

		/// <summary>
		/// Gets or sets the color used to draw 
		/// the vertical scrollbar border lines.
		/// </summary>
		[Description("The color used to draw " +
			"the vertical scrollbar border lines.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color VScrollBarBorderColor
		{
			get
			{
				if (!vscrollBorderColor.Equals(Color.Empty))
					return vscrollBorderColor;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.VScrollBarBorderColor;
				else
					return Color.Empty;
			}

			set
			{
				if (vscrollBorderColor.Equals(value))
					return;

				vscrollBorderColor = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeVScrollBarBorderColor()
		{
			return !vscrollBorderColor.Equals(Color.Empty);
		}

		private void ResetVScrollBarBorderColor()
		{
			this.VScrollBarBorderColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the width of the vertical scrollbar.
		/// </summary>
		[Description("The width of the vertical scrollbar.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int VScrollBarWidth
		{
			get
			{
				// -1 means unset. Any other value, including 0 or a negative, is returned as is.
				if (vscrollWidth != -1)
					return vscrollWidth;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.VScrollBarWidth;
				else
					return SystemInformation.VerticalScrollBarWidth;
			}

			set
			{
				if (vscrollWidth.Equals(value))
					return;

				vscrollWidth = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeVScrollBarWidth()
		{
			return vscrollWidth != -1;
		}

		private void ResetVScrollBarWidth()
		{
			this.VScrollBarWidth = -1;
		}

		/// <summary>
		/// Gets or sets the height of the horizontal scrollbar.
		/// </summary>
		[Description("The height of the horizontal scrollbar.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int HScrollBarHeight
		{
			get
			{
				if (hscrollHeight != -1)
					return hscrollHeight;
				else if (calendar != null)
					return calendar.StyleRef.ControlStyle.HScrollBarHeight;
				else
					return SystemInformation.HorizontalScrollBarHeight;
			}

			set
			{
				if (hscrollHeight.Equals(value))
					return;

				hscrollHeight = value;

				OnChanged(EventArgs.Empty);
			}
		}

		private bool ShouldSerializeHScrollBarHeight()
		{
			return hscrollHeight != -1;
		}

		private void ResetHScrollBarHeight()
		{
			this.HScrollBarHeight = -1;
		}

		/// <summary>
		/// Raised only by setters after a real change, so owners can repaint or re-layout.
		/// </summary>
		private void OnChanged(EventArgs args)
		{
			if (Changed != null)
				Changed(this, args);
		}

		internal event System.EventHandler Changed;

		private Calendar calendar;
		private Brush buttonFillBrush;
		private Brush buttonFillBrushOver;
		private Brush buttonFillBrushDown;
		private Color buttonBorderColor;
		private Brush hscrollFillBrush;
		private Brush hscrollFillBrushOver;
		private Brush hscrollFillBrushDown;
		private Brush hscrollBackBrush;
		private Brush hscrollBackBrushDark;
		private Color hscrollBorderColor;
		private Brush vscrollFillBrush;
		private Brush vscrollFillBrushOver;
		private Brush vscrollFillBrushDown;
		private Brush vscrollBackBrush;
		private Brush vscrollBackBrushDark;
		private Color vscrollBorderColor;
		private int vscrollWidth;
		private int hscrollHeight;
	}
}
