using IxvoTran.Diagramming;
using IxvoTran.Json;
using System.Text;
using IxvoTran;
using System.Web;

namespace IxvoTran.Diagramming.Mvc
{
	/// <summary>
	/// Represents a view of a diagram document that supports editing operations.
	/// </summary>
	public class TabbedDiagramView : DiagramView
	{
		#region Members

		/// <summary>
		/// Represents a method on the client-side that is called before a page is changed in response to UI action.
		/// </summary>
		internal string pageChangingScript = "";

		/// <summary>
		/// Represents a method on the client-side that is called after a page is changed in response to UI action.
		/// </summary>
		internal string pageChangedScript = "";

		/// <summary>
		/// Represents a method on the client-side that is called when a new page is added from the UI, before the page is created.
		/// </summary>
		internal string pageAddingScript = "";

		/// <summary>
		/// Represents a method on the client-side that is called when a new page is added from the UI, after the page is created.
		/// </summary>
		internal string pageAddedScript = "";

		/// <summary>
		/// Represents a method on the client-side that is called before a page is deleted in response to UI action.
		/// </summary>
		internal string pageRemovingScript = "";

		/// <summary>
		/// Represents a method on the client-side that is called after a page is deleted in response to UI action.
		/// </summary>
		internal string pageRemovedScript = "";

		/// <summary>
		/// Backs TabsSize and is saved as "tabsSize". The value 20 stays in use until a setter or
		/// loaded JSON replaces it.
		/// </summary>
		int buttonsWidth = 20;

		/// <summary>
		/// Holds the pages shown as tabs. JSON load and save go through this document rather than
		/// through a single diagram.
		/// </summary>
		DiagramDocument document;

		///<summary>
		/// Gets  tab tag alignment.
		///</summary>
		TabAlignment tabAlignment;

		///<summary>
		/// Gets  whether tabs navigation buttons are visible.
		///</summary>
		bool showNavigationButtons = false;

		///<summary>
		/// Gets  whether tab add button button is visible.
		///</summary>
		bool showAddButton = false;

		///<summary>
		/// Gets  whether tab pages has close buttons.
		///</summary>
		bool showTabCloseButtons = false;

		///<summary>
		/// Gets  whether tab pages are reorderable.
		///</summary>
		bool allowReorder = false;

		///<summary>
		/// Gets  Tab control theme.
		///</summary>
		string themeId;

		///<summary>
		/// Gets selected index of the tab control.
		///</summary>
		int selectedIndex;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <b>TabbedDiagramView</b> class.
		/// </summary>
		public TabbedDiagramView()
			: this(null, new DiagramDocument()) { }

		/// <summary>
		/// Initializes a new instance of the <b>TabbedDiagramView</b> class.
		/// </summary>
		/// <param name="id">The id of the view.</param>
		public TabbedDiagramView(string id)
			: this(id, new DiagramDocument()) { }

		/// <summary>
		/// Initializes a new instance of the <b>TabbedDiagramView</b> class.
		/// </summary>
		/// <param name="document">The underlying document.</param>
		public TabbedDiagramView(string id, DiagramDocument document)
		{
			// The id is null when the view is built through the parameterless constructor. It is
			// embedded in the init script and in the hidden input name.
			this.id = id;
			this.document = document;
			this.enabled = true;
			// This runs on every construction, so each instance knows ControlNode under the
			// "std:ControlNode" tag. That includes an instance rebuilt by FromRequest.
			RegisterItemType(typeof(ControlNode), "std:ControlNode", "IxvoTran.Diagramming.ControlNode", 1);

			// The class registry is reached through the Diagram type, not through this instance.
			// The check keeps a second view from registering the style class again.
			if (!Diagram.IsClassRegistered(typeof(ControlNodeStyle)))
				Diagram.RegisterClass(typeof(ControlNodeStyle), "std:ControlNodeStyle", 1);
		}

		#endregion

		#region Methods

		#region static

