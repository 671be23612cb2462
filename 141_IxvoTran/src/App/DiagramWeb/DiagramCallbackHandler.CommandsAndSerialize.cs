/*
 * Applies edit commands sent from the browser to a server-side DiagramView and turns the view into
 * JSON. ProcessCommand reads a command type from a deserialized dictionary, finds the target node
 * or link by its index in the diagram, and calls the matching DiagramView method. Delete commands
 * go through HandleDeleteKey, which follows the view's DelKeyAction setting. SerializeDiagram
 * gives the view new Images, Svgs and TempItems lists, copies every node and then every link into
 * TempItems, and serializes the view with a resolver-backed JavaScriptSerializer and a set of
 * registered converters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.Script.Serialization;
using System.Web.UI;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WebForms;

namespace App.DiagramWeb
{
    internal partial class DiagramCallbackHandler : DiagramViewAdapter
    {
        /// <summary>
        /// Every lookup uses the Dictionary indexer, so a missing key throws KeyNotFoundException.
        /// The item index is unboxed with (int), so it must arrive as a boxed int; a boxed long or
        /// double throws InvalidCastException. A command type that matches no branch does nothing.
        /// </summary>
        private void ProcessCommand(DiagramView control, Dictionary<string, object> dictionary, JavaScriptSerializer serializer)
        {
            // If the command-type value is null, no command runs.
            if (dictionary[ResourceStrings.GetString(5096)] != null)
            {
                string functionType = dictionary[ResourceStrings.GetString(5096)].ToString();
                if (functionType == ResourceStrings.GetString(1562))
                {
                    control.RemoveItem(control.Diagram.Nodes[(int)dictionary[ResourceStrings.GetString(5115)]]);
                }
                else if (functionType == ResourceStrings.GetString(1695))
                {
                    control.RemoveItem(control.Diagram.Links[(int)dictionary[ResourceStrings.GetString(5115)]]);
                }
                else if (functionType == ResourceStrings.GetString(1830))
                {
                    // The point value is serialized and then deserialized as PointF, which turns
                    // the loosely typed object the serializer produced into a PointF. The third
                    // Triplet element is an int read under a separate key.
                    control.MoveItem(new Triplet(control.Diagram.Nodes[(int)dictionary[ResourceStrings.GetString(5115)]], serializer.Deserialize<PointF>(serializer.Serialize(dictionary[ResourceStrings.GetString(5120)])), (int)dictionary[ResourceStrings.GetString(5147)]));
                }
                else if (functionType == ResourceStrings.GetString(1948))
                {
                    control.MoveItem(new Triplet(control.Diagram.Links[(int)dictionary[ResourceStrings.GetString(5115)]], serializer.Deserialize<PointF>(serializer.Serialize(dictionary[ResourceStrings.GetString(5120)])), (int)dictionary[ResourceStrings.GetString(5147)]));
                }
                else if (functionType == ResourceStrings.GetString(2070))
                {
                    // Both text values are read with ToString, so a null value throws
                    // NullReferenceException.
                    control.ChangeItemText(new Triplet(control.Diagram.Nodes[(int)dictionary[ResourceStrings.GetString(5115)]], dictionary[ResourceStrings.GetString(5180)].ToString(), dictionary[ResourceStrings.GetString(5195)].ToString()));
                }
                else if (functionType == ResourceStrings.GetString(2196))
                {
                    control.ChangeItemText(new Triplet(control.Diagram.Links[(int)dictionary[ResourceStrings.GetString(5115)]], dictionary[ResourceStrings.GetString(5180)].ToString(), dictionary[ResourceStrings.GetString(5195)].ToString()));
                }
                else if (functionType == ResourceStrings.GetString(2322))
                {
                    int nodeIndex = (int)dictionary[ResourceStrings.GetString(5115)];
                    TableNode table = (TableNode)control.Diagram.Nodes[nodeIndex];
                    // Row and column go through IConvertible with the invariant culture, so any
                    // numeric type or numeric string is accepted, unlike the (int) casts above.
                    // For example, a boxed double 3.0 or the string "3" both give 3.
                    int row = ((IConvertible)dictionary[ResourceStrings.GetString(5210)]).ToInt32(System.Globalization.CultureInfo.InvariantCulture);
                    int col = ((IConvertible)dictionary[ResourceStrings.GetString(5223)]).ToInt32(System.Globalization.CultureInfo.InvariantCulture);
                    // The table indexer takes the column first and then the row, and CellPosition
                    // is built in the same order.
                    CellPosition cell = new CellPosition(table[col, row], col, row);
                    control.CellTextChanged(new Triplet(cell, dictionary[ResourceStrings.GetString(5180)].ToString(), dictionary[ResourceStrings.GetString(5195)].ToString()));
                }
                else if (functionType == ResourceStrings.GetString(2444) || functionType == ResourceStrings.GetString(2562))
                {
                    HandleDeleteKey(control);
                }
            }
        }

        /// <summary>
        /// These are two separate checks on the same setting, so at most one of them matches. Any
        /// other DelKeyAction value deletes nothing.
        /// </summary>
        private void HandleDeleteKey(DiagramView control)
        {
            if (control.DelKeyAction == DelKeyAction.DeleteActiveItem)
            {
                DiagramItem item = control.Diagram.ActiveItem;
                control.DeleteItem(item);
            }
            if (control.DelKeyAction == DelKeyAction.DeleteSelectedItems)
            {
                // The loop runs backward so that if deleting an item removes it from
                // Selection.Items, the items still to be visited keep their indexes. With three
                // selected items, j takes the values 2, 1 and 0.
                for (int j = control.Diagram.Selection.Items.Count - 1; j >= 0; j--)
                {
                    DiagramItem item = control.Diagram.Selection.Items[j];
                    control.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// Serializes a <see cref="DiagramView"/> object into its equivalent JSON string representation.
        /// </summary>
        /// <param name="control">DiagramView object reference</param>
        /// <returns>JSON string representation of the DiagramView object.</returns>
        public static string SerializeDiagram(DiagramView control)
        {
            // create images list for the images used by nodes
            control.Images = new List<Image>();

            // svg list
            control.Svgs = new List<string>();
            
            // TempItems is rebuilt on every call, so repeated serialization does not pile up
            // items, and nodes always come before links.
            control.TempItems = new List<DiagramItem>();

            // add nodes to temporary list, so that they could be serialized
            for (int i = 0; i < control.Diagram.Nodes.Count; i++)
            {
                control.TempItems.Add(control.Diagram.Nodes[i]);
            }

            // add links to temporary list, so that they could be serialized
            for (int i = 0; i < control.Diagram.Links.Count; i++)
            {
                control.TempItems.Add(control.Diagram.Links[i]);
            }
            
            // The resolver is obtained for the view's page, and any converters it holds are
            // registered after the built-in ones.
            ItemTypeResolver resolver = ItemTypeResolver.GetResolver(control.Page);
            JavaScriptSerializer serializer = new JavaScriptSerializer(resolver);
            // Both limits come from static DiagramView values; the serializer throws an exception
            // when the output length or nesting depth goes past them.
            serializer.MaxJsonLength = DiagramView.MaxJsonLength;
            serializer.RecursionLimit = DiagramView.RecursionLimit;
            // Most item converters receive the view itself, and FontConverter receives the
            // diagram's MeasureUnit.
            serializer.RegisterConverters(new JavaScriptConverter[] 
            { 
                new BoundsConverter(),
                new BrushConverter(), 
                new ThicknessConverter(), 
                new FontConverter(control.Diagram.MeasureUnit),
                new DiagramViewConverter(),
                new IxvoTran.Diagramming.WebForms.DiagramItemConverter(control),
                new DiagramLinkConverter(control),
                new DiagramNodeConverter(control),
                new ShapeNodeConverter(control),
                new TableNodeConverter(control),
                new ContainerNodeConverter(control), 
                new SvgNodeConverter(control), 
                new FreeFormNodeConverter(control), 
                new CompositeNodeConverter(control), 
                new ControlNodeConverter(control),
                new VideoNodeConverter(control),
                new TreeViewNodeConverter(control),
                new AnchorPatternConverter(),
                new AnchorPointConverter(),
                new HandlesVisualStyleJsonConverter(),
                new NodeLabelConverter()
            });
            if (resolver.Converters != null)
            {
                serializer.RegisterConverters(resolver.Converters);
            }
            return serializer.Serialize(control);
        }
    }
}
