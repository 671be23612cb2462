/*
 * Turns an ItemSelection into a dictionary that JavaScriptSerializer can write out. The dictionary
 * holds a single array, with one two-entry dictionary per item giving its Id and OccurrenceIndex.
 * All key names come from StringTable lookups.
 */
using System;
using System.Collections.Generic;

namespace Converters
{ 
    internal class ItemSelectionConverter : System.Web.Script.Serialization.JavaScriptConverter
    {
        public ItemSelectionConverter() { }

        public override System.Collections.Generic.IEnumerable<System.Type> SupportedTypes
        {
            get 
            { 
                // The serializer hands this converter only ItemSelection instances.
                return new List<Type>() { typeof(IxvoTran.Scheduling.WebForms.ItemSelection) }; 
            }
        }
        
        public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            IxvoTran.Scheduling.WebForms.ItemSelection selection = obj as IxvoTran.Scheduling.WebForms.ItemSelection;
            // A null argument or any other type yields null instead of a dictionary.
            if (selection != null)
            {
                System.Collections.ArrayList collection = new System.Collections.ArrayList();
                // Items must be non-null, or reading Length throws. Output order follows Items, so
                // three items give a three-element array.
                for (int i = 0; i < selection.Items.Length; i++)
                {
                    Dictionary<string, object> item = new Dictionary<string, object>();
                    item.Add(StringTable.GetString(547), selection.Items[i].Id);
                    item.Add(StringTable.GetString(24969), selection.Items[i].OccurrenceIndex);
                    var index = collection.Add(item);
                }
                var result = new Dictionary<string, object>();
                // ToArray returns an object[] of the per-item dictionaries.
                result.Add(StringTable.GetString(9561), collection.ToArray());
                return result;
            }
            return null;
        }

        public override object Deserialize(System.Collections.Generic.IDictionary<string, object> dictionary, System.Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            // Input is never read back; every call returns null.
            return null;
        }
    }
}
