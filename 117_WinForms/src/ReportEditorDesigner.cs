/*
 * Supplies design-time support for a report editor control hosted in a forms designer.
 * DesignerUIService answers the designer's IUIService requests by parenting dialogs and message
 * boxes on one owner window, and it exposes a small style table. It turns down component editors
 * and tool windows. ReportEditorDesigner builds one verb and one smart-tag action list on demand,
 * and both use the same ReportEditorActionList, so the verb and the smart tag share DockFill. The
 * action list edits the editor's properties through TypeDescriptor, so the designer treats those
 * edits as property changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTran.Reporting.WinForms;

class DesignerUIService : IUIService
{
    IDesignerHost host;
    IWin32Window ownerWindow;
    /// <summary>
    /// Keys are resource strings, and the constructor seeds them with the dialog font and highlight
    /// colour; Styles returns this same dictionary, so callers can add or replace entries.
    /// </summary>
    Dictionary<string, object> styles;

    public DesignerUIService(IDesignerHost host, IWin32Window ownerWindow)
    {
        this.host = host;
        this.ownerWindow = ownerWindow;
        styles = new Dictionary<string, object>();
        styles[StringResources.GetString(37247)] = SystemFonts.DialogFont;
        styles[StringResources.GetString(38248)] = SystemColors.Highlight;
    }

    #region IUIService Members
    public IWin32Window GetDialogOwnerWindow()
    {
        return ownerWindow;
    }

    /// <summary>
    /// Does nothing, so requests to refresh UI state are ignored.
    /// </summary>
    public void SetUIDirty()
    {
    }

    /// <summary>
    /// Always false, so the designer never offers a component editor; ShowComponentEditor likewise
    /// shows nothing and returns false.
    /// </summary>
    public bool CanShowComponentEditor(object component)
    {
        return false;
    }

    public bool ShowComponentEditor(object component, IWin32Window parent)
    {
        return false;
    }

    public DialogResult ShowDialog(Form form)
    {
        return form.ShowDialog(ownerWindow);
    }

    /// <summary>
    /// The caption is the exception source, then a resource separator string, then s; the message
    /// body is only ex.Message.
    /// </summary>
    public void ShowError(Exception ex, string s)
    {
        MessageBox.Show(ownerWindow, ex.Message, ex.Source + StringResources.GetString(38312) +
            s, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    public void ShowError(Exception ex)
    {
        MessageBox.Show(ownerWindow, ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    public void ShowError(string s)
    {
        MessageBox.Show(ownerWindow, s, StringResources.GetString(38309), MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    public DialogResult ShowMessage(string s, string s1, MessageBoxButtons buttons)
    {
        return MessageBox.Show(ownerWindow, s, s1, buttons);
    }

    public void ShowMessage(string s, string s1)
    {
       MessageBox.Show(ownerWindow, s, s1);
    }

    public void ShowMessage(string s)
    {
        MessageBox.Show(ownerWindow, s);
    }

    /// <summary>
    /// Returns false for any Guid, so no tool window is ever opened.
    /// </summary>
    public bool ShowToolWindow(Guid test)
    {
        return false;
    }

    public IDictionary Styles
    {
        get { return styles; }
    } 
    #endregion
}

class ReportEditorDesigner: System.Windows.Forms.Design.ControlDesigner
{
    private DesignerVerbCollection verbs;
    private DesignerActionListCollection actions;
    ReportEditorActionList actionList;

    private void Verb_Click(object sender, EventArgs e)
    {
        ActionList.DockFill();
    }

    public override DesignerVerbCollection Verbs
    {
        // Built on first access and then cached; its single verb runs Verb_Click, which docks the
        // editor to fill its parent.
        get
        {
            if (this.verbs == null)
            {
                this.verbs = new DesignerVerbCollection();
                this.verbs.Add(new DesignerVerb(StringResources.GetString(37230), new EventHandler(Verb_Click)));
            }
            return this.verbs;
        }
    }

    public override DesignerActionListCollection ActionLists
    {
        get
        {
            if (this.actions == null)
            {
                this.actions = new DesignerActionListCollection();
                this.actions.Add(this.ActionList);
            }
            return this.actions;
        }
    }

    /// <summary>
    /// Created once from the designed component and shared by Verbs and ActionLists, so both act on
    /// the same list and the same editor.
    /// </summary>
    private ReportEditorActionList ActionList
    {
        get
        {
            if (actionList == null)
                actionList = new ReportEditorActionList(this.Component);
            return actionList;
        }
    }
}

class ReportEditorActionList : DesignerActionList
{
    private ReportEditor editor;

    public ReportEditorActionList(IComponent editor)
        : base(editor)
    {
        // The as cast gives null when the component is not a ReportEditor, and every member below
        // would then fail on first use.
        this.editor = editor as ReportEditor;
    }

    /// <summary>
    /// The first argument of each property item is resolved by reflection to a public property of
    /// this list, and that of the method item to a public method. All items use the header's
    /// category string, so they appear in one group under it.
    /// </summary>
    public override DesignerActionItemCollection GetSortedActionItems()
    {
        DesignerActionItemCollection actions = new DesignerActionItemCollection();

        actions.Add(new DesignerActionHeaderItem(StringResources.GetString(37215)));

        actions.Add(new DesignerActionPropertyItem(StringResources.GetString(37529), StringResources.GetString(37544), StringResources.GetString(37215), StringResources.GetString(37581)));
        actions.Add(new DesignerActionPropertyItem(StringResources.GetString(37615), StringResources.GetString(37601), StringResources.GetString(37215), StringResources.GetString(37618)));
        actions.Add(new DesignerActionMethodItem(this, StringResources.GetString(38167), StringResources.GetString(38186), StringResources.GetString(37215), StringResources.GetString(38203)));

        return actions;
    }

    public void DockFill()
    {
        // Setting Dock through its property descriptor, rather than directly, raises the
        // designer's component-change notifications, so the change is serialized and can be
        // undone.
        TypeDescriptor.GetProperties(this.editor)[StringResources.GetString(38233)].SetValue(this.editor, DockStyle.Fill);
    }

    public bool PropertiesWindow
    {
        set
        {
            // Written through the descriptor like DockFill, but the getter reads
            // ShowPropertiesWindow directly.
            TypeDescriptor.GetProperties(editor)[StringResources.GetString(38265)].SetValue(editor, value);
        }
        get
        {
            return editor.ShowPropertiesWindow;
        }
    }

    public bool ToolboxWindow
    {
        set
        {
            // Same pattern as PropertiesWindow: the descriptor write notifies the designer, and
            // the getter reads ShowToolboxWindow.
            TypeDescriptor.GetProperties(editor)[StringResources.GetString(38298)].SetValue(editor, value);
        }
        get
        {
            return editor.ShowToolboxWindow;
        }
    }
}
