/*
 * Adds a focus-driven on-screen keyboard to WinForms input controls through IExtenderProvider
 * properties. Settings are kept per control in a dictionary. Each getter resolves a setting by
 * taking the control's own value first, then the value set on its form, then the component
 * default. At run time, SetAutoShow wires Enter/Leave on controls and closing, deactivation, move
 * and control-added events on their forms, scanning existing children recursively. Entering an
 * auto-show control queues Show, which resolves the settings and hands them to the single shared
 * KeyboardPopup; Leave and form deactivation queue checks that either retarget or hide it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Extends any WinForms control with a virtual keyboard popup on focus.
    /// Drop this component on a form, then use the virtual keyboard properties
    /// on any TextBox, ComboBox, or custom control.
    /// </summary>
    [ProvideProperty("AutoShow", typeof(Control))]
    [ProvideProperty("LayoutMode", typeof(Control))]
    [ProvideProperty("PopupPlacement", typeof(Control))]
    [ProvideProperty("CustomLayout", typeof(Control))]
    [ToolboxItem(true)]
    public partial class VirtualKeyboardExtender : Component, IExtenderProvider
    {
        /// <summary>
        /// The single popup shared by all targets. EnsureDialog creates it lazily and replaces it
        /// if it has been disposed.
        /// </summary>
        private KeyboardPopup dialog;
        /// <summary>
        /// Show sets this and Hide clears it. CheckFocusAndHide compares against it to decide
        /// whether to retarget, and OnFormMoved repositions the popup against it.
        /// </summary>
        private Control currentTarget;
        private KeyboardMode defaultLayoutMode;
        private PopupPlacement defaultPlacement;

        /// <summary>
        /// Per-control settings, with forms included as keys. Entries are only added, lazily, by
        /// the Set methods.
        /// </summary>
        private readonly Dictionary<Control, ExtenderProperties> properties = new Dictionary<Control, ExtenderProperties>();
        /// <summary>
        /// Stops Enter/Leave from being attached twice when a control is reached both through
        /// SetAutoShow and through form scanning.
        /// </summary>
        private readonly HashSet<Control> subscribedControls = new HashSet<Control>();
        /// <summary>
        /// Same guard for forms, which can be reached from several controls and from SetAutoShow on
        /// the form itself.
        /// </summary>
        private readonly HashSet<Form> subscribedForms = new HashSet<Form>();

        private bool enabled = true;
        private Theme theme = Theme.OfficeBlue;
        private bool closeOnEscape = true;
        private bool showCloseButton = true;
        private bool autoReleaseModifierKeys = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualKeyboardExtender"/> class.
        /// </summary>
        public VirtualKeyboardExtender()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualKeyboardExtender"/> class
        /// and adds it to the specified container.
        /// </summary>
        public VirtualKeyboardExtender(IContainer container)
        {
            // A null container is accepted; the component is then simply not added to any
            // container.
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <inheritdoc />
        public bool CanExtend(object extendee)
        {
            // Excludes the keyboard and the popup so the extender is never offered on its own UI.
            return extendee is Control && !(extendee is VirtualKeyboard) && !(extendee is KeyboardPopup);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the extender is active.
        /// </summary>
        [Category("Behavior"), DefaultValue(true)]
        [Description("Specifies whether automatic popup display on focus is globally enabled.")]
        public bool Enabled
        {
            get => enabled;
            set => enabled = value;
        }

        /// <summary>
        /// Gets or sets the default keyboard layout mode for all controls.
        /// </summary>
        [Category("Layout"), DefaultValue(KeyboardMode.Default)]
        [Description("Specifies the default keyboard layout mode.")]
        public KeyboardMode DefaultLayoutMode
        {
            get => defaultLayoutMode;
            set => defaultLayoutMode = value;
        }

        /// <summary>
        /// Gets or sets the default popup placement for all controls.
        /// </summary>
        [Category("Layout"), DefaultValue(PopupPlacement.Bottom)]
        [Description("Specifies the default popup placement relative to the target control.")]
        public PopupPlacement DefaultPlacement
        {
            get => defaultPlacement;
            set => defaultPlacement = value;
        }

        /// <summary>
        /// Gets or sets the theme applied to keyboard popups.
        /// </summary>
        [Category("Appearance"), DefaultValue(Theme.OfficeBlue)]
        [Description("Specifies the theme applied to the virtual keyboard.")]
        public Theme Theme
        {
            get => theme;
            set => theme = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether pressing Escape closes the keyboard popup.
        /// </summary>
        [Category("Behavior"), DefaultValue(true)]
        [Description("Specifies whether pressing the Escape key closes the virtual keyboard popup.")]
        public bool CloseOnEscape
        {
            get => closeOnEscape;
            set => closeOnEscape = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the close button is visible.
        /// </summary>
        [Category("Appearance"), DefaultValue(true)]
        [Description("Specifies whether a close button is displayed on the popup.")]
        public bool ShowCloseButton
        {
            get => showCloseButton;
            set => showCloseButton = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether modifier keys are automatically released
        /// after pressing a regular key.
        /// </summary>
        [Category("Behavior"), DefaultValue(true)]
        [Description("Specifies whether modifier keys are automatically released after pressing a regular key.")]
        public bool AutoReleaseModifierKeys
        {
            get => autoReleaseModifierKeys;
            set => autoReleaseModifierKeys = value;
        }

        /// <summary>
        /// Gets a value indicating whether the keyboard popup is currently visible.
        /// </summary>
        [Browsable(false)]
        public bool IsPopupVisible => dialog != null && dialog.Visible;

        /// <summary>
        /// Gets the control currently targeted by the popup, or null.
        /// </summary>
        [Browsable(false)]
        public Control CurrentTarget => currentTarget;

        #region Extender Properties

        /// <summary>
        /// Creates the entry on first use, so a setter can fill in one property while the others
        /// stay null, meaning "inherit".
        /// </summary>
        private ExtenderProperties GetOrCreateProperties(Control control)
        {
            if (!properties.TryGetValue(control, out var props))
            {
                props = new ExtenderProperties();
                properties[control] = props;
            }
            return props;
        }

        /// <summary>
        /// Gets a value indicating whether the keyboard auto-shows on focus for the given control.
        /// </summary>
        [Category("Virtual Keyboard"), DefaultValue(false)]
        [Description("Specifies whether the virtual keyboard is automatically shown when this control receives focus.")]
        public bool GetAutoShow(Control control)
        {
            if (control == null) return false;
            // An explicit value on the control wins, whether true or false. Otherwise, AutoShow
            // set to true on the control's form turns it on, and a Form never inherits. Example:
            // form set to true and a TextBox set to false gives false; a TextBox left unset gives
            // true.
            if (properties.TryGetValue(control, out var props) && props.AutoShow.HasValue)
                return props.AutoShow.Value;

            // Cascade from parent form
            if (control is Form) return false;
            Form form = control.FindForm();
            if (form != null && properties.TryGetValue(form, out var fp) && fp.AutoShow == true)
                return true;

            return false;
        }

        /// <summary>
        /// Sets whether the keyboard auto-shows on focus.
        /// </summary>
        public void SetAutoShow(Control control, bool value)
        {
            if (control == null) return;
            GetOrCreateProperties(control).AutoShow = value;
            // At design time only the value is stored. At run time the control and its form also
            // get event subscriptions, even when the value is false.
            if (!DesignMode)
            {
                if (control is Form f)
                {
                    SubscribeToForm(f);
                }
                else
                {
                    SubscribeToControl(control);
                    // A control not yet on a form has no form to subscribe, so the form
                    // subscription waits for the control's HandleCreated.
                    Form form = control.FindForm();
                    if (form != null)
                        SubscribeToForm(form);
                    else
                        control.HandleCreated += OnControlHandleCreated;
                }
            }
        }

        /// <summary>
        /// Runs once: it unsubscribes itself first, then subscribes the form if the control now has
        /// one. If there is still no form, nothing more is tried.
        /// </summary>
        private void OnControlHandleCreated(object sender, EventArgs e)
        {
            if (sender is Control c)
            {
                c.HandleCreated -= OnControlHandleCreated;
                Form form = c.FindForm();
                if (form != null)
                    SubscribeToForm(form);
            }
        }

        /// <summary>
        /// Gets the layout mode for the given control.
        /// </summary>
        [Category("Virtual Keyboard"), DefaultValue(KeyboardMode.Default)]
        [Description("Specifies the keyboard layout mode for this control.")]
        public KeyboardMode GetLayoutMode(Control control)
        {
            if (control != null)
            {
                // The same cascade as AutoShow, except both true and false values inherit: the
                // control's value, then its form's, then DefaultLayoutMode.
                if (properties.TryGetValue(control, out var props) && props.LayoutMode.HasValue)
                    return props.LayoutMode.Value;

                Form form = control.FindForm();
                if (form != null && properties.TryGetValue(form, out var fp) && fp.LayoutMode.HasValue)
                    return fp.LayoutMode.Value;
            }
            return DefaultLayoutMode;
        }

        /// <summary>
        /// Sets the layout mode for the given control.
        /// </summary>
        public void SetLayoutMode(Control control, KeyboardMode value)
        {
            if (control == null) return;
            // A popup that is already shown is not changed; the new value is read on the next
            // Show.
            GetOrCreateProperties(control).LayoutMode = value;
        }

        /// <summary>
        /// Gets the popup placement for the given control.
        /// </summary>
        [Category("Virtual Keyboard"), DefaultValue(PopupPlacement.Bottom)]
        [Description("Specifies where the keyboard popup is placed relative to this control.")]
        public PopupPlacement GetPopupPlacement(Control control)
        {
            if (control != null)
            {
                // Uses the same cascade ending in DefaultPlacement. OnFormMoved also calls this,
                // so a changed placement applies at the next form move or resize.
                if (properties.TryGetValue(control, out var props) && props.Placement.HasValue)
                    return props.Placement.Value;

                Form form = control.FindForm();
                if (form != null && properties.TryGetValue(form, out var fp) && fp.Placement.HasValue)
                    return fp.Placement.Value;
            }
            return DefaultPlacement;
        }

        /// <summary>
        /// Sets the popup placement for the given control.
        /// </summary>
        public void SetPopupPlacement(Control control, PopupPlacement value)
        {
            if (control == null) return;
            GetOrCreateProperties(control).Placement = value;
        }

        /// <summary>
        /// Gets the custom layout template for the given control.
        /// </summary>
        [Category("Virtual Keyboard"), DefaultValue(null)]
        [Description("Specifies a custom keyboard layout template for this control.")]
        public KeyboardLayout GetCustomLayout(Control control)
        {
            if (control != null)
            {
                // A null result from both the control and its form means no custom layout, and
                // ShowAt then falls back to the layout mode.
                if (properties.TryGetValue(control, out var props) && props.CustomLayout != null)
                    return props.CustomLayout;

                Form form = control.FindForm();
                if (form != null && properties.TryGetValue(form, out var fp) && fp.CustomLayout != null)
                    return fp.CustomLayout;
            }
            return null;
        }

        /// <summary>
        /// Sets the custom layout template for the given control.
        /// </summary>
        public void SetCustomLayout(Control control, KeyboardLayout value)
        {
            if (control == null) return;
            GetOrCreateProperties(control).CustomLayout = value;
        }

        #endregion

        #region Form & Control Subscription

        private void SubscribeToForm(Form form)
        {
            // Each form is wired once. FormClosing hides the popup, Deactivate queues a close
            // check, moves and resizes reposition it, and ControlAdded picks up controls added
            // later.
            if (form == null || subscribedForms.Contains(form)) return;
            subscribedForms.Add(form);
            form.FormClosing += OnFormClosing;
            form.Deactivate += OnFormDeactivate;
            form.LocationChanged += OnFormMoved;
            form.SizeChanged += OnFormMoved;
            // Subscribe to all existing controls
            SubscribeToControlsRecursive(form);
            // Monitor for controls added later
            form.ControlAdded += OnFormControlAdded;
        }

        private void SubscribeToControlsRecursive(Control container)
        {
            if (container == null) return;
            foreach (Control child in container.Controls)
            {
                // Every input control is subscribed whatever its AutoShow value, because AutoShow,
                // including the form-level cascade, is only checked in OnControlEnter.
                if (IsInputControl(child))
                {
                    SubscribeToControl(child);
                }
                // ControlAdded is hooked only on containers that have children when they are
                // scanned, and the scan continues into each of them.
                if (child.HasChildren)
                {
                    child.ControlAdded += OnFormControlAdded;
                    SubscribeToControlsRecursive(child);
                }
            }
        }

        private void UnsubscribeControlAddedRecursive(Control container)
        {
            // Walks every descendant, since removing a handler that was never added is a no-op for
            // .NET events.
            foreach (Control child in container.Controls)
            {
                child.ControlAdded -= OnFormControlAdded;
                UnsubscribeControlAddedRecursive(child);
            }
        }

        private void OnFormControlAdded(object sender, ControlEventArgs e)
        {
            // Applies the same rules as the scan to a newly added control and its subtree.
            if (e.Control == null) return;
            if (IsInputControl(e.Control))
            {
                SubscribeToControl(e.Control);
            }
            if (e.Control.HasChildren)
            {
                e.Control.ControlAdded += OnFormControlAdded;
                SubscribeToControlsRecursive(e.Control);
            }
        }

        private void SubscribeToControl(Control control)
        {
            if (control == null || subscribedControls.Contains(control)) return;
            subscribedControls.Add(control);
            control.Enter += OnControlEnter;
            control.Leave += OnControlLeave;
        }

        /// <summary>
        /// Checks AutoShow at focus time, so changes to it, or to the form's value, apply at the
        /// next Enter without resubscribing anything.
        /// </summary>
        private void OnControlEnter(object sender, EventArgs e)
        {
            if (!Enabled || DesignMode) return;
            if (sender is Control c && IsInputControl(c) && GetAutoShow(c))
            {
                // Use BeginInvoke to let the focus settle first
                c.BeginInvoke(new Action(() =>
                {
                    // Checked again because, by the time the queued action runs, focus may have
                    // moved on or the extender may have been disabled.
                    if (c.Focused && Enabled && !DesignMode)
                    {
                        Show(c);
                    }
                }));
            }
        }

        private void OnControlLeave(object sender, EventArgs e)
        {
            if (!Enabled || DesignMode) return;
            if (dialog != null && dialog.Visible)
            {
                // Deferred so that the next control's focus change has completed when
                // CheckFocusAndHide runs. Moving between two auto-show controls then retargets the
                // popup instead of closing it.
                dialog.BeginInvoke(new Action(CheckFocusAndHide));
            }
        }

        private Control GetFocusedInputControl()
        {
            Form form = Form.ActiveForm;
            if (form == null) return null;
            Control active = form.ActiveControl;
            // Follows nested ContainerControl.ActiveControl links, such as a UserControl on the
            // form, down to the innermost focused control. Returns null when no form of the
            // application is active or the innermost control is not an input control.
            while (active is ContainerControl cc && cc.ActiveControl != null)
                active = cc.ActiveControl;
            return active != null && IsInputControl(active) ? active : null;
        }

        private void OnFormDeactivate(object sender, EventArgs e)
        {
            if (dialog != null && dialog.Visible)
            {
                // Deferred so that Form.ActiveForm reflects where activation went. Switching to
                // another form of the same application leaves the popup open.
                dialog.BeginInvoke(new Action(CheckFocusForClose));
            }
        }

        private void OnFormMoved(object sender, EventArgs e)
        {
            if (dialog != null && dialog.Visible && currentTarget != null)
            {
                // Keeps the popup next to its target when the form moves or resizes, using the
                // target's placement as it stands now.
                dialog.PositionAt(currentTarget, GetPopupPlacement(currentTarget));
            }
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Hides on the closing of any subscribed form, without checking which form holds the
            // current target.
            Hide();
        }

        #endregion

        #region Static Helpers

        /// <summary>
        /// Determines whether the given control is a recognized text input control.
        /// </summary>
        public static bool IsInputControl(Control control)
        {
            // Accepts all TextBoxBase types, combo boxes other than DropDownList (which has no
            // editable text), and up-down controls such as NumericUpDown and DomainUpDown.
            if (control is TextBoxBase) return true;
            if (control is ComboBox cb && cb.DropDownStyle != ComboBoxStyle.DropDownList) return true;
            if (control is UpDownBase) return true;
            return false;
        }

        #endregion

        #region Public API

        /// <summary>
        /// Shows the virtual keyboard popup targeting the specified control.
        /// </summary>
        public void Show(Control target)
        {
            // Each setting is resolved through the control, form and default chain at show time,
            // so changes to the extender's properties apply on the next Show.
            if (target == null || target.IsDisposed) return;
            currentTarget = target;

            EnsureDialog();

            var customLayout = GetCustomLayout(target);
            var layoutMode = GetLayoutMode(target);
            var placement = GetPopupPlacement(target);

            dialog.ShowAt(
                target, layoutMode, customLayout, placement,
                this.Theme, AutoReleaseModifierKeys, ShowCloseButton);
        }

        /// <summary>
        /// Hides the virtual keyboard popup.
        /// </summary>
        public void Hide()
        {
            // currentTarget is cleared even when the popup was already hidden, so the next focus
            // check treats any control as a new target.
            if (dialog != null && dialog.Visible)
            {
                dialog.HidePopup();
            }
            currentTarget = null;
        }

        #endregion

        #region Dialog Management

        private void EnsureDialog()
        {
            if (dialog == null || dialog.IsDisposed)
            {
                dialog = new KeyboardPopup(this);
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Hide runs while the dialog still exists. The recorded handlers on controls and
                // forms are then removed, so those objects stop holding references to this
                // component.
                Hide();
                if (dialog != null)
                {
                    dialog.Dispose();
                    dialog = null;
                }
                foreach (var control in subscribedControls)
                {
                    control.Enter -= OnControlEnter;
                    control.Leave -= OnControlLeave;
                }
                subscribedControls.Clear();
                foreach (var form in subscribedForms)
                {
                    form.FormClosing -= OnFormClosing;
                    form.Deactivate -= OnFormDeactivate;
                    form.LocationChanged -= OnFormMoved;
                    form.SizeChanged -= OnFormMoved;
                    form.ControlAdded -= OnFormControlAdded;
                    // Also removes the ControlAdded handlers added on nested containers during
                    // scanning.
                    UnsubscribeControlAddedRecursive(form);
                }
                subscribedForms.Clear();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Focus Management

        private void CheckFocusAndHide()
        {
            // There are three outcomes. With no focused input control, or one without AutoShow,
            // the popup hides. With the same target, nothing changes. With a different auto-show
            // control, Show retargets the reused popup.
            if (dialog == null || dialog.IsDisposed) return;

            Control focused = GetFocusedInputControl();
            if (focused == null || !GetAutoShow(focused))
            {
                Hide();
                return;
            }

            if (focused != currentTarget)
            {
                Show(focused);
            }
        }

        private void CheckFocusForClose()
        {
            // Hides only when activation has left all of the application's forms.
            if (Form.ActiveForm == null)
            {
                Hide();
            }
        }

        #endregion
    }
}