		/// <summary>
		/// Retrieves the TabbedDiagramView that was submitted using a form.
		/// </summary>
		/// <param name="id">The id that was specified when the view was created.</param>
		/// <param name="request">The request that contains the submitted form.</param>
		/// <returns>A TabbedDiagramView instance that was saved in the specified form element.</returns>
		public static TabbedDiagramView FromRequest(string id, Microsoft.AspNetCore.Http.HttpRequest request)
		{
			// This name must match the one passed to registerForSubmit in Init. For id "tabs",
			// both use "tabs_PostData".
			string hiddenInputName = id + "_PostData";
			// Request.Form throws on a request without form content, so the content type is
			// checked first. A GET request or an empty field yields a default view with a new,
			// empty document.
			if (request.HasFormContentType && !string.IsNullOrEmpty(request.Form[hiddenInputName]))
			{
				return TabbedDiagramView.FromJson(id, request.Form[hiddenInputName]);
			}
			else
			{
				return new TabbedDiagramView(id);
			}
		}

		/// <summary>
		/// Returns the initialization script code
		/// </summary>
		/// <param name="functionName">Specifies the name of the function</param>
		/// <returns>The initialization script code</returns>
		public override string Init(string functionName)
		{
			// This only defines the named function. The page must call it to create the client
			// view.
			System.Text.StringBuilder res = new System.Text.StringBuilder();

			// References are written before the inline script so that the library is declared when
			// the function runs.
			if (AddScriptReferences)
				res.Append(GetScriptLinks());

			res.Append("<script type=\"text/javascript\">");
			res.Append(string.Format("function {0}() ", functionName));
			// A browser without a 2D canvas context gets no view, and the function then does
			// nothing.
			res.Append("{ var c = document.createElement('canvas');");
			// check for canvas support
			res.Append("if (c.getContext && c.getContext('2d')) {");
			res.Append(string.Format("IxvoTran.Diagramming.DiagramItem.useStyles = true;"));
			res.Append(string.Format("var tabbedDiagramView = IxvoTran.Diagramming.TabbedDiagramView.create(document.getElementById('{0}'));", Id));
			// Tells the client whether a server request handler is set, through a function that
			// returns a fixed value.
			if (base.active)
				res.Append("tabbedDiagramView.req = function () { return true; };");
			else
				res.Append("tabbedDiagramView.req = function () { return false; };");
			// On submit, the client writes its state into this hidden field, which FromRequest
			// reads back.
			res.Append(string.Format("tabbedDiagramView.registerForSubmit('{0}');", Id + "_PostData"));
			// Client state comes from the element's data-json attribute, not from this script.
			res.Append("tabbedDiagramView.fromJson(tabbedDiagramView.element.getAttribute('data-json'));");
			// Closes both the canvas check and the function body.
			res.Append("}} ");
			res.Append("</script>");
			return res.ToString();
		}

		/// <summary>
		/// Creates a <b>DiagramView</b> from the specified JSON source.
		/// </summary>
		/// <param name="json">The JSON source to create the view from. It should contain a serialized diagram represented as a JSON string.</param>
		/// <returns>A DiagramView that was created using the specified JSON string.</returns>
		public static TabbedDiagramView FromJson(string json)
		{
			// The id stays null, so a view built here has no element id for Init or FromRequest.
			TabbedDiagramView view = new TabbedDiagramView();
			// The text is HTML-decoded before parsing, so encoded text such as &quot; becomes
			// plain JSON quotes.
			view.LoadFromJson(System.Web.HttpUtility.HtmlDecode(json));
			return view;
		}

		/// <summary>
		/// Creates a <b>DiagramView</b> from the specified JSON source.
		/// </summary>
		/// <param name="json">The JSON source to create the view from. It should contain a serialized diagram represented as a JSON string.</param>
		/// <returns>A DiagramView that was created using the specified JSON string.</returns>
		public static TabbedDiagramView FromJson(string id, string json)
		{
			TabbedDiagramView view = new TabbedDiagramView(id);
			view.LoadFromJson(System.Web.HttpUtility.HtmlDecode(json));
			return view;
		}

