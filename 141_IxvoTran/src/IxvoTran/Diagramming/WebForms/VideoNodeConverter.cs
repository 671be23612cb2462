/*
 * Converts VideoNode objects to and from JavaScriptSerializer dictionaries, using the view's
 * ClientSideMode to pick what is written and read. On the way in, a node is created from the
 * requested type (with no view or in Canvas mode) or taken from the base converter.
 * SerializationUtils.DeserializeDiagramNode fills the shared diagram fields, and then
 * VideoLocation and, for a Canvas view, the UI identifiers are applied. On the way out, the base
 * fields are extended with a non-empty VideoLocation and either the type name (with no view) or
 * the id (in MVC mode).
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace IxvoTran.Diagramming.WebForms
{
    public class VideoNodeConverter : DiagramNodeConverter
    {
        public VideoNodeConverter(DiagramView view)
            : base(view)
        {
        }

        public VideoNodeConverter(DiagramView view, bool addInstanceId)
            : base(view, addInstanceId)
        {
        }

        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(VideoNode) });
            }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            VideoNode videoNode;
            // Canvas and viewless reads start from a fresh instance of the exact requested type;
            // other modes rely on the base converter and fall back to a plain VideoNode if it
            // yields null.
            if ((this.view == null) || (this.view != null && this.view.ClientSideMode == ClientSideMode.Canvas))
            {
                videoNode = (VideoNode)Activator.CreateInstance(type);
            }
            else
            {
                videoNode = (VideoNode)base.Deserialize(dictionary, type, serializer);
                if (videoNode == null)
                    videoNode = new VideoNode();
            }

            SerializationUtils.DeserializeDiagramNode(videoNode, dictionary, serializer, this.view);
            
            // A missing or null VideoLocation leaves the node's value untouched; any other value
            // is stored through ToString.
            if (dictionary.ContainsKey("VideoLocation"))
            {
                if (dictionary["VideoLocation"] != null)
                    videoNode.VideoLocation = dictionary["VideoLocation"].ToString();
            }

            if ((view == null) || (this.view != null && this.view.ClientSideMode == ClientSideMode.Canvas))
            {
                // With no view there is nothing to call SetPropertyValue on, so the identifiers
                // are read only for a Canvas view; the int casts need boxed ints from the
                // serializer.
                if (this.view != null)
                {
                    if (dictionary.ContainsKey("UIIdentifier"))
                    {
                        view.SetPropertyValue(videoNode, "UIIdentifier", (int)dictionary["UIIdentifier"]);
                    }

                    if (dictionary.ContainsKey("CurrentIdentifier"))
                    {
                        view.SetPropertyValue(videoNode, "CurrentIdentifier", (int)dictionary["CurrentIdentifier"]);
                    }
                }
            }
            
            return videoNode;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // Returned empty when a view exists in a mode other than Canvas or MVC.
            IDictionary<string, object> result = new Dictionary<string, object>();
            if ((this.view == null) || (this.view != null && this.view.ClientSideMode == ClientSideMode.Canvas))
            {
                result = base.Serialize(obj, serializer);
                VideoNode node = (VideoNode)obj;

                if (this.view == null)
                    result.Add("type", node.GetType().ToString());

                // Empty locations are omitted, and deserialization reads a missing key as leaving
                // VideoLocation unchanged.
                if (!String.IsNullOrEmpty(node.VideoLocation))
                    result.Add("VideoLocation", node.VideoLocation);
            }
            else if (this.view.ClientSideMode == ClientSideMode.MVC)
            {
                result = base.Serialize(obj, serializer);
                VideoNode node = (VideoNode)obj;

                // Add needs the id key to be absent from the base result.
                result.Add("id", node.Id);
                
                if (!String.IsNullOrEmpty(node.VideoLocation))
                    result.Add("VideoLocation", node.VideoLocation);
            }

            return result;
        }
    }
}
