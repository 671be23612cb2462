/*
 * A list view of custom dashboard actions, each shown as a small flash icon next to the action's
 * name. New actions are created through a properties panel and added only when the panel reports
 * success. Editing opens the same panel on the existing item. Deleting removes the item from Items
 * only after the user confirms a question naming the action.
 */
namespace BellaLin.View
{
    using ValmeZo;
    using ValmeZo.Language;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Data;

    // ----------------------------------------------------------------------
    public class ListViewCustomDashboardActions : Wpf.Controls.ListViewBase<CustomDashboardAction>
    {
        // ------------------------------------------------------------------
        static ListViewCustomDashboardActions()
        {
            // The item template is built in code once per type: an ImagenConTexto with a 16-pixel
            // icon and its Text bound to the action's Name. It is then set as the default
            // ItemTemplate metadata.
            OverrideTemplate(typeof(ListViewCustomDashboardActions));
            var visual = new FrameworkElementFactory(typeof(Wpf.Controls.ImagenConTexto));
            visual.SetValue(Wpf.Controls.ImagenConTexto.ImageSourceProperty, Wpf.Recursos.BitmapImage("/Resources/img/16x16/flash.png"));
            visual.SetValue(Wpf.Controls.ImagenConTexto.ImageSizeProperty, 16d);
            visual.SetValue(Wpf.Controls.ImagenConTexto.TextProperty, new Binding(nameof(CustomDashboardAction.Name)));
            var template = new DataTemplate();
            template.VisualTree = visual;
            ItemTemplatePropertyKey.OverrideMetadata(typeof(ListViewCustomDashboardActions), new FrameworkPropertyMetadata(template));
        }

        // ------------------------------------------------------------------
        public override string Caption => null;

        // ------------------------------------------------------------------
        public override string ButtonNewCaption => Literals.NewCustomAction;

        // ------------------------------------------------------------------
        public ListViewCustomDashboardActions()
        {
            // Each item offers only the edit and delete commands, and the edit command is
            // relabelled with the properties literal.
            ItemCommands = new[] { EditCommand, DeleteCommand };
            EditCommand.Name = Literals.Properties;
        }

        // ------------------------------------------------------------------
        protected override CustomDashboardAction CreateNewItem()
        {
            var action = new CustomDashboardAction();
            // Returns the new action only when Show returns true; otherwise it returns null.
            return PanelCustomDashboardAction.Show(action) ? action : null;
        }

        // ------------------------------------------------------------------
        protected override CustomDashboardAction EditItem(CustomDashboardAction item)
        {
            // Show's result is ignored, and null is returned whether or not the panel was
            // confirmed.
            PanelCustomDashboardAction.Show(item);
            return null;
        }

        // ------------------------------------------------------------------
        public override void Delete(CustomDashboardAction action)
        {
            // A null action is ignored. The action's name is formatted into the confirmation text,
            // and removal happens only when the answer is affirmative.
            if (action != null && UserInteraction.Question(string.Format(Literals.AskDeleteCustomActionParameterBetweenQuotes, action.Name)))
            {
                Items.Remove(action);
            }
        }
    }
}
