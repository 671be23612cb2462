/*
 * Holds the payload for one rendered object: raw content, query text or row data. It derives a
 * stable identifier used to name the object in generated output.
 */
using System.Collections.Generic;
using Sydadex.Sql;

namespace ValmeZo;

public class ObjectData
{
    public ObjectData() { }
    public string Content { get => _Content; set => _Content = value; } string _Content;
    public string ObjectId { get => _ObjectId; set => _ObjectId = value; } string _ObjectId;
    public List<Dictionary<string, object>> Data { get => _Data; set => _Data = value; } List<Dictionary<string, object>> _Data;
    public string SydadexSql { get => _SydadexSql; set => _SydadexSql = value; } string _SydadexSql;
    /// <summary>
    /// Precedence is explicit ObjectId, then SydadexSql, then Content, otherwise "xx". Hash-based
    /// ids take the first five characters of the MD5, so equal text always yields the same id, e.g.
    /// item plus five characters.
    /// </summary>
    public string Id
    {
        get
        {
            if (ObjectId != null)
                return ObjectId;
            else
            if (SydadexSql != null)
                return "item{0}".GetFormat(SydadexSql?.MD5().Left(5)).NoTranslate();
            else
            if (Content != null)
                return "item{0}".GetFormat(Content?.MD5().Left(5)).NoTranslate();
            else
              return "xx";
        }
    }

}
