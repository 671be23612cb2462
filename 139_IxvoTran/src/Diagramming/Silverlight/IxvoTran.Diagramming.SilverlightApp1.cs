/*
 * Hosts a Silverlight user control that configures itself from the embedding page. At construction
 * it reads name=value pairs from the plugin's initParams param tag. It then optionally loads
 * Base64-encoded content into d, picks a link router, and stores one page function name per event.
 * For each configured event it attaches a handler that passes the sender and event arguments to
 * that function by name through HtmlPage.Window.Invoke. GetParam is the only reader of page
 * parameters, and the handlers read the fields LoadParams fills, so LoadParams must run before any
 * event fires. OnFormSubmit writes d's saved content, as Base64, into a page element whose id
 * comes from the plugin id.
 */
namespace IxvoTran.Diagramming.Silverlight {
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;

    public partial class DiagramHost : UserControl {
        /// <summary>
        /// Each of these fields holds the name of a function on the browser window. LoadParams
        /// fills them from initParams, and a field stays null when the page omits that parameter.
        /// The matching d_ handler passes the field to HtmlPage.Window.Invoke as the function name,
        /// so it must name a function reachable on window.
        /// </summary>
        string actionRecordedScript;
        string actionRecordingScript;
        string actionRedoneScript;
        string actionUndoneScript;
        string appletStartedScript;
        string cellClickedScript;
        string cellDoubleClickedScript;
        string cellTextEditedScript;
        string cellTextEditingScript;
        string containerChildAddedScript;
        string containerChildRemovedScript;
        string containerFoldedScript;
        string containerUnfoldedScript;
        string deserializeTagScript;
        string docClickedScript;
        string doubleClickedScript;
        string drawAnchorPointScript;
        string drawBackgroundScript;
        string drawForegroundScript;
        string drawCellScript;
        string drawLinkScript;
        string drawNodeScript;
        string enterInplaceEditModeScript;
        string expandButtonClickedScript;
        string groupDestroyedScript;
        string imageLoadedScript;
        string initializeLinkScript;
        string initializeNodeScript;
        string itemAddedScript;
        string itemRemovedScript;
        string keyDownScript;
        string keyPressScript;
        string keyUpScript;
        string leaveInplaceEditModeScript;
        string linkActivatedScript;
        string linkClickedScript;
        string linkCreatedScript;
        string linkCreatingScript;
        string linkDeactivatedScript;
        string linkDeletedScript;
        string linkDeletingScript;
        string linkDeselectedScript;
        string linkDoubleClickedScript;
        string linkModifiedScript;
        string linkModifyingScript;
        string linkMouseEnterScript;
        string linkMouseLeaveScript;
        string linkRoutedScript;
        string linkSelectedScript;
        string linkSelectingScript;
        string linkStartModifyingScript;
        string linkTextEditedScript;
        string linkTextEditingScript;
        string nodeActivatedScript;
        string nodeClickedScript;
        string nodeCreatedScript;
        string nodeCreatingScript;
        string nodeDeactivatedScript;
        string nodeDeletedScript;
        string nodeDeletingScript;
        string nodeDeselectedScript;
        string nodeDoubleClickedScript;
        string nodeModifiedScript;
        string nodeModifyingScript;
        string nodeMouseEnterScript;
        string nodeMouseLeaveScript;
        string nodeSelectedScript;
        string nodeSelectingScript;
        string nodeStartModifyingScript;
        string nodeTextEditedScript;
        string nodeTextEditingScript;
        string selectionMovedScript;
        string selectionMovingScript;
        string serializeTagScript;
        string tableSectionCollapsedScript;
        string tableSectionExpandedScript;
        string treeCollapsedScript;
        string treeExpandedScript;
        string treeItemTextEditedScript;
        string validateAnchorPointScript;
        string viewRemovedScript;

        /// <summary>
        /// DiagramHost constructor
        /// </summary>
        public DiagramHost() {
            // InitializeComponent comes first and LoadParams second, so the page parameters are
            // applied after the component markup is loaded. A DiagramData value that is not valid
            // Base64 makes Convert.FromBase64String throw, and that exception leaves this
            // constructor.
            InitializeComponent();
            LoadParams();
        }

