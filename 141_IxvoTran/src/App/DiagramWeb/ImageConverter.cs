/*
 * Carries an Image through JavaScriptSerializer as a single ImageData entry of base64 text,
 * produced by ConverterUtils.ImageToBase64 and decoded by Base64ToImage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Web.Script.Serialization;

using IxvoTran.Diagramming.WebForms;

namespace App.DiagramWeb
{
	internal class ImageConverter : JavaScriptConverter
	{
		public ImageConverter()
		{
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(Image), typeof(IDictionary<string, object>) });
			}
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Only ImageData is read; any other keys are ignored.
			return ConverterUtils.Base64ToImage(dictionary["ImageData"].ToString());
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			IDictionary<string, object> result = new Dictionary<string, object>();

			Image image = (Image)obj;

			result.Add("ImageData", ConverterUtils.ImageToBase64(image));

			return result;
		}
	}
}
