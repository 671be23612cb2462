using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using System.Drawing;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Represents an object that serializes <see cref="ShapeNode"/>.
	/// </summary>
	public class ShapeNodeConverter : DiagramNodeConverter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeNodeConverter"/> class.
		/// </summary>
		/// <param name="view">
		/// A <see cref="DiagramView"/> object that represents the client-side diagram control.
		/// </param>
		public ShapeNodeConverter(DiagramView view) : base(view) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeNodeConverter"/> class.
		/// </summary>
		/// <param name="view">
		/// A <see cref="DiagramView"/> object that represents the client-side diagram control.
		/// </param>
		/// <param name="addInstanceId">
		/// If <see langword="true"/>, a new id will be added to the deserialized <see cref="ShapeNode"/>.
		/// </param>
		public ShapeNodeConverter(DiagramView view, bool addInstanceId) : base(view, addInstanceId) { }

		/// <summary>
		/// When overridden in a derived class, gets a collection of the supported types.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get { return new List<Type>(new Type[] { typeof(ShapeNode) }); }
		}

		/// <summary>
		/// Called by the <see cref="JavaScriptSerializer"/> during deserialization of
		/// a <see cref="ShapeNode"/> object.
		/// </summary>
		/// <param name="dictionary">
		/// A dictionary with the serialized data for the <see cref="ShapeNode"/>.
		/// </param>
		/// <param name="type">
		/// The type of the object being deserialized(<see cref="ShapeNode"/>).
		/// </param>
		/// <param name="serializer">
		/// The serializer that is reading the data.
		/// </param>
		/// <returns>
		/// An instance of the <see cref="ShapeNode"/> object.
		/// </returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			ShapeNode result;
			// In canvas mode, or with no view, the base deserializer is skipped and a fresh node
			// is created. In DOM mode the base result is used, with a new instance created if the
			// base returns null.
			if (view == null || (view != null && view.ClientSideMode == ClientSideMode.Canvas))
			{
				result = (ShapeNode)Activator.CreateInstance(type);
			}
			else
			{
				result = (ShapeNode)base.Deserialize(dictionary, type, serializer);
				if (result == null)
				{
					result = (ShapeNode)Activator.CreateInstance(type);
				}
			}
			// Common node fields are applied first, then the ShapeNode keys below override them.
			SerializationUtils.DeserializeDiagramNode(result, dictionary, serializer, view);

			if (dictionary.ContainsKey("shape"))
			{
				if (dictionary["shape"] != null)
				{
					result.Shape = Shape.FromId(dictionary["shape"].ToString());
				}
			}
			if (dictionary.ContainsKey("rotateText"))
			{
				if (dictionary["rotateText"] != null)
				{
					// These (bool) casts throw if the JSON value is not a boolean. A missing key
					// or a null value leaves the property unchanged.
					result.RotateText = (bool)dictionary["rotateText"];
				}
			}
			if (dictionary.ContainsKey("text") && dictionary["text"] != null)
			{
				result.Text = dictionary["text"].ToString();
			}
			if (dictionary.ContainsKey("transparent") && dictionary["transparent"] != null)
			{
				result.Transparent = (bool)dictionary["transparent"];
			}
			if (dictionary.ContainsKey("enableStyledText"))
			{
				if (dictionary["enableStyledText"] != null)
				{
					result.EnableStyledText = (bool)dictionary["enableStyledText"];
				}
			}

			if (view == null || (view != null && view.ClientSideMode == ClientSideMode.Canvas))
			{
				if (dictionary.ContainsKey("imageUrl"))
				{
					if (dictionary["imageUrl"] != null)
					{
						result.ImageUrl = dictionary["imageUrl"].ToString();
					}
				}
				if (dictionary.ContainsKey("imageAlign"))
				{
					if (dictionary["imageAlign"] != null)
					{
						// Unboxing to the enum only works if the value arrives as a boxed int. Any
						// other numeric type throws.
						result.ImageAlign = (ImageAlign)dictionary["imageAlign"];
					}
				}
				if (dictionary.ContainsKey("imagePadding"))
				{
					if (dictionary["imagePadding"] != null)
					{
						// The nested dictionary is written back to JSON and read again so that
						// Thickness goes through the registered converters. The same is done for
						// nodeStyle and textColor.
						result.ImagePadding = serializer.Deserialize<Thickness>(serializer.Serialize(dictionary["imagePadding"]));
					}
				}
				if (dictionary.ContainsKey("rotateImage"))
				{
					if (dictionary["rotateImage"] != null)
					{
						result.RotateImage = (bool)dictionary["rotateImage"];
					}
				}
				if (dictionary.ContainsKey("textAlign"))
				{
					if (dictionary["textAlign"] != null)
					{
						result.TextFormat.Alignment = (System.Drawing.StringAlignment)dictionary["textAlign"];
					}
				}
				if (dictionary.ContainsKey("textValign"))
				{
					if (dictionary["textValign"] != null)
					{
						result.TextFormat.LineAlignment = (System.Drawing.StringAlignment)dictionary["textValign"];
					}
				}

				if (dictionary.ContainsKey("nodeStyle"))
				{
					if (dictionary["nodeStyle"] != null)
					{
						result.Style = serializer.Deserialize<ShapeNodeStyle>(serializer.Serialize(dictionary["nodeStyle"]));
					}
				}
				
				// An image index takes precedence over inline imageData. With an index but no
				// view, no image is set at all.
				if (dictionary.ContainsKey("image") && dictionary["image"] != null)
				{
					if (view != null)
					{
						// The index is handed to the view rather than resolved here.
						view.DeserializeItemReference(result, "image", (int)dictionary["image"]);
					}
				}
				else
				{
					if (dictionary.ContainsKey("imageData"))
					{
						if (dictionary["imageData"] != null)
						{
							result.Image = ConverterUtils.Base64ToImage(dictionary["imageData"].ToString());
						}
					}
				}

				if (dictionary.ContainsKey("allowFlip"))
				{
					if (dictionary["allowFlip"] != null)
					{
						result.AllowFlip = (bool)dictionary["allowFlip"];
					}
				}
				if (dictionary.ContainsKey("flipX"))
				{
					if (dictionary["flipX"] != null)
					{
						result.FlipX = (bool)dictionary["flipX"];
					}
				}
				if (dictionary.ContainsKey("flipY"))
				{
					if (dictionary["flipY"] != null)
					{
						result.FlipY = (bool)dictionary["flipY"];
					}
				}
				if (view != null)
				{
					if (dictionary.ContainsKey("master"))
					{
						// Unlike the other keys, master and parent are not null-checked. A null
						// value makes the (int) unboxing throw.
						view.DeserializeItemReference(result, "master", (int)dictionary["master"]);
					}
					if (dictionary.ContainsKey("parent"))
					{
						view.DeserializeItemReference(result, "parent", (int)dictionary["parent"]);
					}
				}
			}
			else if (view.ClientSideMode == ClientSideMode.DOM)
			{
				if (dictionary.ContainsKey("textColor"))
				{
					if (dictionary["textColor"] != null)
					{
						result.TextBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["textColor"]));
					}
				}
				if (dictionary.ContainsKey("textAlign"))
				{
					if (dictionary["textAlign"] != null)
					{
						result.TextFormat.Alignment = (System.Drawing.StringAlignment)dictionary["textAlign"];
					}
				}
				if (dictionary.ContainsKey("textValign"))
				{
					if (dictionary["textValign"] != null)
					{
						result.TextFormat.LineAlignment = (System.Drawing.StringAlignment)dictionary["textValign"];
					}
				}
				if (dictionary.ContainsKey("shapeOrientation"))
				{
					if (dictionary["shapeOrientation"] != null)
					{
						// Convert.ToSingle accepts an int, a decimal or a numeric string, and uses
						// the invariant culture for strings.
						result.ShapeOrientation = Convert.ToSingle(dictionary["shapeOrientation"], System.Globalization.CultureInfo.InvariantCulture);
					}
				}
				if (dictionary.ContainsKey("polygonalTextLayout"))
				{
					if (dictionary["polygonalTextLayout"] != null)
					{
						result.PolygonalTextLayout = (bool)dictionary["polygonalTextLayout"];
					}
				}
				if (dictionary.ContainsKey("imageData"))
				{
					if (dictionary["imageData"] != null)
					{
						result.Image = ConverterUtils.Base64ToImage(dictionary["imageData"].ToString());
					}
				}
			}
			
			return result;
		}

		/// <summary>
		/// Called by the <see cref="JavaScriptSerializer"/> during serialization of
		/// a <see cref="ShapeNode"/> object.
		/// </summary>
		/// <param name="obj">
		/// An instance of the <see cref="ShapeNode"/> class to be serialized
		/// </param>
		/// <param name="serializer">
		/// The serializer.
		/// </param>
		/// <returns>
		/// A collection of key/value pairs that represent the serialized members
		/// of the <see cref="ShapeNode"/> object.
		/// </returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// This empty dictionary is what gets returned when the mode is neither canvas nor DOM.
			IDictionary<string, object> result = new Dictionary<string, object>();

			if (view == null || (view != null && view.ClientSideMode == ClientSideMode.Canvas))
			{
				result = base.Serialize(obj, serializer);
				ShapeNode node = (ShapeNode)obj;

				if (view == null)
				{
					// The concrete type name is written only when there is no view.
					result.Add("type", node.GetType().ToString());
				}

				result.Add("shape", node.Shape.Id);
				result.Add("imageUrl", node.ImageUrl);
				result.Add("text", node.Text);
				result.Add("textAlign", node.TextFormat.Alignment);
				result.Add("textValign", node.TextFormat.LineAlignment);
				result.Add("transparent", node.Transparent);
				result.Add("enableStyledText", node.EnableStyledText);
				result.Add("imageAlign", node.ImageAlign);
				result.Add("imagePadding", node.ImagePadding);
				result.Add("rotateText", node.RotateText);
				result.Add("rotateImage", node.RotateImage);
				result.Add("allowFlip", node.AllowFlip);
				result.Add("flipX", node.FlipX);
				result.Add("flipY", node.FlipY);
		
				if (node.Image != null)
				{
					int imageIndex = (view != null && view.Images != null) ? view.Images.IndexOf(node.Image) : -1;
					if (imageIndex >= 0)
					{
						// The image is written as an index into view.Images when it is in that
						// list.
						result.Add("image", imageIndex);
					}
					else
					{
						// Without a view image list, or when the image is not in it, the image goes
						// inline as base64, which deserialization reads back from imageData.
						result.Add("imageData", ConverterUtils.ImageToBase64(node.Image));
					}
				}
			}
			else if (view.ClientSideMode == ClientSideMode.DOM)
			{
				// The base serializer already adds text for a ShapeNode in DOM mode, so adding
				// text here would throw on the duplicate key.
				result = base.Serialize(obj, serializer);
				ShapeNode source = (ShapeNode)obj;

				result.Add("id", source.Id);
				// The effective brush is written, but on reading it is assigned to TextBrush.
				result.Add("textColor", source.EffectiveTextBrush);
				result.Add("textAlign", source.TextFormat.Alignment);
				result.Add("textValign", source.TextFormat.LineAlignment);
				result.Add("shape", source.Shape.Id);
				result.Add("transparent", source.Transparent);
				result.Add("shapeOrientation", source.ShapeOrientation);
				result.Add("rotateText", source.RotateText);
				result.Add("polygonalTextLayout", source.PolygonalTextLayout);

				if (source.Image != null)
				{
					// DOM mode always embeds the image inline and never uses an image index.
					result.Add("imageData", ConverterUtils.ImageToBase64(source.Image));
				}
			}
			
			return result;
		}
	}
}
