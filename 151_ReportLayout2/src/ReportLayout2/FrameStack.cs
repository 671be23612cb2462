/*
 * Keeps a stack of text formatting states so that nested report frames can each carry their own
 * measure unit, data context and font settings. PushFrame builds a new state from the current top
 * state, or from null when the stack is empty, and PopFrame removes the top state. Every property
 * reads and writes only the top state. With no frame pushed, the getters return fixed defaults and
 * the setters do nothing, so any value set before the first PushFrame is lost.
 */
namespace ReportLayout2
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using IxvoTran.Reporting.Silverlight;

    class FrameStack
    {
        Report report;
        Stack<TextFormatState> stack;

        public FrameStack(Report report)
        {
            this.report = report;
            this.stack = new Stack<TextFormatState>();
        }

        public void PushFrame()
        {
            this.stack.Push(new TextFormatState(
                this.stack.Count > 0 ? this.stack.Peek() : null));
        }

        public void PopFrame()
        {
            // Stack.Pop throws InvalidOperationException when the stack is empty, so each PopFrame
            // needs a matching earlier PushFrame.
            TextFormatState frame = this.stack.Pop();
        }

        public Report Report
        {
            get { return this.report; }
        }

        public GraphicsUnit MeasureUnit
        {
            // Falls back to points when no frame is active.
            get { return this.stack.Count > 0 ? this.stack.Peek().MeasureUnit : GraphicsUnit.Point; }
            set { if (this.stack.Count > 0) this.stack.Peek().MeasureUnit = value; }
        }

        public object DataContext
        {
            get { return this.stack.Count > 0 ? this.stack.Peek().DataContext : null; }
            set { if (this.stack.Count > 0) this.stack.Peek().DataContext = value; }
        }

        public FontFamily FontFamily
        {
            get { return this.stack.Count > 0 ? this.stack.Peek().FontFamily : null; }
            set { if (this.stack.Count > 0) this.stack.Peek().FontFamily = value; }
        }

        public double FontSize
        {
            get { return this.stack.Count > 0 ? this.stack.Peek().FontSize : 0; }
            set { if (this.stack.Count > 0) this.stack.Peek().FontSize = value; }
        }

        public FontWeight FontWeight
        {
            get { return this.stack.Count > 0 ? this.stack.Peek().FontWeight : FontWeights.Normal; }
            set { if (this.stack.Count > 0) this.stack.Peek().FontWeight = value; }
        }

        public FontStyle FontStyle
        {
            get { return this.stack.Count > 0 ? this.stack.Peek().FontStyle : FontStyles.Normal; }
            set { if (this.stack.Count > 0) this.stack.Peek().FontStyle = value; }
        }
    }
}
