using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// A tab of a <see cref="TabControl"/>: its header shows in the tab strip and its content while
    /// it is selected. Its optional add and remove buttons insert a tab after it or remove it.
    /// </summary>
    [TemplatePart(Name = "PART_AddButton", Type = typeof(IxvoTranButton))]
    [TemplatePart(Name = "PART_RemoveButton", Type = typeof(IxvoTranButton))]
    [TemplateVisualState(Name = "Added", GroupName = "TabStates")]
    [TemplateVisualState(Name = "Dragged", GroupName = "TabStates")]
    public class TabItem : HeaderedContentControl
    {
        bool pressed;

        static TabItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TabItem), new FrameworkPropertyMetadata(typeof(TabItem)));
        }

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(TabItem), new PropertyMetadata(false, OnIsSelectedChanged));

        public static readonly DependencyProperty TabStripPlacementProperty = DependencyProperty.Register(nameof(TabStripPlacement), typeof(Dock), typeof(TabItem), new PropertyMetadata(Dock.Top));

        public static readonly DependencyProperty TabRotationProperty = DependencyProperty.Register(nameof(TabRotation), typeof(TabRotation), typeof(TabItem), new PropertyMetadata(TabRotation.None));

        public static readonly DependencyProperty AddButtonVisibilityProperty = DependencyProperty.Register(nameof(AddButtonVisibility), typeof(Visibility), typeof(TabItem), new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty RemoveButtonVisibilityProperty = DependencyProperty.Register(nameof(RemoveButtonVisibility), typeof(Visibility), typeof(TabItem), new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register(nameof(SelectedBackground), typeof(Brush), typeof(TabItem), new PropertyMetadata(null));

        public static readonly DependencyProperty OverBackgroundProperty = DependencyProperty.Register(nameof(OverBackground), typeof(Brush), typeof(TabItem), new PropertyMetadata(null));

        public static readonly DependencyProperty PressedBackgroundProperty = DependencyProperty.Register(nameof(PressedBackground), typeof(Brush), typeof(TabItem), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedBorderBrushProperty = DependencyProperty.Register(nameof(SelectedBorderBrush), typeof(Brush), typeof(TabItem), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets whether the tab is the selected one.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public Dock TabStripPlacement
        {
            get { return (Dock)GetValue(TabStripPlacementProperty); }
            set { SetValue(TabStripPlacementProperty, value); }
        }

        public TabRotation TabRotation
        {
            get { return (TabRotation)GetValue(TabRotationProperty); }
            set { SetValue(TabRotationProperty, value); }
        }

        public Visibility AddButtonVisibility
        {
            get { return (Visibility)GetValue(AddButtonVisibilityProperty); }
            set { SetValue(AddButtonVisibilityProperty, value); }
        }

        public Visibility RemoveButtonVisibility
        {
            get { return (Visibility)GetValue(RemoveButtonVisibilityProperty); }
            set { SetValue(RemoveButtonVisibilityProperty, value); }
        }

        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        public Brush OverBackground
        {
            get { return (Brush)GetValue(OverBackgroundProperty); }
            set { SetValue(OverBackgroundProperty, value); }
        }

        public Brush PressedBackground
        {
            get { return (Brush)GetValue(PressedBackgroundProperty); }
            set { SetValue(PressedBackgroundProperty, value); }
        }

        public Brush SelectedBorderBrush
        {
            get { return (Brush)GetValue(SelectedBorderBrushProperty); }
            set { SetValue(SelectedBorderBrushProperty, value); }
        }

        /// <summary>
        /// The row of the tab strip the tab is placed in; the tab header panel sets it.
        /// </summary>
        internal int Row { get; set; }

        /// <summary>
        /// Occurs when the tab is clicked.
        /// </summary>
        public event EventHandler Click;

        /// <summary>
        /// Occurs when the tab's add button is clicked.
        /// </summary>
        public event EventHandler AddTab;

        /// <summary>
        /// Occurs when the tab's remove button is clicked.
        /// </summary>
        public event EventHandler RemoveTab;

        /// <summary>
        /// Occurs when the tab is selected or deselected.
        /// </summary>
        public event EventHandler IsSelectedChanged;

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TabItem tab = d as TabItem;
            if (tab.IsSelectedChanged != null)
                tab.IsSelectedChanged(tab, EventArgs.Empty);
        }

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            IxvoTranButton addButton = GetTemplateChild("PART_AddButton") as IxvoTranButton;
            if (addButton != null)
                addButton.Click += (s, e) => { if (AddTab != null) AddTab(this, EventArgs.Empty); };

            IxvoTranButton removeButton = GetTemplateChild("PART_RemoveButton") as IxvoTranButton;
            if (removeButton != null)
                removeButton.Click += (s, e) => { if (RemoveTab != null) RemoveTab(this, EventArgs.Empty); };
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            pressed = true;
        }

        /// <summary>
        /// A release over the tab after a press on it clicks the tab.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (pressed && Click != null)
                Click(this, EventArgs.Empty);
            pressed = false;
        }

        /// <summary>
        /// Shows that the tab was added to the strip (the template's Added state).
        /// </summary>
        internal void InvokeAddTab()
        {
            VisualStateManager.GoToState(this, "Added", true);
        }

        /// <summary>
        /// Shows that the tab is being dragged (the template's Dragged state); the press that
        /// started the drag no longer clicks the tab.
        /// </summary>
        internal void InvokeDragStarted()
        {
            pressed = false;
            VisualStateManager.GoToState(this, "Dragged", true);
        }
    }
}
