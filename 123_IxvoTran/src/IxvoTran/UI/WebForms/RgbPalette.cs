/*
 * Renders a 32px-high div with class RgbColorData that holds three PaletteSlider children keyed
 * red, green and blue. Its client script passes the parent's ClientID and an init-function
 * resource to RgbPaletteInit.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace IxvoTran.UI.WebForms
{
	[ToolboxItem(false)]
	internal class RgbPalette : Palette
	{
		public RgbPalette()
		{
		}

		protected override string ClientScript
		{
			get
			{
				return string.Format("RgbPaletteInit('{0}',{1})",
					Parent.ClientID, Resources.RgbInitFunction);
			}
		}

		PaletteSlider rSlider;
		PaletteSlider gSlider;
		PaletteSlider bSlider;
		protected override void CreateChildControls()
		{
			// Clearing first keeps a repeated call from adding duplicate sliders.
			this.Controls.Clear();

			// Create the sliders

			rSlider = new PaletteSlider();
			rSlider.ID = "rSlider";
			rSlider.Label = "R";
			rSlider.ItemKey = "red";
			// Slider values are not kept in view state.
			rSlider.EnableViewState = false;

			gSlider = new PaletteSlider();
			gSlider.ID = "gSlider";
			gSlider.Label = "G";
			gSlider.ItemKey = "green";
			gSlider.EnableViewState = false;

			bSlider = new PaletteSlider();
			bSlider.ID = "bSlider";
			bSlider.Label = "B";
			bSlider.ItemKey = "blue";
			bSlider.EnableViewState = false;

			// Add controls to the container's control collection

			this.Controls.Add(rSlider);
			this.Controls.Add(gSlider);
			this.Controls.Add(bSlider);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, GetWidth());
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "32px");
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "RgbColorData");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			// In the designer, child creation may not have run yet, and the slider fields would be
			// null.
			if (DesignMode)
				EnsureChildControls();

			// Sliders are rendered explicitly inside the div because this method writes the whole
			// markup itself, which leaves RenderContents empty.
			rSlider.RenderControl(writer);
			gSlider.RenderControl(writer);
			bSlider.RenderControl(writer);

			writer.RenderEndTag();
		}

        protected override void RenderContents(HtmlTextWriter writer)
        {
        }

		internal override int MaxPixelWidth
		{
			get { return 300; }
		}
	}
}
