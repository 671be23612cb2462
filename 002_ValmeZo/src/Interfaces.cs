using ValmeZo.Tools;
using Sydadex.Sql;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Controllers;
using System.Net.Http;
using System.Windows.Forms;

namespace ValmeZo
{
    /// <summary>
    /// Represents a saveable component in a Cronoeasy application.
    /// </summary>
    public interface ICustomSaveable : ISaveable
    {
        /// <summary>
        /// Called when the object asks if it has modified some of its properties.
        /// </summary>
        bool CanSave();

        /// <summary>
        /// Calls to save the data object implementation.
        /// </summary>
        void CustomSave();
    }

    /// <summary>
    /// Builds an HTTP response directly from the request context.
    /// </summary>
    public delegate HttpResponseMessage HttpResponseMessageDelegate( HttpContext context );
}
