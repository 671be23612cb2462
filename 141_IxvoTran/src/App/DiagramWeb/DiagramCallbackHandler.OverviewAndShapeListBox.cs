/*
 * Turns the Overview, ShapeListBox and NodeListView web controls into page output. For each
 * control, RegisterScripts adds the shared client library once and then a per-control startup
 * script that carries the control's ClientID and, for two of the controls, its JSON state.
 * RenderHeader opens the wrapping div with a filtered attribute and size styles, and Render writes
 * the inner markup. SerializeToJson builds a JavaScriptSerializer configured with converters for
 * each control's types. NodeListView also round-trips state: RegisterScripts sets up a hidden
 * field and an on-submit statement that feeds it, and LoadPostData reads that field back on
 * postback.
 */
namespace App.DiagramWeb
{
    internal partial class DiagramCallbackHandler : DiagramViewAdapter
    {
        /// <summary>
        /// Rebuilds one header and its subtree from a JavaScriptSerializer object graph, where
        /// objects are Dictionary&lt;string, object&gt; and arrays are ArrayList, and then attaches
        /// the header under the given parent.
        /// </summary>
        private static void LoadHeaderTree(
            System.Collections.Generic.IDictionary<string, object> headerData, 
            IxvoTran.Diagramming.Lanes.Header parent, 
            System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            // Serializing the dictionary back to JSON and deserializing it as a Header maps the
            // dictionary keys onto Header members without copying each property by hand.
            IxvoTran.Diagramming.Lanes.Header header=serializer.Deserialize<IxvoTran.Diagramming.Lanes.Header>(serializer.Serialize(headerData));

            // Child headers are optional, so a node without the child key becomes a leaf. Each
            // child entry must be a Dictionary<string, object>, or the foreach cast throws
            // InvalidCastException.
            if(headerData.ContainsKey(ResourceStrings.GetString(7188)))
            {
                foreach(System.Collections.Generic.Dictionary<string, object> childData in((System.Collections.ArrayList)headerData[ResourceStrings.GetString(7188)]))
                {
                    // The new header is passed as the parent, so each child is added to
                    // header.SubHeaders. A three-level tree recurses twice below the root call.
                    LoadHeaderTree(childData, header, serializer);
                }
            }

            // The header is attached only after its whole subtree has been built.
            parent.SubHeaders.Add(header);
        }

