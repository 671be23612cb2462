/*
 * Represents a table from a create-table instruction and picks its icon and type label,
 * distinguishing fact tables.
 */
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;

namespace Sydadex.Etl
{
	[TipoCreate(InstructionType.CreateTable)]
	public class Tabla:TableInstructionBase
	{
		/// <summary>
		/// True when the instruction is not an ICreateTable; such tables always get the plain table
		/// icon and label, skipping the fact check.
		/// </summary>
		public bool IsAutocreatedTable { get { return (Instruccion as ICreateTable) is null; } }
		public Tabla(SydadexFile file, IInstruccion i):base(file,i)
		{			
		}
		public override Images16 Icon
		{
			get
			{
				if(IsAutocreatedTable) return Images16.SydadexTable_button;
				if(((ICreateTable)Instruccion).IsFactTable) return Images16.SydadexFactTable_button;
				return Images16.SydadexTable_button;

			}
		}
		public override string GetInstructionType()
		{
			return IsAutocreatedTable ? Literals.Table: ((ICreateTable)Instruccion).IsFactTable ? Literals.FactTable: Literals.Table;
		}
	}
}
