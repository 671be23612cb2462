using System.Collections.Generic;
using System.Web;

using Sydadex.Sql;
using Newtonsoft.Json;
using ValmeZo;
using ValmeZo.Ext;
using System.Net.Http;
using System.Net;
using Microsoft.Extensions.Primitives;
using System.Xml.Schema;
using System.Linq.Expressions;
using ValmeZo.Resources;
using ValmeZo.Tools;

namespace ValmeZo
{
    /// <summary>
    /// Shared naming contract for cml components.
    /// </summary>
    public interface ICmlComponent
    {
        string Name { get; set; }        
    }

    /// <summary>
    /// Represents the header of a cml component: its route, variables, authorization and template.
    /// </summary>
    public interface ICmlHeader
    {
        /// <summary>
        /// Route the component answers on.
        /// </summary>
        RouteString Route { get; set; }
        /// <summary>
        /// Variables to use runtime 
        /// </summary>
        ExpressionDictionary Variables { get; set; }
        /// <summary>
        /// Optional Variables to use runtime
        /// </summary>
        ExpressionDictionary OptionalVariables { get; set; }

        /// <summary>
        /// Any queries to execute before the callback TSQL query execution. The result of this queries is stores in variables to be
        /// used in the callback TSQL query.
        /// </summary>
        IEnumerable<ISydadexConsulta> DataContextVariables { get; set; }

        /// <summary>
        /// Role strings. The actions only could be performed if the current user role is in this array.
        /// </summary>
        List<Authorization> Auth { get; set; }        
        /// <summary>
        /// Template location used to render the component.
        /// </summary>
        ComponentsLocation Template { get; set; }        
        /// <summary>
        /// These flags mark the kind of directory the header belongs to.
        /// </summary>
        bool IsWebDirectory { get; set; }        
        bool IsResourcesDirectory { get; set; }
        bool IsRoot { get; set; }        
           
    }
}
