/*
 * Supplies the Calendar's design-time commands: two verbs and an action list panel. Each is built
 * on first request and then cached in the fields at the bottom. Both verb handlers and the panel
 * go through one CalendarActionList created for the designed Component, so verbs and smart-tag
 * actions act on the same object.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

internal class CalendarDesigner : System.Windows.Forms.Design.ControlDesigner
{
    public CalendarDesigner()
    {
    }

    private void DockToFillVerb(object sender, EventArgs e)
    {
        ActionList.DockToFill();
    }

    private void ShowSettingsVerb(object sender, EventArgs e)
    {
        ActionList.ShowSettingsDialog();
    }

    public override DesignerVerbCollection Verbs
    {
        get
        {
            if (verbs == null)
            {
                verbs = new DesignerVerbCollection();
                // Verb captions come from the string table. The first verb docks the control to
                // fill its parent and the second opens the settings dialog, both through the
                // shared action list.
                verbs.Add(new DesignerVerb(StringResources.GetString(28169),
                    new System.EventHandler(DockToFillVerb)));
                verbs.Add(new DesignerVerb(StringResources.GetString(27473),
                    new System.EventHandler(ShowSettingsVerb)));
            }
            return verbs;
        }
    }

    public override DesignerActionListCollection ActionLists
    {
        get
        {
            if (actionLists == null)
            {
                actionLists = new DesignerActionListCollection();
                actionLists.Add(ActionList);
            }
            return actionLists;
        }
    }

    private CalendarActionList ActionList
    {
        get
        {
            if (actionList == null)
            {
                actionList = new CalendarActionList(Component);
            }
            return actionList;
        }
    }

    private DesignerVerbCollection verbs;
    private DesignerActionListCollection actionLists;
    private CalendarActionList actionList;
}