        /// <summary>
        /// Determines whether this serializer can serialize a given type.
        /// </summary>
        /// <param name="controlType">Type of control to serialize.</param>
        /// <returns>True if the serializer can serialize a given type; false otherwise.</returns>
        public override bool ShouldUseAdapter(System.Type controlType)
        {
            // Returns false for exactly these three control types (Overview, ShapeListBox, Ruler)
            // and true for every other type.
            if(controlType == typeof(IxvoTran.Diagramming.WebForms.Overview) || 
                controlType == typeof(IxvoTran.Diagramming.WebForms.ShapeListBox) || 
                controlType == typeof(IxvoTran.Diagramming.WebForms.Ruler))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds client-side scripts to the current page.
        /// </summary>
        /// <param name="overview">overview to serialize.</param>
        public override void RegisterScripts(
            IxvoTran.Diagramming.WebForms.Overview overview)
        {
            // The ClientManager both adds its own scripts to the page and later supplies the load
            // script that is placed at the start of the per-control script.
            IxvoTran.Common.WebForms.ClientManager  clientManager=new IxvoTran.Common.WebForms.ClientManager();
            clientManager.AddScriptsToPage(overview.Page);

            // Builds a script that points at the client library, using the URL resolved from the
            // DiagramView's JsLibraryLocation, which may be an app-relative path.
            string script = 
                      ResourceStrings.GetString(99)+
                      overview.DiagramView.ResolveUrl(overview.DiagramView.JsLibraryLocation)+
                      ResourceStrings.GetString(172);
            
            // The library script uses one fixed key shared by all controls. It is registered only
            // when HasRegisteredStartupScript reports that key as absent, so several controls on
            // one page do not emit it again.
            if(!HasRegisteredStartupScript(overview, 
                                                 ResourceStrings.GetString(195)))
            {
                overview.Page.ClientScript.RegisterStartupScript(
                                      overview.GetType(), 
                                      ResourceStrings.GetString(195), 
                                      script);
            }

            // The per-control script is assembled in this order: opening text, ClientManager load
            // script, two fragments that embed the ClientID, the serialized overview state, and
            // closing text. Reordering the appends changes the emitted script.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(
                                      ResourceStrings.GetString(224));

            builder.Append(clientManager.GetLoadScript());
            builder.Append(ResourceStrings.GetString(8649)+overview.ClientID+ResourceStrings.GetString(8756));
            builder.Append(ResourceStrings.GetString(8811)+overview.ClientID+ResourceStrings.GetString(744));
            // The JSON from SerializeToJson is concatenated directly into the script text.
            builder.Append(ResourceStrings.GetString(8971)+SerializeToJson(overview)+ResourceStrings.GetString(9010));
            builder.Append(ResourceStrings.GetString(1125));

            // The key combines UniqueID with a fixed suffix. Each control instance therefore gets
            // its own startup script, while ASP.NET ignores a second registration of the same type
            // and key pair.
            overview.Page.ClientScript.RegisterStartupScript(
                                     overview.GetType(), 
                                     overview.UniqueID + ResourceStrings.GetString(1144),
                                     builder.ToString());

        }
        /// <summary>
        /// Generates an HTML tag that represents a given overview.
        /// </summary>
        /// <param name="overview">Overview to serialize.</param>
        /// <param name="writer">Output stream where to write the tag.</param>
        public override void RenderHeader(
            IxvoTran.Diagramming.WebForms.Overview overview, 
            System.Web.UI.HtmlTextWriter writer)
        {
            // The attribute named by this key is copied only when present and non-empty, after two
            // substrings have been removed from it.
            string attributeValue = overview.Attributes[ResourceStrings.GetString(4905)];
            if(!string.IsNullOrEmpty(attributeValue))
            {
                attributeValue = attributeValue.Replace(ResourceStrings.GetString(4916), "");
                attributeValue = attributeValue.Replace(ResourceStrings.GetString(4919), "");
                
                writer.AddAttribute(ResourceStrings.GetString(4905), attributeValue);
            }
            // Unit.ToString returns an empty string for an empty Unit, so an unset Width or Height
            // produces no style entry here. A Width of 200 pixels produces the style value
            // "200px".
            string width = overview.Width.ToString();
            if(!string.IsNullOrEmpty(width))
            {
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, width);
            }

