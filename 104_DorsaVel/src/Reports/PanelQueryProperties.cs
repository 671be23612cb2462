using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DorsaVel.Paneles;
using Sydadex.Sql;
using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// Edits a query: which of its catalog's business items are its columns (in the catalog's
    /// order) and its filters. Query is a new query over the same filters (edited in place);
    /// accepting sets its columns.
    /// </summary>
    public class PanelQueryProperties : PanelBase
    {
        readonly PanelQueryPropertiesOptions Options;
        readonly ListBox Items = new ListBox();
        readonly Query Original;

        public Query Query { get; private set; }
        public ICommonCatalog Catalogo => Options.Catalog;
        public IReadableFileLocation CatalogLocation => Options.CatalogLocation;
        public string CatalogGuid => Options.CatalogGuid;

        public PanelQueryProperties(PanelQueryPropertiesOptions options) : base(Common.Language.Literals.EditQuery)
        {
            Options = options;
            var original = options.Query ?? new Query(options.Catalog);
            Query = new Query(options.Catalog) { Predicates = original.Predicates, TopFilter = original.TopFilter, FinalFilter = original.FinalFilter };
            foreach (var item in Catalogo?.Items.EmptyIfNull().OfType<ICommonBusinessItem>() ?? Enumerable.Empty<ICommonBusinessItem>())
                Items.Items.Add(new CheckBox
                {
                    Content = item.Name,
                    Tag = item,
                    IsChecked = original.Columns.Any(c => c.BusinessItem == item || c.Alias.EsIgualA(item.Name)),
                });
            var filters = new PredicatesContainer { MultiPredicate = Query.Predicates };
            DockPanel.SetDock(filters, Dock.Top);
            var panel = new DockPanel();
            panel.Children.Add(filters);
            panel.Children.Add(Items);
            Content = panel;
            StartSize = new Size(600, 500);
            Original = original;
        }

        public override bool GuardarCambios()
        {
            var chosen = Items.Items.OfType<CheckBox>().Where(c => c.IsChecked == true).Select(c => (ICommonBusinessItem)c.Tag).ToList();
            if (chosen.Count == 0)
            {
                UserInteraction.Box(Common.Language.Literals.YouMustSelectaBusinessItem);
                return false;
            }
            // A column kept keeps its settings (its order); a new one is made from its item.
            Query.Columns = new QueryColumnCollection(chosen.Select(i =>
                Original.Columns.FirstOrDefault(c => c.BusinessItem == i || c.Alias.EsIgualA(i.Name)) ?? new QueryColumn { Alias = i.Name, BusinessItem = i }));
            return base.GuardarCambios();
        }
    }
}
