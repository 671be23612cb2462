/*
 * Generates designer code for a Workbook in two stages. First it runs the serializer registered
 * for Workbook's base type. Then it appends statements that recreate the workbook's worksheets and
 * named ranges. These extra statements are added only when the base result is a statement
 * collection and the serialization manager has a name for the workbook, because the generated
 * calls go through a field of that name. Deserialization is passed straight to the base type's
 * serializer.
 */
namespace IxvoTran.Spreadsheet.Design
{
    using System;
    using System.CodeDom;
    using System.ComponentModel.Design.Serialization;
    using System.Reflection;

    class WorkbookSerializer : CodeDomSerializer
    {
        public WorkbookSerializer()
        {
        }

        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            // The base type's serializer produces the standard statements for the component, and
            // this method only appends to its output.
            CodeDomSerializer serializer = manager.GetSerializer(typeof(Workbook).BaseType,
                typeof(CodeDomSerializer)) as CodeDomSerializer;

            object result = serializer.Serialize(manager, value);
            if(result is CodeStatementCollection)
            {
                CodeStatementCollection statements = result as CodeStatementCollection;

                // Write Worksheets
                Workbook wb = value as Workbook;

                // A null or empty name leaves no field for the generated code to reference, so
                // nothing is appended.
                string wbName = manager.GetName(wb);
                if (!string.IsNullOrEmpty(wbName))
                {
                    Type type = wb.GetType();
                    PropertyInfo sheets = type.GetProperty("Worksheets");
                    WorksheetCollection wsc = sheets.GetValue(wb, null) as WorksheetCollection;

                    if (wsc != null)
                    {
                        int index = 0;
                        foreach (Worksheet ws in wsc)
                        {
                            // For a field named workbook1 holding a sheet called Sheet1, this
                            // emits this.workbook1.Worksheets.Add("Sheet1"). One statement is
                            // written per sheet, in collection order, and the member name is taken
                            // from the reflected PropertyInfo.
                            int x = statements.Add(new CodeMethodInvokeExpression(
                            new CodeMethodReferenceExpression(
                            new CodePropertyReferenceExpression(
                            new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), wbName), sheets.Name),
                            "Add"),
                            new CodePrimitiveExpression(ws.Name)));

                            ++index;
                        }
                    }


                    // Write NamedRanges
                    PropertyInfo nr = type.GetProperty("NamedRanges");
                    NamedRangeCollection nrc = nr.GetValue(wb, null) as NamedRangeCollection;

                    if (nrc != null)
                    {
                        foreach (NamedRange r in nrc)
                        {
                            // Each range becomes this.<field>.NamedRanges.Add(new NamedRange(name,
                            // cellRange)), with Name and CellRange written as string literals, and
                            // these statements follow the worksheet statements in collection
                            // order.
                            int x = statements.Add(new CodeExpressionStatement(new CodeMethodInvokeExpression(
                            new CodeMethodReferenceExpression(
                            new CodePropertyReferenceExpression(
                            new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), wbName), nr.Name),
                            "Add"),
                            new CodeObjectCreateExpression(new CodeTypeReference(typeof(NamedRange)), 
                            new CodePrimitiveExpression(r.Name), 
                            new CodePrimitiveExpression(r.CellRange)))));
                        }
                    }
                }
            }
            
            return result;
        }

        public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
        {
            CodeDomSerializer serializer = manager.GetSerializer(typeof(Workbook).BaseType, 
                typeof(CodeDomSerializer)) as CodeDomSerializer;

            return serializer.Deserialize(manager, codeObject);
        }
    }
}
#pragma warning restore 169
#pragma warning restore 649
