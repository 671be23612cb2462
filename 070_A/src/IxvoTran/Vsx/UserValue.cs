using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Globalization;

namespace IxvoTran.Vsx
{
    /// <summary>
    /// Represents a user value.
    /// </summary>
    public class UserValue
    {
        private object _value;
        private object _localValue;

        /// <summary>
        /// Saves the user value to an XML element.
        /// </summary>
        internal void SaveToXml(XmlElement element)
        {
            // Only the stored value is written, and a local override set through Value is never
            // saved.
            if (Id.HasValue)
                element.SetAttribute("uid", Convert.ToString(Id.Value, CultureInfo.InvariantCulture));

            if (Name != null)
                element.SetAttribute("name", Name);

            ModelUtils.WriteXmlValue(element, "Value", _value);
        }

        /// <summary>
        /// Saves the user value to a binary stream.
        /// </summary>
        internal void SaveToBinary(BinaryWriter writer)
        {
            ModelUtils.WriteNullableInt(writer, Id);
            ModelUtils.WriteNullableString(writer, Name);
            ModelUtils.WriteValue(writer, _value);
        }

        /// <summary>
        /// Writes the value without Id or Name, so it must be read back with LoadValueFromBinary.
        /// </summary>
        internal void SaveValueToBinary(BinaryWriter writer)
        {
            ModelUtils.WriteValue(writer, _value);
        }

        /// <summary>
        /// Resets any values set through the <see cref="Value"/> property.
        /// </summary>
        internal void ResetLocalValues()
        {
            _localValue = null;
        }

        internal void ReleaseStoredValue()
        {
            // Only a formula's cached result is cleared, and other values are left as they are.
            if (_value is Formula)
                ((Formula)_value).ResetCache();
        }

        internal UserValue Clone()
        {
            // The clone carries no local override, and its stored value is passed through
            // ModelUtils.ResolveValue.
            return new UserValue()
            {
                Name = this.Name,
                Id = this.Id,
                _value = ModelUtils.ResolveValue(_value)
            };
        }

        /// <summary>
        /// Loads the user value from an XML element.
        /// </summary>
        internal void LoadFromXml(XmlElement element, XmlNamespaceManager nsMan)
        {
            XmlAttribute nameAttribute = element.Attributes["name"];
            if (nameAttribute != null)
                this.Name = nameAttribute.Value;

            XmlAttribute uidAttribute = element.Attributes["uid"];
            int id;
            // A uid that does not parse leaves Id null.
            if (uidAttribute != null && int.TryParse(uidAttribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out id))
                this.Id = id;

            XmlNode node = element.SelectSingleNode("pf:Value", nsMan);
            _value = ModelUtils.ParseXmlNode(node);
        }

        /// <summary>
        /// Loads the user value from an XML element.
        /// </summary>
        internal void LoadFromAttributes(XmlElement element)
        {
            string uid = element.GetAttribute("uid");
            // Unlike LoadFromXml, a non-numeric uid here throws FormatException.
            if (!string.IsNullOrEmpty(uid))
                this.Id = Convert.ToInt32(uid, CultureInfo.InvariantCulture);

            if (element.HasAttribute("name"))
                this.Name = element.GetAttribute("name");

            _value = ModelUtils.SelectXmlValue(element, "Value");
        }

        /// <summary>
        /// Loads the user value from a binary stream.
        /// </summary>
        internal void LoadFromBinary(BinaryReader reader, int formatVersion)
        {
            this.Id = ModelUtils.ReadNullableInt(reader);
            this.Name = ModelUtils.ReadNullableString(reader);
            _value = ModelUtils.ReadValue(reader);
        }

        internal void LoadValueFromBinary(BinaryReader reader, int formatVersion)
        {
            _value = ModelUtils.ReadValue(reader);
        }

        /// <summary>
        /// Gets or sets the value referenced by this user value.
        /// </summary>
        public object Value
        {
            get
            {
                // A non-null local value overrides the stored one. Setting Value to null shows the
                // stored value again.
                return _localValue != null ? _localValue : _value;
            }
            set
            {
                _localValue = value;
            }
        }

        /// <summary>
        /// Gets the user value Id.
        /// </summary>
        public int? Id
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the user value name.
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return string.Format("User value {0} {1}", Name, _value);
        }
    }
}
