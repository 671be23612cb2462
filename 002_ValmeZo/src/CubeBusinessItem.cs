/*
 * Builds a business item from one item of a cube catalog. It works out an expression text from the
 * catalog's tables and its full join query, then parses that text into Definition. Measures are
 * wrapped in sum(...), the format is copied from a backing business item when there is one, and
 * subitems are built recursively with the same catalog.
 */
using System;
using System.Linq;
using ValmeZo.SydadexForms.DesignForms.MetadataEditing;
using Sydadex.Sql;
using Table = Sydadex.Sql.Table;

namespace ValmeZo
{
    [SerializationPriority(SerializationPriorities.Default)]
    public class CubeBusinessItem : CommonBusinessItem
    {
        public CubeBusinessItem(CubeCatalog catalog, CubeItem cubeItem)
        {
            Catalog = catalog;
            Name = cubeItem.Name;

            // When the cube item has no expression, Definition is left unset.
            if (cubeItem.Expression != null)
            {
                string expressionText;
                ISydadexColumn col = catalog.FullJoinQuery.Columns.Where(c => c.Alias.EsIgualA(cubeItem.Name)).FirstOrDefault();

                if (col == null)
                {
                    // Es irrecuperable, tenemos un cubo del que no sabemos nada.
                    throw new SydadexException(Language.Literals.CubeWithUnknownColumnsExceptionMessage);
                }

                // With a single table the text is alias.name. For example, a measure over a table
                // aliased t becomes sum(t.X), where X is the name as returned by EncorchetaSiToca.
                if (catalog.Tables.Count == 1)
                {
                    expressionText = $"{catalog.Tables.Single().TableAlias}.{(cubeItem.Name).EncorchetaSiToca()}";
                }
                else if (cubeItem.IsMeasure())
                {
                    expressionText = $"{col.Expression.ToString()}";
                }
                else
                {
                    expressionText = $"{col.Expression.TablesUsed().First().TableAlias}.{(cubeItem.Name).EncorchetaSiToca()}";
                }

                if (cubeItem.IsMeasure())
                {
                    expressionText = $"sum({expressionText})";
                }

                Definition = expressionText.ToExpression(null);
            }
            if (cubeItem.Expression.IsBusinessItem())
            {
                Format = cubeItem.Expression.BusinessItem().Cast<ICommonBusinessItem>().Format;
            }

            if (cubeItem.Subitems != null)
            {
                // Each subitem must be a CubeItem, or the cast throws.
                Items = cubeItem.Subitems.Select(item => new CubeBusinessItem(catalog, (CubeItem)item)).ToList();
            }
        }
    }
}
