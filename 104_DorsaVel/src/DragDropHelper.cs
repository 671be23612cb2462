using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace DorsaVel
{
    /// <summary>
    /// Starts a drag of what a control has selected: once the left button has moved the system's
    /// drag distance from where it was pressed and the control says it has something to drag.
    /// While a drag runs, DraggingObject is the object dragged (a drop target reads it from here);
    /// a drag of several objects also carries their list (see ExtensionesDeDragEventArgs).
    /// </summary>
    public class DragDropHelper
    {
        /// <summary>
        /// The data format under which a drag of several objects carries their list.
        /// </summary>
        public const string MultiDragFormat = "DorsaVel.MultiDrag";

        public static object DraggingObject { get; private set; }
        public static bool IsPerformingDragOperation { get; private set; }

        readonly UIElement Element;
        readonly Func<bool> CanDrag;
        Point? StartPoint;

        public DragDropHelper(UIElement element, Func<bool> canDrag)
        {
            Element = element;
            CanDrag = canDrag;
            element.PreviewMouseLeftButtonDown += (s, e) => StartPoint = e.GetPosition(element);
            element.PreviewMouseLeftButtonUp += (s, e) => StartPoint = null;
        }

        public bool CanDoDragDrop(MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed || StartPoint == null || IsPerformingDragOperation)
                return false;
            var d = e.GetPosition(Element) - StartPoint.Value;
            return (Math.Abs(d.X) >= SystemParameters.MinimumHorizontalDragDistance || Math.Abs(d.Y) >= SystemParameters.MinimumVerticalDragDistance) && CanDrag();
        }

        public void DoDragDrop(string format, string text) => Drag(new DataObject(format, text), null);

        public void DoDragDrop(string format, string text, Type type, object obj)
        {
            var data = new DataObject(format, text);
            data.SetData(type, obj);
            Drag(data, obj);
        }

        public void DoDragDrop(Type type, object obj) => Drag(new DataObject(type, obj), obj);

        public void DoMultiDragDrop(string format, string text, Type type, object obj, IList objects)
        {
            var data = new DataObject(format, text);
            data.SetData(type, obj);
            data.SetData(MultiDragFormat, objects);
            Drag(data, obj);
        }

        public void DoMultiDragDrop(string format, IEnumerable<string> texts, Type type, object obj, IList objects) =>
            DoMultiDragDrop(format, string.Join("\r\n", texts), type, obj, objects);

        void Drag(DataObject data, object obj)
        {
            StartPoint = null;
            DraggingObject = obj;
            IsPerformingDragOperation = true;
            try
            {
                DragDrop.DoDragDrop(Element, data, DragDropEffects.Copy | DragDropEffects.Move);
            }
            finally
            {
                DraggingObject = null;
                IsPerformingDragOperation = false;
            }
        }
    }
}
