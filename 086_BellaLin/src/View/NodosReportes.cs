/*
 * Builds the tree nodes that report screens use to browse business items. Catalog item nodes get a
 * command to derive a calculated item. A root node and nested nodes show a dashboard's user
 * business items, whether folders or plain items, and offer editing, deletion, drag and drop and
 * sending to a query receiver. New items are accepted only when the properties dialog result
 * converts to true. They are then handed to DropItem, and the container methods keep the dashboard
 * model in step. Each node passes its dashboard and receiver on to the child nodes it builds.
 */
using BellaLin;
using ValmeZo;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Paneles;
using DorsaVel.Reports;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
namespace BellaLin.View
{
    public class NodeReportCatalogBusinessItem : NodoSydadexObjetoExtendido
    {

        /// <summary>
        /// Parent catalog node: it supplies the Dashboard and receives items created by
        /// NewCalculatedItem.
        /// </summary>
        private NodesReportCatalog NodesReportCatalog;
        private readonly Comando NewCalculatedItemCommand;
        public Dashboard Dashboard
        {
            get
            {
                return NodesReportCatalog.Dashboard;
            }
        }

        public NodeReportCatalogBusinessItem(NodesReportCatalog parentNodeReport, ICommonBusinessItem obj, IBusinessItemReceiver receptor, bool allowDragFolders) : base(obj, receptor, allowDragFolders)
        {
            NewCalculatedItemCommand = new Comando(ValmeZo.Language.Literals.NewCalculatedItem, a0 => NewCalculatedItem());
            // Folders never get the calculated-item command.
            if (!Objeto.EsCarpeta())
            {
                // The new command goes just before the documentation command, or at the end if
                // there is none; e.g. with four commands and OpenDocumentationCommand at index 2,
                // it lands at 2 and documentation shifts to 3.
                int index = Comandos.Count();
                if (Comandos.Contains(OpenDocumentationCommand))
                {
                    index = Comandos.IndexOf(OpenDocumentationCommand);
                }
                else if (Comandos.Contains(OpenCatalogDocumentationCommand))
                {
                    index = Comandos.IndexOf(OpenCatalogDocumentationCommand);
                }
                // Comandos is copied to a list so the insert can be made, then the whole sequence
                // is reassigned.
                var comandos = Comandos.ToList();
                comandos.Insert(index, NewCalculatedItemCommand);
                Comandos = comandos;
            }

            this.NodesReportCatalog = parentNodeReport;
            // Child nodes keep the same parent catalog, so calculated items made from nested nodes
            // reach the same catalog.
            ConstructorNodos = o => new NodeReportCatalogBusinessItem(parentNodeReport, (ICommonBusinessItem)o, receptor, allowDragFolders);

        }

        private void NewCalculatedItem()
        {
            object dashboard;
            // The new user item is built from this node's catalog object, and it is only added to
            // the catalog if the dialog result converts to true.
            UserBusinessItem userBusinessItem = new UserBusinessItem(Objeto);
            dashboard = PanelUserBusinessItemProperties.EditUserBusinessItem(userBusinessItem, Dashboard);
            if (Conversions.ToBoolean(dashboard))
                this.NodesReportCatalog.CreateNewItem(userBusinessItem);
        }
    }
    /// <summary>
    /// Root node for a dashboard's user business items; it cannot be dropped itself, and its
    /// children are re-read from the dashboard's list.
    /// </summary>
    public class NodesReportBusinessItems : Nodo, INodeContainer<UserBusinessItem>
    {

        private readonly Dashboard Dashboard;
        internal readonly Comando NewBusinessItemCommand;
        internal readonly Comando NewFolderCommand;

        public NodesReportBusinessItems(Dashboard dashboard, IBusinessItemReceiver receptor)
        {
            NewBusinessItemCommand = new Comando(ValmeZo.Language.Literals.NewBusinessItem, a0 => NewBusinessItem());
            NewFolderCommand = new Comando(ValmeZo.Language.Literals.NewFolder, a0 => NewFolder());

            Icono = Recursos.BitmapImage("/Resources/img/16x16/folder.png");
            Dashboard = dashboard;
            Dropable = false;
            Texto = ValmeZo.Language.Literals.UserItems;
            ConstructorNodos = bi => new NodeReportBusinessItem((UserBusinessItem)bi, dashboard, receptor);
            ObtenedorHijos = _ => Dashboard.UserBusinessItems;
            Comandos = new[] { NewBusinessItemCommand, NewFolderCommand };
        }