        /// <summary>
        /// Intercepts form's submit and stores diagram data
        /// into a hidden input tag.
        /// </summary>
        void OnFormSubmit(object sender, EventArgs args) {
            // DataFieldId builds the element id from the plugin id, so each plugin instance on a
            // page writes to its own element. If no element has that id, the method does nothing.
            HtmlElement field = HtmlPage.Document.GetElementById(DataFieldId);
            // The DOM value property is written through ScriptObject.SetProperty. d's content is
            // saved with SaveToStringFormat.Base64, so the stored text is a Base64 string.
            if (field != null)
                ((ScriptObject)field).SetProperty("value",
                    d.SaveToString(SaveToStringFormat.Base64)
                );
        }

        /// <summary>
        /// Gets the value of a parameter from the embedded object's param tags.
        /// All the parameters are passed to the object in an 'initParams'
        /// parameter, separated by comma and using syntax name1=value1,name2=value2
        /// </summary>
        private string GetParam(string name) {
            // Scans the child elements of the plugin's object tag in document order, considering
            // HtmlElement children only. Tag and attribute names are compared with ordinal Equals,
            // so their case must match exactly what TagName and GetAttribute return.
            foreach (var child in HtmlPage.Plugin.Children.OfType<HtmlElement>()) {
                if ("param".Equals(child.TagName) &&
                    "initParams".Equals(
                    child.GetAttribute("name"))) {

                    // A param with no value attribute is skipped, and the scan moves on to the
                    // next child.
                    string init = child.GetAttribute("value");
                    if (init != null) {
                        // Splitting on commas means no value can contain a comma itself. Nothing
                        // is trimmed, so initParams of A=1, B=2 yields the names A and ' B', and
                        // GetParam("B") returns null.
                        string[] values = init.Split(',');
                        foreach (string nameValue in values) {
                            // Only the first '=' separates name from value, so the entry X=a=b
                            // gives name X and value a=b, which keeps trailing '=' padding inside
                            // Base64 values. Entries with no '=' are ignored.
                            int eq = nameValue.IndexOf('=');
                            if (eq == -1) continue;

                            string paramName = nameValue.Substring(0, eq);
                            // Names match case-sensitively, and the first matching entry wins, so
                            // a repeated name returns its earliest value.
                            if (paramName.Equals(name)) {
                                string paramValue =
                                    nameValue.Substring(eq + 1);

                                // An entry such as X= returns an empty string rather than null.
                                // The IsNullOrEmpty checks in LoadParams treat that the same as an
                                // absent parameter.
                                return paramValue;
                            }
                        }
                    }
                }
            }

            // Null is returned when no initParams param holds the name, including when the plugin
            // has no initParams param at all.
            return null;
        }

