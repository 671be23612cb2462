/*
 * Converts Pointer objects to and from JavaScriptSerializer dictionaries, on top of the shared
 * visual-element handling. Serialize lets the base converter write the common keys and then adds
 * the pointer's own keys. Deserialize loads the common keys through
 * TickSettingsLoader.LoadVisualElement and then reads each pointer key. Any pointer key that is
 * missing or null leaves the matching property at the value a new Pointer has.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using System.Globalization;
using IxvoTran.Gauges;

namespace GaugeSerialization
{
    internal class PointerConverter : VisualElementConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new[] { typeof(Pointer) }); }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            var p = new Pointer();
            TickSettingsLoader.LoadVisualElement(p, dictionary, serializer);

            if (dictionary.ContainsKey("Value"))
            {
                if (dictionary["Value"] != null)
                {
                    // The value is converted rather than cast, because its boxed type depends on
                    // the JSON text, for example 5 versus 5.5.
                    p.Value = Convert.ToSingle(dictionary["Value"], CultureInfo.InvariantCulture);
                }
            }

            if (dictionary.ContainsKey("IsInteractive"))
            {
                if (dictionary["IsInteractive"] != null)
                {
                    // The direct cast needs a JSON true or false. A string such as "true" throws
                    // InvalidCastException.
                    p.IsInteractive = (bool)dictionary["IsInteractive"];
                }
            }

            if (dictionary.ContainsKey("PointerWidth"))
            {
                if (dictionary["PointerWidth"] != null)
                {
                    // Lengths arrive as nested dictionaries. They are re-serialized and read back
                    // as Length so they go through the serializer's handling of that type.
                    p.PointerWidth = serializer.Deserialize<Length>(serializer.Serialize(dictionary["PointerWidth"]));
                }
            }

            if (dictionary.ContainsKey("PointerHeight"))
            {
                if (dictionary["PointerHeight"] != null)
                {
                    p.PointerHeight = serializer.Deserialize<Length>(serializer.Serialize(dictionary["PointerHeight"]));
                }
            }

            if (dictionary.ContainsKey("Alignment"))
            {
                if (dictionary["Alignment"] != null)
                {
                    // Enums are unboxed straight from the dictionary. This works for an integer of
                    // the enum's underlying type, but an enum name written as a string throws;
                    // Shape below works the same way.
                    p.Alignment = (Alignment)dictionary["Alignment"];
                }
            }

            if (dictionary.ContainsKey("PointerOffset"))
            {
                if (dictionary["PointerOffset"] != null)
                {
                    p.PointerOffset = serializer.Deserialize<Length>(serializer.Serialize(dictionary["PointerOffset"]));
                }
            }

            if (dictionary.ContainsKey("IsDiscrete"))
            {
                if (dictionary["IsDiscrete"] != null)
                {
                    p.IsDiscrete = (bool)dictionary["IsDiscrete"];
                }
            }

            if (dictionary.ContainsKey("Shape"))
            {
                if (dictionary["Shape"] != null)
                {
                    p.Shape = (PointerShape)dictionary["Shape"];
                }
            }

            if (dictionary.ContainsKey("CustomShape"))
            {
                if (dictionary["CustomShape"] != null)
                {
                    p.CustomShape = dictionary["CustomShape"].ToString();
                }
            }

            return p;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // The converter is registered before the base call, so any CustomInterval reached
            // while this dictionary is written is handled by CustomIntervalConverter.
            serializer.RegisterConverters(new[] { new CustomIntervalConverter() });
            // The returned dictionary already holds the common keys. The Add calls below throw
            // ArgumentException if the base already wrote one of these names.
            var dictionary = base.Serialize(obj, serializer);
            var p = (Pointer)obj;

            dictionary.Add("Value", p.Value);
            dictionary.Add("IsInteractive", p.IsInteractive);
            dictionary.Add("PointerWidth", p.PointerWidth);
            dictionary.Add("PointerHeight", p.PointerHeight);
            dictionary.Add("Alignment", p.Alignment);
            dictionary.Add("PointerOffset", p.PointerOffset);
            dictionary.Add("IsDiscrete", p.IsDiscrete);
            dictionary.Add("Shape", p.Shape);
            dictionary.Add("CustomShape", p.CustomShape);

            return dictionary;
        }
    }
}