        private void NewBusinessItem()
        {
            object dashboard;
            UserBusinessItem userBusinessItem = new UserBusinessItem();
            dashboard = PanelUserBusinessItemProperties.EditUserBusinessItem(userBusinessItem, Dashboard);
            if (Conversions.ToBoolean(dashboard))
                this.DropItem(userBusinessItem);
        }

        /// <summary>
        /// An empty or cancelled name creates no folder.
        /// </summary>
        private void NewFolder()
        {
            UserBusinessItem userBusinessItem = new UserBusinessItem()
            {
                Name = PanelCampoTexto.PreguntarTexto(ValmeZo.Language.Literals.FolderName, ValmeZo.Language.Literals.Folder)
            };
            if (userBusinessItem.Name.IsNotNullOrEmpty())
                this.DropItem(userBusinessItem);
        }


       
        /// <summary>
        /// Removing first means re-adding an item already in the dashboard, such as one moved
        /// within the tree, leaves a single copy at the end.
        /// </summary>
        public void AddItemInModel(UserBusinessItem item)
        {
            Dashboard.RemoveIfExistsUserBusinessItem(item);
            this.Dashboard.AddUserBusinessItem(item);
        }

        /// <summary>
        /// Same removal as AddItemInModel, then the item is placed relative to indexItem instead of
        /// appended.
        /// </summary>
        public void InsertItemInModel(UserBusinessItem item, UserBusinessItem indexItem)
        {
            Dashboard.RemoveIfExistsUserBusinessItem(item);
            this.Dashboard.InsertUserBusinessItem(item, indexItem);
        }

        public void RemoveItemFromModel(UserBusinessItem item)
        {
            Dashboard.RemoveIfExistsUserBusinessItem(item);
        }
    }
    /// <summary>
    /// Node for one user business item or folder: it edits, deletes, reorders and drags items and
    /// forwards plain items to the receiver.
    /// </summary>
    public class NodeReportBusinessItem : Nodo, INodeContainer<UserBusinessItem>, INodeReorganizable<UserBusinessItem>, INodeContainerOnItemOperations<UserBusinessItem>, INodeContainerRejectChildren<UserBusinessItem>
    {

