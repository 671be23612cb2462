using System;
using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Svg
{
	/// <summary>
	/// A stop of a gradient: offset, colour and opacity, from its attributes, its style and the
	/// document's style rules for its class and id.
	/// </summary>
	public class SvgGradientStop
	{
		public SvgGradientStop(Svg parent)
		{
			this.Parent = parent;
		}

		public void LoadFromXml(XmlElement xmlElement)
		{
			Offset = (float)SvgHelper.GetDouble(xmlElement.GetAttribute("offset"));
			StopColor = (Color)SvgHelper.GetPenBrush(xmlElement.GetAttribute("stop-color"));
			StopOpacity = (float)SvgHelper.GetNumber(xmlElement.GetAttribute("stop-opacity"), 1);
			SetStyle(xmlElement.GetAttribute("style"));

			string cls = xmlElement.GetAttribute("class");
			if (cls != string.Empty && Parent != null)
				SetStyle((string)Parent.Styles["." + cls]);

			string id = xmlElement.GetAttribute("id");
			if (id != string.Empty && Parent != null)
				SetStyle((string)Parent.Styles["#" + id]);
		}

		private void SetStyle(string style)
		{
			if (string.IsNullOrEmpty(style))
				return;

			foreach (string item in style.Trim().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] pair = item.Split(':');
				if (pair.Length < 2)
					continue;

				string name = pair[0].Trim();
				string value = pair[1].Trim();
				if (name == "stop-color" && SvgHelper.GetPenBrush(value) is Color)
					StopColor = (Color)SvgHelper.GetPenBrush(value);
				if (name == "stop-opacity")
					StopOpacity = (float)SvgHelper.GetDouble(value);
			}
		}

		public float Offset { get; set; }

		public Color StopColor { get; set; }

		public float StopOpacity { get; set; }

		public Svg Parent { get; set; }
	}
}
