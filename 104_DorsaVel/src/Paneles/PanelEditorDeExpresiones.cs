using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Sydadex.Sql;
using ValmeZo;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Writes an expression over a catalog (its business items and columns, @parameters); it is
    /// checked when accepted.
    /// </summary>
    public class PanelEditorDeExpresiones : PanelBase
    {
        readonly TextBox Editor = new TextBox { AcceptsReturn = true, FontFamily = new FontFamily("Consolas, Courier New"), TextWrapping = TextWrapping.Wrap };
        readonly ICommonCatalog Catalog;

        public IExpression Result { get; private set; }

        PanelEditorDeExpresiones(SydadexExpression expression, ICommonCatalog catalog) : base(Common.Language.Literals.Expression)
        {
            Catalog = catalog;
            Editor.Text = expression?.Value is IExpression e ? e.ToString() : expression?.ToString() ?? string.Empty;
            var items = new ListBox { ItemsSource = catalog.AllItems(), DisplayMemberPath = "Name", Width = 200 };
            items.MouseDoubleClick += (s, e) => { if (items.SelectedItem is IBusinessItem bi) Editor.SelectedText = bi.Name.EncorchetaSiToca(); };
            var panel = new DockPanel();
            DockPanel.SetDock(items, Dock.Right);
            panel.Children.Add(items);
            panel.Children.Add(Editor);
            Content = panel;
            StartSize = new Size(700, 400);
        }

        public override bool GuardarCambios()
        {
            try
            {
                Result = Editor.Text.ToExpression(Catalog);
                return true;
            }
            catch (System.Exception ex) when (ex is SydadexException || ex is System.FormatException)
            {
                UserInteraction.Box(ex);
                return false;
            }
        }

        /// <summary>
        /// The written expression; null when the user cancels.
        /// </summary>
        public static IExpression EditarExpresion(SydadexExpression expression, IParameterDependent parameterDependent, ICommonCatalog catalog)
        {
            var panel = new PanelEditorDeExpresiones(expression, catalog);
            return VentanaBase.MostrarVentana(panel) ? panel.Result : null;
        }
    }
}
