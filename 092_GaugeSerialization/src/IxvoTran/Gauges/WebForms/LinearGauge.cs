/*
 * Defines the server-side linear gauge control, which keeps its settings in an inner
 * gau.LinearGauge and pairs with a client-side script object. OnPreRender emits a startup script
 * that creates that object under window.mfPostDataDiv_ plus the ClientID, and an on-submit
 * statement that copies the object's client_state into the hidden field named by PostDataFieldId.
 * GetClientOptions turns the control into JSON through LinearGaugeConverter. ApplyPostData reads
 * JSON of the same shape and writes scales, size, scripts and orientation back onto the control.
 * Both directions rely on the serializer converters to map scale objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

using GaugeSerialization;
using IxvoTran.Common.WebForms;
using gau = IxvoTran.Gauges;
using wfd = IxvoTran.Gauges.WebForms.Design;

namespace IxvoTran.Gauges.WebForms
{
    /// <summary>
    /// A linear gauge control.
    /// </summary>
    [ToolboxData("<{0}:LinearGauge runat=server Width=\"280px\" Height=\"100px\"></{0}:LinearGauge>")]
    [ToolboxBitmap(typeof(LinearGauge), "LinearGauge.bmp")]
    [Description("A linear gauge control.")]
    [Designer(typeof(wfd.LinearGaugeDesigner))]
    public class LinearGauge : BaseGauge<LinearScale>
    {
        /// <summary>
        /// Initializes a new instance of the LinearGauge class.
        /// </summary>
        public LinearGauge()
        {
            // These 280 by 100 pixel defaults match the ToolboxData markup. Orientation can be set
            // here because it forwards to the inner gauge, so the base class must already have
            // created that gauge.
            Width = new Unit(280);
            Height = new Unit(100);
            Orientation = Orientation.Horizontal;
        }

        /// <summary>
        /// The object returned here backs InnerLinearGauge, whose as-cast yields null for any other
        /// type and would make the Orientation accessors throw.
        /// </summary>
        internal override GenericGauge<LinearScale> CreateInnerGauge()
        {
            return new gau.LinearGauge();
        }

        /// <summary>
        /// Handles the PreRender event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains event data.
        /// </param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            StringBuilder sb = new StringBuilder();

            ClientManager client = new ClientManager();

            // The script is assembled in order: the loader script from ClientManager, an empty
            // mfMainDiv_ array, the client gauge object, then an Init_LinearGauge_ function. Each
            // global name ends with ClientID, so several gauges on one page do not collide.
            sb.Append(client.GetLoadScript());

            sb.Append("window.mfMainDiv_");
            sb.Append(this.ClientID);
            sb.Append(" = [];");

            sb.Append("window.mfPostDataDiv_");
            sb.Append(this.ClientID);
            // IsLicensed decides which client constructor is used: LinearGauge when true,
            // UnlicencedLinearGauge when false. Both receive the ClientID as their only argument.
            if (IsLicensed)
                sb.Append(" = new IxvoTran.Gauges.WebForms.LinearGauge('");
            else
                sb.Append(" = new IxvoTran.Gauges.WebForms.UnlicencedLinearGauge('");
            sb.Append(this.ClientID);
            sb.Append("');");

            sb.Append("function Init_LinearGauge_");
            sb.Append(this.ClientID);
            sb.Append("(uc)");
            sb.Append("{");
            sb.Append("ixvotran.Gauges.registerLicencedControl(uc);");
            sb.Append("}");

            string script = sb.ToString();

            // The key is UniqueID plus "CRScript", which registers the script once per control
            // instance. Passing true makes ASP.NET wrap it in script tags.
            if (!Page.ClientScript.IsStartupScriptRegistered(GetType(), UniqueID + "CRScript"))
            {
                Page.ClientScript.RegisterStartupScript(GetType(),
                    UniqueID + "CRScript", script, true);
            }

            // Runs on each form submit. It asks the client object to refresh its state, then
            // stores client_state in the hidden post-data field. It depends on
            // window.mfPostDataDiv_ already being set by the startup script, so both pieces must
            // share the same ClientID suffix.
            script = "function postProc_" + ClientID + "() { " +
                "  var b = window.mfPostDataDiv_" + ClientID + "; " +
                "  var p = document.getElementById('" + PostDataFieldId + "');" +
                "  b.updatePostData();" +
                "  p.value = b.client_state; " +
                "}; postProc_" + ClientID + "();";

            Page.ClientScript.RegisterOnSubmitStatement(GetType(),
                UniqueID + "POST", script);
        }

        /// <summary>
        /// Deserializes gauge data from JSON format.
        /// </summary>
        /// <param name="viewState">The JSON data to deserialize.</param>
        internal override void ApplyPostData(String viewState)
        {
            // A null or empty string leaves every property as it is.
            if (!String.IsNullOrEmpty(viewState))
            {
                // DictionaryTypeResolver resolves any type id to Dictionary<string, object>, so
                // type hints in the JSON do not choose other classes. The unlimited MaxJsonLength
                // allows large payloads, and LinearScaleConverter receives this control so it can
                // build scales for it.
                System.Web.Script.Serialization.JavaScriptSerializer ser =
                    new System.Web.Script.Serialization.JavaScriptSerializer(new DictionaryTypeResolver());

                ser.MaxJsonLength = Int32.MaxValue;
                ser.RegisterConverters(new[] { new LinearScaleConverter(this) });

                Dictionary<String, object> dict = ser.Deserialize<Dictionary<String, object>>(viewState);

                if (dict.ContainsKey("Scales"))
                {
                    if (dict["Scales"] != null)
                    {

                        // The cast requires the Scales value to be an ArrayList; any other shape
                        // throws InvalidCastException. The existing scales are cleared before the
                        // loop, so the posted list replaces them completely.
                        object[] scales = ((ArrayList)dict["Scales"]).ToArray();
                        Scales.Clear();
                        for (int i = 0, cnt = scales.Length; i < cnt; i++)
                        {
                            Dictionary<string, object> scale_dict = ser.Deserialize<Dictionary<string, object>>(ser.Serialize(scales[i]));
                            // Each element is serialized back to JSON and then deserialized as
                            // LinearScale, which sends it through the registered converter.
                            LinearScale s = ser.Deserialize<LinearScale>(ser.Serialize(scales[i]));
                            // Restored scales replace the scales that were in the
                            // collection.
                            Scales.Add(s);
                        }
                    }
                }

                // JSON numbers may arrive as int or decimal, and IConvertible.ToSingle with the
                // invariant culture handles both. For example, 280 becomes Unit(280.0, Pixel).
                if (dict.ContainsKey("Width") && dict["Width"] != null)
                    Width = new Unit((double)((IConvertible)dict["Width"]).ToSingle(CultureInfo.InvariantCulture), UnitType.Pixel);
                if (dict.ContainsKey("Height"))
                {
                    if (dict["Height"] != null)
                        Height = new Unit((double)((IConvertible)dict["Height"]).ToSingle(CultureInfo.InvariantCulture), UnitType.Pixel);
                }

                // Every block below follows the same rule: a missing key or a null value leaves
                // the property unchanged. The cast throws if the value is not a Boolean.
                if (dict.ContainsKey("AutoPostBack"))
                {
                    if (dict["AutoPostBack"] != null)
                        AutoPostBack = (Boolean)dict["AutoPostBack"];
                }
                // ToString turns whatever value is posted into the script text.
                if (dict.ContainsKey("ControlLoadedScript"))
                {
                    if (dict["ControlLoadedScript"] != null)
                        ControlLoadedScript = (String)dict["ControlLoadedScript"].ToString();
                }

                if (dict.ContainsKey("PrepaintBackgroundScript"))
                {
                    if (dict["PrepaintBackgroundScript"] != null)
                        PrepaintBackgroundScript = (String)dict["PrepaintBackgroundScript"].ToString();
                }
                if (dict.ContainsKey("PaintBackgroundScript"))
                {
                    if (dict["PaintBackgroundScript"] != null)
                        PaintBackgroundScript = (String)dict["PaintBackgroundScript"].ToString();
                }
                if (dict.ContainsKey("PrepaintForegroundScript"))
                {
                    if (dict["PrepaintForegroundScript"] != null)
                        PrepaintForegroundScript = (String)dict["PrepaintForegroundScript"].ToString();
                }
                if (dict.ContainsKey("PaintForegroundScript"))
                {
                    if (dict["PaintForegroundScript"] != null)
                        PaintForegroundScript = (String)dict["PaintForegroundScript"].ToString();
                }

                if (dict.ContainsKey("PrepaintScaleScript"))
                {
                    if (dict["PrepaintScaleScript"] != null)
                        PrepaintScaleScript = (String)dict["PrepaintScaleScript"].ToString();
                }
                if (dict.ContainsKey("PaintScaleScript"))
                {
                    if (dict["PaintScaleScript"] != null)
                        PaintScaleScript = (String)dict["PaintScaleScript"].ToString();
                }
                if (dict.ContainsKey("PrepaintPointerScript"))
                {
                    if (dict["PrepaintPointerScript"] != null)
                        PrepaintPointerScript = (String)dict["PrepaintPointerScript"].ToString();
                }
                if (dict.ContainsKey("PaintPointerScript"))
                {
                    if (dict["PaintPointerScript"] != null)
                        PaintPointerScript = (String)dict["PaintPointerScript"].ToString();
                }
                if (dict.ContainsKey("PrepaintTickScript"))
                {
                    if (dict["PrepaintTickScript"] != null)
                        PrepaintTickScript = (String)dict["PrepaintTickScript"].ToString();
                }
                if (dict.ContainsKey("PaintTickScript"))
                {
                    if (dict["PaintTickScript"] != null)
                        PaintTickScript = (String)dict["PaintTickScript"].ToString();
                }
                // Unboxing a posted integer straight to Orientation works because the enum's
                // underlying type is int. A string value here would throw InvalidCastException.
                if (dict.ContainsKey("Orientation"))
                {
                    if (dict["Orientation"] != null)
                        Orientation = (Orientation)dict["Orientation"];
                }
            }
        }

        internal override String GetClientOptions()
        {
            System.Web.Script.Serialization.JavaScriptSerializer ser =
              new System.Web.Script.Serialization.JavaScriptSerializer();

            // The default serializer is created without a type resolver, so no type ids are
            // written. The raised recursion and length limits let deeply nested or large gauge
            // graphs serialize without tripping the serializer's limits.
            ser.RecursionLimit = 10000;
            ser.MaxJsonLength = Int32.MaxValue;
            ser.RegisterConverters(new[] { new LinearGaugeConverter() });

            return ser.Serialize(this);
        }

        private gau.LinearGauge InnerLinearGauge
        {
            get { return InnerGauge as gau.LinearGauge; }
        }

        /// <summary>
        /// Gets or sets a value that indicates the orientation of the gauge.
        /// </summary>
        [Description("The orientation of the gauge.")]
        [DefaultValue(typeof(Orientation), "Horizontal")]
        public Orientation Orientation
        {
            // Orientation is not stored on this control; it is read from and written to the inner
            // gauge.
            get { return InnerLinearGauge.Orientation; }
            set { InnerLinearGauge.Orientation = value; }
        }
    }
}
