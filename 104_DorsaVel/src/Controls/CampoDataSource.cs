/*
 * Lets the user pick a data source from a selection panel and shows a readable summary of the
 * chosen source in the text box. The base class's button runs a command that opens the panel,
 * seeded with the current value and the allowed source types. The result is stored in Value, and
 * OnValueChanged is then called explicitly. The displayed text depends on the concrete source
 * type.
 */
using ValmeZo;
using DorsaVel.Paneles;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DorsaVel.Controls
{
    public class CampoDataSource : TextBoxConBoton
    {
        private readonly Comando CambiarDataSourceCommand;

        /// <summary>
        /// The default list comes from PanelDataSource.AllDataSourceTypes() once, when the property
        /// is registered, and every instance shares it until AvailableDataSourceTypes is set.
        /// </summary>
        public static readonly DependencyProperty AvailableDataSourceTypesProperty = DependencyProperty.Register("AvailableDataSourceTypes", typeof(IEnumerable<Type>), typeof(CampoDataSource), new FrameworkPropertyMetadata(PanelDataSource.AllDataSourceTypes()));

        public IEnumerable<Type> AvailableDataSourceTypes
        {
            get => (IEnumerable<Type>)GetValue(AvailableDataSourceTypesProperty);
            set => SetValue(AvailableDataSourceTypesProperty, value);
        }

        public CampoDataSource() : base()
        {
            CambiarDataSourceCommand = new Comando(_ => CambiarDataSource());
            ButtonCommand = CambiarDataSourceCommand;
        }

        private void CambiarDataSource()
        {
            // Value must be null or a Sql.IDataSource here, because the explicit cast throws an
            // InvalidCastException for any other type.
            Value = PanelDataSource.Select(new PanelDataSourceOptions { DefaultValue = ((Sql.IDataSource)Value), AvailableDataSourceTypes = AvailableDataSourceTypes });
            OnValueChanged(default);
        }

        protected override string TextoDelValue()
        {
            // The type checks run in order. A null Value fails every `is` test and falls through
            // to the base text.
            if (Value is Sql.DatasourceSqlServer)
            {
                var value = (Sql.DatasourceSqlServer)Value;
                return string.Format(ValmeZo.Language.Literals.SqlServerColonParameterParameterBetweenParentheses, value.Server, value.DatabaseName);
            }
            else if (Value is Sql.DatasourceGeneric)
            {
                return string.Format(ValmeZo.Language.Literals.GenericColonParameter, ((Sql.DatasourceGeneric)Value).ConnectionString);
            }
            else if (Value is Sql.DatasourceNamed)
            {
                return string.Format(ValmeZo.Language.Literals.ComputerConnectionColonParameter, ((Sql.DatasourceNamed)Value).DatasourceName);
            }
            else
            {
                return base.TextoDelValue();
            }
        }
    }
}