        /// <summary>
        /// Loads embedded parameters
        /// </summary>
        private void LoadParams() {
            // DiagramData must be Base64 text. An empty or absent value skips loading entirely,
            // leaving d's content as it was after InitializeComponent.
            string diagData = GetParam("DiagramData");
            if (diagData != null && !string.IsNullOrEmpty(diagData)) {
                byte[] buffer = Convert.FromBase64String(diagData);
                string xml = new StreamReader(new MemoryStream(buffer)).ReadToEnd();
                // A fresh MemoryStream over the decoded buffer starts at position zero, so
                // LoadFromXml reads the bytes from the beginning.
                d.LoadFromXml(new MemoryStream(buffer));
            }

            // set link router
            string router = GetParam("LinkRouter");
            // Only the exact value GridRouter changes d.LinkRouter. Any other value, including
            // different casing or an empty string, leaves the router unchanged.
            if (router != null) {
                if (router == "GridRouter")
                    d.LinkRouter = new GridRouter();
            }

            // event handlers
            actionRecordedScript = GetParam("ActionRecorded");
            // Most parameter names are the field name without its Script suffix and with a capital
            // first letter. A page must use the parameter names in the GetParam calls, not the
            // field names, since several differ.
            actionRecordingScript = GetParam("ActionRecording");
            actionRedoneScript = GetParam("ActionRedone");
            actionUndoneScript = GetParam("ActionUndone");
            appletStartedScript = GetParam("AppletStarted");
            cellClickedScript = GetParam("CellClicked");
            cellDoubleClickedScript = GetParam("CellDoubleClicked");
            cellTextEditedScript = GetParam("CellTextEdited");
            cellTextEditingScript = GetParam("CellTextEditing");
            containerChildAddedScript = GetParam("ContainerChildAdded");
            containerChildRemovedScript = GetParam("ContainerChildRemoved");
            containerFoldedScript = GetParam("ContainerFolded");
            containerUnfoldedScript = GetParam("ContainerUnfolded");
            deserializeTagScript = GetParam("DeserializeTag");
            // docClickedScript is read from the parameter named Clicked, not DocClicked.
            docClickedScript = GetParam("Clicked");
            doubleClickedScript = GetParam("DoubleClicked");
            drawAnchorPointScript = GetParam("DrawAnchorPoint");
            drawBackgroundScript = GetParam("DrawBackground");
            drawForegroundScript = GetParam("DrawForeground");
            drawCellScript = GetParam("DrawCell");
            drawLinkScript = GetParam("DrawLink");
            drawNodeScript = GetParam("DrawNode");
            enterInplaceEditModeScript = GetParam("EnterInplaceEditMode");
            expandButtonClickedScript = GetParam("ExpandButtonClicked");
            groupDestroyedScript = GetParam("GroupDestroyed");
            // This parameter name keeps the Script suffix: the page must pass ImageLoadedScript.
            imageLoadedScript = GetParam("ImageLoadedScript");
            initializeLinkScript = GetParam("InitializeLink");
            initializeNodeScript = GetParam("InitializeNode");
            itemAddedScript = GetParam("ItemAdded");
            itemRemovedScript = GetParam("ItemRemoved");
            // The three key parameters are KeyDownScript, KeyPressScript and KeyUpScript, each
            // with the suffix.
            keyDownScript = GetParam("KeyDownScript");
            keyPressScript = GetParam("KeyPressScript");
            keyUpScript = GetParam("KeyUpScript");
            leaveInplaceEditModeScript = GetParam("LeaveInplaceEditMode");
            linkActivatedScript = GetParam("LinkActivated");
            linkClickedScript = GetParam("LinkClicked");
            linkCreatedScript = GetParam("LinkCreated");
            linkCreatingScript = GetParam("LinkCreating");
            linkDeactivatedScript = GetParam("LinkDeactivated");
            linkDeletedScript = GetParam("LinkDeleted");
            linkDeletingScript = GetParam("LinkDeleting");
            linkDeselectedScript = GetParam("LinkDeselected");
            linkDoubleClickedScript = GetParam("LinkDoubleClicked");
            linkModifiedScript = GetParam("LinkModified");
            linkModifyingScript = GetParam("LinkModifying");
            // The mouse enter and leave names put the verb first: MouseEnterLink, MouseLeaveLink,
            // and below, MouseEnterNode and MouseLeaveNode.
            linkMouseEnterScript = GetParam("MouseEnterLink");
            linkMouseLeaveScript = GetParam("MouseLeaveLink");
            linkRoutedScript = GetParam("LinkRouted");
            linkSelectedScript = GetParam("LinkSelected");
            linkSelectingScript = GetParam("LinkSelecting");
            linkStartModifyingScript = GetParam("LinkStartModifying");
            linkTextEditedScript = GetParam("LinkTextEdited");
            linkTextEditingScript = GetParam("LinkTextEditing");
            nodeActivatedScript = GetParam("NodeActivated");
            nodeClickedScript = GetParam("NodeClicked");
            nodeCreatedScript = GetParam("NodeCreated");
            nodeCreatingScript = GetParam("NodeCreating");
            nodeDeactivatedScript = GetParam("NodeDeactivated");
            nodeDeletedScript = GetParam("NodeDeleted");
            nodeDeletingScript = GetParam("NodeDeleting");
            nodeDeselectedScript = GetParam("NodeDeselected");
            nodeDoubleClickedScript = GetParam("NodeDoubleClicked");
            nodeModifiedScript = GetParam("NodeModified");
            nodeModifyingScript = GetParam("NodeModifying");
            nodeMouseEnterScript = GetParam("MouseEnterNode");
            nodeMouseLeaveScript = GetParam("MouseLeaveNode");
            nodeSelectedScript = GetParam("NodeSelected");
            nodeSelectingScript = GetParam("NodeSelecting");
            nodeStartModifyingScript = GetParam("NodeStartModifying");
            nodeTextEditedScript = GetParam("NodeTextEdited");
            nodeTextEditingScript = GetParam("NodeTextEditing");
            // SelectionMovedScript carries the suffix while SelectionMoving below does not.
            // TableSectionCollapsedScript and TableSectionExpandedScript also carry it.
            selectionMovedScript = GetParam("SelectionMovedScript");
            selectionMovingScript = GetParam("SelectionMoving");
            serializeTagScript = GetParam("SerializeTag");
            tableSectionCollapsedScript = GetParam("TableSectionCollapsedScript");
            tableSectionExpandedScript = GetParam("TableSectionExpandedScript");
            treeCollapsedScript = GetParam("TreeCollapsed");
            treeExpandedScript = GetParam("TreeExpanded");
            treeItemTextEditedScript = GetParam("TreeItemTextEdited");
            validateAnchorPointScript = GetParam("ValidateAnchorPoint");
            viewRemovedScript = GetParam("ViewRemoved");

            // event handlers
            if (!string.IsNullOrEmpty(cellClickedScript))
                d.CellClicked += d_CellClicked;
            // Each handler is attached only when its script name is non-empty, so no handler here
            // ever runs with a null or empty function name. Events with no configured name make no
            // call into the page.
            if (!string.IsNullOrEmpty(cellDoubleClickedScript))
                d.CellDoubleClicked += d_CellDoubleClicked;
            // LoadParams is called only from the constructor. A second call would add every
            // handler again, and each page function would then run twice per event.
            if (!string.IsNullOrEmpty(containerChildAddedScript))
                d.ContainerChildAdded += d_ContainerChildAdded;
            if (!string.IsNullOrEmpty(containerChildRemovedScript))
                d.ContainerChildRemoved += d_ContainerChildRemoved;
            if (!string.IsNullOrEmpty(deserializeTagScript))
                d.DeserializeTag += d_DeserializeTag;
            if (!string.IsNullOrEmpty(doubleClickedScript))
                d.DoubleClicked += d_DoubleClicked;
            if (!string.IsNullOrEmpty(enterInplaceEditModeScript))
                d.EnterInplaceEditMode += d_EnterInplaceEditMode;
            if (!string.IsNullOrEmpty(expandButtonClickedScript))
                d.ExpandButtonClicked += d_ExpandButtonClicked;
            if (!string.IsNullOrEmpty(itemAddedScript))
                d.ItemAdded += d_ItemAdded;
            if (!string.IsNullOrEmpty(itemRemovedScript))
                d.ItemRemoved += d_ItemRemoved;
            // The cast subscribes through the KeyDown event as declared on UIElement, whose
            // System.Windows.Input.KeyEventArgs matches d_KeyDown's parameter type. KeyUp below
            // uses the same cast.
            if (!string.IsNullOrEmpty(keyDownScript))
                ((UIElement)d).KeyDown += d_KeyDown;
            if (!string.IsNullOrEmpty(keyUpScript))
                ((UIElement)d).KeyUp += d_KeyUp;
            if (!string.IsNullOrEmpty(leaveInplaceEditModeScript))
                d.LeaveInplaceEditMode += d_LeaveInplaceEditMode;
            if (!string.IsNullOrEmpty(linkActivatedScript))
                d.LinkActivated += d_LinkActivated;
            if (!string.IsNullOrEmpty(linkClickedScript))
                d.LinkClicked += d_LinkClicked;
            if (!string.IsNullOrEmpty(linkCreatedScript))
                d.LinkCreated += d_LinkCreated;
            if (!string.IsNullOrEmpty(linkCreatingScript))
                d.LinkCreating += d_LinkCreating;
            if (!string.IsNullOrEmpty(linkDeactivatedScript))
                d.LinkDeactivated += d_LinkDeactivated;
            if (!string.IsNullOrEmpty(linkDeletedScript))
                d.LinkDeleted += d_LinkDeleted;
            if (!string.IsNullOrEmpty(linkDeselectedScript))
                d.LinkDeselected += d_LinkDeselected;
            if (!string.IsNullOrEmpty(linkDoubleClickedScript))
                d.LinkDoubleClicked += d_LinkDoubleClicked;
            if (!string.IsNullOrEmpty(linkModifiedScript))
                d.LinkModified += d_LinkModified;
            if (!string.IsNullOrEmpty(linkModifyingScript))
                d.LinkModifying += d_LinkModifying;
            if (!string.IsNullOrEmpty(linkSelectedScript))
                d.LinkSelected += d_LinkSelected;
            if (!string.IsNullOrEmpty(linkTextEditedScript))
                d.LinkTextEdited += d_LinkTextEdited;
            if (!string.IsNullOrEmpty(nodeActivatedScript))
                d.NodeActivated += d_NodeActivated;
            if (!string.IsNullOrEmpty(nodeClickedScript))
                d.NodeClicked += d_NodeClicked;
            if (!string.IsNullOrEmpty(nodeCreatedScript))
                d.NodeCreated += d_NodeCreated;
            if (!string.IsNullOrEmpty(nodeCreatingScript))
                d.NodeCreating += d_NodeCreating;
            if (!string.IsNullOrEmpty(nodeDeactivatedScript))
                d.NodeDeactivated += d_NodeDeactivated;
            if (!string.IsNullOrEmpty(nodeDeletedScript))
                d.NodeDeleted += d_NodeDeleted;
            if (!string.IsNullOrEmpty(nodeDeselectedScript))
                d.NodeDeselected += d_NodeDeselected;
            if (!string.IsNullOrEmpty(nodeDoubleClickedScript))
                d.NodeDoubleClicked += d_NodeDoubleClicked;
            if (!string.IsNullOrEmpty(nodeModifiedScript))
                d.NodeModified += d_NodeModified;
            if (!string.IsNullOrEmpty(nodeModifyingScript))
                d.NodeModifying += d_NodeModifying;
            if (!string.IsNullOrEmpty(nodeSelectedScript))
                d.NodeSelected += d_NodeSelected;
            if (!string.IsNullOrEmpty(nodeTextEditedScript))
                d.NodeTextEdited += d_NodeTextEdited;
            if (!string.IsNullOrEmpty(selectionMovedScript))
                d.SelectionMoved += d_SelectionMoved;
            if (!string.IsNullOrEmpty(serializeTagScript))
                d.SerializeTag += d_SerializeTag;
            if (!string.IsNullOrEmpty(treeCollapsedScript))
                d.TreeCollapsed += d_TreeCollapsed;
            if (!string.IsNullOrEmpty(treeExpandedScript))
                d.TreeExpanded += d_TreeExpanded;
        }

