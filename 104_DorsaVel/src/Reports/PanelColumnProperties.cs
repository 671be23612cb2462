using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DorsaVel.Paneles;
using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// A column's properties: one tab per page that the program registered (RegisterModule), opened
    /// on the view asked for. OK saves every page, once each one allows it.
    /// </summary>
    public class PanelColumnProperties : PanelBase
    {
        private static readonly Dictionary<VistasPropiedadesColumna, Func<QueryColumn, Query, PanelColumnModuleBase>> Modules = new Dictionary<VistasPropiedadesColumna, Func<QueryColumn, Query, PanelColumnModuleBase>>();

        public static void RegisterModule(VistasPropiedadesColumna vista, Func<QueryColumn, Query, PanelColumnModuleBase> create) => Modules[vista] = create;

        private readonly List<PanelColumnModuleBase> _Modules;

        public PanelColumnProperties(QueryColumn col, Query query, VistasPropiedadesColumna vista) : base(col.AliasInterno ?? string.Empty)
        {
            _Modules = Modules.Values.Select(create => create(col, query)).ToList();
            var tabs = new TabControl();
            foreach (var module in _Modules)
            {
                var tab = new TabItem { Content = module, Header = module.LinkedView.ToString() };
                tab.SetBinding(VisibilityProperty, new Binding(nameof(module.RibbonButton.IsVisible)) { Source = module.RibbonButton, Converter = new BooleanToVisibilityConverter() });
                module.RibbonButton.Content = tab.Header;
                module.RibbonButton.ItemClick += (s, e) => tabs.SelectedItem = tab;
                tabs.Items.Add(tab);
            }
            tabs.SelectedItem = tabs.Items.Cast<TabItem>().FirstOrDefault(t => ((PanelColumnModuleBase)t.Content).LinkedView == vista);
            Content = tabs;
        }

        public override bool GuardarCambios()
        {
            if (!_Modules.All(m => m.CanSaveChanges()))
                return false;
            _Modules.ForEach(m => m.SaveChanges());
            return base.GuardarCambios();
        }
    }
}
