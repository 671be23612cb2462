/*
 * Adorner that, once base initialization has added its verbs, removes the first verb whose command
 * is CommandZero. Breaking right after Remove stops the loop before it enumerates the changed
 * collection.
 */
using System.ComponentModel;
using System.ComponentModel.Design;

class VerbRemovingDesigner : ReportItemAdorner
{
    public VerbRemovingDesigner()
    {
    }

    public override void Initialize(IComponent component)
    {
        base.Initialize(component);

        foreach (DesignerVerb verb in this.Verbs)
        {
            if (verb.CommandID == DesignerCommands.CommandZero)
            {
                Verbs.Remove(verb);
                break;
            }
        }
    }
}