        /// <summary>
        /// Invoke looks up treeExpandedScript as a member of the browser window and calls it with
        /// sender and e as arguments. Every handler below follows this pattern, and the value
        /// Invoke returns is discarded in each.
        /// </summary>
        private void d_TreeExpanded(object sender, NodeEventArgs e) {
            HtmlPage.Window.Invoke(treeExpandedScript, sender, e);
        }

        private void d_TreeCollapsed(object sender, NodeEventArgs e) {
            HtmlPage.Window.Invoke(treeCollapsedScript, sender, e);
        }

        /// <summary>
        /// Nothing the page function returns is passed back to d, because the Invoke result is
        /// dropped.
        /// </summary>
        private void d_SerializeTag(object sender, SerializeTagEventArgs e) {
            HtmlPage.Window.Invoke(serializeTagScript, sender, e);
        }

        /// <summary>
        /// SelectionMoved supplies a plain EventArgs, so the script receives an argument with no
        /// event-specific data.
        /// </summary>
        private void d_SelectionMoved(object sender, EventArgs e) {
            HtmlPage.Window.Invoke(selectionMovedScript, sender, e);
        }

        private void d_NodeTextEdited(object sender, EditNodeTextEventArgs e) {
            HtmlPage.Window.Invoke(nodeTextEditedScript, sender, e);
        }

