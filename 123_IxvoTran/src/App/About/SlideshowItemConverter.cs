/*
 * Converts SlideshowItem objects to and from the dictionaries JavaScriptSerializer uses, keyed by
 * PropertyNames constants. Serialize turns each URL into a client-relative path through the
 * current request's Page. Deserialize reads the same five keys back as strings, and Value is
 * carried in neither direction.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using IxvoTran.UI.WebForms;
using System.Collections;

namespace App.About
{
    class SlideshowItemConverter : JavaScriptConverter
    {
        public SlideshowItemConverter()
        {
        }

        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type> { typeof(SlideshowItem) }; }
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            SlideshowItem item = obj as SlideshowItem;
            if (item != null)
            {
                IDictionary<string, object> rayv = new Dictionary<string, object>();
                rayv.Add(PropertyNames.ImageUrlName, ResolveUrl(item.ImageUrl));
                // A null or empty thumbnail falls back to the image URL, so the client always
                // receives a thumbnail entry.
                rayv.Add(PropertyNames.ThumbnailUrlName, !string.IsNullOrEmpty(item.ThumbnailUrl) ? ResolveUrl(item.ThumbnailUrl) : ResolveUrl(item.ImageUrl));
                rayv.Add(PropertyNames.NavigateUrlName, ResolveUrl(item.NavigateUrl));
                rayv.Add(PropertyNames.NavigateTargetName, item.NavigateTarget);
                rayv.Add(PropertyNames.TitleName, item.Title);

                if (rayv.Count > 0)
                    return rayv;
            }

            // Reached for null or any object that is not a SlideshowItem.
            return null;
        }

        /// <summary>
        /// Returns an empty string outside a request, or when the handler is not a Page, so every
        /// URL then serializes as empty.
        /// </summary>
        private string ResolveUrl(string value)
        {
            System.Web.HttpContext context = System.Web.HttpContext.Current;
            if (context == null)
                return "";
            System.Web.UI.Page page = context.Handler as System.Web.UI.Page;
            if(page == null)
                return "";
            return page.ResolveClientUrl(value);
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Each key must be present and non-null: a missing key throws KeyNotFoundException and
            // a null value throws on ToString.
            return new SlideshowItem
            {
                ImageUrl = dictionary[PropertyNames.ImageUrlName].ToString(),
                ThumbnailUrl = dictionary[PropertyNames.ThumbnailUrlName].ToString(),
                NavigateUrl = dictionary[PropertyNames.NavigateUrlName].ToString(),
                NavigateTarget = dictionary[PropertyNames.NavigateTargetName].ToString(),
                Title = dictionary[PropertyNames.TitleName].ToString()
            };
        }
    }
}
