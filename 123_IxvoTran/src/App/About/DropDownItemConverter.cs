/*
 * Converts DropDownItem objects to and from the plain dictionaries used by JavaScriptSerializer.
 * Serialize emits five keys (id, value, text, tooltip, index), while Deserialize reads back only
 * value and tooltip, so a round trip does not restore the other fields.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using IxvoTran.UI.WebForms;

namespace App.About
{
    internal class DropDownItemConverter : JavaScriptConverter
    {
        public DropDownItemConverter()
        {
        }

        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                // Listing only DropDownItem means the serializer uses this converter for that type
                // alone.
                return new List<Type>(new Type[] { typeof(DropDownItem) });
            }
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // Any object that is not a DropDownItem, including null, yields null.
            DropDownItem ddItem = obj as DropDownItem;
            if (ddItem != null)
            {
                IDictionary<string, object> result = new Dictionary<string, object>();
                result.Add("id", ddItem.ItemKey);
                result.Add("value", ddItem.Value);
                result.Add("text", ddItem.Text);
                result.Add("tooltip", ddItem.ToolTip);
                result.Add("index", ddItem.Index);

                if (result.Count > 0)
                    return result;
            }

            return null;
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Both keys must be present with non-null values, or the lookup or ToString throws.
            // ItemKey is left at the fresh Guid string the DropDownItem constructor assigns.
            DropDownItem item = new DropDownItem()
            {
                Value = dictionary["value"].ToString(),
                ToolTip = dictionary["tooltip"].ToString(),
            };

            return item;
        }
    }
}
