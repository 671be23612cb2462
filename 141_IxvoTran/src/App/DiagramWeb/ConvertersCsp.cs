/*
 * Two JavaScriptSerializer converters turn table rows and columns into JSON dictionaries for the
 * client, writing only and never reading. Each lists its table type and IDictionary<string,
 * object> as supported, then Serialize casts the object and stores its sizing values under keys
 * fetched from ResourceStrings by number.
 */
using System.Collections.Generic;
 
namespace App.DiagramWeb
{
    class RowJsonConverter : System.Web.Script.Serialization.JavaScriptConverter
	{
		public override IEnumerable<System.Type> SupportedTypes
        {
            get
            {
                return new List<System.Type>(new System.Type[] { typeof(IxvoTran.Diagramming.TableNode.Row), typeof(IDictionary<string, object>) });
            }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, System.Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            // Deserialize returns null, so JSON sent back cannot rebuild a row.
            return null;
        }

        public override IDictionary<string, object> Serialize(object obj, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            // The cast expects a Row instance.
            IxvoTran.Diagramming.TableNode.Row r = (IxvoTran.Diagramming.TableNode.Row)obj;
            // Height is the only row value sent to the client.
            result.Add(ResourceStrings.GetString(14636), r.Height);
            return result;
        }
    }
 
    class ColumnJsonConverter : System.Web.Script.Serialization.JavaScriptConverter
	{
		public override IEnumerable<System.Type> SupportedTypes
        {
            get
            {
                return new List<System.Type>(new System.Type[] { typeof(IxvoTran.Diagramming.TableNode.Column), typeof(IDictionary<string, object>) });
            }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, System.Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            return null;
        }

        public override IDictionary<string, object> Serialize(object obj, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            // The cast expects a Column instance.
            IxvoTran.Diagramming.TableNode.Column c = (IxvoTran.Diagramming.TableNode.Column)obj;
            // Width and column style go into the dictionary together; Dictionary.Add throws if the
            // two looked-up keys are equal.
            result.Add(ResourceStrings.GetString(14625), c.Width);
            result.Add(ResourceStrings.GetString(17461), c.ColumnStyle);
            return result;
        }
    }
}
