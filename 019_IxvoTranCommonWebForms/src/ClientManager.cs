using System;
using System.Web.UI;

namespace IxvoTran.Common.WebForms
{
    /// <summary>
    /// Registers the client-side script library that the controls' scripts use
    /// (see <see cref="ClientScriptMode"/>) with a page, once per page.
    /// </summary>
    /// <remarks>
    /// The mode and the library locations are static, so they are shared by every
    /// control in the application domain.
    /// </remarks>
    public class ClientManager
    {
        private static ClientScriptMode clientScriptMode = ClientScriptMode.MsAjax;
        private static string jQueryLocation = "";
        private static string msAjaxLocation = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientManager"/> class.
        /// </summary>
        public ClientManager()
        {
        }

        /// <summary>
        /// Gets or sets the library used by the client-side scripts.
        /// </summary>
        public static ClientScriptMode ClientScriptMode
        {
            get { return clientScriptMode; }
            set { clientScriptMode = value; }
        }

        /// <summary>
        /// Gets or sets the URL of the jQuery script file. When empty, the page is
        /// expected to reference jQuery itself.
        /// </summary>
        public static string JQueryLocation
        {
            get { return jQueryLocation; }
            set { jQueryLocation = value ?? ""; }
        }

        /// <summary>
        /// Gets or sets the URL of the Microsoft Ajax script file. When empty, the page
        /// is expected to reference it itself (e.g. through its ScriptManager).
        /// </summary>
        public static string MsAjaxLocation
        {
            get { return msAjaxLocation; }
            set { msAjaxLocation = value ?? ""; }
        }

        /// <summary>
        /// Adds the script library of the current <see cref="ClientScriptMode"/> to the
        /// page: a script include for its location when one is set, and the load script
        /// as a script block. Several controls on one page share one registration.
        /// </summary>
        /// <param name="page">The page the controls are on.</param>
        /// <returns><c>true</c> if this call registered the scripts; <c>false</c> if they
        /// were already registered on the page or there is no page.</returns>
        public bool AddScriptsToPage(Page page)
        {
            if (page == null)
                return false;

            ClientScriptManager cs = page.ClientScript;
            Type type = typeof(ClientManager);
            string key = "IxvoTran.ClientManager." + clientScriptMode;
            if (cs.IsClientScriptBlockRegistered(type, key))
                return false;

            string location = null;
            if (clientScriptMode == ClientScriptMode.JQuery)
                location = jQueryLocation;
            else if (clientScriptMode == ClientScriptMode.MsAjax)
                location = msAjaxLocation;

            if (!string.IsNullOrEmpty(location))
                cs.RegisterClientScriptInclude(type, key + ".library", page.ResolveUrl(location));

            cs.RegisterClientScriptBlock(type, key, GetLoadScript(), true);
            return true;
        }

        /// <summary>
        /// Gets the statement that tells the client-side scripts which library the page
        /// uses. Controls put it at the start of their start-up scripts.
        /// </summary>
        public string GetLoadScript()
        {
            return "window.IxvoTranClientScriptMode = \"" + clientScriptMode + "\";";
        }
    }
}