        private UserBusinessItem _UserBusinessItem;
        public UserBusinessItem Item
        {
            get
            {
                return _UserBusinessItem;
            }
        }
        /// <summary>
        /// True for plain items and false for folders, so by default only folders take children.
        /// </summary>
        private bool _RejectChildrenByDefault;
        public bool RejectChildrenByDefault
        {
            get
            {
                return _RejectChildrenByDefault;
            }
        }
        private bool _RejectChildrenInAnyCase;
        public bool RejectChildrenInAnyCase
        {
            get
            {
                return _RejectChildrenInAnyCase;
            }
        }
        internal readonly Dashboard Dashboard;
        private readonly IBusinessItemReceiver Receptor;
        internal readonly Comando NewBusinessItemCommand;
        internal readonly Comando NewFolderCommand;
        private readonly Comando MoveToQueryCommand;
        private readonly Comando MoveAllToQueryCommand;
        private readonly Comando DeleteCommand;
        private readonly Comando DeleteSelectedCommand;
        private readonly Comando PropertiesCommand;
        public NodeReportBusinessItem(UserBusinessItem obj, Dashboard dashboard, IBusinessItemReceiver receptor)
        {
            NewBusinessItemCommand = new Comando(ValmeZo.Language.Literals.NewBusinessItem, _ => NewBusinessItem());
            NewFolderCommand = new Comando(ValmeZo.Language.Literals.NewFolder, _ => NewFolder());
            MoveToQueryCommand = new Comando(ValmeZo.Language.Literals.PassToQuery, _ => MoveToQuery());
            MoveAllToQueryCommand = new Comando(ValmeZo.Language.Literals.PassAllToQuery, _ => MoveAllToQuery());
            DeleteCommand = new Comando(ValmeZo.Language.Literals.Delete, _ => DeleteAsking())
            {
                Icono = Recursos.BitmapImage("/Resources/img/16x16/delete2.png")
            };
            DeleteSelectedCommand = new Comando(ValmeZo.Language.Literals.DeleteSelected, _ => DeleteAsking())
            {
                Icono = Recursos.BitmapImage("/Resources/img/16x16/delete2.png")
            };
            PropertiesCommand = new Comando(ValmeZo.Language.Literals.Properties, _ => Properties());

            _UserBusinessItem = obj;
            Dashboard = dashboard;
            Receptor = receptor;

            _RejectChildrenByDefault = !obj.EsCarpeta();

            ActualizarTexto();
            ActualizarIcono();

            ConstructorNodos = o => new NodeReportBusinessItem((UserBusinessItem)o, dashboard, receptor);
            // Items without a child list yield no children instead of failing.
            ObtenedorHijos = o => Item.Items.EmptyIfNull();


            // Command order: Properties, then MoveToQuery for plain items only, documentation
            // commands, then new item, new folder and delete; a folder gets Properties,
            // documentation, NewBusinessItem, NewFolder, Delete.
            Comandos = new[] { PropertiesCommand };
            if (!Item.EsCarpeta())
            {
                // Double-clicking a plain item sends it to the receiver.
                AutoLeerHijos = true;
                ComandoDobleClick = MoveToQueryCommand;
                Comandos = Comandos.Concat(new[] { MoveToQueryCommand });
            }
            Comandos = Comandos.Concat(Item.DocumentationCommands());
            Comandos = Comandos.Concat(new[] { NewBusinessItemCommand, NewFolderCommand, DeleteCommand });
            ComandoSup = DeleteCommand;
            // Commands offered when several nodes are selected together.
            ComandosGrupoSeleccionado = new Comando[]  { MoveAllToQueryCommand, DeleteSelectedCommand };

        }


        private void NewBusinessItem()
        {
            object dashboard;
            UserBusinessItem userBusinessItem = new UserBusinessItem();
            dashboard = PanelUserBusinessItemProperties.EditUserBusinessItem(userBusinessItem, Dashboard);
            if (Conversions.ToBoolean(dashboard))
                this.DropItem(userBusinessItem);
        }

        private void NewFolder()
        {
            UserBusinessItem userBusinessItem = new UserBusinessItem()
            {
                Name = PanelCampoTexto.PreguntarTexto(ValmeZo.Language.Literals.FolderName, ValmeZo.Language.Literals.Folder)
            };
            if (userBusinessItem.Name.IsNotNullOrEmpty())
                this.DropItem(userBusinessItem);
        }

        private void MoveToQuery()
        {
            Receptor.RecibirObjeto(Item);
        }

        /// <summary>
        /// Folders in the selection are skipped; each selected plain item is sent to the receiver
        /// in selection order.
        /// </summary>
        private void MoveAllToQuery()
        {
            var items = TreeView().SelectedItems<NodeReportBusinessItem>();
            foreach (NodeReportBusinessItem nodo in items)
            {
                if (!nodo.Item.EsCarpeta())
                {
                    nodo.MoveToQuery();
                }
            }


        }


        /// <summary>
        /// Delete and DeleteSelected both route here. With more than one node selected, one
        /// question removes them all. Otherwise only this node is asked about, worded for folder or
        /// item and quoting its text.
        /// </summary>
        private void DeleteAsking()
        {
            var nodosAEliminar = TreeView().SelectedItems<NodeReportBusinessItem>().ToList();
            if (nodosAEliminar.Count > 1)
            {
                if (UserInteraction.Question(ValmeZo.Language.Literals.AskWantDeleteAllSelectedBusinessItems))
                {
                    foreach (NodeReportBusinessItem n in nodosAEliminar)
                    {
                        n.RemoveFromParent();
                    }

                }
            }
            else
            {
                if (UserInteraction.Question(string.Format(ValmeZo.Language.Literals.AskWantRemoveParameterParameterBetweenQuotes, Item.EsCarpeta() ? ValmeZo.Language.Literals.TheFolderLowerCase : ValmeZo.Language.Literals.TheBusinessItemLowerCase, Texto)))
                    this.RemoveFromParent();
            }
        }

