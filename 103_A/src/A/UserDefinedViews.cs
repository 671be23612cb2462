/*
 * Keeps a WPF Canvas of presenter controls in step with a worksheet's drawing objects. UpdateAll
 * resets and pools every presenter, then places one for each visible picture, chart or
 * always-shown annotation. UpdateObject refreshes the presenter for a single object and re-stacks
 * all bound presenters, while UpdateSelection copies the view's selection into each presenter's
 * IsSelected flag. All three treat every canvas child as an InteractiveObjectPresenter and use its
 * Object property to tell bound presenters from free ones. The remaining classes are event
 * arguments and column or row change records whose values are fixed by their constructors behind
 * private setters.
 */
namespace A
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using S = IxvoTran.Spreadsheet.Wpf;

    /// Infrastructure. Represents a view of the Drawing objects in spreadsheet.
    internal class DrawingLayer : Canvas
    {
        /// <summary>
        /// Points DefaultStyleKey at DrawingLayer, so WPF looks up a style keyed by this type
        /// instead of reusing the one for Canvas; this runs once, before the first instance is
        /// built.
        /// </summary>
        static DrawingLayer()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(DrawingLayer),
                new FrameworkPropertyMetadata(typeof(DrawingLayer)));
        }

        public DrawingLayer()
        {
        }

        /// <summary>
        /// Rebuilds the whole layer in two passes. First every child is unbound, hidden and pooled
        /// by presenter type; then the worksheet's drawing objects are walked in order, and each
        /// visible one takes a pooled presenter of its kind or a new one. Presenters left in the
        /// pools stay in Children, collapsed, ready for a later call.
        /// </summary>
        public void UpdateAll(VDV view, double width, double height, RQV context)
        {
            // A zero or negative size returns before anything is reset, so the presenters keep
            // whatever state and visibility they had.
            if (width <= 0 || height <= 0)
            {
                return;
            }

            var selection = view.Selection;
            Stack<S.Charts.ChartPresenter> chartPresenters = new Stack<S.Charts.ChartPresenter>();
            Stack<S.PicturePresenter> picturePresenters = new Stack<S.PicturePresenter>();
            Stack<S.CellAnnotationPresenter> annotationPresenters = new Stack<S.CellAnnotationPresenter>();
            // The foreach casts each child, so every child of this canvas must be an
            // InteractiveObjectPresenter or the loop throws InvalidCastException.
            foreach (S.InteractiveObjectPresenter presenter in this.Children)
            {
                presenter.Visibility = Visibility.Collapsed;
                presenter.ClearValue(FrameworkElement.WidthProperty);
                presenter.ClearValue(FrameworkElement.HeightProperty);
                // Clearing size, bindings and Object means a presenter popped later carries
                // nothing from the object it showed before. A presenter of any other type is reset
                // here but never pooled, so it stays collapsed.
                System.Windows.Data.BindingOperations.ClearAllBindings(presenter);
                presenter.Object = null;
                if (presenter is S.Charts.ChartPresenter)
                {
                    chartPresenters.Push((S.Charts.ChartPresenter)presenter);
                }
                else if (presenter is S.PicturePresenter)
                {
                    picturePresenters.Push((S.PicturePresenter)presenter);
                }
                else if (presenter is S.CellAnnotationPresenter)
                {
                    annotationPresenters.Push((S.CellAnnotationPresenter)presenter);
                }
            }

            // Visibility is tested against a rectangle from the origin to the given size, so
            // bounds must be in this layer's coordinates; with width 200 and height 100, an object
            // at X 250 is skipped.
            Rect visibleArea = new Rect(0, 0, width, height);

            // push presenters into the canvas in the correct order
            int zIndex = 0;
            // Objects are visited in the order the worksheet lists them, and only objects that
            // receive a presenter advance zIndex. Later objects therefore get higher ZIndex values
            // and are drawn on top.
            foreach (var obj in view.Worksheet.Drawing.Objects)
            {
                var bounds = view.QN(obj);
                // Rect is a value type, so the Union below widens only this copy, and bounds keeps
                // the object's own rectangle for sizing.
                var extendedBounds = bounds;
                if (obj is S.CellAnnotation)
                {
                    // An annotation also counts as visible when the rectangle view.GV returns for
                    // its FromColumn and FromRow intersects the area, even if the annotation's own
                    // bounds lie outside it.
                    var cellBounds = view.GV(obj.FromColumn, obj.FromRow);
                    extendedBounds.Union(cellBounds);
                }

                if (visibleArea.IntersectsWith(extendedBounds))
                {
                    S.InteractiveObjectPresenter objectPresenter = null;
                    if (obj is S.Picture)
                    {
                        // The stack pops the presenter pushed last; a reused presenter is made
                        // visible again because the reset pass collapsed it.
                        if (picturePresenters.Count > 0)
                        {
                            objectPresenter = picturePresenters.Pop();
                            objectPresenter.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            objectPresenter = new S.PicturePresenter(view);
                            int pictureIndex = this.Children.Add(objectPresenter);
                        }
                    }
                    else if (obj is S.Charts.Chart)
                    {
                        if (chartPresenters.Count > 0)
                        {
                            objectPresenter = chartPresenters.Pop();
                            objectPresenter.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            objectPresenter = new S.Charts.ChartPresenter(view);
                            int chartIndex = this.Children.Add(objectPresenter);
                        }
                    }
                    else if (obj is S.CellAnnotation && ((S.CellAnnotation)obj).ShowAlways)
                    {
                        if (annotationPresenters.Count > 0)
                        {
                            objectPresenter = annotationPresenters.Pop();
                            objectPresenter.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            objectPresenter = new S.CellAnnotationPresenter(view);
                            int annotationIndex = this.Children.Add(objectPresenter);
                        }
                    }

                    // Objects of any other type, and annotations without ShowAlways, leave
                    // objectPresenter null and are not shown.
                    if (objectPresenter != null)
                    {
                        objectPresenter.Object = obj;
                        objectPresenter.IsSelected = (selection != null) && selection.Objects.Contains(obj);
                        objectPresenter.AdjustmentHandleSize = view.AdjustmentHandleSize;
                        objectPresenter.AdjustmentHandleBackground = view.AdjustmentHandleBackground;
                        objectPresenter.AdjustmentHandleBorderBrush = view.AdjustmentHandleBorderBrush;
                        // Size and position come from bounds, not extendedBounds, so the anchor
                        // cell decides only whether an annotation is shown, not where it is
                        // placed.
                        objectPresenter.Width = bounds.Width;
                        objectPresenter.Height = bounds.Height;
                        Canvas.SetLeft(objectPresenter, bounds.X);
                        Canvas.SetTop(objectPresenter, bounds.Y);
                        Panel.SetZIndex(objectPresenter, zIndex++);
                        // SQ is called only after Object, selection state, handle settings, size,
                        // position and z-order have all been assigned.
                        objectPresenter.SQ();
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the presenter for one object without resetting the others. It uses the
        /// presenter already bound to obj, or else a free one that accepts obj, or else a new one.
        /// It then sets that presenter's state and renumbers ZIndex for every bound presenter in
        /// worksheet order.
        /// </summary>
        public void UpdateObject(S.InteractiveObject obj, VDV view, double width, double height, RQV context)
        {
            var selection = view.Selection;
            Rect visibleArea = new Rect(0, 0, width, height);
            Rect bounds = view.QN(obj); // from columns/rows
            Rect extendedBounds = bounds;
            if (obj is S.CellAnnotation)
            {
                Rect cellBounds = view.GV(obj.FromColumn, obj.FromRow);
                extendedBounds.Union(cellBounds);
            }

            // Maps each bound presenter by its Object. Dictionary.Add throws ArgumentException if
            // two presenters are bound to the same object, so at most one presenter per object is
            // expected.
            Dictionary<S.InteractiveObject, S.InteractiveObjectPresenter> presenters = new Dictionary<S.InteractiveObject, S.InteractiveObjectPresenter>();
            foreach (var child in this.Children)
            {
                var existing = (S.InteractiveObjectPresenter)child;
                if (existing.Object != null)
                {
                    presenters.Add(existing.Object, existing);
                }
            }

            S.InteractiveObjectPresenter presenter = null;
            // A found presenter is made visible up front; the checks below collapse it again when
            // the object is out of view or is an annotation without ShowAlways.
            if (presenters.TryGetValue(obj, out presenter))
            {
                presenter.Visibility = Visibility.Visible;
            }

            // Leaving the area collapses the presenter but keeps its Object, so it stays bound to
            // obj and is not offered to other objects by the free-presenter search.
            if (!visibleArea.IntersectsWith(extendedBounds))
            {
                if (presenter != null)
                {
                    presenter.Visibility = Visibility.Collapsed;
                }

                return;
            }

            if (obj is S.CellAnnotation)
            {
                // An annotation without ShowAlways never gets a presenter here, the same rule
                // UpdateAll applies.
                if (!((S.CellAnnotation)obj).ShowAlways)
                {
                    if (presenter != null)
                    {
                        presenter.Visibility = Visibility.Collapsed;
                    }

                    return;
                }
            }

            // A free presenter is one whose Object is null. It is taken only when its P method
            // returns true for obj, and the first such child in Children order wins.
            if (presenter == null)
            {
                // find a suitable presenter that has no object already bound
                foreach (var child in this.Children)
                {
                    var candidate = (S.InteractiveObjectPresenter)child;
                    if (candidate.Object == null)
                    {
                        if (candidate.P(obj))
                        {
                            presenter = candidate;
                            presenter.Visibility = Visibility.Visible;
                            break;
                        }
                    }
                }
            }

            if (presenter == null)
            {
                if (obj is S.Picture)
                {
                    presenter = new S.PicturePresenter(view);
                }
                else if (obj is S.Charts.Chart)
                {
                    presenter = new S.Charts.ChartPresenter(view);
                }
                else if (obj is S.CellAnnotation)
                {
                    presenter = new S.CellAnnotationPresenter(view);
                }

                // Objects that are not pictures, charts or annotations get no presenter, and the
                // method returns before touching any ZIndex.
                if (presenter == null)
                {
                    return;
                }

                this.Children.Add(presenter);
            }

            presenter.Object = obj;
            // Adding obj to the map lets the renumbering loop below include a presenter that was
            // free or newly created.
            presenters[obj] = presenter;
            presenter.IsSelected = (selection != null) && selection.Objects.Contains(obj);
            presenter.AdjustmentHandleSize = view.AdjustmentHandleSize;
            presenter.AdjustmentHandleBackground = view.AdjustmentHandleBackground;
            presenter.AdjustmentHandleBorderBrush = view.AdjustmentHandleBorderBrush;
            presenter.Width = bounds.Width;
            presenter.Height = bounds.Height;
            Canvas.SetLeft(presenter, bounds.X);
            Canvas.SetTop(presenter, bounds.Y);

            // set objects constraints based on the object index in the worksheet
            int zIndex = 0;
            // Every bound presenter is renumbered, not just this one. For worksheet objects A, B,
            // C with presenters for A and C, updating B gives A 0, B 1 and C 2. A presenter whose
            // object is no longer in the worksheet keeps its old ZIndex.
            foreach (var item in view.Worksheet.Drawing.Objects)
            {
                S.InteractiveObjectPresenter itemPresenter;
                if (presenters.TryGetValue(item, out itemPresenter))
                {
                    Panel.SetZIndex(itemPresenter, zIndex++);
                }
            }
        }

        /// <summary>
        /// Changes only IsSelected; visibility, size and position are left alone, and free
        /// presenters are skipped.
        /// </summary>
        public void UpdateSelection(VDV view)
        {
            var selection = view.Selection;
            // With no selection the method returns at once, so IsSelected flags set earlier are
            // not cleared.
            if (selection == null)
            {
                return;
            }

            foreach (var child in this.Children)
            {
                var presenter = (S.InteractiveObjectPresenter)child;
                if (presenter.Object != null)
                {
                    presenter.IsSelected = selection.Objects.Contains(presenter.Object);
                }
            }
        }
    }

    /// Infrastructure. Event arguments referring to a Worksheet or a relative index to a worksheet.
    internal class WorksheetIndexEventArgs : S.WorksheetEventArgs
    {
        private int relativeIndex;

        public WorksheetIndexEventArgs(S.Worksheet worksheet)
            : base(worksheet)
        {
        }

        /// <summary>
        /// Built from a relative index instead of a worksheet, passing null as the worksheet to the
        /// base. The worksheet constructor leaves RelativeIndex at 0.
        /// </summary>
        public WorksheetIndexEventArgs(int relativeIndex)
            : base(null)
        {
            this.RelativeIndex = relativeIndex;
        }

        /// <summary>
        /// The private setter fixes the value once the constructor has run; every property in these
        /// classes follows the same pattern.
        /// </summary>
        public int RelativeIndex
        {
            get
            {
                return this.relativeIndex;
            }

            private set
            {
                this.relativeIndex = value;
            }
        }
    }

    /// Infrastructure. Represents event data for NameChanged event.
    internal class WorksheetNameChangedEventArgs : S.WorksheetEventArgs
    {
        private string oldName;

        /// <summary>
        /// Carries the worksheet together with the name passed as oldName, stored as given without
        /// checks.
        /// </summary>
        public WorksheetNameChangedEventArgs(S.Worksheet worksheet, string oldName)
            : base(worksheet)
        {
            this.OldName = oldName;
        }

        public string OldName
        {
            get
            {
                return this.oldName;
            }

            private set
            {
                this.oldName = value;
            }
        }
    }

    /// Infrastructure. Generic event arguments holding an element and old string value.
    internal class ItemNameChangedEventArgs<T> : EventArgs
    {
        private T item;
        private string oldName;

        /// <summary>
        /// The same item-and-old-name pairing for any item type T; neither value is checked for
        /// null.
        /// </summary>
        public ItemNameChangedEventArgs(T item, string oldName)
        {
            this.Item = item;
            this.OldName = oldName;
        }

        public T Item
        {
            get
            {
                return this.item;
            }

            private set
            {
                this.item = value;
            }
        }

        public string OldName
        {
            get
            {
                return this.oldName;
            }

            private set
            {
                this.oldName = value;
            }
        }
    }

    /// Infrastructure.
    internal class ColumnRangeChangeInfo : MHV
    {
        private int index;
        private int count;
        private object originalAutoFilter;

        /// <summary>
        /// Passes the four collections into the first four slots of the MHV base and null into the
        /// last two. RowRangeChangeInfo instead fills the first two and last two slots and leaves
        /// the middle two null.
        /// </summary>
        public ColumnRangeChangeInfo(
            int index,
            int count,
            IEnumerable<WCV> first,
            IEnumerable<WCV> second,
            IEnumerable<WCV> third,
            IEnumerable<WCV> fourth,
            object originalAutoFilter)
            : base(first, second, third, fourth, null, null)
        {
            this.Index = index;
            this.Count = count;
            this.OriginalAutoFilter = originalAutoFilter;
        }

        public int Index
        {
            get
            {
                return this.index;
            }

            private set
            {
                this.index = value;
            }
        }

        public int Count
        {
            get
            {
                return this.count;
            }

            private set
            {
                this.count = value;
            }
        }

        public object OriginalAutoFilter
        {
            get
            {
                return this.originalAutoFilter;
            }

            private set
            {
                this.originalAutoFilter = value;
            }
        }
    }

    /// Infrastructure.
    internal class ColumnDeleteChangeInfo : ColumnRangeChangeInfo
    {
        private IEnumerable<QQV> deletedCells;
        private IEnumerable<PVV> deletedColumns;
        private List<S.Pair<QQV, object>> originalCellData;
        private List<S.Pair<S.InteractiveObject, object>> originalObjectData;
        private List<S.Pair<S.CellRange, S.CellRef>> originalMergedCellData;
        private List<S.Pair<int, S.CellRange>> deletedMergedCellData;
        private List<S.Pair<S.NamedRange, S.CellRef>> originalNamedRangeData;
        private List<S.CellAnnotation> oldAnnotations;

        /// <summary>
        /// Stores, beside the index, count and auto filter handled by the base, the deleted cells
        /// and columns and lists of original cell, object, merged range and named range data,
        /// deleted merged ranges and old annotations.
        /// </summary>
        public ColumnDeleteChangeInfo(
            int index,
            int count,
            IEnumerable<QQV> deletedCells,
            IEnumerable<PVV> deletedColumns,
            List<S.Pair<QQV, object>> originalCellData,
            List<S.Pair<S.InteractiveObject, object>> originalObjectData,
            List<S.Pair<S.CellRange, S.CellRef>> originalMergedCellData,
            List<S.Pair<int, S.CellRange>> deletedMergedCellData,
            List<S.Pair<S.NamedRange, S.CellRef>> originalNamedRangeData,
            IEnumerable<WCV> first,
            IEnumerable<WCV> second,
            IEnumerable<WCV> third,
            IEnumerable<WCV> fourth,
            List<S.CellAnnotation> oldAnnotations,
            object originalAutoFilter)
            : base(index, count, first, second, third, fourth, originalAutoFilter)
        {
            // Each collection is stored as the reference the caller passed, so later changes the
            // caller makes to those lists show through these properties.
            this.DeletedCells = deletedCells;
            this.DeletedColumns = deletedColumns;
            this.OriginalCellData = originalCellData;
            this.OriginalObjectData = originalObjectData;
            this.OriginalMergedCellData = originalMergedCellData;
            this.DeletedMergedCellData = deletedMergedCellData;
            this.OriginalNamedRangeData = originalNamedRangeData;
            this.OldAnnotations = oldAnnotations;
        }

        public IEnumerable<QQV> DeletedCells
        {
            get
            {
                return this.deletedCells;
            }

            private set
            {
                this.deletedCells = value;
            }
        }

        public IEnumerable<PVV> DeletedColumns
        {
            get
            {
                return this.deletedColumns;
            }

            private set
            {
                this.deletedColumns = value;
            }
        }

        public List<S.Pair<QQV, object>> OriginalCellData
        {
            get
            {
                return this.originalCellData;
            }

            private set
            {
                this.originalCellData = value;
            }
        }

        public List<S.Pair<S.InteractiveObject, object>> OriginalObjectData
        {
            get
            {
                return this.originalObjectData;
            }

            private set
            {
                this.originalObjectData = value;
            }
        }

        public List<S.Pair<S.CellRange, S.CellRef>> OriginalMergedCellData
        {
            get
            {
                return this.originalMergedCellData;
            }

            private set
            {
                this.originalMergedCellData = value;
            }
        }

        public List<S.Pair<int, S.CellRange>> DeletedMergedCellData
        {
            get
            {
                return this.deletedMergedCellData;
            }

            private set
            {
                this.deletedMergedCellData = value;
            }
        }

        public List<S.Pair<S.NamedRange, S.CellRef>> OriginalNamedRangeData
        {
            get
            {
                return this.originalNamedRangeData;
            }

            private set
            {
                this.originalNamedRangeData = value;
            }
        }

        public List<S.CellAnnotation> OldAnnotations
        {
            get
            {
                return this.oldAnnotations;
            }

            private set
            {
                this.oldAnnotations = value;
            }
        }
    }

    /// Infrastructure.
    internal class ColumnMoveChangeInfo : ColumnRangeChangeInfo
    {
        private int target;
        private List<S.Pair<QQV, object>> originalCellData;
        private List<S.Pair<S.InteractiveObject, object>> originalObjectData;
        private List<S.Pair<S.CellRange, S.CellRef>> originalMergedCellData;
        private List<S.Pair<S.NamedRange, S.CellRef>> originalNamedRangeData;

        /// <summary>
        /// Like the delete record but with a Target index, and without the deleted-cell,
        /// deleted-column, deleted-merge or annotation collections.
        /// </summary>
        public ColumnMoveChangeInfo(
            int index,
            int count,
            int target,
            List<S.Pair<QQV, object>> originalCellData,
            List<S.Pair<S.InteractiveObject, object>> originalObjectData,
            List<S.Pair<S.CellRange, S.CellRef>> originalMergedCellData,
            List<S.Pair<S.NamedRange, S.CellRef>> originalNamedRangeData,
            IEnumerable<WCV> first,
            IEnumerable<WCV> second,
            IEnumerable<WCV> third,
            IEnumerable<WCV> fourth,
            object originalAutoFilter)
            : base(index, count, first, second, third, fourth, originalAutoFilter)
        {
            this.Target = target;
            this.OriginalCellData = originalCellData;
            this.OriginalObjectData = originalObjectData;
            this.OriginalMergedCellData = originalMergedCellData;
            this.OriginalNamedRangeData = originalNamedRangeData;
        }

        public int Target
        {
            get
            {
                return this.target;
            }

            private set
            {
                this.target = value;
            }
        }

        public List<S.Pair<QQV, object>> OriginalCellData
        {
            get
            {
                return this.originalCellData;
            }

            private set
            {
                this.originalCellData = value;
            }
        }

        public List<S.Pair<S.InteractiveObject, object>> OriginalObjectData
        {
            get
            {
                return this.originalObjectData;
            }

            private set
            {
                this.originalObjectData = value;
            }
        }

        public List<S.Pair<S.CellRange, S.CellRef>> OriginalMergedCellData
        {
            get
            {
                return this.originalMergedCellData;
            }

            private set
            {
                this.originalMergedCellData = value;
            }
        }

        public List<S.Pair<S.NamedRange, S.CellRef>> OriginalNamedRangeData
        {
            get
            {
                return this.originalNamedRangeData;
            }

            private set
            {
                this.originalNamedRangeData = value;
            }
        }
    }

    /// Infrastructure.
    internal class RowRangeChangeInfo : MHV
    {
        private int index;
        private int count;
        private object originalAutoFilter;

        /// <summary>
        /// Forwards first and second to the first two base slots and fifth and sixth to the last
        /// two, with null in the third and fourth.
        /// </summary>
        public RowRangeChangeInfo(
            int index,
            int count,
            IEnumerable<WCV> first,
            IEnumerable<WCV> second,
            IEnumerable<WCV> fifth,
            IEnumerable<WCV> sixth,
            object originalAutoFilter)
            : base(first, second, null, null, fifth, sixth)
        {
            this.Index = index;
            this.Count = count;
            this.OriginalAutoFilter = originalAutoFilter;
        }

        public int Index
        {
            get
            {
                return this.index;
            }

            private set
            {
                this.index = value;
            }
        }

        public int Count
        {
            get
            {
                return this.count;
            }

            private set
            {
                this.count = value;
            }
        }

        public object OriginalAutoFilter
        {
            get
            {
                return this.originalAutoFilter;
            }

            private set
            {
                this.originalAutoFilter = value;
            }
        }
    }
}