		/// <summary>
		/// Null or empty input is ignored and leaves the current document and settings unchanged.
		/// The context is built on the view's diagram, while the parsed object fills the document.
		/// </summary>
		internal override void LoadFromJsonInternal(string json)
		{
			if (!string.IsNullOrEmpty(json))
			{
				JsonPersistContext context = new JsonPersistContext(diagram, JsonPersistContext.LatestFormat);
				JsonObject obj = context.Parse(json);

				// Document content is loaded before the view settings, and both read from the same
				// top-level object.
				document.LoadFromJsonObject(obj);
				LoadViewProps(obj, context);
			}
		}

		/// <summary>
		/// Every key is optional, and a missing key keeps the current value, so JSON written
		/// without tab settings still loads. The page script names written by SaveViewProps are
		/// read here as well.
		/// </summary>
		protected override void LoadViewProps(JsonObject obj, JsonPersistContext context)
		{
			base.LoadViewProps(obj, context);
			if (obj.GetValue("tabAlignment") != null)
				TabAlignment = (TabAlignment)context.ReadEnum(obj["tabAlignment"]);
			if (obj.GetValue("tabsSize") != null)
				TabsSize = (int)obj["tabsSize"];
			if (obj.GetValue("showNavigationButtons") != null)
				ShowNavigationButtons = (bool)obj["showNavigationButtons"];
			if (obj.GetValue("showAddButton") != null)
				ShowAddButton = (bool)obj["showAddButton"];
			if (obj.GetValue("showTabCloseButtons") != null)
				ShowTabCloseButtons = (bool)obj["showTabCloseButtons"];
			if (obj.GetValue("allowReorder") != null)
				AllowReorder = (bool)obj["allowReorder"];
			if (obj.GetValue("theme") != null)
				ThemeId = (string)obj["theme"];
			if (obj.GetValue("selectedIndex") != null)
				SelectedIndex = (int)obj["selectedIndex"];
			if (obj.GetValue("pageChangingScript") != null)
				pageChangingScript = (string)obj["pageChangingScript"];
			if (obj.GetValue("pageChangedScript") != null)
				pageChangedScript = (string)obj["pageChangedScript"];
			if (obj.GetValue("pageAddingScript") != null)
				pageAddingScript = (string)obj["pageAddingScript"];
			if (obj.GetValue("pageAddedScript") != null)
				pageAddedScript = (string)obj["pageAddedScript"];
			if (obj.GetValue("pageRemovingScript") != null)
				pageRemovingScript = (string)obj["pageRemovingScript"];
			if (obj.GetValue("pageRemovedScript") != null)
				pageRemovedScript = (string)obj["pageRemovedScript"];
		}

		/// <summary>
		/// Converts a <b>TabbedDiagramView</b> to a JSON object.
		/// </summary>
		/// <param name="view">The view to be converted.</param>
		/// <returns>A JSON object that contains view data.</returns>
		public static string ToJson(TabbedDiagramView view)
		{
			return view.SaveToJson();
		}

		/// <summary>
		/// Saves the view to a JSON object.
		/// </summary>
		/// <returns>A JSON object that contains view data.</returns>
		public override string SaveToJson()
		{
			// The version, the document content and the view settings share one flat object. View
			// keys must therefore stay distinct from the document's own keys.
			JsonObject obj = new JsonObject();

			int version = JsonPersistContext.LatestFormat;
			JsonPersistContext context = new JsonPersistContext(diagram, version);

			obj.Add("version", version);
			document.SaveToJsonObject(obj, context);
			// Base settings go in before the tab settings, mirroring LoadViewProps.
			SaveViewProps(obj, context);

			return context.Serialize(obj);
		}