        private void d_NodeSelected(object sender, NodeEventArgs e) {
            HtmlPage.Window.Invoke(nodeSelectedScript, sender, e);
        }

        /// <summary>
        /// Although NodeValidationEventArgs is passed along, this handler never changes e itself,
        /// and the Invoke result is ignored. Any effect therefore depends on what the page function
        /// does with the arguments it receives.
        /// </summary>
        private void d_NodeModifying(object sender, NodeValidationEventArgs e) {
            HtmlPage.Window.Invoke(nodeModifyingScript, sender, e);
        }

        private void d_NodeModified(object sender, NodeEventArgs e) {
            HtmlPage.Window.Invoke(nodeModifiedScript, sender, e);
        }

        private void d_NodeDoubleClicked(object sender, NodeEventArgs e) {
            HtmlPage.Window.Invoke(nodeDoubleClickedScript, sender, e);
        }

        private void d_NodeDeselected(object sender, NodeEventArgs e) {
            HtmlPage.Window.Invoke(nodeDeselectedScript, sender, e);
        }

        private void d_NodeDeleted(object sender, NodeEventArgs e) {
            HtmlPage.Window.Invoke(nodeDeletedScript, sender, e);
        }

        private void d_NodeDeactivated(object sender, NodeEventArgs e) {
            HtmlPage.Window.Invoke(nodeDeactivatedScript, sender, e);
        }

