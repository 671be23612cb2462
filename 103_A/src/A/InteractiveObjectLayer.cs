/*
 * Hosts one presenter per visible drawing object of a worksheet view on a canvas, reusing
 * presenter controls instead of discarding them. UpdateObjects rebuilds the whole layer: it
 * detaches and hides every child, pools the children by kind, then walks the worksheet's drawing
 * objects in order and gives each one in view a pooled or new presenter. UpdateObject places a
 * single object and then renumbers z-order, and UpdateSelection only refreshes selection flags.
 * Every child must be an InteractiveObjectPresenter, because each loop casts children to that
 * type.
 */
using IxvoTran.Spreadsheet.Wpf;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace A
{
    internal class InteractiveObjectLayer : Canvas
    {
        /// <summary>
        /// Overriding the default style key lets WPF look up a theme style keyed on this type
        /// rather than on Canvas.
        /// </summary>
        static InteractiveObjectLayer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InteractiveObjectLayer), new FrameworkPropertyMetadata(typeof(InteractiveObjectLayer)));
        }

        public InteractiveObjectLayer()
        {
        }

        /// <summary>
        /// Does nothing when width or height is zero or negative; in that case the existing
        /// presenters keep their objects and visibility.
        /// </summary>
        public void UpdateObjects(WorksheetViewControl view, double width, double height, NKA context)
        {
            if (width <= 0 || height <= 0)
            {
                return;
            }

            var worksheetView = view;
            var selection = worksheetView.Selection;
            var chartStore = new Stack<IxvoTran.Spreadsheet.Wpf.Charts.ChartPresenter>();
            var pictureStore = new Stack<IxvoTran.Spreadsheet.Wpf.PicturePresenter>();
            var annotationStore = new Stack<IxvoTran.Spreadsheet.Wpf.CellAnnotationPresenter>();
            // Every child is hidden and freed of its size, bindings and object before reuse, so
            // presenters still in the pools after the next loop stay hidden and detached. Children
            // of other presenter kinds are cleared but never pooled.
            foreach (InteractiveObjectPresenter interactiveObjectPresenter in Children)
            {
                interactiveObjectPresenter.Visibility = Visibility.Hidden;

                interactiveObjectPresenter.ClearValue(FrameworkElement.WidthProperty);
                interactiveObjectPresenter.ClearValue(FrameworkElement.HeightProperty);
                BindingOperations.ClearAllBindings(interactiveObjectPresenter);
                interactiveObjectPresenter.Object = null;

                if (interactiveObjectPresenter is IxvoTran.Spreadsheet.Wpf.Charts.ChartPresenter)
                {
                    chartStore.Push(interactiveObjectPresenter as IxvoTran.Spreadsheet.Wpf.Charts.ChartPresenter);
                }
                else if (interactiveObjectPresenter is PicturePresenter)
                {
                    pictureStore.Push(interactiveObjectPresenter as PicturePresenter);
                }
                else if (interactiveObjectPresenter is CellAnnotationPresenter)

                {
                    annotationStore.Push(interactiveObjectPresenter as CellAnnotationPresenter);
                }
            }

            // rect is passed straight to Canvas.SetLeft and SetTop, so it is tested against a view
            // rectangle anchored at the canvas origin.
            var viewRect = new Rect(0, 0, width, height);
            // z counts only presenters actually placed. With five objects of which the second and
            // fourth are out of view, the rest get 0, 1 and 2, so later drawing objects sit above
            // earlier ones.
            var z = 0;
            foreach (var interactiveObject in worksheetView.Worksheet.Drawing.Objects)
            {
                var rect = worksheetView.GX(interactiveObject);
                var rectToCheck = rect;
                // For an annotation, the test rectangle is widened by the one LZ returns for its
                // FromColumn and FromRow, so the annotation counts as in view if either part
                // intersects.
                if (interactiveObject is CellAnnotation)
                {
                    var rectb = worksheetView.LZ(interactiveObject.FromColumn, interactiveObject.FromRow);
                    rectToCheck.Union(rectb);
                }

                if (!viewRect.IntersectsWith(rectToCheck))
                {
                    continue;
                }

                // Stays null for an annotation without ShowAlways and for any other object type;
                // such an object then gets no presenter and uses no z number.
                InteractiveObjectPresenter interactiveObjectPresenter = null;
                if (interactiveObject is Picture)
                {
                    // The pools are stacks, so the presenter pushed last is reused first; a new
                    // one is added to Children only when that kind's pool is empty.
                    if (pictureStore.Count > 0)
                    {
                        interactiveObjectPresenter = pictureStore.Pop();
                        interactiveObjectPresenter.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        interactiveObjectPresenter = new PicturePresenter(view);

                        Children.Add(interactiveObjectPresenter);
                    }
                }
                else if (interactiveObject is IxvoTran.Spreadsheet.Wpf.Charts.Chart)
                {
                    if (chartStore.Count > 0)
                    {
                        interactiveObjectPresenter = chartStore.Pop();
                        interactiveObjectPresenter.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        interactiveObjectPresenter = new IxvoTran.Spreadsheet.Wpf.Charts.ChartPresenter(view);
                        var index = Children.Add(interactiveObjectPresenter);
                    }
                }
                else if (interactiveObject is CellAnnotation)
                {
                    if ((interactiveObject as CellAnnotation).ShowAlways)
                    {
                        if (annotationStore.Count > 0)
                        {
                            interactiveObjectPresenter = annotationStore.Pop();
                            interactiveObjectPresenter.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            interactiveObjectPresenter = new CellAnnotationPresenter(view);
                            var index = Children.Add(interactiveObjectPresenter);
                        }
                    }
                }

                if (interactiveObjectPresenter != null)
                {
                    interactiveObjectPresenter.Object = interactiveObject;
                    interactiveObjectPresenter.IsSelected = selection != null ? selection.Objects.Contains(interactiveObject) : false;
                    interactiveObjectPresenter.AdjustmentHandleSize = worksheetView.AdjustmentHandleSize;
                    interactiveObjectPresenter.AdjustmentHandleBackground = worksheetView.AdjustmentHandleBackground;
                    interactiveObjectPresenter.AdjustmentHandleBorderBrush = worksheetView.AdjustmentHandleBorderBrush;

                    // Size and position come from rect alone, never from the widened annotation
                    // rectangle.
                    interactiveObjectPresenter.Width = rect.Width;
                    interactiveObjectPresenter.Height = rect.Height;

                    Canvas.SetLeft(interactiveObjectPresenter, rect.X);
                    Canvas.SetTop(interactiveObjectPresenter, rect.Y);

                    Panel.SetZIndex(interactiveObjectPresenter, z++);
                    // K runs only after the object, selection, handle settings, size, position and
                    // z are all set.
                    interactiveObjectPresenter.K();
                }
            }
        }

        /// <summary>
        /// Updates or creates the presenter for one object, leaves the other presenters' objects
        /// and positions as they are, then renumbers z-order for all attached presenters.
        /// </summary>
        public void UpdateObject(InteractiveObject interactiveObject, WorksheetViewControl view, double width, double height, NKA context)
        {
            var worksheetView = view;
            var selection = worksheetView.Selection;
            var viewRect = new Rect(0, 0, width, height);
            var rect = worksheetView.GX(interactiveObject);
            var rectToCheck = rect;
            if (interactiveObject is CellAnnotation)
            {
                var rectTemp = worksheetView.LZ(interactiveObject.FromColumn, interactiveObject.FromRow);
                rectToCheck.Union(rectTemp);
            }

            // Dictionary.Add throws if two children hold the same object, so each object may have
            // at most one presenter.
            var objectPresenters = new Dictionary<InteractiveObject, InteractiveObjectPresenter>();
            foreach (InteractiveObjectPresenter interactiveObjectPresenter in this.Children)
            {
                if (interactiveObjectPresenter.Object != null)
                {
                    objectPresenters.Add(interactiveObjectPresenter.Object, interactiveObjectPresenter);
                }
            }

            InteractiveObjectPresenter presenter = null;
            if (objectPresenters.TryGetValue(interactiveObject, out presenter))
            {
                // Made visible first, then hidden again below if the object is out of view or is
                // an annotation without ShowAlways. A hidden presenter keeps its object, so it is
                // not treated as free later.
                presenter.Visibility = Visibility.Visible;
            }

            if (!viewRect.IntersectsWith(rectToCheck))
            {
                if (presenter != null)
                {
                    presenter.Visibility = Visibility.Hidden;
                }

                return;
            }

            if (interactiveObject is CellAnnotation)
            {
                if (!(interactiveObject as CellAnnotation).ShowAlways)
                {
                    if (presenter != null)
                    {
                        presenter.Visibility = Visibility.Hidden;
                    }

                    return;
                }
            }

            // A free child is one whose Object is null; the first one for which P returns true is
            // reused.
            if (presenter == null)
            {
                foreach (InteractiveObjectPresenter interactiveObjectPresenter in this.Children)
                {
                    if (interactiveObjectPresenter.Object == null)
                    {
                        if (interactiveObjectPresenter.P(interactiveObject))
                        {
                            presenter = interactiveObjectPresenter;
                            presenter.Visibility = Visibility.Visible;
                            break;
                        }
                    }
                }
            }

            if (presenter == null)
            {
                if (interactiveObject is IxvoTran.Spreadsheet.Wpf.Picture)
                {
                    presenter = new PicturePresenter(view);
                }
                else if (interactiveObject is IxvoTran.Spreadsheet.Wpf.Charts.Chart)
                {
                    presenter = new IxvoTran.Spreadsheet.Wpf.Charts.ChartPresenter(view);
                }
                else if (interactiveObject is CellAnnotation)
                {
                    presenter = new CellAnnotationPresenter(view);
                }

                // Objects that are not pictures, charts or annotations get nothing, and the method
                // returns without touching z-order.
                if (presenter == null)
                {
                    return;
                }

                this.Children.Add(presenter);
            }

            presenter.Object = interactiveObject;
            // Putting the presenter into the map here lets the z loop below include a newly
            // created one.
            objectPresenters[interactiveObject] = presenter;

            presenter.IsSelected = selection != null ? selection.Objects.Contains(interactiveObject) : false;
            presenter.AdjustmentHandleSize = view.AdjustmentHandleSize;
            presenter.AdjustmentHandleBackground = view.AdjustmentHandleBackground;
            presenter.AdjustmentHandleBorderBrush = view.AdjustmentHandleBorderBrush;
            presenter.Width = rect.Width;
            presenter.Height = rect.Height;
            Canvas.SetLeft(presenter, rect.X);
            Canvas.SetTop(presenter, rect.Y);
            presenter.K();

            // Z numbers follow drawing order over presenters in the map. For example, drawing
            // objects A, B and C with presenters only for A and C give 0 and 1. A presenter whose
            // object is no longer in the drawing keeps its old z.
            var z = 0;
            foreach (var worksheObject in view.Worksheet.Drawing.Objects)
            {
                InteractiveObjectPresenter p;
                if (objectPresenters.TryGetValue(worksheObject, out p))
                {
                    Panel.SetZIndex(p, z++);
                }
            }
        }

        /// <summary>
        /// Leaves all flags untouched when the view has no selection, whereas UpdateObjects marks
        /// presenters unselected in that case; presenters without an object are skipped.
        /// </summary>
        public void UpdateSelection(WorksheetViewControl view)
        {
            var selection = view.Selection;
            if (selection == null)
            {
                return;
            }

            foreach (InteractiveObjectPresenter interactiveObjectPresenter in this.Children)
            {
                if (interactiveObjectPresenter.Object != null)
                {
                    interactiveObjectPresenter.IsSelected = selection.Objects.Contains(interactiveObjectPresenter.Object);
                }
            }
        }
    }
}
