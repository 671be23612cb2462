/*
 * Converts a Pen to a dictionary carrying only its color, formatted by ColorStrings, and rebuilds
 * a Pen from that color alone. Any other pen settings are neither written nor read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Runtime.CompilerServices;
using System.Web.Script.Serialization;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using IxvoTran.Drawing;
using System.Windows.Forms;
using IxvoTran.Common.WebForms;
using Pen = IxvoTran.Drawing.Pen;

namespace GaugeSerialization
{
    class PenConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(Pen) }); }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Only the color entry is read; the discriminator that Serialize writes is ignored
            // here.
            return new Pen(ColorStrings.ParseColor(dictionary[StringPool.GetString(2903)].ToString()));
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();

            var pen = (Pen)obj;

            // This discriminator pair is the same one BrushConverter writes for a solid brush.
            result.Add(StringPool.GetString(2873), StringPool.GetString(2882));
            result.Add(StringPool.GetString(2903), ColorStrings.FormatColor(pen.Color));
            return result;
        }
    }
}
