/*
 * Declares two enums: SQL helper functions, each described by a Pattern template, and two custom
 * protocol names.
 */
using Sydadex.Sql;
using System.Net.Http;
using System.Windows.Forms;
using ValmeZo;
using System.Web;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using ValmeZo.Ext;
using Sydadex.Sql.Lambda;

namespace ValmeZo
{
    public enum CustomSqlFunctions
    {
        [Pattern("count({0})")]
        count,

        /// <summary>
        /// This pattern takes two placeholders, {0} and {1}; every other pattern takes only {0}.
        /// </summary>
        [Pattern("countdistinct({0},{1})")]
        countdistinct,

        /// <summary>
        /// The template divides its argument by a fixed 1000; the next member uses 1000000.
        /// </summary>
        [Pattern("divide({0},1000)")]
        divide1000,

        [Pattern("divide({0},1000000)")]
        divide1000000,

        [Pattern("year({0})")]
        year,

        [Pattern("month({0})")]
        month
    }

    public enum CustomProtocols
    {
        s3,
        github
    }
}