        private void ActualizarTexto()
        {
            Texto = Item.Name;
        }

        private void ActualizarIcono()
        {
            Icono = Item.Icono();
        }

        private void Properties()
        {
            // Folders can only be renamed, while plain items open the full properties editor, and
            // their text and icon are refreshed only when it returns true.
            if (Item.EsCarpeta())
                FolderProperties();
            else if (Conversions.ToBoolean(PanelUserBusinessItemProperties.EditUserBusinessItem(Item, Dashboard)))
            {
                Dashboard.UserBusinessItems = Dashboard.UserBusinessItems; // (Para que se guarden los cambios!)
                ActualizarTexto();
                ActualizarIcono();
            }

        }
        /// <summary>
        /// The current name is offered as the default, and an empty answer keeps the old name; only
        /// the node text is refreshed here.
        /// </summary>
        private void FolderProperties()
        {
            string nuevoNombre = PanelCampoTexto.PreguntarTexto(ValmeZo.Language.Literals.FolderName, ValmeZo.Language.Literals.Folder, Item.Name);
            if (nuevoNombre.IsNotNullOrEmpty())
            {
                Item.Name = nuevoNombre;
                ActualizarTexto();
            }
        }


        /// <summary>
        /// The item is removed from the dashboard's top-level list before joining this folder, so
        /// an item dragged from the root is not kept in both places.
        /// </summary>
        public void AddItemInModel(UserBusinessItem item)
        {
            Dashboard.RemoveIfExistsUserBusinessItem(item);
            Item.AddItem(item);
        }

        public void InsertItemInModel(UserBusinessItem item, UserBusinessItem itemIndex)
        {
            Dashboard.RemoveIfExistsUserBusinessItem(item);
            Item.InsertItem(item, itemIndex);
        }

        /// <summary>
        /// Only this item's child list changes; the dashboard's top-level list is not touched.
        /// </summary>
        public void RemoveItemFromModel(UserBusinessItem item)
        {
            Item.RemoveItem(item);
        }

        public void OnItemOperationStarted()
        {

        }

        /// <summary>
        /// The dashboard is notified once, after the whole add, insert or remove sequence.
        /// </summary>
        public void OnItemOperationCompleted()
        {
            Dashboard.OnUserBusinessItemsChanges();
        }

        /// <summary>
        /// Dragging only starts when the helper accepts the mouse event. A shared selection drags
        /// every selected node that is dropable, with their drop texts and items, and this node's
        /// item is passed separately. Otherwise only this node's item is dragged.
        /// </summary>
        protected override void NodoPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if(DragDropHelper != null && DragDropHelper.CanDoDragDrop(e))
            {
                if (this.EstaCompartiendoSeleccion())
                {
                    List<NodeReportBusinessItem> nodosAMover = TreeView().SelectedItems<NodeReportBusinessItem>().Where(nodo => nodo.Dropable).ToList();
                    DragDropHelper.DoMultiDragDrop(DataFormats.Text, nodosAMover.Select(n => n.TextoDrop).ToList(),
                       typeof(ICommonBusinessItem), Item, nodosAMover.Select(n => n.Item).ToList());
                }
                else
                {
                    DragDropHelper.DoDragDrop(DataFormats.Text, TextoDrop, typeof(ICommonBusinessItem), Item);
                }
                    
            }
        }

    }


    /// <summary>
    /// Node listing a query's columns; each column becomes a NodoDataInputColumn sharing the same
    /// properties panel.
    /// </summary>
    public class NodosDataInput : Nodo
    {
        public NodosDataInput(Query c, PanelPropiedadesPanel p)
        {
            ConstructorNodos = _ => new NodoDataInputColumn((QueryColumn)_, p);
            ObtenedorHijos = _ => c.Columns;
        }
    }
}
