/*
 * A WebForms control that, before the page renders, walks every control on its page and gives its
 * own theme to each IThemable control not already themed. The theme lives in view state and
 * defaults to Standard. At run time it writes no markup; in the designer it draws a small box in
 * the system Control color showing its ID.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Runtime.CompilerServices;
using System.Text;

namespace IxvoTran.UI.WebForms
{
    [Designer(typeof(IxvoTran.UI.WebForms.Design.BaseDesigner))]
    public class ThemeManager : WebControl, IThemable
	{
        public ThemeManager() { }

        /// <summary>
        /// Depth-first recursive walk that yields each IThemable control before descending into its
        /// children; children of non-themable controls are still visited.
        /// </summary>
        private static IEnumerable<TControl> AllControls<TControl>(ControlCollection controls)
            where TControl : Control
        {
            foreach (TControl control in controls)
            {
                if (control is IThemable)
                    yield return control;

                // Recursion reaches controls nested in containers at any depth.
                foreach (TControl ctrl in AllControls<TControl>(control.Controls))
                    yield return ctrl;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (Page != null)
            {
                // Output is written only in the designer, and base rendering is never called, so
                // the page gets no markup from this control at run time.
                if (DesignMode)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(String.Format(@"<div style=""background-color: {0}; width: 40px; height: 40px;"">", ColorTranslator.ToHtml(SystemColors.Control)));
                    sb.Append(String.Format("{0}", ID));
                    sb.Append("</div>");

                    writer.Write(sb);
                }
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null)
            {
                foreach (Control control in AllControls<Control>(Page.Controls))
                {
                    // The cast holds because AllControls yields only IThemable controls.
                    IThemable themable = (IThemable)control;
                    // Controls that already report a theme keep it; only unthemed ones take this
                    // manager's theme.
                    if (!themable.IsThemed)
                    {
                        themable.Theme = Theme;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the theme applied to controls.
        /// </summary>
        [DefaultValue(ThemeType.Standard)]
        [Description("The theme applied to the control.")]
        [Category("Appearance")]
        public ThemeType Theme
        {
            get
            {
                // Unset view state reads as Standard.
                return ViewState["Theme"] == null ? ThemeType.Standard : (ThemeType)ViewState["Theme"];
            }

            set
            {
                // Inherit is stored as Standard, so setting Inherit and then reading back gives
                // Standard.
                ViewState["Theme"] = (value == ThemeType.Inherit) ? ThemeType.Standard : value;
            }
        }


        #region IThemable members

        /// <summary>
        /// ThemeManagers are always themed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsThemed
        {
            get
            {
                // Because this is always true, another ThemeManager found during the walk keeps
                // its own theme.
                return true;
            }
        }

        #endregion
    }
}
