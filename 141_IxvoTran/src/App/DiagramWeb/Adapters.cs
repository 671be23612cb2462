/*
 * Base adapter that renders and restores diagram web controls. For a DiagramView it registers a
 * hidden data field and a client script include, then on postback reloads the view from that
 * posted field or from session state. Render for DiagramView is abstract. The other per-control
 * hooks are empty or return fixed values, so a derived adapter overrides only the controls it
 * handles.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Resources;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WebForms;
using IxvoTran.Licensing;

#pragma warning disable 1591
namespace App.DiagramWeb
{
    /// <summary>
    /// The constructor discards its string argument, so the attribute carries no data.
    /// </summary>
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        { }
    }

    #region Adapters

    internal abstract class DiagramViewAdapter
    {
        protected DiagramViewAdapter()
        { }

        #region Registration

        /// <summary>
        /// Returns a Pair whose First is the given state unchanged and whose Second is null.
        /// </summary>
        public virtual object SaveControlState(IxvoTran.Diagramming.WebForms.DiagramView view, object state)
        {
            return new Pair(state, null);
        }

        public abstract void Render(IxvoTran.Diagramming.WebForms.DiagramView view, HtmlTextWriter writer);

        public virtual void RegisterScripts(IxvoTran.Diagramming.WebForms.DiagramView view)
        {
            // The hidden field is named by DataFieldId, which LoadPostData reads back, so the two
            // must stay the same id. Its initial value is resource string 0.
            view.Page.ClientScript.RegisterHiddenField(view.DataFieldId, ResourceStrings.GetString(0));

            string script = ResourceStrings.GetString(1);

            // Resource string 1 is used both as the include key and as the embedded resource name.
            // Keying on the DiagramView type lets ClientScriptManager emit the include only once
            // per page, however many views call this.
            view.Page.ClientScript.RegisterClientScriptInclude(typeof(IxvoTran.Diagramming.WebForms.DiagramView),
                script,
                view.Page.ClientScript.GetWebResourceUrl(typeof(IxvoTran.Diagramming.WebForms.DiagramView), script));
        }

        public virtual void RegisterScripts(IxvoTran.Diagramming.WebForms.Overview overview)
        { }

        public virtual void RegisterScripts(IxvoTran.Diagramming.WebForms.ShapeListBox shapeListBox)
        { }

        public virtual void RegisterScripts(IxvoTran.Diagramming.WebForms.NodeListView nodeListView)
        { }

        public virtual void RegisterScripts(IxvoTran.Diagramming.WebForms.Ruler ruler)
        { }

        public virtual void RenderHeader(IxvoTran.Diagramming.WebForms.DiagramView view, HtmlTextWriter writer)
        { }

        public virtual void RenderHeader(IxvoTran.Diagramming.WebForms.Overview overview, HtmlTextWriter writer)
        { }

        public virtual void RenderHeader(IxvoTran.Diagramming.WebForms.ShapeListBox shapeListBox, HtmlTextWriter writer)
        { }

        public virtual void RenderHeader(IxvoTran.Diagramming.WebForms.NodeListView nodeListView, HtmlTextWriter writer)
        { }

		public virtual void RenderHeader(IxvoTran.Diagramming.WebForms.Ruler ruler, HtmlTextWriter writer)
		{ }

        #endregion

        #region Control support

        /// <summary>
        /// Only Overview and ShapeListBox report support. DiagramView, NodeListView and Ruler
        /// return false, even though this class has hooks for them.
        /// </summary>
        public virtual bool SupportsControlType(Type controlType)
        {
            if (
                controlType == typeof(IxvoTran.Diagramming.WebForms.Overview) ||
                controlType == typeof(IxvoTran.Diagramming.WebForms.ShapeListBox))
                return true;

            return false;
        }

		/// <summary>
		/// Returns true for every type; the argument is not examined.
		/// </summary>
		public virtual bool ShouldUseAdapter(Type controlType)
		{ return true; }

        #endregion

        #region Controller implementation

        public virtual bool LoadPostData(
			IxvoTran.Diagramming.WebForms.DiagramView view,
			string postDataKey,
			NameValueCollection postCollection)
		{ 
			// Sources are tried in this order: a non-empty posted field, then a non-empty string
			// in session, then a byte array in session. The session key is ClientID plus resource
			// string 86. If none is present the view is left as it was.
			if (!string.IsNullOrEmpty(postCollection[view.DataFieldId]))
				view.LoadFromString(postCollection[view.DataFieldId]);
			else if (!string.IsNullOrEmpty(view.Page.Session[view.ClientID + ResourceStrings.GetString(86)] as string))
				view.LoadFromString(view.Page.Session[view.ClientID + ResourceStrings.GetString(86)] as string);
			else
			{
				// The "as" cast yields null when the session value is a string or any other
				// non-byte-array type, so such values are skipped here.
				byte[] data = view.Page.Session[view.ClientID + ResourceStrings.GetString(86)] as byte[];
				if (data != null)
					view.LoadFromStream(new MemoryStream(data));
			}

			// Returns true whichever branch ran, including when nothing was loaded.
			return true;
		}

        public virtual bool LoadPostData(
			IxvoTran.Diagramming.WebForms.NodeListView nodeListView,
			string postDataKey,
			NameValueCollection postCollection)
		{
			// Reads no post data and reports false.
			return false;
		}

		public virtual bool LoadPostData(
			IxvoTran.Diagramming.WebForms.Ruler ruler,
			string postDataKey,
			NameValueCollection postCollection)
		{ return false; }

        #endregion

        #region View implementation

		/// <summary>
		/// These default renderers write nothing, so controls without an override produce no output
		/// from this adapter.
		/// </summary>
		public virtual void Render(IxvoTran.Diagramming.WebForms.Overview overview, HtmlTextWriter writer) { }
		public virtual void Render(IxvoTran.Diagramming.WebForms.ShapeListBox shapeListBox, HtmlTextWriter writer) { }
		public virtual void Render(IxvoTran.Diagramming.WebForms.NodeListView nodeListView, HtmlTextWriter writer) { }
		public virtual void Render(IxvoTran.Diagramming.WebForms.Ruler ruler, HtmlTextWriter writer) { }
		public virtual void RenderFooter(IxvoTran.Diagramming.WebForms.ShapeListBox shapeListBox, HtmlTextWriter writer) { }
		public virtual void RenderFooter(IxvoTran.Diagramming.WebForms.NodeListView nodeListView, HtmlTextWriter writer) { }

        #endregion

    }

    #endregion

}
#pragma warning restore 1591
