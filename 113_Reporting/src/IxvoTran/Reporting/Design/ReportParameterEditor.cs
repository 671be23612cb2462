/*
 * Chooses a property editor for a ReportParameter by its Type. Text uses a multiline string
 * editor, Boolean uses a True/False selector, Date uses a date-time editor and Expression uses the
 * modal expression dialog. GetEditStyle and EditValue run the same dispatch, so the style the grid
 * shows matches the editor that opens. An Expression parameter also gets an Fx image painted as
 * its value.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using IxvoTran.Reporting;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;

namespace IxvoTran.Reporting.Design
{
    /// <summary>
    /// BoolEditor that displays "True" and "False" combo items
    /// </summary>
    internal class BoolEditor : ObjectSelectorEditor
    {
        /// <summary>
        /// Adds two nodes whose values are the boxed booleans, so picking one returns true or false
        /// as the new value.
        /// </summary>
        protected override void FillTreeWithData(ObjectSelectorEditor.Selector selector, ITypeDescriptorContext context, IServiceProvider provider)
        {
            base.FillTreeWithData(selector, context, provider);

            selector.AddNode("True", true, null);
            selector.AddNode("False", false, null);
        }
    }
    
    /// <summary>
    /// Editor for the bool, numeric, string and DateTime ReportParameter types.
    /// </summary>
    internal class ReportParameterEditor : UITypeEditor
    {
        /// <summary>
        /// One editor of each kind is created per instance and reused for every edit.
        /// </summary>
        public ReportParameterEditor()
        {
            boolEditor = new BoolEditor();
            expressionEditor = new ExpressionEditor();
            dateTimeEditor = new DateTimeEditor();
            stringEditor = new MultilineStringEditor();
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            if (context == null)
                return false;

            ReportParameter param = context.Instance as ReportParameter;
            if (param == null)
                return false; // not correct 

            // Only Expression parameters are painted, with the Fx image.
            return param.Type == ReportParameterType.Expression;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            // Centers the image in the bounds; for example, a 20-pixel-wide area and a 16-pixel
            // image put it 2 pixels from the left edge.
            Image img = Resources.Fx;
            e.Graphics.DrawImage(img, 
                                 e.Bounds.X + (e.Bounds.Width/2 - img.Width /2),
                                 e.Bounds.Y + (e.Bounds.Height/2 - img.Height /2));
        }

        /// <summary>
        /// No context, an instance that is not a ReportParameter, or any other parameter type gives
        /// None, so the grid offers no edit button.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context == null)
                return UITypeEditorEditStyle.None;

            ReportParameter param = context.Instance as ReportParameter;
            if (param == null)
                return UITypeEditorEditStyle.None; // not correct 

            if (param.Type == ReportParameterType.Text)
                return stringEditor.GetEditStyle(context);
            else if (param.Type == ReportParameterType.Boolean)
                return boolEditor.GetEditStyle(context);
            else if (param.Type == ReportParameterType.Date)
                return dateTimeEditor.GetEditStyle(context);
            else if (param.Type == ReportParameterType.Expression)
                return expressionEditor.GetEditStyle(context);

            return UITypeEditorEditStyle.None;
        }

        /// <summary>
        /// Parameter types not matched below return value unchanged, leaving the property as it
        /// was.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            ReportParameter param = context.Instance as ReportParameter;
            if (param == null)
                return value; // not correct 

            if (param.Type == ReportParameterType.Text)
                return stringEditor.EditValue(context, provider, value);
            else if (param.Type == ReportParameterType.Boolean)
                return boolEditor.EditValue(context, provider, value);
            else if (param.Type == ReportParameterType.Date)
                return dateTimeEditor.EditValue(context, provider, value);
            else if (param.Type == ReportParameterType.Expression)
                return expressionEditor.EditValue(context, provider, value);

            return value;
        }

        /// <summary>
        /// All four are assigned in the constructor and never reassigned.
        /// </summary>
        private BoolEditor boolEditor;
        private ExpressionEditor expressionEditor;
        private DateTimeEditor dateTimeEditor;
        private MultilineStringEditor stringEditor;
    }
}
