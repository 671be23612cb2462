namespace IxvoTran.Diagramming.Mvc
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Web.Script.Serialization;

	/// <summary>
	/// Provides methods for converting <see cref="VideoNode"/> instances
	/// from and to JSON.
	/// </summary>
	public class VideoNodeConverter : DiagramNodeConverter
	{
		private DiagramView view;

		/// <summary>
		/// Creates a new instance of the <see cref="VideoNodeConverter"/>
		/// class.
		/// </summary>
		/// <param name="view">The current view.</param>
		public VideoNodeConverter(DiagramView view)
			: base(view)
		{
			this.view = view;
		}

		/// <summary>
		/// Computes and returns data types that can be
		/// serialized by the current <see cref="DiagramNodeConverter"/>
		/// object.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(VideoNode) });
			}
		}

		/// <summary>
		/// Deserializes the given object to an instance of given type using the
		/// specified serializer.
		/// </summary>
		/// <param name="dictionary">The dictionary containing the data that
		/// needs to be deserialized.</param>
		/// <param name="type">The type to deserialize the dictionary to.</param>
		/// <param name="serializer">The serializer that is performing the deserialization.</param>
		/// <returns>The deserialized object.</returns>
		public override object Deserialize(
			IDictionary<string, object> dictionary,
			Type type, JavaScriptSerializer serializer)
		{
			// The type must be VideoNode or a subclass with a public parameterless constructor.
			var node = (VideoNode)Activator.CreateInstance(type);

			ConverterUtil.DeserializeNode(node, dictionary, serializer, this.view);

			// The JSON key is "videoUrl" while the node property is VideoLocation. A missing or
			// null key leaves the location at its default.
			if (dictionary.ContainsKey("videoUrl") && dictionary["videoUrl"] != null)
			{
				node.VideoLocation = dictionary["videoUrl"].ToString();
			}

			// Stacking order is only restored through the view. A present but null index throws on
			// the int cast.
			if (view != null)
			{
				if (dictionary.ContainsKey("containerIndex"))
					view.SetPropReflected(node, "containerIndex", (int)dictionary["containerIndex"]);
				if (dictionary.ContainsKey("zIndex"))
					view.SetPropReflected(node, "zIndex", (int)dictionary["zIndex"]);
			}

			return node;
		}

		/// <summary>
		/// Serializes the supported data types for the
		/// <see cref="JavaScriptSerializer"/> instance.
		/// </summary>
		/// <param name="obj">The object that should be serialized.</param>
		/// <param name="serializer">The <see cref="JavaScriptSerializer"/>
		/// instance used to perform the serialization.</param>
		/// <returns>
		/// A dictionary object representing the serialized data.
		/// </returns>
		public override IDictionary<string, object> Serialize(
			object obj,
			JavaScriptSerializer serializer)
		{
			var dict = base.Serialize(obj, serializer);
			var node = (VideoNode)obj;

			// An empty or null location is left out entirely, so after a round trip it comes back
			// as the node default rather than an empty string.
			if (!string.IsNullOrEmpty(node.VideoLocation))
				dict.Add("videoUrl", node.VideoLocation);

			return dict;
		}
	}
}