		protected override void SaveViewProps(JsonObject obj, JsonPersistContext context)
		{
			base.SaveViewProps(obj, context);
			obj.Add("tabAlignment", context.WriteEnum(TabAlignment));
			obj.Add("tabsSize", TabsSize);
			obj.Add("showNavigationButtons", ShowNavigationButtons);
			obj.Add("showAddButton", ShowAddButton);
			obj.Add("showTabCloseButtons", ShowTabCloseButtons);
			obj.Add("allowReorder", AllowReorder);
			obj.Add("theme", ThemeId);
			obj.Add("selectedIndex", SelectedIndex);
			// Only function names are stored. All six are written on every save and are empty
			// strings by default.
			obj.Add("pageChangingScript", pageChangingScript);
			obj.Add("pageChangedScript", pageChangedScript);
			obj.Add("pageAddingScript", pageAddingScript);
			obj.Add("pageAddedScript", pageAddedScript);
			obj.Add("pageRemovingScript", pageRemovingScript);
			obj.Add("pageRemovedScript", pageRemovedScript);
		}

		/// <summary>
		/// Gets or sets the script executed before a page is changed in response to UI action.
		/// Only the name of the function to be called will be rendered to the client output, the body of the function is not affected.
		/// </summary>
		/// <param name="value">Javascript function to be called before tab change.</param>
		/// <returns>TabbedDiagramView object to allow call chaining.</returns>
		public TabbedDiagramView PageChangingScript(string value)
		{
			// Each of these setters stores the name and returns this for chaining. Nothing is
			// validated.
			pageChangingScript = value;
			return this;
		}

		/// <summary>
		/// Gets or sets the script executed after a page is changed in response to UI action.
		/// Only the name of the function to be called will be rendered to the client output, the body of the function is not affected.
		/// </summary>
		/// <param name="value">Javascript function to be called after tab change.</param>
		/// <returns>TabbedDiagramView object to allow call chaining.</returns>
		public TabbedDiagramView PageChangedScript(string value)
		{
			pageChangedScript = value;
			return this;
		}

		/// <summary>
		/// Gets or sets the script executed before a new page is added from the UI, before the page is created.
		/// Only the name of the function to be called will be rendered to the client output, the body of the function is not affected.
		/// </summary>
		/// <param name="value">Javascript function to be called before page add operation.</param>
		/// <returns>TabbedDiagramView object to allow call chaining.</returns>
		public TabbedDiagramView PageAddingScript(string value)
		{
			pageAddingScript = value;
			return this;
		}

		/// <summary>
		/// Gets or sets the script executed when a new page is added from the UI, after the page is created.
		/// Only the name of the function to be called will be rendered to the client output, the body of the function is not affected.
		/// </summary>
		/// <param name="value">Javascript function to be called after page add operation.</param>
		/// <returns>TabbedDiagramView object to allow call chaining.</returns>
		public TabbedDiagramView PageAddedScript(string value)
		{
			pageAddedScript = value;
			return this;
		}

		/// <summary>
		/// Gets or sets the script executed when a page is deleted in response to UI action, before the page is deleted.
		/// Only the name of the function to be called will be rendered to the client output, the body of the function is not affected.
		/// </summary>
		/// <param name="value">Javascript function to be called before page delete operation.</param>
		/// <returns>TabbedDiagramView object to allow call chaining.</returns>
		public TabbedDiagramView PageRemovingScript(string value)
		{
			pageRemovingScript = value;
			return this;
		}

		/// <summary>
		/// Gets or sets the script executed when a page is deleted in response to UI action, after the page is deleted.
		/// Only the name of the function to be called will be rendered to the client output, the body of the function is not affected.
		/// </summary>
		/// <param name="value">Javascript function to be called after page delete operation.</param>
		/// <returns>TabbedDiagramView object to allow call chaining.</returns>
		public TabbedDiagramView PageRemovedScript(string value)
		{
			pageRemovedScript = value;
			return this;
		}
		#endregion
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the diagram document shown in the view.
		/// </summary>
		public DiagramDocument Document
		{
			get { return document; }
			set { document = value; }
		}

		/// <summary>
		/// Forwards to the base view. The tab pages themselves live in Document.
		/// </summary>
		public Diagram Diagram
		{
			get { return base.Diagram; }
			set { base.Diagram = value; }
		}

