/*
 * Builds a cube catalog's business item from one cube item. It turns the item into a SQL
 * expression qualified by a table alias, wraps measures in sum() and builds subitems the same way.
 * It reads the catalog's FullJoinQuery and Tables, so the catalog must set both before items are
 * built.
 */
using ValmeZo.Language;
using Sydadex.Sql;
using System;
using System.Linq;

namespace ValmeZo
{
    [SerializationPriority(SerializationPriorities.Lowest)]
    public class CubeBusinessItem : CommonBusinessItem
    {
        public CubeBusinessItem(CubeCatalog catalog, CubeItem cubeItem)
            : base()
        {
            this.Catalog = catalog;
            this.Name = cubeItem.Name;
            if (cubeItem.Expression != null)
            {
                // Finds the join-query column whose alias matches the item name through EsIgualA.
                // If none matches it throws, so each cube item with an expression must appear in
                // FullJoinQuery.
                var relatedCol = catalog.FullJoinQuery.Columns.Where(col => col.Alias.EsIgualA(cubeItem.Name)).FirstOrDefault();
                if (relatedCol == null)
                {
                    throw new SydadexException(Literals.CubeWithUnknownColumnsExceptionMessage);
                }

                string str;
                // With one table the alias cannot be ambiguous. For example, alias t0 and a
                // measure give sum(t0.<name from EncorchetaSiToca>).
                if (catalog.Tables.Count == 1)
                {
                     str = string.Format("{0}.{1}", catalog.Tables.Single().TableAlias, cubeItem.Name.EncorchetaSiToca());
                }
                else
                {
                    // With several tables, a measure reuses the column's whole expression, while
                    // other items take the alias of the first table that expression uses.
                    if (cubeItem.IsMeasure())
                        str = string.Format("{0}", relatedCol.Expression.ToString());
                    else
                        str = string.Format("{0}.{1}", relatedCol.Expression.TablesUsed().First().TableAlias, cubeItem.Name.EncorchetaSiToca());
                }
                if (cubeItem.IsMeasure())
                {
                    str = string.Format("sum({0})", str);
                }

                this.Definition = str.ToExpression();
            }
            if (cubeItem.Expression.IsBusinessItem())
            {
                this.Format = cubeItem.Expression.BusinessItem().Cast<ICommonBusinessItem>().Format;
            }

            if (cubeItem.Subitems != null)
            {
                // Subitems become CubeBusinessItems of the same catalog; each one must be a
                // CubeItem or the cast throws.
                this.Items = cubeItem.Subitems.Select(item => new CubeBusinessItem(this.Catalog, (CubeItem)item)).ToList();
            }

        }



    }
}
