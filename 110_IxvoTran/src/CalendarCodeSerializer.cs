/*
 * Generates designer code for a Calendar by first running the serializer registered for Calendar's
 * base type. It then appends assignments for three Keys properties whose current values differ
 * from their DefaultValueAttribute. KeysExpression turns a Keys value into a single Keys field
 * reference or a chain of bitwise ORs of them. Deserialize passes the code straight to the
 * base-type serializer.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.CodeDom;
using System.Windows.Forms;

using IxvoTran.Scheduling.WinForms;

class CalendarCodeSerializer : CodeDomSerializer
{
    public override object Serialize(IDesignerSerializationManager manager, object value)
    {
        // The base-type serializer produces the ordinary statements. Key assignments are only
        // appended when it returns a CodeStatementCollection; any other result is returned
        // unchanged.
        object result = (manager.GetSerializer(
            typeof(Calendar).BaseType, typeof(CodeDomSerializer))
            as CodeDomSerializer)
            .Serialize(manager, value);

        if (result is CodeStatementCollection)
        {
            CodeStatementCollection statements = result as CodeStatementCollection;

            Calendar calendar = value as Calendar;
            Type type = calendar.GetType();
            // The three property names come from the string table, and the same ids are reused
            // below as the property names in the emitted assignments.
            PropertyInfo itemDragKeyProperty = type.GetProperty(StringResources.GetString(37966));
            PropertyInfo itemChangeResourceKeyProperty = type.GetProperty(StringResources.GetString(37860));
            PropertyInfo itemCloneKeyProperty = type.GetProperty(StringResources.GetString(40901));

            object[] attributes
                = itemDragKeyProperty.GetCustomAttributes(
                  typeof(DefaultValueAttribute), false);
            // An assignment is written only when the property declares a DefaultValueAttribute and
            // the calendar's value differs from it. A property without that attribute is never
            // written.
            if (attributes.Length > 0 &&
                attributes[0] is DefaultValueAttribute &&
                (Keys)(attributes[0] as DefaultValueAttribute).Value != calendar.ItemDragKey)
            {
                // Emits this.<calendarName>.<property> = Keys.<value>; a combination of keys is
                // written as Keys.<a> | Keys.<b>.
                CodeStatement itemDragKeyStatement = new CodeAssignStatement(
                    new CodePropertyReferenceExpression(
                    new CodeFieldReferenceExpression(
                    new CodeThisReferenceExpression(), calendar.Name), StringResources.GetString(37966)),
                    KeysExpression(calendar.ItemDragKey));
                statements.Add(itemDragKeyStatement);
            }

            attributes = itemChangeResourceKeyProperty.GetCustomAttributes(
                typeof(DefaultValueAttribute), false);
            if (attributes.Length > 0 &&
                attributes[0] is DefaultValueAttribute &&
                (Keys)(attributes[0] as DefaultValueAttribute).Value != calendar.ItemChangeResourceKey)
            {
                CodeStatement itemChangeResourceKeyStatement = new CodeAssignStatement(
                    new CodePropertyReferenceExpression(
                    new CodeFieldReferenceExpression(
                    new CodeThisReferenceExpression(), calendar.Name), StringResources.GetString(37860)),
                    KeysExpression(calendar.ItemChangeResourceKey));
                statements.Add(itemChangeResourceKeyStatement);
            }

            attributes = itemCloneKeyProperty.GetCustomAttributes(
                   typeof(DefaultValueAttribute), false);
            if (attributes.Length > 0 &&
                attributes[0] is DefaultValueAttribute &&
                (Keys)(attributes[0] as DefaultValueAttribute).Value != calendar.ItemCloneKey)
            {
                CodeStatement itemCloneKeyStatement = new CodeAssignStatement(
                    new CodePropertyReferenceExpression(
                    new CodeFieldReferenceExpression(
                    new CodeThisReferenceExpression(), calendar.Name), StringResources.GetString(40901)),
                    KeysExpression(calendar.ItemCloneKey));
                // The statements are appended after the base output in a fixed order: drag key,
                // change-resource key, then clone key.
                statements.Add(itemCloneKeyStatement);
            }
        }
        return result;
    }

    private static CodeExpression KeysExpression(Keys keys)
    {
        // This stays null until the first name, so the first field stands alone and each later
        // field is ORed onto the growing expression.
        CodeExpression result = null;
        // Keys is a flags enum, so ToString lists combined members separated by ", ". For example,
        // a value printing as "C, Control" yields Keys.C | Keys.Control, and three names give ((a
        // | b) | c). Keys.None prints as "None" and yields Keys.None.
        foreach (string name in keys.ToString().Split(new[] { ", " }, StringSplitOptions.None))
        {
            CodeExpression field = new CodeFieldReferenceExpression(
                new CodeTypeReferenceExpression(typeof(Keys)), name);
            result = result == null ? field : new CodeBinaryOperatorExpression(result, CodeBinaryOperatorType.BitwiseOr, field);
        }
        return result;
    }

    public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
    {
        // Code is read back only through the base-type serializer, with no separate handling here
        // for the key assignments that Serialize appended.
        return (manager.GetSerializer(
            typeof(Calendar).BaseType, typeof(CodeDomSerializer))
            as CodeDomSerializer)
            .Deserialize(manager, codeObject);
    }
}
