/*
 * Keeps a canvas of presenter controls in step with the worksheet drawing's objects. Pictures,
 * charts and always-shown cell annotations that fall inside the available area get a presenter,
 * sized and placed at the rectangle the parent view computes. Update rebuilds the whole set: it
 * first detaches every child into per-type pools, then hands pooled presenters out again before
 * creating new ones, so controls are recycled across redraws. UpdateObject refreshes one object's
 * presenter and then renumbers z-order over all mapped presenters, while UpdateSelection only
 * refreshes the selected flags. Z-order follows the order of the drawing's object collection.
 */
using IxvoTran.Spreadsheet.Wpf.Charts;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Represents a presenter of the objects in the spreadsheet drawing.
    /// </summary>
    internal class DrawingPresenter : Canvas
    {
        /// <summary>
        /// Initializes static members of the <see cref="DrawingPresenter"/> class.
        /// </summary>
        static DrawingPresenter()
        {
            // Points the default style key at this type, so a theme style keyed by
            // DrawingPresenter is applied instead of the one for Canvas.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(DrawingPresenter), new FrameworkPropertyMetadata(
                    typeof(DrawingPresenter)));
        }

        /// <summary>
        /// Updates the presenters.
        /// </summary>
        /// <param name="parent">The parent WorksheetView.</param>
        /// <param name="availableWidth">The available width.</param>
        /// <param name="availableHeight">The available height.</param>
        /// <param name="paintInfo">The paint informaton.</param>
        public void Update(
            WorksheetView parent,
            double availableWidth,
            double availableHeight,
            PaintInfo paintInfo)
        {
            // An empty or negative area can show nothing, so the method returns before touching
            // any child; existing presenters keep their objects and visibility.
            if (availableWidth <= 0 ||
                availableHeight <= 0)
            {
                return;
            }

            // Read once, so every presenter in this pass is judged against the same selection; a
            // null selection marks each shown presenter as not selected.
            Selection sel = parent.Selection;

            // Per-type pools filled by the reset loop below. Visible objects pop a presenter from
            // these before a new one is created, and whatever stays in a pool remains collapsed
            // with no object.
            Stack<ChartPresenter> chartPresenters =
                new Stack<ChartPresenter>();
            Stack<PicturePresenter> picturePresenters =
                new Stack<PicturePresenter>();
            Stack<CellAnnotationPresenter> cellAnnotationPresenters =
                new Stack<CellAnnotationPresenter>();

            // Every child is freed before any is reassigned, and each is cast to
            // InteractiveObjectPresenter, so a child of any other type would throw here. Clearing
            // width, height and bindings stops values set for the previous object from carrying
            // over to the next one.
            foreach (InteractiveObjectPresenter presenter in Children)
            {
                presenter.Visibility = Visibility.Collapsed;
                presenter.ClearValue(WidthProperty);
                presenter.ClearValue(HeightProperty);
                BindingOperations.ClearAllBindings(presenter);
                presenter.Object = null;

                // A presenter of a type not listed here is still reset but enters no pool, so this
                // method never hands it out again.
                if (presenter is ChartPresenter)
                {
                    chartPresenters.Push((ChartPresenter)presenter);
                }
                else if (presenter is PicturePresenter)
                {
                    picturePresenters.Push((PicturePresenter)presenter);
                }
                else if (presenter is CellAnnotationPresenter)
                {
                    cellAnnotationPresenters.Push((CellAnnotationPresenter)presenter);
                }
            }

            var viewRect = new Rect(0, 0, availableWidth, availableHeight);

            // Counts only presenters actually shown, so hidden objects leave no gaps: with three
            // objects where the second is off screen, the first gets 0 and the third gets 1.
            int zIndex = 0;
            foreach (InteractiveObject obj in
                parent.Worksheet.Drawing.Objects)
            {
                // objRect gives the presenter's size and position; effectiveRect is used only for
                // the visibility test below.
                Rect objRect = parent.GetObjectRect(obj);

                var effectiveRect = objRect;

                if (obj is CellAnnotation)
                {
                    Rect cellRect = parent.GetCellRect(
                        obj.FromColumn, obj.FromRow);

                    // the rotated cell annotation's rect can make it visible despite the bounding rect calculation
                    effectiveRect.Union(cellRect);
                }

                // Objects wholly outside the available area get no presenter in this pass.
                if (viewRect.IntersectsWith(effectiveRect))
                {
                    InteractiveObjectPresenter presenter = null;
                    if (obj is Picture)
                    {
                        if (picturePresenters.Count > 0)
                        {
                            presenter = picturePresenters.Pop();
                            presenter.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            presenter = new PicturePresenter(parent);
                            Children.Add(presenter);
                        }
                    }
                    else if (obj is Chart)
                    {
                        if (chartPresenters.Count > 0)
                        {
                            presenter = chartPresenters.Pop();
                            presenter.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            presenter = new ChartPresenter(parent);
                            Children.Add(presenter);
                        }
                    }
                    else if (obj is CellAnnotation cellAnnotation)
                    {

                        // An annotation that is not shown always gets no presenter, so it stays
                        // hidden even when it is in view.
                        if (cellAnnotation.ShowAlways)
                        {
                            if (cellAnnotationPresenters.Count > 0)
                            {
                                presenter = cellAnnotationPresenters.Pop();
                                presenter.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                presenter = new CellAnnotationPresenter(parent);
                                Children.Add(presenter);
                            }
                        }
                    }

                    // Still null only for an annotation that is not shown always, or for an object
                    // that is neither picture, chart nor annotation.
                    if (presenter != null)
                    {
                        presenter.Object = obj;
                        presenter.IsSelected = sel != null && sel.Objects.Contains(obj);

                        presenter.AdjustmentHandleSize = parent.AdjustmentHandleSize;
                        presenter.AdjustmentHandleBackground = parent.AdjustmentHandleBackground;
                        presenter.AdjustmentHandleBorderBrush = parent.AdjustmentHandleBorderBrush;

                        presenter.Width = objRect.Width;
                        presenter.Height = objRect.Height;
                        SetLeft(presenter, objRect.X);
                        SetTop(presenter, objRect.Y);
                        SetZIndex(presenter, zIndex);
                        zIndex++;

                        // Called after object, selection, handle settings, size and position are
                        // set, so the presenter redraws with the new values.
                        presenter.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Updates only a single presenter representing the target object.
        /// This method should be used instead of DrawingPresenter.Update. 
        /// </summary>
        /// <param name="obj">The target object.</param>
        /// <param name="parent">The parent WorksheetView.</param>
        /// <param name="availableWidth">The available width.</param>
        /// <param name="availableHeight">The available height.</param>
        /// <param name="paintInfo">The paint information.</param>
        public void UpdateObject(
            InteractiveObject obj,
            WorksheetView parent,
            double availableWidth,
            double availableHeight,
            PaintInfo paintInfo)
        {
            Selection sel = parent.Selection;

            var viewRect = new Rect(0, 0, availableWidth, availableHeight);

            Rect objRect = parent.GetObjectRect(obj);

            var effectiveRect = objRect;

            if (obj is CellAnnotation)
            {
                Rect cellRect = parent.GetCellRect(obj.FromColumn, obj.FromRow);

                // the rotated cell annotation's rect can make it visible despite the bounding rect calculation
                effectiveRect.Union(cellRect);
            }

            // Maps each object to the presenter holding it. Dictionary.Add throws if two children
            // hold the same object, so each object must have at most one presenter. Idle children,
            // whose object was cleared, are left out.
            var objPresenterIndexMap = new Dictionary<InteractiveObject, InteractiveObjectPresenter>();
            foreach (InteractiveObjectPresenter p in Children)
            {
                if (p.Object != null)
                {
                    objPresenterIndexMap.Add(p.Object, p);
                }
            }

            InteractiveObjectPresenter presenter = null;
            if (objPresenterIndexMap.TryGetValue(obj, out presenter))
            {
                // Made visible up front; the two checks below collapse it again if the object is
                // out of view or is an annotation that is not shown always.
                presenter.Visibility = Visibility.Visible;
            }

            if (!viewRect.IntersectsWith(effectiveRect))
            {
                // A collapsed presenter keeps its object, so it stays mapped and is not taken as
                // idle by a later call.
                if (presenter != null)
                {
                    presenter.Visibility = Visibility.Collapsed;
                }

                return;
            }

            if (obj is CellAnnotation && !((CellAnnotation)obj).ShowAlways)
            {
                if (presenter != null)
                {
                    presenter.Visibility = Visibility.Collapsed;
                }

                return;
            }

            if (presenter == null)
            {
                // Reuses an idle presenter, such as one Update freed and never reassigned,
                // provided CanPresent accepts this object.
                foreach (InteractiveObjectPresenter p in Children)
                {
                    if (p.Object == null && p.CanPresent(obj))
                    {
                        presenter = p;
                        presenter.Visibility = Visibility.Visible;
                        break;
                    }
                }
            }

            if (presenter == null)
            {
                if (obj is Picture)
                {
                    presenter = new PicturePresenter(parent);
                }
                else if (obj is Chart)
                {
                    presenter = new ChartPresenter(parent);
                }
                else if (obj is CellAnnotation)
                {
                    presenter = new CellAnnotationPresenter(parent);
                }

                // An object that is neither picture, chart nor annotation gets no presenter, and
                // nothing else changes.
                if (presenter == null)
                {
                    return;
                }

                Children.Add(presenter);
            }

            presenter.Object = obj;
            // Recorded so a reused or newly created presenter also takes part in the z-order
            // renumbering below.
            objPresenterIndexMap[obj] = presenter;
            presenter.IsSelected = sel != null && sel.Objects.Contains(obj);

            presenter.AdjustmentHandleSize = parent.AdjustmentHandleSize;
            presenter.AdjustmentHandleBackground = parent.AdjustmentHandleBackground;
            presenter.AdjustmentHandleBorderBrush = parent.AdjustmentHandleBorderBrush;

            presenter.Width = objRect.Width;
            presenter.Height = objRect.Height;
            SetLeft(presenter, objRect.X);
            SetTop(presenter, objRect.Y);

            presenter.Invalidate();

            // make sure all z indices are still consistent
            int presenterIndex = 0;
            // Renumbers from 0 in drawing order over every mapped presenter, visible or collapsed:
            // with objects A, B and C where only A and C have presenters, A gets 0 and C gets 1.
            foreach (InteractiveObject cur in parent.Worksheet.Drawing.Objects)
            {
                if (objPresenterIndexMap.TryGetValue(cur, out InteractiveObjectPresenter curPresenter))
                {
                    SetZIndex(curPresenter, presenterIndex++);
                }
            }
        }

        /// <summary>
        /// Updates the selection.
        /// </summary>
        /// <param name="parent">The parent WorksheetView.</param>
        public void UpdateSelection(WorksheetView parent)
        {
            Selection sel = parent.Selection;
            // With no selection the flags are left as they were, not cleared, which differs from
            // Update.
            if (sel == null)
            {
                return;
            }

            foreach (InteractiveObjectPresenter presenter in Children)
            {
                // Idle presenters have no object to look up, so their flag is left unchanged.
                if (presenter.Object != null)
                {
                    presenter.IsSelected = sel.Objects.Contains(presenter.Object);
                }
            }
        }
    }
}
