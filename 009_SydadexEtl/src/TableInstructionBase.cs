/*
 * Shared base for table and view instructions that finds, lazily and once, which project catalogs
 * use this table, identified by its main identifier's schema and name.
 */
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;
using System.Collections.Generic;
using System.Linq;

namespace Sydadex.Etl
{
    public abstract class TableInstructionBase: InstruccionBase
    {
		IEnumerable<ICommonCatalog> _CatalogsWithReference;
		public IEnumerable<ICommonCatalog> CatalogsWithReference
		{
			get
			{
				if(_CatalogsWithReference is null)
				{
					// Double-checked locking on the file object lets concurrent readers compute
					// the catalog list only once and share the same result.
					lock(SydadexFile)
					{
						if (_CatalogsWithReference is null)
						{
							var thisTable = CreateITable();
							_CatalogsWithReference = Project.Catalogs.Where(cat => ((ICatalog)cat).UsesTable(thisTable)).ToList();
						}
					}
				};
				return _CatalogsWithReference;
			}
		}

		public int CatalogsWithReferenceCount { get { return CatalogsWithReference.Count(); } }

		public static double OnProperty = 0;
		public static double Checking = 0;



        public TableInstructionBase(SydadexFile file, IInstruccion i) : base(file, i)
        {
        }

        public ITable CreateITable()
        {
            return new CommonTable(MainIdentifier.Schema, MainIdentifier.Name);
        }

		public void ForgetCatalogReferences()
		{
			// Clears the cache so the next read rescans the project's catalogs.
			_CatalogsWithReference = null;
		}
    }
}
