using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Svg
{
	/// <summary>
	/// A path element: its geometry is read from the d attribute.
	/// </summary>
	public class SvgPath : SvgElement
	{
		private XmlElement xmlNode;

		public SvgPath()
		{
		}

		public SvgPath(Svg parent, SvgElement prototype)
		{
			this.CloneAttributes = prototype.Attributes;
		}

		public SvgPath(Svg parent)
			: base(parent)
		{
		}

		public override bool LoadFromXml(XmlElement xmlElement)
		{
			this.xmlNode = xmlElement;
			Path = CreatePath(xmlElement.GetAttribute("d"));
			base.LoadFromXml(xmlElement);
			return true;
		}

		public override SvgElement Clone(Hashtable attributes)
		{
			SvgPath clone = new SvgPath(this.Parent);
			clone.Path = Path;
			clone.CloneAttributes = attributes;
			clone.LoadFromXml(xmlNode);
			return clone;
		}

		/// <summary>
		/// Copies every property, with the untransformed geometry and no transform commands.
		/// </summary>
		public override SvgElement Copy()
		{
			SvgPath copy = new SvgPath();
			foreach (PropertyInfo info in this.GetType().GetProperties())
			{
				if (info.CanWrite)
					info.SetValue(copy, info.GetValue(this, null), null);
			}
			copy.Path = InitPath != null ? InitPath.Clone() : null;
			copy.xmlNode = xmlNode;
			copy.TransformCommands = new ArrayList();
			return copy;
		}

		/// <summary>
		/// Splits the path data before each command letter and parses the commands.
		/// </summary>
		private PathGeometry CreatePath(string d)
		{
			StringBuilder sb = new StringBuilder(d);
			sb.Replace("e-", "");
			sb.Replace("E-", "*~*");
			sb.Replace("e", "");
			sb.Replace("E", "*~*");

			string[] commandStrings = new string[] {
				" m", " M", " l", " L", " v", " V", " h", " H", " C", " c",
				" s", " S", "Q", " q", " t", " T", " A", " a", " z", " Z" };
			foreach (string commandString in commandStrings)
				sb.Replace(commandString, ":" + commandString);

			string[] commands = sb.ToString().Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
			return new PathParser().Parse(commands, this);
		}
	}
}