            string height = overview.Height.ToString();
            if(!string.IsNullOrEmpty(height))
            {
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, height);
            }

            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Div);
        }
        /// <summary>
        /// Adds client-side markup enclosing a hidden input element to and end tag of a given <see cref="IxvoTran.Diagramming.WebForms.Overview">WebForms.Overview</see> control.
        /// </summary>
        /// <param name="overview"><see cref="IxvoTran.Diagramming.WebForms.Overview">WebForms.Overview</see> control to serialize.</param>
        /// <param name="writer">Output stream where to write the markup.</param>
        public override void Render(
            IxvoTran.Diagramming.WebForms.Overview overview, 
            System.Web.UI.HtmlTextWriter writer)
        {
            // The format string receives the ClientID and the width and height truncated to int.
            // An empty Unit has Value 0, so an unset size is written as 0, and 120.7px is written
            // as 120.
            writer.Write(ResourceStrings.GetString(9027), overview.ClientID,
                                                                                       (int)overview.Width.Value,
                                                                                       (int)overview.Height.Value);
        }
        #region Methods invoked during serialization

        /// <summary>
        /// Serializes a given overview to a JSON string.
        /// </summary>
        /// <param name="overview">Overview to serialize.</param>
        /// <returns>The JSON string built.</returns>
        public static string SerializeToJson(IxvoTran.Diagramming.WebForms.Overview overview)
        {
            // The size and recursion limits are taken from DiagramView, so overview payloads face
            // the same limits as the diagram view's payloads.
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            serializer.MaxJsonLength = IxvoTran.Diagramming.WebForms.DiagramView.MaxJsonLength;
            serializer.RecursionLimit = IxvoTran.Diagramming.WebForms.DiagramView.RecursionLimit;
            // Each converter is registered through its own call. The serializer then uses
            // whichever registered converter claims the type of each object it meets in the
            // overview graph.
            serializer.RegisterConverters(new System.Collections.Generic.HashSet<System.Web.Script.Serialization.JavaScriptConverter>() { new OverviewConverter() });
            serializer.RegisterConverters(new System.Collections.Generic.HashSet<System.Web.Script.Serialization.JavaScriptConverter>() { new IxvoTran.Diagramming.WebForms.ShapeNodeConverter(null) });
            serializer.RegisterConverters(new System.Collections.Generic.HashSet<System.Web.Script.Serialization.JavaScriptConverter>() { new IxvoTran.Diagramming.WebForms.BoundsConverter() });
            serializer.RegisterConverters(new System.Collections.Generic.HashSet<System.Web.Script.Serialization.JavaScriptConverter>() { new IxvoTran.Diagramming.WebForms.BrushConverter() });
    
            return serializer.Serialize(overview);
        }
        #endregion
        #region Methods invoked during serialization
        /// <summary>
        /// Adds client-side scripts to the current page.
        /// </summary>
        /// <param name="listBox">List box to serialize.</param>
        public override void RegisterScripts(
            IxvoTran.Diagramming.WebForms.ShapeListBox listBox)
        {
            // Follows the same sequence as the overview version: ClientManager scripts, then the
            // shared library script once, then a per-control startup script. Here the library URL
            // is resolved on the list box itself rather than on a DiagramView.
            IxvoTran.Common.WebForms.ClientManager  clientManager=new IxvoTran.Common.WebForms.ClientManager();
            clientManager.AddScriptsToPage(listBox.Page);

            string script = 
                      ResourceStrings.GetString(99)+
                      listBox.ResolveUrl(listBox.JsLibraryLocation)+
                      ResourceStrings.GetString(172);
            
            if(!HasRegisteredStartupScript(listBox, 
                                                 ResourceStrings.GetString(195)))
            {
                listBox.Page.ClientScript.RegisterStartupScript(
                                      listBox.GetType(), 
                                      ResourceStrings.GetString(195), 
                                      script);
            }
            
            
            // Assembled in this order: opening text, load script, two ClientID fragments, the list
            // box JSON, one further fragment, and the closing text.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(
                                      ResourceStrings.GetString(224));
            
            
            builder.Append(clientManager.GetLoadScript());
            builder.Append(ResourceStrings.GetString(9130)+listBox.ClientID+ResourceStrings.GetString(9253));
            builder.Append(ResourceStrings.GetString(9316)+listBox.ClientID+ResourceStrings.GetString(744));
            // The JSON is spliced directly into the script, so its size is bounded by the
            // MaxJsonLength set in SerializeToJson.
            builder.Append(ResourceStrings.GetString(9488)+SerializeToJson(listBox)+ResourceStrings.GetString(9535));
            builder.Append(ResourceStrings.GetString(9542));
            builder.Append(ResourceStrings.GetString(1125));

            // Keyed per control through UniqueID plus a suffix, so two list boxes on one page each
            // register their own script.
            listBox.Page.ClientScript.RegisterStartupScript(
                                     listBox.GetType(), 
                                     listBox.UniqueID + ResourceStrings.GetString(1144),
                                     builder.ToString());
        }
        #endregion
        #region Methods invoked during serialization
        /// <summary>
        /// Generates an HTML tag that represents a given view.
        /// </summary>
        /// <param name="listBox">List box to serialize.</param>
        /// <param name="writer">Output stream where to write the tag.</param>
        public override void RenderHeader(
            IxvoTran.Diagramming.WebForms.ShapeListBox listBox, 
            System.Web.UI.HtmlTextWriter writer)
        {
            // The same attribute filtering as the overview header: the value is copied only when
            // non-empty, after two substrings have been removed.
            string attributeValue = listBox.Attributes[ResourceStrings.GetString(4905)];
            if(!string.IsNullOrEmpty(attributeValue))
            {
                attributeValue = attributeValue.Replace(ResourceStrings.GetString(4916), "");
                attributeValue = attributeValue.Replace(ResourceStrings.GetString(4919), "");
                
                writer.AddAttribute(ResourceStrings.GetString(4905), attributeValue);
            }
            // Both strings are computed up front, but each one is used only when its Unit is
            // non-empty and non-zero.
            string width = listBox.Width.ToString();
            string height = listBox.Height.ToString();

            // Three cases for each dimension. An empty Unit gets the default style value from
            // resource 9607. A non-empty zero value gets no style at all. Any other value is
            // written as its Unit string, for example "150px".
            if(!listBox.Width.IsEmpty)
            {
                if(listBox.Width.Value != 0)
                {
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, width);
                }
            }
            else
            {
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, ResourceStrings.GetString(9607));
            }

            // Height follows the same three cases as Width.
            if(!listBox.Height.IsEmpty)
            {
                if(listBox.Height.Value != 0)
                {
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, height);
                }
            }
            else
            {
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, ResourceStrings.GetString(9607));
            }

            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Div);
        }
        #endregion
        #region Methods invoked during serialization
        /// <summary>
        /// Adds client-side markup enclosing a hidden input element to and end tag of a given <see cref="IxvoTran.Diagramming.WebForms.ShapeListBox">WebForms.ShapeListBox</see> control.
        /// </summary>
        /// <param name="listBox"><see cref="IxvoTran.Diagramming.WebForms.ShapeListBox">WebForms.ShapeListBox</see> control to serialize.</param>
        /// <param name="writer">Output stream where to write the markup.</param>
        public override void Render(
            IxvoTran.Diagramming.WebForms.ShapeListBox listBox, 
            System.Web.UI.HtmlTextWriter writer)
        {
            // Writes the opening markup with the ClientID, then optional size fragments, then
            // closing markup. Each size fragment is written only when its Unit is non-empty.
            writer.Write(ResourceStrings.GetString(9618), listBox.ClientID);
            if(!listBox.Width.IsEmpty)
            {
                // The inner width is the outer width minus 20, truncated to int. For example,
                // 200px gives 180 and 15px gives -5.
                writer.Write(ResourceStrings.GetString(9653), (int)listBox.Width.Value - 20);
            }
            if(!listBox.Height.IsEmpty)
            {
                writer.Write(ResourceStrings.GetString(9678), (int)listBox.Height.Value);
            }
            // The closing fragment is written unconditionally, so the markup is closed even when
            // neither size was set.
            writer.Write(ResourceStrings.GetString(9703));
        }
        #endregion
        #region Methods invoked during serialization
        /// <summary>
        /// Serializes a given list box to a JSON string.
        /// </summary>
        /// <param name="listBox">List box to serialize.</param>
        /// <returns>The JSON string built.</returns>
        public static string SerializeToJson(IxvoTran.Diagramming.WebForms.ShapeListBox listBox)
        {
            // Uses the same limits as the overview serializer, but registers more converters,
            // including SizeF and Thickness, for the types the list box graph contains.
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            serializer.MaxJsonLength = IxvoTran.Diagramming.WebForms.DiagramView.MaxJsonLength;
            serializer.RecursionLimit = IxvoTran.Diagramming.WebForms.DiagramView.RecursionLimit;
            // ShapeListBoxConverter is added first, in its own RegisterConverters call, like every
            // converter registered below it.
            serializer.RegisterConverters(new System.Collections.Generic.HashSet<System.Web.Script.Serialization.JavaScriptConverter>() { new ShapeListBoxConverter() });
            serializer.RegisterConverters(new System.Collections.Generic.HashSet<System.Web.Script.Serialization.JavaScriptConverter>() { new IxvoTran.Diagramming.WebForms.ShapeNodeConverter(null) });
            serializer.RegisterConverters(new System.Collections.Generic.HashSet<System.Web.Script.Serialization.JavaScriptConverter>() { new IxvoTran.Diagramming.WebForms.BoundsConverter() });
            serializer.RegisterConverters(new System.Collections.Generic.HashSet<System.Web.Script.Serialization.JavaScriptConverter>() { new SizeFConverter() });
            serializer.RegisterConverters(new System.Collections.Generic.HashSet<System.Web.Script.Serialization.JavaScriptConverter>() { new IxvoTran.Diagramming.WebForms.BrushConverter() });
            serializer.RegisterConverters(new System.Collections.Generic.HashSet<System.Web.Script.Serialization.JavaScriptConverter>() { new ThicknessConverter() });
            
            return serializer.Serialize(listBox);
        }
        #endregion
        #region Methods invoked during serialization
        /// <summary>
        /// Adds client-side scripts to the current page.
        /// </summary>
        /// <param name="listView">List view to serialize.</param>
        public override void RegisterScripts(
            IxvoTran.Diagramming.WebForms.NodeListView listView)
        {
            // Registers a hidden field named by PostDataFieldId with an empty initial value. The
            // on-submit statement below and LoadPostData both depend on this field.
            listView.Page.ClientScript.RegisterHiddenField(listView.PostDataFieldId,"");

            IxvoTran.Common.WebForms.ClientManager  clientManager=new IxvoTran.Common.WebForms.ClientManager();
            clientManager.AddScriptsToPage(listView.Page);

            string script = 
                      ResourceStrings.GetString(99)+
                      listView.ResolveUrl(listView.JsLibraryLocation)+
                      ResourceStrings.GetString(172);
            
            // The library script is registered under the same shared key as the other controls, so
            // it is emitted at most once per page across all three control kinds.
            if(!HasRegisteredStartupScript(listView, 
                                                 ResourceStrings.GetString(195)))
            {
                listView.Page.ClientScript.RegisterStartupScript(
                                      listView.GetType(), 
                                      ResourceStrings.GetString(195), 
                                      script);
            }
            
            
            // Unlike the other two controls, no JSON is added to this startup script. The list
            // view's state is written by Render instead.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(
                                      ResourceStrings.GetString(224));
            
            
            builder.Append(clientManager.GetLoadScript());
            builder.Append(ResourceStrings.GetString(9724)+listView.ClientID+ResourceStrings.GetString(9839));
            builder.Append(ResourceStrings.GetString(9894)+listView.ClientID+ResourceStrings.GetString(744));
            builder.Append(ResourceStrings.GetString(10070));
            builder.Append(ResourceStrings.GetString(10214));
            builder.Append(ResourceStrings.GetString(1125));

            // Keyed per control through UniqueID plus a suffix, so multiple list views each
            // register their own startup script.
            listView.Page.ClientScript.RegisterStartupScript(
                                     listView.GetType(), 
                                     listView.UniqueID + ResourceStrings.GetString(1144),
                                     builder.ToString());

            // Reuses the script variable to build an on-submit statement that references both the
            // ClientID and the hidden field's id. The statement therefore runs when the form is
            // submitted, before the browser sends the posted data.
            script = 
                      ResourceStrings.GetString(10277)+
                      listView.ClientID+
                      ResourceStrings.GetString(2704)+
                      listView.PostDataFieldId+
                      ResourceStrings.GetString(2767);
            // Keyed on UniqueID plus a different suffix, so it does not collide with this
            // control's startup script key.
            listView.Page.ClientScript.RegisterOnSubmitStatement(listView.GetType(), listView.UniqueID + ResourceStrings.GetString(2776), script);
        }
        #endregion
        #region Methods invoked during serialization
        
        /// <summary>
        /// Generates an HTML tag that represents a given view.
        /// </summary>
        /// <param name="listView">List view to serialize.</param>
        /// <param name="writer">Output stream where to write the tag.</param>
        public override void RenderHeader(
            IxvoTran.Diagramming.WebForms.NodeListView listView, 
            System.Web.UI.HtmlTextWriter writer)
        {
            // The same attribute filtering as the other headers: the value is copied only when
            // non-empty, after two substrings have been removed.
            string attributeValue = listView.Attributes[ResourceStrings.GetString(4905)];
            if(!string.IsNullOrEmpty(attributeValue))
            {
                attributeValue = attributeValue.Replace(ResourceStrings.GetString(4916), "");
                attributeValue = attributeValue.Replace(ResourceStrings.GetString(4919), "");
                
                writer.AddAttribute(ResourceStrings.GetString(4905), attributeValue);
            }
            // An empty Width gives an empty string and falls back to the default from resource
            // 9607. Unlike the ShapeListBox header, an explicit zero is written as "0px" rather
            // than being skipped.
            string width = listView.Width.ToString();
            if(!string.IsNullOrEmpty(width))
            {
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, width);
            }
            else
            {
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, ResourceStrings.GetString(9607));
            }
            // Height follows the same rule: an empty value takes the resource default, and any
            // other value is written as its Unit string.
            string height = listView.Height.ToString();
            if(!string.IsNullOrEmpty(height))
            {
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, height);
            }
            else
            {
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, ResourceStrings.GetString(9607));
            }
            
            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Div);
        }
        #endregion
        #region Methods invoked during serialization

        /// <summary>
        /// Adds client-side markup enclosing a hidden input element to and end tag of a given <see cref="IxvoTran.Diagramming.WebForms.NodeListView">WebForms.NodeListView</see> control.
        /// </summary>
        /// <param name="listView"><see cref="IxvoTran.Diagramming.WebForms.NodeListView">WebForms.NodeListView</see> control to serialize.</param>
        /// <param name="writer">Output stream where to write the markup.</param>
        public override void Render(
            IxvoTran.Diagramming.WebForms.NodeListView listView, 
            System.Web.UI.HtmlTextWriter writer)
        {
            // Uses the same opening fragment and the same width adjustment as the ShapeListBox.
            // The inner width is the outer width minus 20, so 300px gives 280.
            writer.Write(ResourceStrings.GetString(9618), listView.ClientID);
            if(!listView.Width.IsEmpty)
            {
                writer.Write(ResourceStrings.GetString(9653), (int)listView.Width.Value - 20);
            }
            if(!listView.Height.IsEmpty)
            {
                // The height fragment differs from the one used by the ShapeListBox.
                writer.Write(ResourceStrings.GetString(10362), (int)listView.Height.Value);
            }
            // The list view's JSON is formatted into the markup here, rather than into the startup
            // script as with the other two controls.
            writer.Write(ResourceStrings.GetString(10389), SerializeToJson(listView));
            writer.Write(ResourceStrings.GetString(9703));
        }
        #endregion
        #region Methods invoked during deserialization

        /// <summary>
        /// Invokes deserialization.
        /// </summary>
        /// <param name="listView"><see cref="IxvoTran.Diagramming.WebForms.NodeListView">WebForms.NodeListView</see> to serialize.</param>
        /// <param name="postDataKey">The key of the control.</param>
        /// <param name="postCollection">Posted data.</param>
        /// <returns>False.</returns>
        public override bool LoadPostData(
            IxvoTran.Diagramming.WebForms.NodeListView listView, 
            string postDataKey, 
            System.Collections.Specialized.NameValueCollection postCollection)
        {
            // Reads the hidden field filled by the on-submit statement and HTML-decodes it before
            // handing the JSON to DeserializeFromJson. If the field is missing from the post, the
            // lookup returns null, and that null is passed on.
            string postedJson = System.Web.HttpUtility.HtmlDecode(postCollection[listView.PostDataFieldId]);
            DeserializeFromJson(listView, postedJson);
            // Always returns false. Under the ASP.NET LoadPostData convention, this means no
            // post-data-changed notification is requested for the list view.
            return false;
        }
        #endregion
    }
}
