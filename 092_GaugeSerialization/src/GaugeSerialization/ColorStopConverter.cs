/*
 * Converts a ColorStop to a two-entry dictionary and back, with the position as a number and the
 * color as a string from ColorStrings.FormatColor. BrushConverter registers it so that gradient
 * stop lists nested in brushes pass through it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Web.Script.Serialization;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IxvoTran.Common.WebForms;
using IxvoTran.Drawing;

namespace GaugeSerialization
{
    class ColorStopConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(ColorStop) }); }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Both entries are required and read without checks. The position goes through
            // Convert.ToSingle with InvariantCulture, so any numeric JSON value or
            // invariant-format string becomes a float.
            return new ColorStop(Convert.ToSingle(dictionary[StringPool.GetString(3070)], CultureInfo.InvariantCulture), ColorStrings.ParseColor(dictionary[StringPool.GetString(2903)].ToString()));
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();

            var position = (ColorStop)obj;

            result.Add(StringPool.GetString(3070), position.Position);
            result.Add(StringPool.GetString(2903), ColorStrings.FormatColor(position.Color));

            return result;
        }
    }
}