        /// <summary>
        /// NodeCreating also forwards NodeValidationEventArgs unchanged. LinkCreating and
        /// LinkModifying below do the same with LinkValidationEventArgs.
        /// </summary>
        private void d_NodeCreating(object sender, NodeValidationEventArgs e) {
            HtmlPage.Window.Invoke(nodeCreatingScript, sender, e);
        }

        private void d_NodeCreated(object sender, NodeEventArgs e) {
            HtmlPage.Window.Invoke(nodeCreatedScript, sender, e);
        }

        private void d_NodeClicked(object sender, NodeEventArgs e) {
            HtmlPage.Window.Invoke(nodeClickedScript, sender, e);
        }

        private void d_NodeActivated(object sender, NodeEventArgs e) {
            HtmlPage.Window.Invoke(nodeActivatedScript, sender, e);
        }

        /// <summary>
        /// LinkTextEdited forwards EditLinkTextEventArgs, just as NodeTextEdited forwards
        /// EditNodeTextEventArgs.
        /// </summary>
        private void d_LinkTextEdited(object sender, EditLinkTextEventArgs e) {
            HtmlPage.Window.Invoke(linkTextEditedScript, sender, e);
        }

        private void d_LinkSelected(object sender, LinkEventArgs e) {
            HtmlPage.Window.Invoke(linkSelectedScript, sender, e);
        }

        private void d_LinkModifying(object sender, LinkValidationEventArgs e) {
            HtmlPage.Window.Invoke(linkModifyingScript, sender, e);
        }

        private void d_LinkModified(object sender, LinkEventArgs e) {
            HtmlPage.Window.Invoke(linkModifiedScript, sender, e);
        }

        private void d_LinkDoubleClicked(object sender, LinkEventArgs e) {
            HtmlPage.Window.Invoke(linkDoubleClickedScript, sender, e);
        }

        private void d_LinkDeselected(object sender, LinkEventArgs e) {
            HtmlPage.Window.Invoke(linkDeselectedScript, sender, e);
        }

        private void d_LinkDeleted(object sender, LinkEventArgs e) {
            HtmlPage.Window.Invoke(linkDeletedScript, sender, e);
        }

        private void d_LinkDeactivated(object sender, LinkEventArgs e) {
            HtmlPage.Window.Invoke(linkDeactivatedScript, sender, e);
        }

        private void d_LinkCreating(object sender, LinkValidationEventArgs e) {
            HtmlPage.Window.Invoke(linkCreatingScript, sender, e);
        }

        private void d_LinkCreated(object sender, LinkEventArgs e) {
            HtmlPage.Window.Invoke(linkCreatedScript, sender, e);
        }

