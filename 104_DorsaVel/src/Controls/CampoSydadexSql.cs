/*
 * A text box with a button that opens a SQL editor on the current text. The button builds an
 * EngineContext from the Catalog and Connection properties, then replaces Value with whatever the
 * editor returns. Typing in the box also copies Text into Value, so both routes write the same
 * property.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;
using DorsaVel.Paneles;
using Microsoft.VisualBasic.CompilerServices;

namespace DorsaVel.Controls
{
    public class CampoSydadexSql : TextBoxConBoton
    {
        public static readonly System.Windows.DependencyProperty CatalogProperty = System.Windows.DependencyProperty.Register("Catalog", typeof(ICommonCatalog), typeof(CampoSydadexSql));

        public ICommonCatalog Catalog
        {
            get => (ICommonCatalog)GetValue(CatalogProperty);
            set => SetValue(CatalogProperty, value);
        }


        public static readonly System.Windows.DependencyProperty ConnectionProperty = System.Windows.DependencyProperty.Register("Connection", typeof(IDataSource), typeof(CampoSydadexSql));

        public IDataSource Connection
        {
            get => (IDataSource)GetValue(ConnectionProperty);
            set => SetValue(ConnectionProperty, value);
        }

        public CampoSydadexSql() : base()
        {
            ButtonCommand = new Comando(_ => EditCode());
        }

        private void EditCode()
        {
            var ec = new EngineContext()
            {
                Catalogs = new ICommonCatalog[] {
                Catalog
            }.SkipNulls(),
                Connection = Connection
            };

            // Value is converted to a string before it is passed to the editor, and the editor's
            // return value overwrites it even when nothing was changed.
            Value = PanelEditorSydadexSQL.EditSydadexSql(Conversions.ToString(Value), ec);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // Every text change overwrites Value with Text.
            Value = Text;
        }

    }
}
