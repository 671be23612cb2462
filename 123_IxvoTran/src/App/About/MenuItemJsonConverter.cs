using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using IxvoTran.UI.WebForms;

namespace App.About
{
	/// <summary>
	/// Converts MenuItem objects to and from JSON through JavaScriptSerializer. It is registered
	/// for the MenuItem type only.
	/// </summary>
	class MenuItemJsonConverter : JavaScriptConverter
	{
		public MenuItemJsonConverter()
		{
		}

		/// <summary>
		/// Specifies the supported types for serialization.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(MenuItem) });
			}
		}

		/// <summary>
		/// Serialized the specified object.
		/// </summary>
		/// <param name="obj">The object to serialize.</param>
		/// <param name="serializer">The JavaScriptSerializer which will perform the serialization.</param>
		/// <returns>Dictionary containing serialized properties of the object.</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			MenuItem item = obj as MenuItem;
			if (item != null)
			{
				IDictionary<string, object> jsonContainer = new Dictionary<string, object>();
				// The key goes out as "ID". Deserialize does not read it back, so a round trip
				// gives the item a new key.
				jsonContainer.Add("ID", item.ItemId);
				jsonContainer.Add("Title", item.Title);
				jsonContainer.Add("Value", item.Value);
				jsonContainer.Add("ToolTip", item.ToolTip);
				jsonContainer.Add("NavigateUrl", item.NavigateUrl);
				jsonContainer.Add("Enabled", item.Enabled);
				jsonContainer.Add("Index", item.Index);
				// Children is created on demand and is never null here. Items with no children
				// send no "Children" key.
				if (item.Children != null)
				{
					if(item.Children.Count > 0)
						jsonContainer.Add("Children", item.Children);
				}
				if (jsonContainer.Count > 0)
					return jsonContainer;
			}
			return null;
		}

		/// <summary>
		/// Deserializes the specified dictionary.
		/// </summary>
		/// <param name="dictionary">The dictionary containing deserialized properties of the object.</param>
		/// <param name="type">The type of the object.</param>
		/// <param name="serializer">The JavaScriptSerializer which performs the deserialization.</param>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Title, Enabled, Value, NavigateUrl and ToolTip must all be present. A null Title,
			// NavigateUrl or ToolTip throws on ToString, and a missing Enabled or one that is not
			// a bool throws on the cast.
			return new MenuItem()
			{
				Title = dictionary["Title"].ToString(),
				Enabled = (bool)dictionary["Enabled"],
				Value = dictionary["Value"],
				NavigateUrl = dictionary["NavigateUrl"].ToString(),
				ToolTip = dictionary["ToolTip"].ToString()
			};
		}
	}

}