        private void d_LinkClicked(object sender, LinkEventArgs e) {
            HtmlPage.Window.Invoke(linkClickedScript, sender, e);
        }

        private void d_LinkActivated(object sender, LinkEventArgs e) {
            HtmlPage.Window.Invoke(linkActivatedScript, sender, e);
        }

        /// <summary>
        /// Both in-place edit events share InPlaceEditEventArgs but call separate page functions,
        /// leaveInplaceEditModeScript here and enterInplaceEditModeScript further down.
        /// </summary>
        private void d_LeaveInplaceEditMode(object sender, InPlaceEditEventArgs e) {
            HtmlPage.Window.Invoke(leaveInplaceEditModeScript, sender, e);
        }

        /// <summary>
        /// The argument type is fully qualified as System.Windows.Input.KeyEventArgs. This handler
        /// runs only through the UIElement cast in LoadParams.
        /// </summary>
        private void d_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            HtmlPage.Window.Invoke(keyUpScript, sender, e);
        }

        private void d_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            HtmlPage.Window.Invoke(keyDownScript, sender, e);
        }

        /// <summary>
        /// Item added and removed share ItemEventArgs but call different page functions.
        /// </summary>
        private void d_ItemRemoved(object sender, ItemEventArgs e) {
            HtmlPage.Window.Invoke(itemRemovedScript, sender, e);
        }

        private void d_ItemAdded(object sender, ItemEventArgs e) {
            HtmlPage.Window.Invoke(itemAddedScript, sender, e);
        }

        private void d_ExpandButtonClicked(object sender, NodeEventArgs e) {
            HtmlPage.Window.Invoke(expandButtonClickedScript, sender, e);
        }

        private void d_EnterInplaceEditMode(object sender, InPlaceEditEventArgs e) {
            HtmlPage.Window.Invoke(enterInplaceEditModeScript, sender, e);
        }

        /// <summary>
        /// The diagram-level double click takes DiagramEventArgs. It is separate from the node,
        /// link and cell double-click handlers, each of which has its own page function.
        /// </summary>
        private void d_DoubleClicked(object sender, DiagramEventArgs e) {
            HtmlPage.Window.Invoke(doubleClickedScript, sender, e);
        }

        /// <summary>
        /// DeserializeTag shares SerializeTagEventArgs with SerializeTag but forwards to
        /// deserializeTagScript, a separate page function.
        /// </summary>
        private void d_DeserializeTag(object sender, SerializeTagEventArgs e) {
            HtmlPage.Window.Invoke(deserializeTagScript, sender, e);
        }

        /// <summary>
        /// Container child removed and added both forward ContainerChildEventArgs to their own page
        /// functions.
        /// </summary>
        private void d_ContainerChildRemoved(object sender, ContainerChildEventArgs e) {
            HtmlPage.Window.Invoke(containerChildRemovedScript, sender, e);
        }

        private void d_ContainerChildAdded(object sender, ContainerChildEventArgs e) {
            HtmlPage.Window.Invoke(containerChildAddedScript, sender, e);
        }

        /// <summary>
        /// Cell clicks and double clicks forward CellEventArgs, and each is attached only when its
        /// CellDoubleClicked or CellClicked parameter is non-empty.
        /// </summary>
        private void d_CellDoubleClicked(object sender, CellEventArgs e) {
            HtmlPage.Window.Invoke(cellDoubleClickedScript, sender, e);
        }

        private void d_CellClicked(object sender, CellEventArgs e) {
            HtmlPage.Window.Invoke(cellClickedScript, sender, e);
        }

        /// <summary>
        /// The id is the fixed prefix, then the plugin's element id, then _Data. A plugin with id
        /// host1 therefore uses the prefix followed by host1_Data, so the page element must use
        /// that id exactly.
        /// </summary>
        internal string DataFieldId {
            get { return "_mfusion_" + HtmlPage.Plugin.Id + "_Data"; }
        }

        /// <summary>
        /// Returns the same d instance that LoadParams configured and attached the handlers to.
        /// </summary>
        public Diagram Diagram {
            get { return d; }
        }
    }
}