		/// <summary>
		/// Gets or sets  tab tag alignment.
		/// </summary>
		public TabAlignment TabAlignment
		{
			get { return tabAlignment; }
			set { tabAlignment = value; }
		}

		/// <summary>
		/// Gets or sets the size of the tab buttons.
		/// </summary>
		public int TabsSize
		{
			// Stored in buttonsWidth with no range check, so zero or negative values pass to the
			// client.
			get { return buttonsWidth; }
			set { buttonsWidth = value; }
		}

		/// <summary>
		/// Gets or sets whether tabs navigation buttons are visible.
		/// </summary>
		public bool ShowNavigationButtons
		{
			get { return showNavigationButtons; }
			set { showNavigationButtons = value; }
		}

		/// <summary>
		/// Gets or sets whether tab bar add button is visible.
		/// </summary>
		public bool ShowAddButton
		{
			get { return showAddButton; }
			set { showAddButton = value; }
		}

		/// <summary>
		/// Gets or sets whether tab pages have close buttons.
		/// </summary>
		public bool ShowTabCloseButtons
		{
			get { return showTabCloseButtons; }
			set { showTabCloseButtons = value; }
		}

		/// <summary>
		/// Gets or sets whether tabs are reorderable.
		/// </summary>
		public bool AllowReorder
		{
			get { return allowReorder; }
			set { allowReorder = value; }
		}

		/// <summary>
		/// Gets  Tab control theme.
		/// </summary>
		public string ThemeId
		{
			get { return themeId; }
			set { themeId = value; }
		}

		/// <summary>
		/// Gets selected index of the tab control.
		/// </summary>
		public int SelectedIndex
		{
			// Not bounds-checked. A value past the last page is saved as is.
			get { return selectedIndex; }
			set { selectedIndex = value; }
		}

		/// <summary>
		/// Gets or sets tab tag alignment.
		/// </summary>
		/// <param name="value">The specified tag alignment.</param>
		/// <returns>TabbedDiagramView object to allow call chaining.</returns>
		public TabbedDiagramView SetTabAlignment(TabAlignment value)
		{
			tabAlignment = value;
			return this;
		}

		/// <summary>
		/// Gets or sets size of the tab buttons.
		/// </summary>
		/// <param name="value">The specified size of the tab buttons.</param>
		/// <returns>TabbedDiagramView object to allow call chaining.</returns>
		public TabbedDiagramView SetTabsSize(int value)
		{
			buttonsWidth = value;
			return this;
		}

		/// <summary>
		/// Gets or sets whether tab navigation buttons are visible.
		/// </summary>
		/// <param name="value">Flag indicating whether the navigation buttons are visible.</param>
		/// <returns>TabbedDiagramView object to allow call chaining.</returns>
		public TabbedDiagramView SetShowNavigationButtons(bool value)
		{
			showNavigationButtons = value;
			return this;
		}

		/// <summary>
		/// Gets or sets whether tab bar add button is visible.
		/// </summary>
		/// <param name="value">Flag indicating whether the add button is visible.</param>
		/// <returns>TabbedDiagramView object to allow call chaining.</returns>
		public TabbedDiagramView SetShowAddButton(bool value)
		{
			showAddButton = value;
			return this;
		}

		/// <summary>
		/// Gets or sets whether tab pages have close buttons.
		/// </summary>
		/// <param name="value">Flag indicating whether the close buttons are visible.</param>
		/// <returns>TabbedDiagramView object to allow call chaining.</returns>
		public TabbedDiagramView SetShowTabCloseButtons(bool value)
		{
			showTabCloseButtons = value;
			return this;
		}

		/// <summary>
		/// GGets or sets whether tabs are reorederable.
		/// </summary>
		/// <param name="value">Flag indicating whether the tabs are reorederable.</param>
		/// <returns>TabbedDiagramView object to allow call chaining.</returns>
		public TabbedDiagramView SetAllowReorder(bool value)
		{
			allowReorder = value;
			return this;
		}
		#endregion
	}
}
