/*
 * A modal editor for one report expression, with browsing, completion and signature help around a
 * TextControl. The constructor collects the public methods of Functions by reflection and keeps
 * the caller's data fields and report parameters; these three lists feed the category tree, the
 * IntelliSense popup and unique-prefix completion. ProcessCmdKey is the main entry point: it sees
 * each key before the editor does, drives the popup and tooltip, and either swallows the key or
 * lets it through. When the dialog closes with OK, OnClosing passes the text to Compiler.Compile
 * and keeps the dialog open if that throws. DisplayedText is the outside way to set and read the
 * edited text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Diagnostics;
using IxvoTran.Reporting;
using IxvoTran.Scripting;

namespace IxvoTran.Reporting.Design
{
    /// <summary>
    /// The completion popup (iBoxPanel holding iBox) and the signature tooltip (iTip) are built in
    /// the constructor, not the designer. They float over the designed controls, and only one
    /// helper per popup changes their visibility and location.
    /// </summary>
    internal class TextDialog : Form
    {
        #region Components

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        /// <summary>
        /// The expression editor. Its GetLastWord, GetLastMember, GetContextFunction,
        /// ReplaceCurrent and InsertAtCaret helpers supply the caret context that every completion
        /// and tooltip step reads.
        /// </summary>
        private IxvoTran.Reporting.Design.TextControl text;
        /// <summary>
        /// Each node's Tag holds what the item list is built from: a List&lt;MethodInfo&gt;, a
        /// List&lt;ReportParameter&gt; or a PropertyDescriptorCollection. The Operators and Common
        /// Functions roots carry no Tag, so selecting them just empties the list.
        /// </summary>
        private System.Windows.Forms.TreeView categoryTree;
        private System.Windows.Forms.RichTextBox infoText;
        private System.Windows.Forms.GroupBox infoGroup;
        private System.Windows.Forms.Label categoryLabel;
        private System.Windows.Forms.Label itemLabel;
        /// <summary>
        /// For method nodes, item positions match the indices of the node's List&lt;MethodInfo&gt;
        /// one to one, because one item is added per method in order. The selection and
        /// double-click handlers index that list with SelectedIndex.
        /// </summary>
        private System.Windows.Forms.ListBox itemList;
        #endregion Components

        #region Fields

        /// <summary>
        /// The object that a leading "this." resolves against in ResolveObjectType. When it is
        /// null, paths starting with "this" resolve to no type.
        /// </summary>
        private object instance;

        // Tooltip, information popup for built-in functions
        private InfoToolTip iTip;   

        // IntelliSense box, used to help completing report functions
        private IntelliSenseListBox iBox;   

        // Panel that contains and docks the IntelliSense box
        private Panel iBoxPanel;    

        // List of report functions/properties accessible from IntelliSense box
        private List<MethodInfo> functions;

        // Fields in queried dataset
        private PropertyDescriptorCollection dataMembers;
        
        // List of report parameters
        private List<ReportParameter> reportParameters;

        // Italic font of the parameter names in the info box, made once and disposed with the dialog
        private Font italicFont;

        // Size of the border around the IntelliSense box
        private const int IntellisenseBorderSize = 3;
        // Width of IntelliSense box enlarged with this amount of additional space
        private const int IntellisenseExtraWidth = 50;
        // Max visible item in IntelliSense box
        private const int IntellisenseMaxVisibleItems = 10;

        #endregion Fields

        #region dispose method
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // italicFont is created lazily by AppendParamString the first time a function
            // signature is shown in the info box. It stays null if that never happens, and it is
            // shared by every later signature until the dialog is disposed.
            if (disposing && italicFont != null)
                italicFont.Dispose();
            base.Dispose(disposing);
        }
        #endregion dispose method

        #region InitializeComponent
        /// <summary>
        /// Designer layout and event hookup. The OK and Cancel buttons carry DialogResult values,
        /// so clicking either one closes the form and OnClosing then sees which button it was.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextDialog));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.text = new IxvoTran.Reporting.Design.TextControl();
            this.categoryTree = new System.Windows.Forms.TreeView();
            this.infoText = new System.Windows.Forms.RichTextBox();
            this.infoGroup = new System.Windows.Forms.GroupBox();
            this.categoryLabel = new System.Windows.Forms.Label();
            this.itemLabel = new System.Windows.Forms.Label();
            this.itemList = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.text)).BeginInit();
            this.infoGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(597, 427);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(516, 427);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // text
            // 
            this.text.AcceptsTab = true;
            this.text.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.text.AutoWordSelection = true;
            this.text.DetectUrls = false;
            this.text.EnableAutoDragDrop = true;
            this.text.Font = new System.Drawing.Font("Courier New", 8F);
            this.text.HideSelection = false;
            this.text.HighlightDataMembers = false;
            this.text.HighlightFunctions = false;
            this.text.HighlightKeywords = false;
            this.text.HighlightNumbers = false;
            this.text.HighlightReportParameters = false;
            this.text.HighlightStrings = false;
            this.text.Location = new System.Drawing.Point(12, 12);
            this.text.Name = "text";
            this.text.Size = new System.Drawing.Size(660, 157);
            this.text.TabIndex = 0;
            this.text.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnTextMouseDown);
            this.text.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTextKeyUp);
            // 
            // categoryTree
            // 
            this.categoryTree.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.categoryTree.HideSelection = false;
            this.categoryTree.Location = new System.Drawing.Point(12, 195);
            this.categoryTree.Name = "categoryTree";
            this.categoryTree.Size = new System.Drawing.Size(213, 225);
            this.categoryTree.TabIndex = 2;
            this.categoryTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnCategoryTreeAfterSelect);
            // 
            // infoText
            // 
            this.infoText.BackColor = System.Drawing.SystemColors.Control;
            this.infoText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.infoText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.infoText.HideSelection = false;
            this.infoText.Location = new System.Drawing.Point(6, 19);
            this.infoText.Name = "infoText";
            this.infoText.ReadOnly = true;
            this.infoText.Size = new System.Drawing.Size(210, 219);
            this.infoText.TabIndex = 0;
            this.infoText.TabStop = false;
            // 
            // infoGroup
            // 
            this.infoGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoGroup.Controls.Add(this.infoText);
            this.infoGroup.Location = new System.Drawing.Point(450, 176);
            this.infoGroup.Name = "infoGroup";
            this.infoGroup.Padding = new System.Windows.Forms.Padding(6);
            this.infoGroup.Size = new System.Drawing.Size(222, 244);
            this.infoGroup.TabIndex = 5;
            this.infoGroup.TabStop = false;
            this.infoGroup.Text = "Info";
            // 
            // categoryLabel
            // 
            this.categoryLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.categoryLabel.AutoSize = true;
            this.categoryLabel.Location = new System.Drawing.Point(12, 179);
            this.categoryLabel.Name = "categoryLabel";
            this.categoryLabel.Size = new System.Drawing.Size(52, 13);
            this.categoryLabel.TabIndex = 1;
            this.categoryLabel.Text = "Category:";
            // 
            // itemLabel
            // 
            this.itemLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.itemLabel.AutoSize = true;
            this.itemLabel.Location = new System.Drawing.Point(230, 179);
            this.itemLabel.Name = "itemLabel";
            this.itemLabel.Size = new System.Drawing.Size(30, 13);
            this.itemLabel.TabIndex = 3;
            this.itemLabel.Text = "Item:";
            // 
            // itemList
            // 
            this.itemList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.itemList.FormattingEnabled = true;
            this.itemList.IntegralHeight = false;
            this.itemList.Location = new System.Drawing.Point(231, 195);
            this.itemList.Name = "itemList";
            this.itemList.Size = new System.Drawing.Size(213, 225);
            this.itemList.TabIndex = 4;
            this.itemList.SelectedIndexChanged += new System.EventHandler(this.OnItemListSelectedIndexChanged);
            this.itemList.DoubleClick += new System.EventHandler(this.OnItemListDoubleClick);
            // 
            // TextDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(684, 462);
            this.Controls.Add(this.itemList);
            this.Controls.Add(this.itemLabel);
            this.Controls.Add(this.categoryLabel);
            this.Controls.Add(this.infoGroup);
            this.Controls.Add(this.categoryTree);
            this.Controls.Add(this.text);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(700, 500);
            this.Name = "TextDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Expression";
            ((System.ComponentModel.ISupportInitialize)(this.text)).EndInit();
            this.infoGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion InitializeComponent

        /// <summary>
        /// The order of steps matters. Controls must exist before the popups are added beside them.
        /// dataMembers must be assigned before InitializeCategories, because that method tags the
        /// Fields node with the field rather than the argument. report must not be null, since its
        /// Parameters list is read twice.
        /// </summary>
        public TextDialog(
            object instance, 
            PropertyDescriptorCollection dataMembers,
            Report report)
        {
            // required for Win Form Designer support
            InitializeComponent();

            // initialize intellisense image list
            ImageList iconList = new ImageList();
            // The popup icons are 16x16 with 32-bit colour so that their alpha edges are kept.
            iconList.ImageSize = new Size(16, 16);
            iconList.ColorDepth = ColorDepth.Depth32Bit;
            // The trailing numbers are each image's index, which is fixed by the order of these
            // Add calls; reordering them changes which icon each index shows.
            iconList.Images.Add(Resources.Field);       // 0
            iconList.Images.Add(Resources.DataField);   // 1
            iconList.Images.Add(Resources.Method);      // 2
            iconList.Images.Add(Resources.Property);    // 3

            // initialize intellisense box
            iBox = new IntelliSenseListBox();
            iBox.ImageList = iconList;
            // Filling the panel, whose padding is IntellisenseBorderSize, leaves a three-pixel
            // frame around the list that OnPaintIBoxPanel draws into.
            iBox.Dock = DockStyle.Fill;
            // Confirming from the list itself, for example with the mouse, follows the same path
            // as confirming from the keyboard.
            iBox.Confirm += OnIBoxConfirm;

            // intialize and add intellisense panel
            iBoxPanel = new Panel();
            iBoxPanel.Padding = new Padding(IntellisenseBorderSize);
            iBoxPanel.Controls.Add(iBox);
            // Kept hidden until PositionIntellisenseBox places the panel and makes it visible.
            iBoxPanel.Visible = false;
            iBoxPanel.Paint += OnPaintIBoxPanel;
            Controls.Add(iBoxPanel);
            // Bringing the panel to the front after adding it makes it draw over the editor and
            // the lists instead of under them.
            iBoxPanel.BringToFront();

            // initialize and add info tootip
            iTip = new InfoToolTip();
            iTip.AutoSize = true;
            // With the 700x500 minimum form size, the tooltip can grow with its text up to 500x300
            // and no further.
            iTip.MaximumSize = new Size(
                MinimumSize.Width - 200, 
                MinimumSize.Height - 200);
            iTip.Visible = false;
            iTip.BackColor = SystemColors.Info;
            Controls.Add(iTip);
            iTip.BringToFront();

            this.instance = instance;
            
            // Only Functions feeds the completion list and the tooltips. Keywords and Operators
            // appear in the tree alone, so they never get a tooltip or unique-prefix completion.
            InitializeFunctions(new Type[] { typeof(IxvoTran.Reporting.Functions) });

            this.dataMembers = dataMembers;
            // This is the same list object that InitializeCategories puts on the Parameters node,
            // so the tree and the completion see identical parameters.
            this.reportParameters = report.Parameters;

            InitializeCategories(report);
        }

        #region Initialization
        /// <summary>
        /// Fills the functions list with the public methods, static or instance, declared directly
        /// on each provider type. A method whose first EditorBrowsable attribute has a state other
        /// than Always is skipped. A method with no such attribute is kept. This is the same filter
        /// GetVisibleMethods applies to a single type.
        /// </summary>
        private void InitializeFunctions(Type[] functionProviders)
        {
            functions = new List<MethodInfo>();

            foreach (Type type in functionProviders)
            {
                MethodInfo[] methods = type.GetMethods();
                foreach (MethodInfo method in methods)
                {
                    // GetMethods also returns public members inherited from base types, such as
                    // those from object. This equality check drops them.
                    if (method.DeclaringType.Equals(type))
                    {
                        object[] attributes = method.GetCustomAttributes(typeof(EditorBrowsableAttribute), false);
                        if (attributes.Length > 0)
                        {
                            EditorBrowsableAttribute attr = attributes[0] as EditorBrowsableAttribute;
                            if (attr.State != EditorBrowsableState.Always)
                            {
                                continue;
                            }
                        }
                        functions.Add(method);
                    }
                }
            }
        }

        /// <summary>
        /// Builds five root nodes. Keywords, Parameters and Fields get their lists directly as
        /// Tags. Operators and Common Functions get one child node per category, each child tagged
        /// with its own method list, and the roots themselves stay untagged.
        /// </summary>
        private void InitializeCategories(Report report)
        {
            TreeNode keywords = categoryTree.Nodes.Add("Keywords");
            TreeNode parameters = categoryTree.Nodes.Add("Parameters");
            TreeNode fields = categoryTree.Nodes.Add("Fields");
            TreeNode operators = categoryTree.Nodes.Add("Operators");
            TreeNode commonFunctions = categoryTree.Nodes.Add("Common Functions");

            List<MethodInfo> keywordFunctions = GetVisibleMethods(typeof(Keywords));
            keywords.Tag = keywordFunctions;

            parameters.Tag = report.Parameters;
            // This is the field assigned in the constructor just before this call, and it may be
            // null. In that case the Fields node has no Tag and selecting it shows nothing.
            fields.Tag = dataMembers;

            List<MethodInfo> operatorFunctions = GetVisibleMethods(typeof(Operators));
            // A method whose category string names several categories ends up under several child
            // nodes.
            Dictionary<string, List<MethodInfo>> operatorsPerCategory = SplitByCategories(operatorFunctions);
            foreach (string category in operatorsPerCategory.Keys)
            {
                TreeNode newCategoryNode = operators.Nodes.Add(category);
                newCategoryNode.Tag = operatorsPerCategory[category];
            }

            List<MethodInfo> builtInFunctions = GetVisibleMethods(typeof(Functions));
            Dictionary<string, List<MethodInfo>> functionsPerCategory = SplitByCategories(builtInFunctions);
            foreach (string category in functionsPerCategory.Keys)
            {
                TreeNode newCategoryNode = commonFunctions.Nodes.Add(category);
                newCategoryNode.Tag = functionsPerCategory[category];
            }
        }

        /// <summary>
        /// Returns the public methods declared directly on type, except those whose first
        /// EditorBrowsable attribute has a state other than Always.
        /// </summary>
        private List<MethodInfo> GetVisibleMethods(Type type)
        {
            List<MethodInfo> visible = new List<MethodInfo>();

            MethodInfo[] methods = type.GetMethods();
            foreach (MethodInfo method in methods)
            {
                if (method.DeclaringType.Equals(type))
                {
                    object[] attributes = method.GetCustomAttributes(typeof(EditorBrowsableAttribute), false);
                    if (attributes.Length > 0)
                    {
                        EditorBrowsableAttribute attr = attributes[0] as EditorBrowsableAttribute;
                        if (attr.State != EditorBrowsableState.Always)
                        {
                            continue;
                        }
                    }
                    visible.Add(method);
                }
            }

            return visible;
        }

        /// <summary>
        /// Groups methods by the first Category attribute, whose text is split on ';'. For example,
        /// "Math;Text" puts a method in both "Math" and "Text", and ";Math;" gives just "Math". A
        /// method with no Category attribute goes under "Miscellaneous". A string made only of
        /// separators splits to an empty array rather than null, so such a method lands in no
        /// category.
        /// </summary>
        private Dictionary<string, List<MethodInfo>> SplitByCategories(List<MethodInfo> functions)
        {
            Dictionary<string, List<MethodInfo>> categorized = new Dictionary<string, List<MethodInfo>>();
            
            foreach (MethodInfo function in functions)
            {
                object[] attributes = function.GetCustomAttributes(typeof(CategoryAttribute), false);
               
                string[] categories = null;
                if (attributes != null && attributes.Length > 0)
                {
                    CategoryAttribute attr = attributes[0] as CategoryAttribute;
                    categories = attr.Category.Split(
                        new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                }
                if (categories == null)
                {
                    categories = new string[] { "Miscellaneous" };
                }

                foreach (string category in categories)
                {
                    List<MethodInfo> methods = null;
                    // The first method seen in a category creates its list. Within each list,
                    // methods keep the order they had in the input.
                    if (!categorized.TryGetValue(category, out methods))
                    {
                        methods = new List<MethodInfo>();
                        categorized.Add(category, methods);
                    }
                    methods.Add(function);
                }
            }

            return categorized;
        }
        #endregion Initialization

        /// <summary>
        /// Runs before the focused control gets the key. Returning true swallows the key; falling
        /// through to base lets it reach the editor. Because this runs before the editor handles
        /// the key, the character being typed is not yet in the text, so the completion steps add
        /// or remove it by hand.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Keys modifiers = keyData & Keys.Modifiers;
            Keys key = keyData & Keys.KeyCode;
            // The key code as an int, used for the letter and digit range checks and as the
            // appended character. Keys.A to Keys.Z equal the codes 65 to 90, and Keys.D0 to
            // Keys.D9 equal 48 to 57.
            int c = (int)key;

            if (key == Keys.Return && modifiers == Keys.Control)
            {
                // Ctrl+Enter accepts the dialog. Close still runs OnClosing, which can refuse if
                // the text fails to parse.
                DialogResult = DialogResult.OK;
                Close();
                return true;
            }
            else if (key == Keys.Escape)
            {
                // Escape is swallowed only when a popup is open and the editor has focus.
                // Otherwise it passes on, where the form's Cancel button handling applies.
                if (text.Focused && (iTip.Visible || iBoxPanel.Visible))
                {
                    HideIntellisenseBox();
                    HideInfoTooltip();
                    return true;
                }
            }
            else if (modifiers == (Keys.Shift | Keys.Control) && key == Keys.Space)
            {
                if (text.Focused)
                {
                    // Ctrl+Shift+Space shows the signature of the function whose call contains the
                    // caret.
                    ShowInfoTooltip();
                    return true;
                }
            }
            else if (modifiers == Keys.Control && key == Keys.Space)
            {
                if (text.Focused)
                {
                    // A lone "[" counts as an empty word, so Ctrl+Space right after an opening
                    // bracket offers every entry.
                    string lastWord = text.GetLastWord();
                    if (lastWord == "[")
                        lastWord = string.Empty;

                    // Steps are tried in order. First, a single match among functions, fields and
                    // "Parameters."-names is written in directly. Next, if the word is a path to
                    // an object, a single matching property is written in, or else that type's
                    // members are listed. Last, the full list is shown, filtered by the word.
                    string identifier = ResolveIdentifier(lastWord);
                    if (!String.IsNullOrEmpty(identifier))
                    {
                        text.ReplaceCurrent(identifier);
                        HideIntellisenseBox();
                    }
                    else
                    {
                        Type lastType = ResolveObjectType(lastWord);
                        if (lastType != null)
                        {
                            // Example: with "this.Fo", ResolveObjectType returns the type of
                            // instance, because "Fo" is an unknown last part. The unfinished
                            // member is then matched against that type's public properties.
                            string member = ResolveMember(lastType, text.GetLastMember(lastWord));
                            if (!string.IsNullOrEmpty(member))
                            {
                                text.ReplaceCurrent(member);
                                HideIntellisenseBox();
                            }
                            else
                            {
                                ShowIntellisenseBox(lastType, lastWord);
                            }
                        }
                        else
                        {
                            ShowIntellisenseBox(lastWord);
                        }
                    }

                    return true;
                }
            }
            else if (key == Keys.OemPeriod)
            {
                // An open list is confirmed first, so its chosen entry is in the text before the
                // dot arrives.
                if (iBoxPanel.Visible)
                    ConfirmIntellisenseBox();

                string lastWord = text.GetLastWord();
                // The dot is not in the text yet, so it is added here. For example,
                // "Parameters.Foo" becomes "Parameters.Foo.", which splits into Parameters, Foo
                // and an empty part. The empty last part is not a property, so the
                // ReportParameter's own type comes back and its members are listed. The key itself
                // is not swallowed.
                Type lastType = ResolveObjectType(lastWord + ".");
                if (lastType != null)
                {
                    ShowIntellisenseBox(lastType, lastWord);
                }
            }
            else if (key == Keys.Back)
            {
                if (iBoxPanel.Visible)
                {
                    string lastWord = text.GetLastWord();

                    bool ok = false;
                    // The character about to be deleted is still in the text. If it is a dot, the
                    // member list no longer applies and must be rebuilt for the shorter path.
                    if (lastWord.EndsWith("."))
                        ok = true;

                    // Dropping the last character gives the word as it will look after the
                    // deletion.
                    if (lastWord.Length > 0)
                        lastWord = lastWord.Substring(0, lastWord.Length - 1);

                    if (ok)
                    {
                        string type = lastWord;
                        // The type is resolved from everything up to and including the previous
                        // dot. For example, "this.Foo." becomes "this.Foo", then "this.", which
                        // resolves to the type of instance. A word with no earlier dot resolves to
                        // nothing and falls back to the full list.
                        int lastDot = type.LastIndexOf('.');
                        if (lastDot != -1)
                            type = type.Substring(0, lastDot + 1);

                        Type lastType = ResolveObjectType(type);
                        if (lastType != null)
                        {
                            ShowIntellisenseBox(lastType, lastWord);
                        }
                        else
                        {
                            ShowIntellisenseBox(lastWord);
                        }
                    }
                    else
                    {
                        // Deleting an ordinary character only narrows the prefix again; the list
                        // contents stay the same.
                        iBox.Prefix(text.GetLastMember(lastWord));
                    }
                }
            }
            else if (keyData == Keys.Up)
            {
                if (iBoxPanel.Visible)
                {
                    if (iBox.SelectedIndex > 0)
                    {
                        iBox.SelectedIndex--;
                    }

                    text.Focus();
                    return true;
                }
            }
            else if (keyData == Keys.Down)
            {
                if (iBoxPanel.Visible)
                {
                    if (iBox.SelectedIndex < iBox.Items.Count - 1)
                    {
                        iBox.SelectedIndex++;
                    }

                    text.Focus();
                    return true;
                }
            }
            else if (keyData == Keys.PageUp)
            {
                if (iBoxPanel.Visible)
                {
                    // Moves up one page of ten. From index 15 it goes to 5, and from 7 it goes to
                    // 0.
                    if (iBox.SelectedIndex > IntellisenseMaxVisibleItems)
                    {
                        iBox.SelectedIndex -= IntellisenseMaxVisibleItems;
                    }
                    else
                    {
                        iBox.SelectedIndex = 0;
                    }

                    text.Focus();
                    return true;
                }
            }
            else if (keyData == Keys.PageDown)
            {
                if (iBoxPanel.Visible)
                {
                    // With 25 items, index 12 moves to 22, while index 20 is clamped to 24. With
                    // an empty list, this and End set the index to -1.
                    if (iBox.SelectedIndex < iBox.Items.Count - IntellisenseMaxVisibleItems)
                    {
                        iBox.SelectedIndex += IntellisenseMaxVisibleItems;
                    }
                    else
                    {
                        iBox.SelectedIndex = iBox.Items.Count - 1;
                    }

                    text.Focus();
                    return true;
                }
            }
            else if (keyData == Keys.Home)
            {
                if (iBoxPanel.Visible)
                {
                    iBox.SelectedIndex = 0;

                    text.Focus();
                    return true;
                }
            }
            else if (keyData == Keys.End)
            {
                if (iBoxPanel.Visible)
                {
                    iBox.SelectedIndex = iBox.Items.Count - 1;

                    text.Focus();
                    return true;
                }
            }
            else
            {
                // Modified navigation keys such as Shift+Left, and Left or Right, arrive here
                // because the earlier branches compare the whole keyData. Each of them closes the
                // popup and then passes on to the editor.
                switch (key)
                {
                    case Keys.Left:
                    case Keys.Right:
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.PageUp:
                    case Keys.PageDown:
                    case Keys.Home:
                    case Keys.End:
                        if (iBoxPanel.Visible)
                        {
                            HideIntellisenseBox();
                        }
                        break;
                    default:
                        // With no popup, Return keeps indentation: the leading whitespace of the
                        // current line is copied after the new line break. For example, "    Sum("
                        // gives "\r\n    ". Only an indented Return is taken over here; Tab and
                        // unindented Return pass through. With the popup open, either key confirms
                        // the choice and is swallowed, so no line break or tab is typed.
                        if (key == Keys.Return || key == Keys.Tab)
                        {
                            if (!iBoxPanel.Visible)
                            {
                                if (text.Focused)
                                {
                                    string lastLine = text.GetLastLine();
                                    char[] chars = lastLine.ToCharArray();
                                    string append = "\r\n";
                                    for (int i = 0; i < chars.Length; i++)
                                    {
                                        char c2 = chars[i];
                                        if (Char.IsWhiteSpace(c2))
                                            append += c2;
                                        else
                                            break;
                                    }

                                    if (key == Keys.Return && append != "\r\n")
                                    {
                                        text.InsertAtCaret(append);
                                        text.Focus();
                                        return true;
                                    }
                                }
                            }
                            else
                            {
                                ConfirmIntellisenseBox();
                                text.Focus();
                                return true;
                            }
                        }
                        else
                        {
                            if (iBoxPanel.Visible)
                            {
                                // Shift+D9 is the opening parenthesis on a US layout. It commits
                                // the chosen entry before the parenthesis lands, and the key is
                                // then typed normally.
                                if (key == Keys.D9 && modifiers == Keys.Shift)
                                {
                                    ConfirmIntellisenseBox();
                                    text.Focus();
                                }
                                else if ((c >= (int)Keys.A && c <= (int)Keys.Z) ||
                                    (c >= (int)Keys.D0 && c <= (int)Keys.D9) ||
                                    (key == Keys.OemMinus && modifiers == Keys.Shift))
                                {
                                    // The key is not yet in the text, so its character is appended
                                    // to get the prefix as it will be. Shift+OemMinus stands for
                                    // '_'.
                                    string lastWord = text.GetLastWord();
                                    if (lastWord == "[")
                                        lastWord = string.Empty;

                                    lastWord += key == Keys.OemMinus ? '_' : (char)c;
                                    iBox.Prefix(text.GetLastMember(lastWord));
                                }
                                else if (key == Keys.ShiftKey ||
                                    key == Keys.ControlKey ||
                                    key == Keys.Menu)
                                {
                                }
                                else
                                {
                                    // Any other key, such as a space or an operator, commits the
                                    // selection first and is then typed after it.
                                    ConfirmIntellisenseBox();
                                    text.Focus();
                                }
                            }

                            if (text.Focused && key == Keys.D9 && modifiers == Keys.Shift)
                            {
                                // After "(" the last word is the function name. ShowInfoTooltip
                                // shows something only if that name exactly matches a function.
                                ShowInfoTooltip(text.GetLastWord());
                            }
                        }
                        break;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region Overridden events
        /// <summary>
        /// Only the visible popup is moved. PositionInfoTip also moves the completion box when that
        /// is open, so one call covers both. The null checks matter because size changes can fire
        /// inside InitializeComponent, before the popups exist.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (iTip != null && iTip.Visible)
                PositionInfoTip();
            else if (iBoxPanel != null && iBoxPanel.Visible)
                PositionIntellisenseBox();
        }

        /// <summary>
        /// Only an OK close is checked. If Compiler.Compile throws, the error is reported through
        /// the designer's IUIService when one is available, or a MessageBox otherwise, and e.Cancel
        /// keeps the dialog open. Cancel closes without any check.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                try
                {
                    Compiler.Compile(text.Text, false);
                }
                catch (Exception)
                {
                    IUIService uiService = GetService(typeof(IUIService)) as IUIService;    
                    if (uiService != null) uiService.ShowMessage(
                        "Failed to parse the entered text.",
                        Utilities.GetExecutingAssemblyName(),
                        MessageBoxButtons.OK);
                    else MessageBox.Show(this,
                        "Failed to parse the entered text.",
                        Utilities.GetExecutingAssemblyName(),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    
                    e.Cancel = true;
                    return;
                }
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// A click on the form background closes the completion box but leaves the tooltip open.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            HideIntellisenseBox();
        }
        #endregion Overridden events

        #region Event handlers
        /// <summary>
        /// A click moves the caret away from where both popups were anchored, so both are closed.
        /// </summary>
        private void OnTextMouseDown(object sender, MouseEventArgs e)
        {
            HideInfoTooltip();
            HideIntellisenseBox();
        }

        /// <summary>
        /// Runs after the key has reached the editor, so the caret position is current. The open
        /// tooltip follows the caret: it is hidden when the caret is outside any call and rebuilt
        /// for the enclosing function otherwise.
        /// </summary>
        private void OnTextKeyUp(object sender, KeyEventArgs e)
        {
            if (iTip.Visible)
            {
                string context = text.GetContextFunction();
                if (string.IsNullOrEmpty(context))
                {
                    HideInfoTooltip();
                    return;
                }

                if (context != iTip.Text)
                {
                    ShowInfoTooltip(context);
                }
            }
        }

        /// <summary>
        /// Rebuilds the item list according to the Tag type. Methods that carry an OperatorSymbol
        /// attribute are listed by their symbol rather than their name. Setting SelectedIndex to 0
        /// fires OnItemListSelectedIndexChanged, which fills the info box.
        /// </summary>
        private void OnCategoryTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            itemList.Items.Clear();
            itemList.SelectedIndex = -1;
            infoText.Text = "";

            if (e.Node == null || e.Node.Tag == null)
                return;

            object tag = e.Node.Tag;

            List<MethodInfo> methods = tag as List<MethodInfo>;
            if (methods != null)
            {
                foreach (MethodInfo info in methods)
                {
                    string item = info.Name;

                    object[] attributes = info.GetCustomAttributes(typeof(OperatorSymbolAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        OperatorSymbolAttribute attr = attributes[0] as OperatorSymbolAttribute;
                        item = attr.Symbol;
                    }

                    itemList.Items.Add(item);
                }

                if (itemList.Items.Count > 0)
                    itemList.SelectedIndex = 0;

                return;
            }

            List<ReportParameter> parameters = tag as List<ReportParameter>;
            if (parameters != null)
            {
                foreach (ReportParameter param in parameters)
                {
                    // Parameters with an empty name are left out, so for this node item positions
                    // need not match list indices. The info and double-click handlers therefore
                    // look parameters up by name.
                    if (!string.IsNullOrEmpty(param.Name))
                        itemList.Items.Add(param.Name);
                }

                if (itemList.Items.Count > 0)
                    itemList.SelectedIndex = 0;

                return;
            }

            PropertyDescriptorCollection properties = tag as PropertyDescriptorCollection;
            if (properties != null)
            {
                foreach (PropertyDescriptor property in properties)
                {
                    itemList.Items.Add(property.Name);
                }

                if (itemList.Items.Count > 0)
                    itemList.SelectedIndex = 0;

                return;
            }
        }

        /// <summary>
        /// For a method, the info box shows its Description, then a signature with italic parameter
        /// names for methods declared on Functions, then any OperatorExample usage. For a parameter
        /// it shows the Description of the parameter found by the displayed name.
        /// </summary>
        private void OnItemListSelectedIndexChanged(object sender, EventArgs e)
        {
            infoText.Text = "";
            
            if (categoryTree.SelectedNode == null || categoryTree.SelectedNode.Tag == null)
                return;

            if (itemList.SelectedIndex < 0) 
                return;

            object tag = categoryTree.SelectedNode.Tag;

            List<MethodInfo> methods = tag as List<MethodInfo>;
            if (methods != null)
            {
                // The index is valid because AfterSelect added one item per method in list order.
                MethodInfo method = methods[itemList.SelectedIndex];

                object[] desc = method.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (desc != null && desc.Length > 0)
                {
                    DescriptionAttribute attr = desc[0] as DescriptionAttribute;
                    infoText.AppendText(attr.Description);
                }

                if (method.DeclaringType == typeof(Functions))
                {
                    infoText.AppendText("\n\n");
                    infoText.AppendText(method.ReturnType.Name);
                    infoText.AppendText(" ");
                    infoText.AppendText(method.Name);
                    infoText.AppendText(" ");

                    AppendParamString(infoText, method);
                }

                object[] attributes = method.GetCustomAttributes(typeof(OperatorExampleAttribute), false);
                if (attributes != null && attributes.Length > 0)
                {
                    infoText.AppendText("\n\nUsage:\n");
                    OperatorExampleAttribute attr = attributes[0] as OperatorExampleAttribute;
                    // The example is a format string with the displayed item in place of {0}. For
                    // example, "a {0} b" with the symbol "+" gives "a + b".
                    infoText.AppendText(String.Format(attr.Example, itemList.SelectedItem.ToString()));
                }
            }

            List<ReportParameter> parameters = tag as List<ReportParameter>;
            if (parameters != null)
            {
                ReportParameter param = GetReportParameter(itemList.SelectedItem.ToString());
                if (param != null)
                    infoText.Text = param.Description;
            }
        }

        /// <summary>
        /// Writes "(Type name, ...)" and italicises each parameter name. Each name's character span
        /// is recorded while it is appended, and italic is applied only after all text is in place.
        /// For example, if "(" lands at position 40, then "Int32 " fills 41 to 46 and the name
        /// "count" spans 47 to 52, giving a selection of 5 characters.
        /// </summary>
        private void AppendParamString(RichTextBox text, MethodInfo info)
        {
            text.AppendText("(");

            List<Pair<int, int>> spans = new System.Collections.Generic.List<Pair<int, int>>();
            ParameterInfo[] parameters = info.GetParameters();
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo parameter = parameters[i];
                text.AppendText(parameter.ParameterType.Name);
                text.AppendText(" ");
                int start = text.TextLength;
                text.AppendText(parameter.Name);
                int end = text.TextLength;
                spans.Add(new Pair<int, int>(start, end));
                if (i < parameters.Length - 1)
                {
                    text.AppendText(", ");
                }
            }

            text.AppendText(")");

            foreach (Pair<int, int> pair in spans)
            {
                text.Select(pair.First, pair.Second - pair.First);
                if (italicFont == null)
                    italicFont = new Font(text.Font, FontStyle.Italic);
                text.SelectionFont = italicFont;
            }

            // Collapses the selection to the end, so later AppendText calls and the user see no
            // leftover highlight.
            text.SelectionStart = text.TextLength;
            text.SelectionLength = 0;
        }

        /// <summary>
        /// Plain-text form of the same signature, used for the tooltip, which has no font styling.
        /// </summary>
        private void AppendParamString(StringBuilder text, MethodInfo info)
        {
            text.Append("(");

            ParameterInfo[] parameters = info.GetParameters();
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo parameter = parameters[i];
                text.Append(parameter.ParameterType.Name);
                text.Append(" ");
                text.Append(parameter.Name);
                if (i < parameters.Length - 1)
                {
                    text.Append(", ");
                }
            }

            text.Append(")");
        }

        /// <summary>
        /// Inserts the chosen item at the caret. A Functions method gets "()", and a parameter gets
        /// "Parameters." in front. Outside an open bracket the result is wrapped in "[...]". The
        /// caret then steps back one place per closing character added; for example, "Sum" outside
        /// brackets becomes "[Sum()]" with the caret placed after "Sum(".
        /// </summary>
        private void OnItemListDoubleClick(object sender, EventArgs e)
        {
            if (itemList.SelectedItem == null) 
                return;

            List<MethodInfo> functions = categoryTree.SelectedNode.Tag as List<MethodInfo>;
            bool shouldWriteParams = functions != null &&
                functions[itemList.SelectedIndex].DeclaringType.Equals(typeof(Functions));

            List<ReportParameter> parameters = categoryTree.SelectedNode.Tag as List<ReportParameter>;
            bool shouldPrependParams = parameters != null;

            string selected = itemList.SelectedItem.ToString();
            if (shouldWriteParams)
            {
                selected += "()";
            }
            if (shouldPrependParams)
            {
                selected = "Parameters." + selected;
            }

            bool shouldPrependDataAccess = false;

            if (text.SelectionStart > 0)
            {
                string prefix = text.Text.Substring(0, text.SelectionStart);
                int lastClose = prefix.LastIndexOf(']');
                int lastOpen = prefix.LastIndexOf('[');
                // The caret is inside an unclosed bracket when the last '[' comes after the last
                // ']'. For example, with "[a] + [" before the caret, '[' is at 6 and ']' at 2, so
                // nothing is wrapped.
                if (lastOpen == -1 || lastOpen < lastClose)
                {
                    shouldPrependDataAccess = true;
                }
            }
            else
            {
                shouldPrependDataAccess = true;
            }

            if (shouldPrependDataAccess)
            {
                selected = string.Format("[{0}]", selected);
            }

            text.SelectedText = selected;
            int caretOffset = 0;
            if (shouldPrependDataAccess)
                caretOffset++;
            if (shouldWriteParams)
                caretOffset++;
            text.SelectionStart -= caretOffset;
            text.Focus();

            // With the caret now inside the inserted call, this shows that function's signature.
            ShowInfoTooltip();
        }

        private void OnPaintIBoxPanel(object sender, PaintEventArgs e)
        {
            // Draws a raised 3D frame and an inner light line inside the three-pixel padding
            // around the list.
            ControlPaint.DrawBorder3D(e.Graphics, iBoxPanel.ClientRectangle, Border3DStyle.Raised);

            Rectangle rect = iBoxPanel.ClientRectangle;
            rect.Inflate(-2, -2);
            // DrawRectangle draws one pixel wider and taller than the rectangle's size, so both
            // are reduced by one to keep the line inside.
            rect.Width--;
            rect.Height--;
            e.Graphics.DrawRectangle(SystemPens.ControlLight, rect);
        }

        private void OnIBoxConfirm(object sender, EventArgs e)
        {
            ConfirmIntellisenseBox();
        }
        #endregion Event handlers

        #region Intellisense helpers
        /// <summary>
        /// Collects case-insensitive prefix matches across function names, data field names and
        /// "Parameters."-prefixed parameter names. A name is returned only when exactly one entry
        /// matches; otherwise the result is empty. Each MethodInfo counts as its own entry, and an
        /// empty prefix matches everything.
        /// </summary>
        private string ResolveIdentifier(string prefix)
        {
            List<string> list = new List<string>();
            foreach (MethodInfo info in functions)
            {
                if (info.Name.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    list.Add(info.Name);
                }
            }

            if (dataMembers != null)
            {
                foreach (PropertyDescriptor descriptor in dataMembers)
                {
                    if (descriptor.Name.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
                    {
                        list.Add(descriptor.Name);
                    }
                }
            }

            if (reportParameters != null)
            {
                foreach (ReportParameter param in reportParameters)
                {
                    if (!string.IsNullOrEmpty(param.Name))
                    {
                        string name = "Parameters." + param.Name;
                        if (name.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
                        {
                            list.Add(name);
                        }
                    }
                }
            }

            if (list.Count == 1)
                return list[0];

            return string.Empty;
        }

        /// <summary>
        /// Returns a public property of type that starts with prefix when exactly one does, and an
        /// empty string otherwise.
        /// </summary>
        private string ResolveMember(Type type, string prefix)
        {
            List<string> list = new List<string>();

            PropertyInfo[] properties = type.GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                if (properties[i].Name.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    list.Add(properties[i].Name);
                }
            }

            if (list.Count == 1)
                return list[0];

            return string.Empty;
        }

        /// <summary>
        /// Replaces the unfinished member before the caret with the selected list entry. For
        /// example, if GetLastMember gives "Fo" and the caret is at 20, characters 18 to 20 are
        /// deleted before inserting. An item must be selected in iBox.
        /// </summary>
        private void ConfirmIntellisenseBox()
        {
            string lastWord = text.GetLastWord();
            if (lastWord == "[")
                lastWord = string.Empty;

            lastWord = text.GetLastMember(lastWord);
            if (!string.IsNullOrEmpty(lastWord))
            {
                int selOffset = text.SelectionStart;
                text.SelectionStart = selOffset - lastWord.Length;
                text.SelectionLength = lastWord.Length;
                text.DeleteSelection();
            }

            text.InsertAtCaret(iBox.SelectedItem.ToString());
            HideIntellisenseBox();

            text.Focus();
        }

        private void ShowIntellisenseBox()
        {
            // The cast is needed because a bare null would be ambiguous between the string and
            // Type overloads.
            ShowIntellisenseBox((string)null);
        }

        private void ShowIntellisenseBox(string pref)
        {
            // The list is repopulated from all three sources each time it is shown and then
            // filtered. It is sized before it is placed, because placement reads the panel's size.
            pref = text.GetLastMember(pref);

            iBox.Populate(
                functions.ToArray(),
                dataMembers,
                reportParameters);

            iBox.Prefix(pref);

            ResizeIntellisenseBox();
            PositionIntellisenseBox();
        }

        private void ShowIntellisenseBox(Type type)
        {
            ShowIntellisenseBox(type, (string)null);
        }

        private void ShowIntellisenseBox(Type type, string pref)
        {
            pref = text.GetLastMember(pref);

            // Lists the members of the resolved type instead of the general functions, fields and
            // parameters.
            iBox.Populate(type);

            iBox.Prefix(pref);

            ResizeIntellisenseBox();
            PositionIntellisenseBox();
        }

        /// <summary>
        /// The width is that of the widest item plus the 2x3 border and 50 extra pixels. The height
        /// shows at most ten rows. For example, with an item height of 13 and 25 items, the height
        /// is 13x10+6 = 136, and a widest item of 120 gives a width of 176.
        /// </summary>
        private void ResizeIntellisenseBox()
        {
            int width = 0;
            using (Graphics g = iBox.CreateGraphics())
            {
                foreach (object item in iBox.Items)
                {
                    if (item != null)
                    {
                        width = Math.Max(width, (int)Math.Ceiling(
                            g.MeasureString(item.ToString(), iBox.Font).Width));
                    }
                }
            }

            iBoxPanel.Size = new Size(
                width + IntellisenseBorderSize * 2 + IntellisenseExtraWidth,
                iBox.ItemHeight * Math.Min(iBox.Items.Count, IntellisenseMaxVisibleItems) + IntellisenseBorderSize * 2);
        }

        private void PositionIntellisenseBox()
        {
            // Anchors 18 pixels below the caret's character position, converted from editor to
            // form coordinates. The list goes below the tooltip when the tooltip is open.
            Point location = text.GetPositionFromCharIndex(text.SelectionStart);
            location.Offset(0, 18);
            location = PointToClient(text.PointToScreen(location));

            if (iTip.Visible)
                location.Y += iTip.Height;

            // When the list would pass the bottom, it moves above the line: up by 36 pixels plus
            // its own height.
            if (Size.Height < location.Y + iBoxPanel.Height)
            {
                // bottom off-screen, move list up
                location.Offset(0, -36 - iBoxPanel.Height);
            }

            if (Size.Width - 18 < location.X + iBoxPanel.Width)
            {
                // right off-screen, move list left
                location.X = Size.Width - iBoxPanel.Width - 18;
            }

            // Clamping to zero keeps the list on the form even when flipping or shifting would
            // push it past the top or left edge.
            if (location.X < 0)
                location.X = 0;

            if (location.Y < 0)
                location.Y = 0;

            iBoxPanel.Location = location;
            iBoxPanel.Visible = true;
        }

        private void HideIntellisenseBox()
        {
            iBoxPanel.Visible = false;

            // The tooltip is re-placed now that the box is gone. PositionInfoTip also sets it
            // visible, which is why it runs only when the tooltip is already showing.
            if (iTip.Visible)
                PositionInfoTip();
        }

        private void ShowInfoTooltip()
        {
            ShowInfoTooltip(text.GetContextFunction());
        }

        /// <summary>
        /// Finds the first function whose name matches info exactly, with case counting, and shows
        /// "ReturnType Name (params)" with the Description below. For example, "Double Round
        /// (Double x)". Names that match no function leave the tooltip as it was.
        /// </summary>
        private void ShowInfoTooltip(string info)
        {
            if (string.IsNullOrEmpty(info))
                return;

            MethodInfo method = null;
            foreach (MethodInfo function in functions)
            {
                if (function.Name == info)
                {
                    method = function;
                    break;
                }
            }

            if (method == null) 
                return;

            // This local builder hides the editor field of the same name for the rest of the
            // method. PositionInfoTip is a separate method, so it still reads the editor.
            StringBuilder text = new StringBuilder();
            text.Append(method.ReturnType.Name);
            text.Append(" ");
            text.Append(method.Name);
            text.Append(" ");
            AppendParamString(text, method);

            object[] attributes = method.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                DescriptionAttribute desc = attributes[0] as DescriptionAttribute;
                text.AppendLine();
                text.AppendLine(desc.Description);
            }

            iTip.Text = text.ToString();

            PositionInfoTip();
        }

        /// <summary>
        /// Uses the same placement rules as the completion box, then re-places the box, which sits
        /// below the tooltip. The box's placement never calls back here, so the two do not loop.
        /// </summary>
        private void PositionInfoTip()
        {
            Point location = text.GetPositionFromCharIndex(text.SelectionStart);
            location.Offset(0, 18);
            location = PointToClient(text.PointToScreen(location));

            if (Size.Height < location.Y + iTip.Height)
            {
                // bottom off-screen, move tooltip up
                location.Offset(0, -36 - iTip.Height);
            }

            if (Size.Width - 18 < location.X + iTip.Width)
            {
                // right off-screen, move tooltip left
                location.X = Size.Width - iTip.Width - 18;
            }

            if (location.X < 0)
                location.X = 0;

            if (location.Y < 0)
                location.Y = 0;

            iTip.Location = location;
            iTip.Visible = true;

            if (iBoxPanel.Visible)
                PositionIntellisenseBox();
        }

        private void HideInfoTooltip()
        {
            iTip.Visible = false;
        }

        /// <summary>
        /// Splits the path on dots. "Parameters.X" and "Report.X" start from parameter X, and
        /// "this..." starts from instance. Anything else, or a bare "Parameters", resolves to no
        /// type.
        /// </summary>
        private Type ResolveObjectType(string name)
        {
            string[] parts = name.Split(new char[] { '.' });
            if (parts[0] == "Parameters" || parts[0] == "Report")
            {
                if (parts.Length > 1)
                {
                    object pObj = GetReportParameter(parts[1]);
                    if (pObj == null)
                        return null;

                    return ResolveObjectType(pObj, parts, 2);
                }
            }
            else if (parts[0] == "this" && instance != null)
            {
                return ResolveObjectType(instance, parts, 1);
            }

            return null;
        }

        /// <summary>
        /// Walks the public properties named by parts from index from on, using each value's
        /// runtime type. An unknown name is allowed only as the last part, treated as a half-typed
        /// member, and gives the current type. An unknown name earlier, or a getter that throws,
        /// gives null. A null value gives the property's declared type.
        /// </summary>
        private Type ResolveObjectType(object current, string[] parts, int from)
        {
            for (int i = from; i < parts.Length; i++)
            {
                PropertyInfo property = current.GetType().GetProperty(parts[i]);
                if (property == null)
                {
                    if (i == parts.Length - 1)
                    {
                        return current.GetType();
                    }
                    else
                    {
                        return null;
                    }
                }

                try
                {
                    current = property.GetValue(current, null);
                }
                catch
                {
                    return null;
                }

                if (current == null)
                {
                    return property.PropertyType;
                }
            }

            // Paths of two parts that resolve fully, such as "this.Foo", give null here.
            // "this.Foo." has three parts, so it gives Foo's type through the unknown empty last
            // part above.
            if (parts.Length > 2)
            {
                return current.GetType();
            }

            return null;
        }

        /// <summary>
        /// Strips a leading "Parameters." and then a leading "Report.", so "Parameters.Report.X"
        /// becomes "X". It returns the first parameter whose name matches exactly, with case
        /// counting, or null.
        /// </summary>
        private ReportParameter GetReportParameter(string name)
        {
            string pref = "Parameters.";
            string pref2 = "Report.";

            if (name.StartsWith(pref))
                name = name.Substring(pref.Length);

            if (name.StartsWith(pref2))
                name = name.Substring(pref2.Length);

            foreach (ReportParameter param in reportParameters)
            {
                if (param.Name == name)
                {
                    return param;
                }
            }

            return null;
        }
        #endregion Intellisense helpers

        #region Properties
        /// <summary>
        /// Reads and writes the editor's text directly. After an OK close it holds text that
        /// Compiler.Compile accepted in OnClosing.
        /// </summary>
        public string DisplayedText
        {
            get { return text.Text; }
            set { text.Text = value; }
        }

        #endregion Properties
    }
}
