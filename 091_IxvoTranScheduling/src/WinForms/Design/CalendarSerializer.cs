/*
 * Customizes the code the Windows Forms designer writes for a calendar. Serialization is first
 * delegated to the serializer for the calendar's base type. When its result is a statement list,
 * assignments are appended for ItemDragKey, ItemChangeResourceKey and ItemCloneKey, but only where
 * the current value differs from the property's DefaultValueAttribute, each written through
 * KeysExpression. Deserialization passes straight through to the same base-type serializer, which
 * reads the appended assignments like any other statement.
 */
namespace IxvoTran.Scheduling.WinForms.Design
{
    using System;
    using System.CodeDom;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.Windows.Forms;

    internal class CalendarSerializer : CodeDomSerializer
    {
        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            // Looked up for the base type so that the standard statements are produced without
            // this class's additions.
            CodeDomSerializer defaultSerializer = manager.GetSerializer(typeof(Calendar).BaseType, typeof(CodeDomSerializer)) as CodeDomSerializer;
            object codeObject = defaultSerializer.Serialize(manager, value);

            if (codeObject is CodeStatementCollection)
            {
                CodeStatementCollection statements = (CodeStatementCollection)codeObject;
                Calendar cal = value as Calendar;

                // The properties are found by name through reflection only to read their
                // DefaultValueAttribute; a missing name would give null and the
                // GetCustomAttributes call below would throw.
                Type calendarType = cal.GetType();
                System.Reflection.PropertyInfo itemDragKeyPropertyInfo = calendarType.GetProperty("ItemDragKey");
                System.Reflection.PropertyInfo itemChangeResourceKeyPropertyInfo = calendarType.GetProperty("ItemChangeResourceKey");
                System.Reflection.PropertyInfo itemCloneKeyPropertyInfo = calendarType.GetProperty("ItemCloneKey");

                Object[] attrs = itemDragKeyPropertyInfo.GetCustomAttributes(typeof(DefaultValueAttribute), false);
                if (attrs.Length > 0 && attrs[0] is DefaultValueAttribute)
                {
                    DefaultValueAttribute attr = (attrs[0] as DefaultValueAttribute);
                    // The cast requires the attribute's value to be a Keys. If the declared
                    // default and the current value are equal, no statement is written, so only
                    // changed keys appear in the generated code.
                    if ((Keys)attr.Value != cal.ItemDragKey)
                    {
                        // Builds this.<calendar Name>.ItemDragKey = <keys expression>, using the
                        // component's Name as the field the designer generated for it.
                        CodeStatement statement = new CodeAssignStatement(new
                            CodePropertyReferenceExpression(new
                            CodeFieldReferenceExpression(new
                            CodeThisReferenceExpression(), cal.Name), "ItemDragKey"),
                            KeysExpression(cal.ItemDragKey));

                        statements.Add(statement);
                    }
                }

                attrs = itemChangeResourceKeyPropertyInfo.GetCustomAttributes(typeof(DefaultValueAttribute), false);
                if (attrs.Length > 0 && attrs[0] is DefaultValueAttribute)
                {
                    DefaultValueAttribute attr = (attrs[0] as DefaultValueAttribute);
                    if ((Keys)attr.Value != cal.ItemChangeResourceKey)
                    {
                        CodeStatement statement = new CodeAssignStatement(new
                            CodePropertyReferenceExpression(new
                            CodeFieldReferenceExpression(new
                            CodeThisReferenceExpression(), cal.Name), "ItemChangeResourceKey"),
                            KeysExpression(cal.ItemChangeResourceKey));

                        statements.Add(statement);
                    }
                }

                attrs = itemCloneKeyPropertyInfo.GetCustomAttributes(typeof(DefaultValueAttribute), false);
                if (attrs.Length > 0 && attrs[0] is DefaultValueAttribute)
                {
                    DefaultValueAttribute attr = (attrs[0] as DefaultValueAttribute);
                    if ((Keys)attr.Value != cal.ItemCloneKey)
                    {
                        CodeStatement statement = new CodeAssignStatement(new
                            CodePropertyReferenceExpression(new
                            CodeFieldReferenceExpression(new
                            CodeThisReferenceExpression(), cal.Name), "ItemCloneKey"),
                            KeysExpression(cal.ItemCloneKey));

                        statements.Add(statement);
                    }
                }
            }

            return codeObject;
        }


        /// <summary>
        /// Rebuilds a Keys value as code by splitting its enum name string on ", " and ORing one
        /// Keys field reference per part; a name string "A, Control" yields Keys.A | Keys.Control,
        /// and a single name yields one field reference with no operator.
        /// </summary>
        private static CodeExpression KeysExpression(Keys keys)
        {
            CodeExpression result = null;
            foreach (string name in keys.ToString().Split(new[] { ", " }, StringSplitOptions.None))
            {
                CodeExpression field = new CodeFieldReferenceExpression(new
                    CodeTypeReferenceExpression(typeof(System.Windows.Forms.Keys)), name);
                // Each later name wraps the accumulated expression as the left operand, so three
                // names give ((a | b) | c).
                result = result == null ? field : new CodeBinaryOperatorExpression(result, CodeBinaryOperatorType.BitwiseOr, field);
            }
            return result;
        }

        public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
        {
            CodeDomSerializer defaultSerializer = manager.GetSerializer(typeof(Calendar).BaseType, typeof(CodeDomSerializer)) as CodeDomSerializer;
            object value = defaultSerializer.Deserialize(manager, codeObject);
            return value;
        }
    }
}
