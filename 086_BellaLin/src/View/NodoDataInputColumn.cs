/*
 * Shows one query column as a tree node and lets the user insert it into a formula, edit its
 * properties or change its data-input type. The node's text is the column view model's
 * AliasInterno. Its drop text wraps that alias as ValueOf(alias), and a double-click inserts the
 * drop text into the properties panel. Every action goes through the single ColumnaViewModel found
 * in the constructor, and the node refreshes its text or icon after each action that can change
 * them.
 */
using DorsaVel;
using DorsaVel.Reports;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ValmeZo;
using Sydadex.Sql;
using ValmeZo.Language;
using DorsaVel.Paneles;
using Microsoft.VisualBasic.CompilerServices;

namespace BellaLin.View;

public class NodoDataInputColumn : Nodo
{
    private readonly PanelPropiedadesPanel Panel;

    private readonly QueryColumnViewModel ColumnaViewModel;

    private readonly Comando PasarAFormulaCommand;

    public NodoDataInputColumn(QueryColumn col, PanelPropiedadesPanel p)
    {

        PasarAFormulaCommand = new(Literals.PassToFormula, o => PasarAFormula());

        // Picks the view model whose Column equals col, out of the view models built for the
        // column's sibling collection.
        ColumnaViewModel = MetodosColumnas.ViewModels(col.Columns).FirstOrDefault(cvm => cvm.Column == col);
        Panel = p;

        // Wraps the view model's own properties command so the node can refresh itself afterwards,
        // while keeping that command's name and CanExecute.
        Comando propiedadesComando = new(ColumnaViewModel.PropiedadesColumnaCommand.Name, AbrirPropiedades, o => ColumnaViewModel.PropiedadesColumnaCommand.CanExecute(o));

        Comandos = new Comando[] { propiedadesComando, new(Literals.DataInputColumn, ComandosDataInput().ToList()) };

        // Runs only after ColumnaViewModel is assigned, because it reads AliasInterno from it.
        ActualizarVista();

        ComandoDobleClick = PasarAFormulaCommand;

    }

    private void ActualizarVista()
    {
        Texto = ColumnaViewModel.AliasInterno;
        // For example, alias Importe gives the drop text ValueOf(Importe), which PasarAFormula
        // inserts.
        TextoDrop = $"ValueOf({ColumnaViewModel.AliasInterno})";
        ActualizarIcono();
    }

    private void ActualizarIcono()
    {
        if (ColumnaViewModel.EsColumnaDataInput)
            Icono = Recursos.BitmapImage("/Resources/img/16x16/pencil.png");
        else
            Icono = ColumnaViewModel.Expression.Icon();
    }

    private void AbrirPropiedades(object o)
    {
        ColumnaViewModel.PropiedadesColumnaCommand.Execute(o);
        // Re-reads alias and icon in case the properties dialog changed them.
        ActualizarVista();
    }

    private void PasarAFormula()
    {
        Panel.AgregarTexto(TextoDrop);

    }

    private IEnumerable<Comando> ComandosDataInput()
    {
        // Builds one entry per ColumnDataInputType value, converting each boxed value through its
        // integer, and uses the value's description attribute as the display text.
        foreach (EnumItem<ColumnDataInputType> di in ((IEnumerable)System.Enum.GetValues(typeof(ColumnDataInputType))).Cast<object>().Select(e => (ColumnDataInputType)Conversions.ToInteger(e)).Select(e => new EnumItem<ColumnDataInputType>(e, e.DescriptionAttribute())))
        {
            // Each lambda captures its own di, because the foreach variable is fresh on every
            // iteration, so each command sets its own type.
            yield return new Comando(ColumnaViewModel, nameof(ColumnaViewModel.DataInputType), di.Value, di.Display, _ => CambiarTipoDataInput(di.Value));
        }
    }

    public void CambiarTipoDataInput(ColumnDataInputType tipo)
    {
        ColumnaViewModel.DataInputType = tipo;
        // Only SqlWindow (a script) opens the column properties on the DataInput view; the change notice is raised
        // only when that dialog is accepted.
        if (tipo == ColumnDataInputType.SqlWindow && VentanaBase.MostrarVentana(new PanelColumnProperties(ColumnaViewModel.Column, ColumnaViewModel.Query(), VistasPropiedadesColumna.DataInput)))
        {
            ColumnaViewModel.RaiseDataImputPropertiesHaveChanged();
        }
        // The icon is refreshed whether or not the dialog was accepted, because DataInputType was
        // already set before the dialog opened.
        ActualizarIcono();
    }

}
