/*
 * Shows a dashboard's catalog as a tree node. Its children are one NodeReportCatalogBusinessItem
 * for each catalog item that is not a UserBusinessItem, plus one NodesReportBusinessItems group
 * when the dashboard has user business items. The node rebuilds its children whenever the
 * dashboard raises CatalogUpdated. The new-item and new-folder commands and CreateNewItem all act
 * through that one group, creating it when it is missing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Reports;

namespace BellaLin.View;

public class NodesReportCatalog : NodoSydadexObjetosExtendido
{
    [field: AccessedThroughProperty("Dashboard")]
    private Dashboard _Dashboard;

    private IBusinessItemReceiver Receptor;

    private readonly Comando NewBusinessItemCommand;

    private readonly Comando NewFolderCommand;
    
    /// <summary>
    /// Group node for user business items; it stays null until GetChildren, a command or
    /// CreateNewItem creates it.
    /// </summary>
    private NodesReportBusinessItems NodeUserBusinessItems;

    internal virtual Dashboard Dashboard
    {
        get => _Dashboard;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            var catalogUpdatedHandler = new EventHandler(OnDashboardCatalogUpdated);
            var dashboard = _Dashboard;
            if (dashboard != null)
            {
                dashboard.CatalogUpdated -= catalogUpdatedHandler;
            }
            _Dashboard = value;
            dashboard = _Dashboard;
            if (dashboard != null)
            {
                dashboard.CatalogUpdated += catalogUpdatedHandler;
            }
        }
    }
    
    public NodesReportCatalog(Dashboard dashboard, IBusinessItemReceiver receptor) : base(dashboard.Catalogo, receptor, false)
    {
        NewBusinessItemCommand = new Comando(Literals.NewItem, delegate
        {
            NewBusinessItem();
        }, null);
        NewFolderCommand = new Comando(Literals.NewFolder, delegate
        {
            NewFolder();
        }, null);
        Dashboard = dashboard;
        Receptor = receptor;
        ObtenedorHijos = (object a) => GetChildren();
        // GetChildren already yields finished nodes, so each child is only cast.
        ConstructorNodos = delegate(object node)
        {
            return (Nodo)node;
        };
        Comandos = new[] {NewBusinessItemCommand, NewFolderCommand };
    }

    private void OnDashboardCatalogUpdated(object sender, EventArgs e)
    {
        Actualizar();
    }

    private void NewBusinessItem()
    {
        // When the group exists, the command runs on it and no new group is made.
        if (NodeUserBusinessItems != null)
        {
            NodeUserBusinessItems.NewBusinessItemCommand.Execute();
            return;
        }
        // A trial group runs the command and is kept and added as a child only if it then has
        // items; if it has none, it is discarded.
        var nodesReportBusinessItems = new NodesReportBusinessItems(Dashboard, Receptor);
        nodesReportBusinessItems.NewBusinessItemCommand.Execute();
        if (nodesReportBusinessItems.Items.Count > 0)
        {
            NodeUserBusinessItems = nodesReportBusinessItems;
            AddItem(nodesReportBusinessItems);
        }
    }

    private void NewFolder()
    {
        if (NodeUserBusinessItems != null)
        {
            NodeUserBusinessItems.NewFolderCommand.Execute();
            return;
        }
        var nodesReportBusinessItems = new NodesReportBusinessItems(Dashboard, Receptor);
        nodesReportBusinessItems.NewFolderCommand.Execute();
        if (nodesReportBusinessItems.Items.Count > 0)
        {
            NodeUserBusinessItems = nodesReportBusinessItems;
            AddItem(nodesReportBusinessItems);
        }
    }

    /// <summary>
    /// Unlike the commands, this adds the group before the child, so the group is created even when
    /// empty.
    /// </summary>
    internal void CreateNewItem(UserBusinessItem item)
    {
        if (NodeUserBusinessItems == null)
        {
            NodeUserBusinessItems = new NodesReportBusinessItems(Dashboard, Receptor);
            AddItem(NodeUserBusinessItems);
        }
        NodeUserBusinessItems.AddNewChild(item);
    }

    private IEnumerable<Nodo> GetChildren()
    {
        // EmptyIfNull lets a null Items collection produce no business-item nodes.
        foreach (var item in Dashboard.Catalogo.Items.EmptyIfNull())
        {
            if (!(item is UserBusinessItem))
            {
                yield return new NodeReportCatalogBusinessItem(this, (ICommonBusinessItem)item, Receptor, false);
            }
        }
        // When user items exist, each run of GetChildren replaces the group field with a new node;
        // when none exist, the field keeps its earlier value.
        if (!Dashboard.UserBusinessItems.IsNullOrEmpty())
        {
            NodeUserBusinessItems = new NodesReportBusinessItems(Dashboard, Receptor);
            yield return NodeUserBusinessItems;
        }
    }
}
