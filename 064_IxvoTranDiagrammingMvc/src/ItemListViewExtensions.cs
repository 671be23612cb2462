using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// Provides methods for HTML helper for item list view.
    /// </summary>
    public static class ItemListViewExtensions
    {
        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="id">DOM ID of the new item list view element.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, string id)
        {
            return GenerateItemListView(id);
        }

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="id">DOM ID of the new item list view element.</param>
        /// <param name="htmlAttributes">Predefined set of properties.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, string id, object htmlAttributes)
        {
            return GenerateItemListView(id, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="id">DOM ID of the new item list view element.</param>
        /// <param name="htmlAttributes">Predefined set of properties.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, string id, IDictionary<string, object> htmlAttributes)
        {
            return GenerateItemListView(id, htmlAttributes);
        }

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>  
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="id">DOM ID of the new item list view element.</param>
        /// <param name="items">An instance of <see cref="DiagramItemCollection"/> which
        /// will be drawn in the new item list view.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, string id, DiagramItemCollection items)
        {
            return GenerateItemListView(id, items, null);
        }

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="id">DOM ID of the new item list view element.</param>
        /// <param name="items">An instance of <see cref="DiagramItemCollection"/> which
        /// will be drawn in the new item list view.</param>
        /// <param name="htmlAttributes">Predefined set of properties.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, string id, DiagramItemCollection items, object htmlAttributes)
        {
            return GenerateItemListView(id, items, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="id">DOM ID of the new item list view element.</param>
        /// <param name="items">An instance of <see cref="DiagramItemCollection"/> which
        /// will be drawn in the new item list view.</param>
        /// <param name="htmlAttributes">Predefined set of properties.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, string id, DiagramItemCollection items, IDictionary<string, object> htmlAttributes)
        {
            return GenerateItemListView(id, items, htmlAttributes);
        }

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>  
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="view">Configured instance of <see cref="ItemListView"/>.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, ItemListView view)
        {
            return GenerateItemListView(view, (IDictionary<string, object>)null);
        }

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="view">Configured instance of <see cref="ItemListView"/>.</param>
        /// <param name="htmlAttributes">Predefined set of properties.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, ItemListView view, object htmlAttributes)
        {
            return GenerateItemListView(view, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="view">Configured instance of <see cref="ItemListView"/>.</param>
        /// <param name="htmlAttributes">Predefined set of properties.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, ItemListView view, IDictionary<string, object> htmlAttributes)
        {
            return GenerateItemListView(view, htmlAttributes);
        }

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="id">DOM ID of the new item list view element.</param>
        /// <param name="initFunction">Name of the initialization function. The initialization function will be created and
        /// added as a script in the HTML page.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, string id, string initFunction)
        {
            ItemListView view = new ItemListView(id);
            return GenerateItemListView(view, initFunction);
        }

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="id">DOM ID of the new item list view element.</param>
        /// <param name="initFunction">Name of the initialization function. The initialization function will be created and
        /// added as a script in the HTML page.</param>
        /// <param name="htmlAttributes">Predefined set of properties.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, string id, string initFunction, object htmlAttributes)
        {
            ItemListView view = new ItemListView(id);
            view.htmlAttributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
            return GenerateItemListView(view, initFunction);
        }


        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="id">DOM ID of the new item list view element.</param>
        /// <param name="initFunction">Name of the initialization function. The initialization function will be created and
        /// added as a script in the HTML page.</param>
        /// <param name="htmlAttributes">Predefined set of properties.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, string id, string initFunction, IDictionary<string, object> htmlAttributes)
        {
            ItemListView view = new ItemListView(id);
            view.htmlAttributes = htmlAttributes;
            return GenerateItemListView(view, initFunction);
        }

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>  
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="id">DOM ID of the new item list view element.</param>
        /// <param name="items">An instance of <see cref="DiagramItemCollection"/> which
        /// will be drawn in the new item list view.</param>
        /// <param name="initFunction">Name of the initialization function. The initialization function will be created and
        /// added as a script in the HTML page.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, string id, DiagramItemCollection items, string initFunction)
        {
            ItemListView view = new ItemListView(id, items);
            return ItemListView(helper, view, initFunction);
        }

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>  
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="view">Configured instance of <see cref="ItemListView"/>.</param>
        /// <param name="initFunction">Name of the initialization function. The initialization function will be created and
        /// added as a script in the HTML page.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, ItemListView view, string initFunction)
        {
            return GenerateItemListView(view, initFunction);
        }

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="view">Configured instance of <see cref="ItemListView"/>.</param>
        /// <param name="initFunction">Name of the initialization function. The initialization function will be created and
        /// added as a script in the HTML page.</param>
        /// <param name="htmlAttributes">Predefined set of properties.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, ItemListView view, string initFunction, object htmlAttributes)
        {
            view.htmlAttributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
            return GenerateItemListView(view, initFunction);
        }

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>
        /// <param name="helper">An instance of HTML helper.</param>
        /// <param name="view">Configured instance of <see cref="ItemListView"/>.</param>
        /// <param name="initFunction">Name of the initialization function. The initialization function will be created and
        /// added as a script in the HTML page.</param>
        /// <param name="htmlAttributes">Predefined set of properties.</param>
        /// <returns>An output string with HTML tags.</returns>
        public static IHtmlContent ItemListView(this IHtmlHelper helper, ItemListView view, string initFunction, IDictionary<string, object> htmlAttributes)
        {
            view.htmlAttributes = htmlAttributes;
            return GenerateItemListView(view, initFunction);
        }

        #region Local methods

        private static IHtmlContent GenerateItemListView(string id)
        {
            return GenerateItemListView(id, new DiagramItemCollection(), null);
        }

        private static IHtmlContent GenerateItemListView(string id, IDictionary<string, object> htmlAttributes)
        {
            return GenerateItemListView(id, new DiagramItemCollection(), htmlAttributes);
        }

        private static IHtmlContent GenerateItemListView(string id, DiagramItemCollection items, IDictionary<string, object> htmlAttributes)
        {
            ItemListView view = new ItemListView(id, items);
            view.htmlAttributes = htmlAttributes;
            return Generate(view);
        }

        private static IHtmlContent GenerateItemListView(ItemListView view, IDictionary<string, object> htmlAttributes)
        {
            view.htmlAttributes = htmlAttributes != null ? htmlAttributes : null;
            return Generate(view);
        }

        private static IHtmlContent GenerateItemListView(ItemListView view, string initFunction)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(view.Init(initFunction));
            sb.Append(view.Render());
            return new HtmlString(sb.ToString());
        }

        #endregion

        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary>  
        /// <param name="view">The ItemListView that you want to generate HTML for.</param>                             
        public static IHtmlContent Generate(ItemListView view)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(view.Render());
            if (view.AddScriptReferences)
            {
                sb.Append(view.AddScripts());
            }
            sb.Append("<script type=\"text/javascript\">");
            sb.Append("window.addEventListener('load', function(){");
            sb.Append(String.Format("var itemListView = IxvoTran.Diagramming.ItemListView.create(document.getElementById('{0}'));", view.Id));
            sb.Append(String.Format("itemListView.registerForSubmit('{0}');", view.Id + "_PostData"));
            sb.Append("itemListView.fromJson(itemListView.element.getAttribute('data-json'));");
            sb.Append("itemListView.updateSize(); });");
            sb.Append("</script>");
            return new HtmlString(sb.ToString());
        }
    }
}
