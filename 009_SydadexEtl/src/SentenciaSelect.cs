/*
 * Represents a SELECT instruction and answers which tables or views it reads from and whether it
 * references a given name.
 */
using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;

namespace Sydadex.Etl
{
	[TipoCreate(new InstructionType[] { InstructionType.Select })]
    public class SentenciaSelect : InstruccionBase
    {
        List<string> _Origenes;

        public SentenciaSelect(SydadexFile file, IInstruccion create) : base(file, create)
        {
        }

        public List<string> Origenes()
        {
            if (_Origenes is null)
            {
                var all = Referencias();
                var fromjoin = all.Where(r => r.Type == IdentifierType.From | r.Type == IdentifierType.Join);

                var distints = fromjoin.Select(r => r.FullName).Distinct();

                // Keeps only From and Join names that the project cannot resolve, deduplicated;
                // the list is computed once and then cached, so later project changes are not
                // reflected.
                _Origenes = distints.Where(r => Project.Buscar(r) is null).ToList();


            }
            return _Origenes;
        }

        public bool ContieneReferenciaA(string name)
        {
            return (Referencias().Any(r => r.EsIgualA(name)));
        }

		public override string GetInstructionType()
		{
			return "Select";
		}
	}
}
