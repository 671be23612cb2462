/*
 * Keeps a worksheet's drawn objects (pictures, charts and cell annotations) in one ordered
 * collection and turns its change notifications into attach, detach and worksheet events. Public
 * adds, removes, clears and reorders go through the collection's Track* calls. Cell annotations
 * are inserted and removed through its Do* calls and are kept out of the public Remove and Clear.
 * The reordering methods treat index 0 as the back and the last index as the front. The Pictures
 * and Charts views filter the same collection each time they are enumerated.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using IxvoTran.Spreadsheet.Charts;

#nullable disable

namespace IxvoTran.Spreadsheet
{
    public class WorksheetDrawing
    {
        Worksheet worksheet;
        /// <summary>
        /// Order in this list is the stacking order used by the reordering methods, and it mixes
        /// every object kind.
        /// </summary>
        DrawingCollection objects;

        internal WorksheetDrawing(Worksheet worksheet)
        {
            this.worksheet = worksheet;
            objects = new DrawingCollection(worksheet.Workbook);

            objects.CollectionChanged += notify;

            // Adds and removals call OnAttach or OnDetach and raise added or removed events. A
            // Move reports its items only as updated, so reordering never detaches and reattaches
            // an object.
            void notify(
                object s,
                NotifyCollectionChangedEventArgs e)
            {
                if (e.Action != NotifyCollectionChangedAction.Move)
                {
                    if (e.NewItems != null)
                        foreach (InteractiveObject o in e.NewItems)
                        {
                            o.OnAttach();
                            worksheet.RaiseObjectAdded(o);
                        }

                    if (e.OldItems != null)
                        foreach (InteractiveObject o in e.OldItems)
                        {
                            o.OnDetach();
                            worksheet.RaiseObjectRemoved(o);
                        }
                }
                else
                {
                    if (e.NewItems != null)
                        foreach (InteractiveObject o in e.NewItems)
                            worksheet.RaiseObjectUpdated(o);
                }
            }
        }

        /// <summary>
        /// Adds a picture with no source and does not open a composite operation, unlike the
        /// overloads that load a file.
        /// </summary>
        public Picture AddPicture()
        {
            Picture result = new Picture(worksheet);
            objects.Add(result);
            return result;
        }

        public Picture AddPicture(string imagePath)
        {
            // The composite operation groups setting Source and adding the picture. The using
            // block ends it even when Image.FromFile throws for a missing or unreadable file, in
            // which case nothing is added.
            using (worksheet.Workbook.StartCompositeOperation())
            {
                Picture result = new Picture(worksheet);
                result.Source = Image.FromFile(imagePath);
                objects.Add(result);
                return result;
            }
        }

        public Picture AddPicture(string imagePath, int column, int row)
        {
            using (worksheet.Workbook.StartCompositeOperation())
            {
                Picture result = new Picture(worksheet);
                result.Source = Image.FromFile(imagePath);

                // Anchor and position are set before the add, so handlers of the added event
                // already see the final cell.
                result.Anchor = ObjectAnchor.ToCell;
                result.FromColumn = column;
                result.FromRow = row;

                objects.Add(result);
                return result;
            }
        }

        public Chart AddChart()
        {
            using (worksheet.Workbook.StartCompositeOperation())
            {
                Chart result = new Chart(worksheet);
                objects.Add(result);
                return result;
            }
        }

        public Chart AddChart(int column, int row)
        {
            using (worksheet.Workbook.StartCompositeOperation())
            {
                Chart result = new Chart(worksheet);

                result.Anchor = ObjectAnchor.ToCell;
                result.FromColumn = column;
                result.FromRow = row;

                objects.Add(result);
                return result;
            }
        }

        internal CellAnnotation AddCellAnnotation(
            string comment, int column, int row)
        {
            CellAnnotation annotation = new CellAnnotation(worksheet);
            annotation.Text = comment;

            annotation.Anchor = ObjectAnchor.ToCell;
            annotation.FromColumn = column;
            annotation.FromRow = row;
            annotation.Text = comment;

            // Appended with DoAdd rather than Add, the same path the internal annotation methods
            // use; the public Remove then ignores it.
            objects.DoAdd(objects.Count, annotation);
            return annotation;
        }

        public void Remove(InteractiveObject obj)
        {
            // Cell annotations are silently left in place here; only the internal
            // Remove(CellAnnotation) takes them out.
            if (obj is CellAnnotation)
                return;

            objects.Remove(obj);
        }

        internal void Add(CellAnnotation annotation)
        {
            objects.DoAdd(objects.Count, annotation);
        }

        internal void Remove(CellAnnotation annotation)
        {
            // An annotation that is not in the drawing is ignored rather than reported.
            int index = objects.IndexOf(annotation);
            if (index >= 0)
                objects.DoRemove(index, annotation);
        }

        public void Clear()
        {
            // Annotations survive Clear: they are copied out, everything is cleared, and they are
            // put back from index 0 in their old relative order. For example, [A1, P, A2, C]
            // becomes [A1, A2], now at the back.
            List<InteractiveObject> annotations =
                this.objects.Where(x => x is CellAnnotation).ToList();

            objects.Clear();

            objects.DoAddRange(0, annotations);
        }

        public void BringToFront(InteractiveObject obj)
        {
            int currentIndex = objects.IndexOf(obj);
            if (currentIndex == -1)
                throw new InvalidOperationException(
                    "The specified object is not part of the drawing.");

            // Moves the object to the last index, the front; the move is requested even when the
            // object is already there.
            int newIndex = objects.Count - 1;
            objects.Move(currentIndex, newIndex, obj);
        }

        public void SendToBack(InteractiveObject obj)
        {
            int currentIndex = objects.IndexOf(obj);
            if (currentIndex == -1)
                throw new InvalidOperationException(
                    "The specified object is not part of the drawing.");

            int newIndex = 0;
            objects.Move(currentIndex, newIndex, obj);
        }

        public void BringForward(InteractiveObject obj)
        {
            int currentIndex = objects.IndexOf(obj);
            if (currentIndex == -1)
                throw new InvalidOperationException(
                    "The specified object is not part of the drawing.");

            // Already at the front, so nothing moves; otherwise the object moves one step up, e.g.
            // index 1 of 3 goes to 2.
            if (currentIndex == objects.Count - 1)
                return;

            int newIndex = currentIndex + 1;
            objects.Move(currentIndex, newIndex, obj);
        }

        public void SendBackward(InteractiveObject obj)
        {
            int currentIndex = objects.IndexOf(obj);
            if (currentIndex == -1)
                throw new InvalidOperationException(
                    "The specified object is not part of the drawing.");

            // Already at the back; otherwise the object moves one index down, e.g. 2 becomes 1.
            if (currentIndex == 0)
                return;

            int newIndex = currentIndex - 1;
            objects.Move(currentIndex, newIndex, obj);
        }

        internal Worksheet Worksheet => worksheet;

        internal IEnumerable<InteractiveObject> Objects =>
            objects;

        /// <summary>
        /// Lazy query over the live collection, so each enumeration reflects the current objects
        /// and their order.
        /// </summary>
        public IEnumerable<Picture> Pictures =>
            from obj in objects
            where obj is Picture select (Picture)obj;

        public IEnumerable<Chart> Charts =>
            from obj in objects
            where obj is Chart select (Chart)obj;

        class DrawingCollection : UndoableCollection<InteractiveObject>
        {
            public DrawingCollection(Workbook workbook)
                : base(workbook)
            {
            }

            public void Add(InteractiveObject obj)
            {
                TrackAdd(this.Count, obj);
            }

            public void Remove(InteractiveObject obj)
            {
                int index = IndexOf(obj);
                // Removing an object that is not present is a no-op and calls no Track* method.
                if (index == -1)
                    return;

                TrackRemove(index, obj);
            }

            public void Clear()
            {
                // An empty collection skips TrackClear, so clearing nothing produces no change.
                if (Count == 0)
                    return;
                TrackClear();
            }

            public void Move(int fromIndex, int toIndex, InteractiveObject obj)
            {
                TrackMove(fromIndex, toIndex, obj);
            }
        }
    }
}
