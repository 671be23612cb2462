using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ValmeZo;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Edits a Sydadex SQL text; Run executes it on the context's connection and shows its result.
    /// </summary>
    public class PanelEditorSydadexSQL : PanelBase
    {
        readonly Controls.EditorSydadexSQL Editor = new Controls.EditorSydadexSQL();

        PanelEditorSydadexSQL(string sql, EngineContext context) : base("Sydadex SQL")
        {
            Editor.Text = sql ?? string.Empty;
            var run = new Button { Content = Common.Language.Literals.Execute, Margin = new Thickness(3), HorizontalAlignment = HorizontalAlignment.Left, IsEnabled = context?.Connection != null };
            run.Click += (s, e) =>
            {
                try { PanelTexto.Show(context.ExecuteQuery(Editor.Text).MarkdownTable(), true); }
                catch (System.Exception ex) { UserInteraction.Box(ex); }
            };
            var panel = new DockPanel();
            DockPanel.SetDock(run, Dock.Top);
            panel.Children.Add(run);
            panel.Children.Add(Editor);
            Content = panel;
            StartSize = new Size(800, 500);
        }

        /// <summary>
        /// The edited text; the original when the user cancels.
        /// </summary>
        public static string EditSydadexSql(string sql, EngineContext context)
        {
            var panel = new PanelEditorSydadexSQL(sql, context);
            return VentanaBase.MostrarVentana(panel) ? panel.Editor.Text : sql;
        }
    }
}
