/*
 * Part of the DiagramView control covering licensing checks, in-place text editing of diagram
 * items and the IZoomTarget members used by zoom tools. The licensing properties re-read the
 * assembly's ReleaseDateAttribute and query LicenseManager on every access, while CheckTrialPeriod
 * marks the trial expired once 45 minutes have passed. In-place editing is a BeginEdit/EndEdit
 * pair that shares the iv, iu, it and ir fields. BeginEdit creates or obtains an edit control and
 * raises the enter event; EndEdit removes the control and, when accepted, applies the text through
 * an EditTextCmd and raises a text-edited event. The IZoomTarget members clamp zoom and scroll
 * values and route their events to backing delegates.
 */
namespace IxvoTran.Diagramming.WinForms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using IxvoTran.Common.WinForms;
    using IxvoTran.Diagramming.Commands;
    using IxvoTran.Licensing;
    using LicenseManager = IxvoTran.Licensing.LicenseManager;
    using LinkLabel = IxvoTran.Diagramming.LinkLabel;

    public partial class DiagramView : TouchControl, IDiagramView, IResolution, IZoomTarget
    {
        /// <summary>
        /// Occurs when a ControlHost is cloned. Use this event to copy the hosted control's properties
        /// you need.
        /// </summary>
        [Category("Miscellaneous")]
        [Description("Raised when a ControlHost is cloned. Use this event to copy the hosted control's properties you need.")]
        public event EventHandler<CopyHostedControlEventArgs> CopyHostedControl
        {
            // Handlers are stored in the fa delegate.
            add { this.fa += value; }
            remove { this.fa -= value; }
        }

        private bool TrialMode
        {
            get
            {
                // Each read runs the full license check through IsLicensed; nothing is cached
                // here.
                return IsLicensed == false;
            }
        }

        /// <summary>
        /// Indicates whether the control is licensed.
        /// </summary>
        private bool IsLicensed
        {
            get
            {
                // Computed on every access. The release date comes from the first
                // ReleaseDateAttribute on the executing assembly and is passed to
                // LicenseManager.CheckLicense together with three resource strings.
                var license = LicenseManager.CheckLicense(
                    ((ReleaseDateAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0]).ToDateTime(),
                    new string[]
                    {
                        ResourceStrings.GetString(37508),
                        ResourceStrings.GetString(37540),
                        ResourceStrings.GetString(37583)
                    });

                // Any result other than KeyValidity.Valid counts as unlicensed.
                return license == KeyValidity.Valid;
            }
        }

        internal static void CheckTrialPeriod()
        {
            var now = DateTime.Now;
            // For example, a call made 46 minutes after trialStartTime exceeds the 45-minute limit
            // and marks the trial expired; a call at exactly 45 minutes does not.
            if ((now - trialStartTime).TotalMinutes > 45)
            {
                trialExpired = true;
                // The message comes from a resource string and is stored on
                // RenderOptions.InternalMsg.
                RenderOptions.InternalMsg = ResourceStrings.GetString(37619);
            }
        }

        /// <summary>
        /// Gets or sets the license key of the .NET edition of the control.
        /// </summary>
        [Description("The license key of the control.")]
        [DefaultValue("")]
        public string LicenseKey
        {
            get { return fe; }
            set
            {
                // Assigning the same key again returns early, so LicenseManager.AddLicense is not
                // called a second time for an unchanged value.
                if (fe == value)
                    return;

                fe = value;
                LicenseManager.AddLicense(value);
            }
        }

        /// <summary>
        /// Gets the version information of the control.
        /// </summary>
        public string VersionInfo
        {
            get { return ResourceStrings.GetString(37601); }
        }

        #region Inplace editors

        /// <summary>
        /// Starts in-place editing of the specified item at the current mouse position.
        /// </summary>
        public void BeginEdit(InplaceEditable item)
        {
            // Control.MousePosition is in screen coordinates, so it is first converted to client
            // coordinates and then to document coordinates.
            PointF mousePosition = ClientToDoc(this.PointToClient(Control.MousePosition));
            BeginEdit(item, mousePosition);
        }

        /// <summary>
        /// Starts in-place editing of the specified item at the specified position.
        /// </summary>
        public void BeginEdit(InplaceEditable item, PointF mousePosition)
        {
            // No diagram item is passed, so GetEditRect receives null for it.
            BeginEdit(null, item, mousePosition);
        }

        /// <summary>
        /// Makes an item available for edit through a textbox.
        /// </summary>
        public void BeginEdit(DiagramItem diagItem, InplaceEditable item, PointF mousePosition)
        {
            // While iv is set, an edit is already in progress and further calls are ignored until
            // EndEdit runs.
            if (iv)
                return;

            this.iu = item;

            string itemText = item.GetTextToEdit();
            RectangleF editRect = item.GetEditRect(diagItem, mousePosition);
            // The edit rectangle is computed in document units and converted to client pixels for
            // positioning the WinForms control.
            Rectangle editRectWF = DocToClient(editRect);

            // raise CreateEditControl
            if (ev != null)
            {
                InPlaceEditEventArgs ipe = new InPlaceEditEventArgs(iu, null);
                OnCreateEditControl(ipe);
                // A handler may supply its own control through EditControl; if it leaves it null,
                // the built-in editor is created below.
                this.it = ipe.EditControl;
            }

            if (this.it == null)
            {
                // used for nodes with multiple labels
                InplaceEditableList itemList = iu as InplaceEditableList;
                if (itemList != null)
                {
                    ComboBox combo = new ComboBox();
                    combo.DropDownStyle = ComboBoxStyle.DropDownList;
                    combo.Items.AddRange(itemList.GetListItems().ToArray());
                    // The combo starts on the index reported by GetCurrentItem, and EndEdit writes
                    // the chosen index back through SetCurrentItem.
                    combo.SelectedIndex = itemList.GetCurrentItem();
                    this.ir = combo;
                }
                else
                {
                    TextBox memo = new TextBox();
                    memo.Multiline = true;
                    // AcceptsReturn lets Enter reach the KeyPress handler, which commits the edit
                    // when fv is set.
                    memo.AcceptsReturn = true;
                    memo.Text = itemText;
                    this.ir = memo;
                }

                this.ir.Visible = true;
                this.ir.Bounds = editRectWF;
                this.ir.Font = this.fu;
                this.ir.KeyPress += TextBox_KeyPress;
                this.Controls.Add(this.ir);
                this.ir.Focus();
            }
            else
            {
                // A handler-supplied control is only added and focused; its bounds, font and key
                // handling are left to the handler.
                this.Controls.Add(this.it);
                this.it.Focus();
            }

            // The flag is set only after the control is in place, and the enter event then
            // receives whichever control is active.
            iv = true;

            InPlaceEditEventArgs e = new InPlaceEditEventArgs(iu, it ?? ir);
            OnEnterInplaceEditMode(e);
        }

        /// <summary>
        /// Ends in-place editing and, if accepted, applies the edits to the item through a command.
        /// </summary>
        public void EndEdit(bool accept)
        {
            if (!iv)
                return;

            InPlaceEditEventArgs e = new InPlaceEditEventArgs(iu, it ?? ir);
            // The leave event is raised before the control is removed, so handlers still see it
            // attached.
            OnLeaveInplaceEditMode(e);

            // editing using an overriden edit control
            if (this.it != null)
            {
                // With a handler-supplied control, no command is executed and no text-edited event
                // is raised; applying the value is left to the DestroyEditControl handler.
                this.Controls.Remove(this.it);

                // raise DestroyEditControl
                InPlaceEditEventArgs ipe = new InPlaceEditEventArgs(iu, it);
                OnDestroyEditControl(ipe);

                this.it = null;
                this.iu = null;
                iv = false;
                return;
            }

            // store the text being edited
            string oldText = iu.GetTextToEdit();
            string newText = ir.Text;

            ComboBox combo = ir as ComboBox;
            // -1 marks the TextBox case, where there is no list index to apply.
            int selectedIndex = combo != null ? combo.SelectedIndex : -1;

            ir.Visible = false;
            ir.KeyPress -= TextBox_KeyPress;
            this.Controls.Remove(ir);
            ir.Dispose();
            this.ir = null;

            InplaceEditable item = iu;

            this.iu = null;
            // Editing state is cleared before the command and events run, so their handlers see no
            // edit in progress and a new BeginEdit is not ignored.
            iv = false;

            if (accept)
            {
                InplaceEditableList itemList = item as InplaceEditableList;
                if (itemList != null)
                {
                    // For a list item, the selected index is applied first, then EditTextCmd
                    // applies the combo's displayed text.
                    if (combo != null)
                        itemList.SetCurrentItem(selectedIndex);
                }

                Diagram.ExecuteCommand(new EditTextCmd(item, newText));

                // The first matching type decides which event is raised. Labels report their
                // owning node or link together with the label itself.
                if (item is DiagramNode)
                {
                    DiagramNode node = item as DiagramNode;
                    this.fg.RaiseNodeTextEdited(node, oldText, newText, null);
                }
                else if (item is DiagramLink)
                {
                    DiagramLink link = item as DiagramLink;
                    this.fg.RaiseLinkTextEdited(link, oldText, newText, null);
                }
                else if (item is LinkLabel)
                {
                    LinkLabel label = item as LinkLabel;
                    this.fg.RaiseLinkTextEdited(label.Link, oldText, newText, label);
                }
                else if (item is NodeLabel)
                {
                    NodeLabel label = item as NodeLabel;
                    this.fg.RaiseNodeTextEdited(label.Node, oldText, newText, label);
                }
                else if (item is TableNode.Cell)
                {
                    TableNode.Cell cell = item as TableNode.Cell;
                    // Cells report cell.Text as read after the command instead of newText, along
                    // with hj and hi.
                    this.fg.RaiseCellTextEdited(cell, oldText, cell.Text, this.hj, this.hi);
                }
            }
        }

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (fv)
            {
                // Enter commits only when fv is set; marking the key handled keeps the multiline
                // TextBox from inserting a line break.
                if (e.KeyChar == '\r')
                {
                    EndEdit(true);
                    e.Handled = true;
                }
            }

            // Escape (character 27) cancels the edit and discards the text, but only when fw is
            // set.
            if (fw && e.KeyChar == (char)27)
            {
                EndEdit(false);
                e.Handled = true;
            }
        }

        #endregion

        #region IZoomTarget Members

        float IZoomTarget.GetZoomLevel()
        {
            return this.ZoomFactor;
        }

        void IZoomTarget.SetZoomLevel(float viewScale)
        {
            // Zoom is kept at 1 or above, so a requested 0.5 becomes 1.
            ZoomFactor = Math.Max(viewScale, 1);
        }

        void IZoomTarget.SetScrollX(float sx)
        {
            sx = Math.Max(this.fg.Bounds.Left, sx);
            // The upper limit is applied last and wins. With bounds from 0 to 500 and a viewport
            // width of 200, a request of 400 becomes 300 and -10 becomes 0.
            sx = Math.Min(fg.Bounds.Right - this.Viewport.Width, sx);
            ScrollX = sx;
        }

        float IZoomTarget.GetScrollX()
        {
            return this.ScrollX;
        }

        void IZoomTarget.SetScrollY(float sy)
        {
            sy = Math.Max(this.fg.Bounds.Top, sy);
            // Same clamping as SetScrollX, using the top edge and the bottom edge minus the
            // viewport height.
            sy = Math.Min(fg.Bounds.Bottom - this.Viewport.Height, sy);
            ScrollY = sy;
        }

        float IZoomTarget.GetScrollY()
        {
            return ScrollY;
        }

        private void RaiseZoomLevelChanged(EventArgs e)
        {
            // Invokes iw, the delegate that collects handlers added through
            // IZoomTarget.ZoomLevelChanged.
            if (this.iw != null)
                this.iw(this, e);
        }

        event EventHandler IZoomTarget.ZoomLevelChanged
        {
            // Forwards through the private zoomLevelChanged event to iw, the delegate
            // RaiseZoomLevelChanged invokes.
            add { this.zoomLevelChanged += value; }
            remove { this.zoomLevelChanged -= value; }
        }

        private event EventHandler zoomLevelChanged
        {
            add { this.iw += value; }
            remove { this.iw -= value; }
        }

        private void RaiseViewChanged(EventArgs e)
        {
            if (this.ix != null)
                this.ix(this, e);
        }

        event EventHandler IZoomTarget.ViewChanged
        {
            // Forwards through the private viewChanged event to ix, the delegate RaiseViewChanged
            // invokes.
            add { this.viewChanged += value; }
            remove { this.viewChanged -= value; }
        }

        private event EventHandler viewChanged
        {
            add { this.ix += value; }
            remove { this.ix -= value; }
        }

        bool IZoomTarget.IsDrawing
        {
            // Backed by the iy field.
            get { return this.iy; }
            set { this.iy = value; }
        }

        /// <summary>
        /// Raised after the magnifier tool is rendered to allow appearance customization.
        /// </summary>
        [Category("Magnifier")]
        [Description("Raised after the magnifier tool is rendered to allow appearance customization.")]
        public event EventHandler<DrawEventArgs> DrawMagnifier
        {
            // Handlers are stored in the fb delegate.
            add { this.fb += value; }
            remove { this.fb -= value; }
        }
        #endregion

        private ControlNode CreateControlNodeNodeView(Diagram diag)
        {
            // The diagram argument is unused; the node is created with this view.
            return new ControlNode(this);
        }

        private ControlNode CreateControlNodeTableView(Diagram diag)
        {
            // Identical to CreateControlNodeNodeView, and it also ignores the diagram argument.
            return new ControlNode(this);
        }

        private void InvokeResetScrollbars()
        {
            // A parameterless wrapper around ResetScrollbars.
            ResetScrollbars();
        }
    }
}
