/*
 * Declares two marker interfaces with no members, a covariant custom item contract built on them,
 * and the kinds of custom item.
 */
using ValmeZo.SydadexWeb;
using ValmeZo.SydadexWeb.Html.ContainerBased.Cards;
using ValmeZo.SydadexWeb.Html.ContainerBased.Tables;
using ValmeZo.SydadexWeb.Html.PanelsBased.Panels;
using ValmeZo.Resources;
using Sydadex.Sql;
using Sydadex.Sql.Collections;
using Microsoft.AspNetCore.Http;
using Table = ValmeZo.SydadexWeb.Html.ContainerBased.Tables.Table;

namespace ValmeZo.CustomItemsNs
{
    #region IHtmlComponent

    public interface IDataSupplier { }
    public interface ICustomArea { }


    /// <summary>
    /// Both type parameters are covariant, so an item typed with derived supplier and area types
    /// can be used where base types are expected. Because the interface itself extends
    /// IDataSupplier, one custom item can serve as another's DataSource.
    /// </summary>
    public interface ICustomItem<out TDataSupplier, out TArea> : IDataSupplier where TArea : ICustomArea where TDataSupplier : IDataSupplier
    {
        TDataSupplier DataSource { get; }
        TArea Area { get; }
        void GenerateInteractiveCode();
        void GenerateHtml();
        string Html { get; }
        string Js { get; }
    }

    public enum CustomItemTypes
    {
        [ImageAttribute(Images32.Folder)] Undefined,
        [ImageAttribute(Images32.Folder)] DynamicTable,
        [ImageAttribute(Images32.Folder)] PivotTable,
        [ImageAttribute(Images32.Folder)] HierarchicalTable,
        [ImageAttribute(Images32.Folder)] CardView,
        [ImageAttribute(Images32.Folder)] RecordView
    }


    #endregion
}
